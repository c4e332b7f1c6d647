/*
 * Drives a simpler runner that jumps only from the ground and has no wall cling, dash or hit.
 * Update handles jump input, computes blockedMid with a linecast between two child transforms, and
 * chooses between stopping and restoring horizontal speed. A jump requested in Update is applied
 * as vertical velocity in the next FixedUpdate. Collision callbacks stop the runner on walls and
 * restart it once grounded and clear.
 */
using UnityEngine;
using System.Collections;

public class MonkeyController : MonoBehaviour {
	
	public Animator anim;
	public GFXController fxController;
	public AudioClip[] jumpClips;
	public SpriteRenderer mRenderer;
	private Transform mTransform;
	private Rigidbody2D mRigidbody;
	public SpeedController speedController;
	public PlayerController playerController;
	
	/// <summary>
	/// Single-slot buffer for the linecast between the MidBase and Mid checker points.
	/// </summary>
	private RaycastHit2D[] midRaycasts = new RaycastHit2D[1];
	
	private bool hasLanded;
	[HideInInspector]
	public bool jump;
	[HideInInspector]
	public bool isJumping;
	
	private MovementData currentMovementData;
	private Transform blockCheckMid;
	private Transform blockCheckMidBase;
	private bool blockedMid;
	private bool inputJumps;
	public Transform collisionCheckersParent;
	public LayerMask blockMaskMid;

	private bool isDisabled = true;
	
	private PlayerDataManager playerDataManager;
	private ControlsDispositionStyle controlStyle;
	
	public FxController sfxController;

	private bool isFalling;
	
	void Awake() {
		mTransform = transform;
		mRigidbody = rigidbody2D;
		
		currentMovementData = playerController.GetCurrentMovementData(RunnerType.MONKEY);
		
		blockCheckMid = collisionCheckersParent.Find("blockCheck-Mid-2");
		blockCheckMidBase = collisionCheckersParent.Find("blockCheck-MidBase-2");
		playerDataManager = PlayerDataManager.GetInstance();
		controlStyle = playerDataManager.GetControlStyle();
	}
	
	void OnEnable() {
		isDisabled = false;
		mRenderer.enabled = true;		
	}
	void OnDisable() {
		isDisabled = true;
		mRenderer.enabled = false;		
	}
	void OnJumpButtonPressed() {
		inputJumps = true;
	}
	void OnJumpButtonReleased() {
		inputJumps = false;
	}
	void OnHitButtonPressed() {
		// The hit button also requests a jump, since this runner has no hit.
		inputJumps = true;
	}
	void OnHitButtonReleased() {
		inputJumps = false;
	}
	

	void Update() {
		
		if(playerController.CancelUpdate) {
			return;
		}

		blockedMid = Physics2D.LinecastNonAlloc(blockCheckMidBase.position, blockCheckMid.position, midRaycasts, blockMaskMid) > 0;

		if(!playerController.IsFreezed) {
			if(Input.GetButtonDown("Jump") || inputJumps) {
				if(playerController.Grounded) {
					jump = true;
					Jumps(playerController.facingRight ? 1 : -1);
					inputJumps = false;
					
				}
			}
		}
		// A blocked top or bottom stops the runner outright.
		if(playerController.blockedBottom || playerController.blockedTop) {
			speedController.ChangeCurrentSpeed(0);		
		}					
		else if(!playerController.WaitingForGround) {
			if(!playerController.IsBlocked() ) {
				if(!playerController.blockedTop && !playerController.IsFreezed) {
					// Direction follows facing, with magnitude taken from RegularSpeed.
					// RegularSpeed -1 facing right gives 1 and facing left gives -1; RegularSpeed
					// 1 gives the same pair.
					if(speedController.RegularSpeed < 0) {
						speedController.ChangeCurrentSpeed(speedController.RegularSpeed * (playerController.facingRight ? -1 : 1));
					}
					else {
						speedController.ChangeCurrentSpeed(speedController.RegularSpeed * (playerController.facingRight ? 1 : -1));
					}
				} 
				mRigidbody.gravityScale = 1;

				// On the ground that value is overwritten by RegularSpeed itself, and facing is
				// flipped to match its sign.
				if(playerController.Grounded && !playerController.blockedTop && !playerController.IsFreezed) {
					speedController.ChangeCurrentSpeed(speedController.RegularSpeed);
					if(playerController.facingRight && speedController.CurrentSpeed < 0) {
						playerController.Flip();
					}
					else if(!playerController.facingRight && speedController.CurrentSpeed > 0) {
						playerController.Flip ();
					}
				}
			}
			else if(!playerController.WaitingForGround) {
				playerController.WaitingForGround = true;
				speedController.ChangeCurrentSpeed(0);
			}
		}	
	}
	

	void FixedUpdate() {
		if(playerController.WaitingForRespawn || playerController.BouncingBack) {
			return;
		}
		if(jump) {
			isJumping = true;
			anim.SetTrigger("Jump");
			anim.SetBool("IsJumping", true);
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, currentMovementData.jumpForce);
			jump = false;
		}
		
		// The jump state ends at the apex, when vertical velocity turns negative.
		if(isJumping) {
			if(rigidbody2D.velocity.y < 0) {
				isJumping = false;
				anim.SetBool("IsJumping", false);
			}
		}

		if(!playerController.Grounded) {
			if(!isFalling) {
				isFalling = true;
				anim.SetTrigger("Fall");
			}
			hasLanded = false;
		}
		else {
			isFalling = false;
			
		}
	}

	void AnimationSetGrounded(bool b) {
		anim.SetBool("Grounded", b);
	}

	void ApplyJump(Vector2 force) {
		mRigidbody.AddForce(force);
	}

	IEnumerator WaitForEndOfHit() {
		// Waits 0.5 s and does nothing else.
		yield return new WaitForSeconds(0.5f);
	}

	
	void CheckCollision(Collider2D col) {
		if(isDisabled) {
			return;
		}
		
		// Reads the linecast slot's collider directly, so a positive blockedMid is expected to
		// have filled slot 0.
		bool isWall = col.gameObject.tag == "Wall" ||
					  col.gameObject.tag == "WallJump" || 
					 (!playerController.Grounded && blockedMid && midRaycasts.Length > 0 && midRaycasts[0].collider.gameObject.tag  == "WallJump");

		if(isWall) {
			speedController.ChangeCurrentSpeed(0);
		}
		
		
		// Once grounded, stopped and not against a wall, gravity returns to 1 and regular speed
		// resumes.
		if(!isWall && playerController.Grounded && speedController.CurrentSpeed == 0 && !playerController.IsFreezed) {
			mRigidbody.gravityScale = 1;
			speedController.ResetToRegularSpeed();
		}
	}
	
	private void Jumps(float currentSpeed) {
		if(rigidbody2D.gravityScale != 1) {
			rigidbody2D.gravityScale = 1;
		}
		speedController.ChangeCurrentSpeed(currentSpeed);
	}
	
	void OnTakeDamage() {
		jump = false;
	}

	void OnChangeRunningType(MovementData newData) {
		currentMovementData = newData;
	}
	
	void OnCollisionStay2D(Collision2D col) {
		CheckCollision(col.collider);
	}
	
	void OnCollisionEnter2D(Collision2D col) {
		CheckCollision(col.collider);
	}
	
	void TriggerSlideAnim(bool b) {
		anim.SetBool("SlideOn", b);
		if(!b) {
			fxController.Slide(false);
			anim.SetTrigger("RunResume");
		}
		else {
			fxController.Slide(true);
		}
	}
}
