/*
 * Drives one runner character each frame, based on the player and speed controllers. It handles
 * jumping, clinging to and jumping off walls tagged "WallJump", a ground hit or air dash, and when
 * horizontal speed is zeroed, restored or flipped. Input arrives through message methods that set
 * flags, and Update consumes them. A jump requested in Update is applied as vertical velocity in
 * the next FixedUpdate. Collision callbacks feed CheckCollision, which attaches the runner to a
 * wall: it sets currentWall, lowers gravity to 0.25 and sets againstWallJump. Update later
 * releases the wall when that state no longer holds.
 */
using UnityEngine;
using System.Collections;

public class MarcusController : MonoBehaviour {

	public Animator anim;
	public GFXController fxController;
	public AudioClip[] jumpClips;
	public SpriteRenderer mRenderer;
	private Transform mTransform;
	private Rigidbody2D mRigidbody;
	public SpeedController speedController;
	public PlayerController playerController;
	public GameObject currentWall;
	
	/// <summary>
	/// Single-slot buffer for the front overlap circle. Update reads slot 0 before refreshing it,
	/// so those reads see the previous frame's result.
	/// </summary>
	private Collider2D[] midRaycasts = new Collider2D[1];
	
	private bool hasLanded;
	[HideInInspector]
	public bool jump;
	[HideInInspector]
	public bool isJumping;
	private bool againstWallJump;
	
	private bool againstWall;

	public bool AgainstWallJump {
		get {
			return this.againstWallJump;
		}
	}

	public bool AgainstWall {
		get {
			return this.againstWall;
		}
	}

	/// <summary>
	/// Allows one air dash per airborne stretch. WaitForEndOfHit clears it and Update sets it again
	/// once grounded.
	/// </summary>
	private bool canDash = true;

	private MovementData currentMovementData;
	private Transform blockCheckMid;
	private Transform blockCheckMidBase;
	private bool blockedMid;
	private bool inputJumps;
	private bool inputHit;
	public Transform collisionCheckersParent;
	public LayerMask blockMaskMid;
	
	private bool hasDashed;
	private float isHittingTimer;

	
	/// <summary>
	/// Starts true so CheckCollision ignores contacts until OnEnable has run.
	/// </summary>
	private bool isDisabled = true;
	private bool isDead;

	private RunnerData runnerData;
	
	private WallJumpStatus wallJumpStatus;
	
	private PlayerDataManager playerDataManager;
	private ControlsDispositionStyle controlStyle;
	public FxController sfxController;
	
	[HideInInspector]
	public bool isHitUnlocked;

	[HideInInspector]
	public bool isDashUnlocked;
	
	void Awake() {
		mTransform = transform;
		mRigidbody = rigidbody2D;
		
		runnerData = playerController.data;
		
		currentMovementData = playerController.GetCurrentMovementData(RunnerType.MARCUS_START);
		
		blockCheckMid = collisionCheckersParent.Find("blockCheck-Mid-2");
		blockCheckMidBase = collisionCheckersParent.Find("blockCheck-MidBase-2");
		
		playerDataManager = PlayerDataManager.GetInstance();
		controlStyle = playerDataManager.GetControlStyle();
	}

	void Start() {
		isHitUnlocked = playerDataManager.IsHitUnlocked();
		isDashUnlocked = playerDataManager.IsDashUnlocked();
	}

	/// <summary>
	/// Resets animator flags and clears every cached collider and object so the new life starts
	/// with no wall or mid contact remembered.
	/// </summary>
	void OnPlayerRespawned() {
		anim.SetBool("Init", false);
		anim.SetBool("Die", false);
		anim.SetTrigger("RunResume");

		isDead = false;
		
		_isFreezed = false;
		_isGrounded = false;
		_midRayCastCollider = null;
		_currentCollider = null;
		_currentCollidingGO = null;
		_currentCollidingMidGO = null;
		_currentMidCollider = null;
	}
	
	void OnEnable() {
		anim.SetBool("Init", false);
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
		// The press is only latched when hits are unlocked; otherwise inputHit stays false and
		// Update starts no hit.
		inputHit = isHitUnlocked;
	}
	void OnHitButtonReleased() {
		inputHit = false;
	}

	void IsDead() {
		isDead = true;
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.grey;
		// Draws the same circle Update tests for blockedMid: radius 1, centred half a unit ahead
		// in the facing direction.
		Gizmos.DrawSphere(new Vector3(transform.position.x + ((playerController.facingRight)?1:-1) * 0.5f, transform.position.y, transform.position.z), 1f);
	}

	private bool _isGrounded;
	private bool _isFreezed;
	private float _regularSpeed;
	private float _currentSpeed;
	private Collider2D _midRayCastCollider;
	private bool isFalling;
	void Update() {
		

		if(playerController.CancelUpdate || playerController.LevelCleared || isDead) {
			return;
		}

		_isGrounded = playerController.Grounded;
		_isFreezed = playerController.IsFreezed;
		_regularSpeed = speedController.RegularSpeed;
		_currentSpeed = speedController.CurrentSpeed;

		if(playerController.Grounded && !canDash) {
			canDash = true;
		}
		
		// While a dash lasts, vertical velocity is zeroed every frame so the dash stays level.
		if(hasDashed) {
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
		}
		
		if(midRaycasts != null && midRaycasts.Length > 0 && midRaycasts[0] != null) {
			_midRayCastCollider = midRaycasts[0];
		}
		else {
			_midRayCastCollider = null;
		}
		
		// Clings only when airborne, blocked in front, horizontally stopped, and the object in
		// front is tagged "WallJump".
		if(!_isGrounded && blockedMid && _currentSpeed == 0 && _midRayCastCollider != null && _midRayCastCollider.gameObject.tag == "WallJump") {
			CheckCollision(_midRayCastCollider);
		}
		else if(currentWall != null && !_isGrounded) {
			currentWall = null;
			rigidbody2D.gravityScale = 1;
			againstWallJump = false;
			anim.SetBool("WallFriction", false);
			anim.SetBool("Rope", false);
			if(!isDead) {
				anim.SetTrigger("Fall");
			}
		}

		if(currentWall != null && !_isGrounded && !_isFreezed) {
			// A "Rope" name set through SetSpecialTriggerAnim picks the rope pose instead of wall
			// friction.
			if(specialTriggerAnimName == "Rope") {
				anim.SetBool("Rope", true);
			}
			else {
				anim.SetBool("WallFriction", true);
			}
		}
		else if(currentWall == null || _isGrounded || _isFreezed) {
			
			anim.SetBool("WallFriction", false);
			anim.SetBool("Rope", false);
			if(!isJumping && !_isGrounded && !isDead) {
				anim.SetTrigger("Fall");
			}
		}

		if(!blockedMid && !_isGrounded ) {
			anim.SetBool("WallFriction", false);
			if(!isJumping && !isDead) {
				anim.SetTrigger("Fall");
			}
		}
		
		
		if(currentWall != null && playerController.Hits) {
			anim.Play("WallFriction");
		}
		
		if(!_isFreezed) {
			if(Input.GetButtonDown("Jump") || inputJumps) {
				// Jumping needs either ground without a wall or a wall while airborne, so a
				// grounded runner pressed to a wall cannot jump.
				if((_isGrounded && !AgainstWallJump) || (AgainstWallJump && !_isGrounded)) {
					jump = true;
					anim.SetBool("SlideOn", false);
					
					playerController.Hits = false;
					
					// A wall jump reverses direction first. Facing right with RegularSpeed 1, it
					// becomes -1, Flip faces left, and Jumps gets -1.
					if(AgainstWallJump) {
						speedController.RegularSpeed *= -1;
						playerController.Flip();
					}
					Jumps(playerController.facingRight ? 1 : -1);
					if(currentWall != null) {
						anim.Play("WallJump");
					}
					else {
						anim.SetTrigger("Jump");
					}
					inputJumps = false;
				}
			}
		}
		
		if(!playerController.IsFreezed) {
			if(inputHit) {
				StartCoroutine("WaitForEndOfHit");
				inputHit = false;
			}
		}

		// Refreshes blockedMid after input handling, so the wall checks above used last frame's
		// value.
		blockedMid = Physics2D.OverlapCircleNonAlloc(new Vector2(mTransform.position.x + ((playerController.facingRight)? 1 : -1) * 0.5f, mTransform.position.y), 1f, midRaycasts, blockMaskMid) > 0;
		playerController.ManualCheckColl();

		// Any blocking stops the runner. When grounded and already stopped, it also flips to face
		// the sign of RegularSpeed.
		if(playerController.IsBlocked()  || playerController.blockedBottom || (playerController.blockedTop && _isGrounded) || (!_isGrounded && blockedMid) || (!_isGrounded && playerController.blockedBottom)) {
			speedController.ChangeCurrentSpeed(0);
			if(_isGrounded && _currentSpeed == 0) {
				if(playerController.facingRight && _regularSpeed < 0) {
					playerController.Flip();
				}
				else if(!playerController.facingRight && _regularSpeed > 0) {
					playerController.Flip ();
				}
			}
		}
		else if(!playerController.WaitingForGround) {
			if(_isGrounded && _regularSpeed == _currentSpeed) {
				if(playerController.facingRight && _regularSpeed < 0) {
					playerController.Flip();
				}
				else if(!playerController.facingRight && _regularSpeed > 0) {
					playerController.Flip ();
				}
			}
			// A grounded stop resumes RegularSpeed only once facing agrees with its sign.
			// Otherwise this frame only flips.
			if(_currentSpeed == 0 && _isGrounded) {
				if(playerController.facingRight && _regularSpeed < 0) {
					playerController.Flip ();
				}
				else if(!playerController.facingRight && _regularSpeed > 0) {
					playerController.Flip ();
				}
				else {
					speedController.ChangeCurrentSpeed(_regularSpeed);
				}
			}
			else if(_currentSpeed != _regularSpeed && Mathf.Sign(_currentSpeed) != Mathf.Sign(_regularSpeed) && _isGrounded) {
				playerController.Flip ();	
			} 
			else {
				
				
				// Airborne and stopped: speed is restored while rising, or while falling with no
				// block, bottom, top or wall around.
				if(_currentSpeed == 0 && !_isGrounded) {
					if( rigidbody2D.velocity.y >= 0 && !_isFreezed) {
						speedController.ResetToRegularSpeed();
					}
				}
				if(_currentSpeed == 0 && !_isGrounded) {
					if( rigidbody2D.velocity.y < 0 && !_isFreezed && !playerController.blockedTop && !playerController.blockedBottom && !blockedMid && currentWall == null) {
						speedController.ResetToRegularSpeed();
						anim.Play("Fall");
					}
				}
			}
			
			// Gravity is forced back to 1 each unblocked frame except during a dash, which owns
			// gravity until its coroutine restores it.
			if(!hasDashed) {
				rigidbody2D.gravityScale = 1;
			}
			
			// Touching ground always ends any wall attachment.
			if(_isGrounded) {
				currentWall = null;
				againstWallJump = false;
			}
		}
	}
	
	void FixedUpdate() {
		// Skips jump and fall handling while respawning or bouncing back. Any pending jump flag
		// waits until this ends.
		if(playerController.WaitingForRespawn || playerController.BouncingBack) {
			return;
		}
		bool isGrounded = playerController.Grounded;
		if(jump) {
			isJumping = true;
			
			// Records how the jump started. CheckCollision attaches to a wall at once after
			// NOT_GROUNDED_THEN_JUMP, but after GROUNDED_THEN_JUMP only once vertical velocity is
			// negative.
			if(isGrounded && speedController.CurrentSpeed == 0) {
				wallJumpStatus = WallJumpStatus.GROUNDED_THEN_JUMP;
			}
			else if(!isGrounded || (isGrounded && speedController.CurrentSpeed != 0)) {
				wallJumpStatus = WallJumpStatus.NOT_GROUNDED_THEN_JUMP;
			}
			
			if(currentWall != null) {
				anim.SetTrigger("WallJump");
			}
			else {
				anim.SetTrigger("Jump");
			}
			currentWall = null;
			againstWallJump = false;
			anim.SetBool("IsJumping", true);
			// Sets vertical velocity directly to jumpForce instead of adding force, so every jump
			// reaches the same height whatever the prior fall speed.
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, currentMovementData.jumpForce);
			jump = false;
			playerController.Hits = false;
		}
		
		if(isJumping) {
			// Reaching a wall ends the jump state so the wall pose can take over.
			if(againstWallJump || currentWall != null) {
				isJumping = false;
				anim.SetBool("IsJumping", false);
			}
		}
		
		// hasLanded makes landing effects and the "LAND" sound fire once per touchdown; any
		// airborne physics step re-arms it.
		if(isGrounded && !hasLanded) {
			hasLanded = true;
			fxController.Land();
			playerController.sfxController.PlayOneShotSound("LAND");
		}
		
		if(!isGrounded) {
			if(!isFalling  && !isDead) {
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
	void PlayDemiTour() {
		anim.SetTrigger("DemiTour");
	}
	
	IEnumerator WaitForEndOfHit() {
		// A gravity scale of 0 cancels the hit.
		if(rigidbody2D.gravityScale == 0 ) {
			yield break;
		}
		bool isGrounded = playerController.Grounded;
		// Saved before the dash lowers gravity, so it can be put back after 0.2 s.
		float oldGravityScale = rigidbody2D.gravityScale;
		bool hits = false;
		// An air dash needs no wall, no dash in progress, an unused canDash and the unlock.
		// Otherwise the action is a ground-style hit.
		if(!isGrounded && !hasDashed && canDash && currentWall == null && isDashUnlocked ) {
			hasDashed = true;
			rigidbody2D.gravityScale = currentMovementData.gravityScaleOnDash;
			speedController.Dash(true);
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
			canDash = false;
		}
		// The cooldown counts from isHittingTimer, which is stamped when the hit starts and again
		// 0.36 s after. With a hitCooldown of 0.5, the next hit comes at the earliest 0.86 s after
		// the previous one began.
		if(!hasDashed && Time.time - isHittingTimer >= runnerData.hitCooldown) {
			isHittingTimer = Time.time;
			anim.SetTrigger("Hit");
			hits = true;
		} else if(hasDashed) {
			fxController.Hits(true);
			anim.SetTrigger("Hit");
		}

		// A dash restores gravity and speed after 0.2 s, but hasDashed stays set for 0.2 s more,
		// so Update keeps vertical velocity at 0 for 0.4 s in total.
		if(hasDashed) {
			yield return new WaitForSeconds(0.2f);
			rigidbody2D.gravityScale = oldGravityScale;
			speedController.Dash(false);
			yield return new WaitForSeconds(0.2f);
			hasDashed = false;
			
			fxController.Hits(false);
		}
		else if(hits) {
			yield return new WaitForSeconds(0.36f);
			isHittingTimer = Time.time;
		}
		
		// Uses isGrounded captured when the hit began, not the current state, to choose between
		// Fall and Run.
		if(!isDead && currentWall == null) {
			if(!isGrounded) {
				anim.Play("Fall");
			}
			else {
				anim.Play("Run");
			}
		}
	}
	
	
	/// <summary>
	/// Cancels a hit or dash early. The coroutine is started by name, so stopping it by name
	/// reaches it. Gravity returns to 1, not to any saved value, and the hit cooldown restarts from
	/// now.
	/// </summary>
	public void StopWaitForHit() {
		bool isGrounded = playerController.Grounded;
		StopCoroutine("WaitForEndOfHit");
		fxController.Hits(false);
		if(!isDead && currentWall == null) {
			if(!isGrounded) {
				anim.Play("Fall");
			}
			else {
				anim.Play("Run");
			}
		}
		hasDashed = false;
		rigidbody2D.gravityScale = 1;
		if(!_isFreezed) {
			speedController.Dash(false);
		}
		isHittingTimer = Time.time;
	}
	
	private Collider2D _currentMidCollider;
	private GameObject _currentCollidingMidGO;
	private Collider2D _currentCollider;
	private GameObject _currentCollidingGO;
	void CheckCollision(Collider2D col) {
		if(isDisabled) {
			return;
		}
		if(playerController.Flipping) {
			return;
		}
		// Caches the collider and its object; a null collider clears both caches.
		if(col != null && col.gameObject != null) {
			_currentCollider = col;
			_currentCollidingGO = col.gameObject;
		}
		else {
			_currentCollider = null;
			_currentCollidingGO = null;
		}
		
		bool isGrounded = playerController.Grounded;
		
		// The mid cache is only overwritten, never cleared, when the overlap slot is empty.
		if(midRaycasts != null && midRaycasts.Length > 0 && midRaycasts[0] != null) {
			_currentMidCollider = midRaycasts[0];
			_currentCollidingMidGO = _currentMidCollider.gameObject;
		}
		
		bool isWall = col.gameObject.tag == "Wall" || 
					  col.gameObject.tag == "WallJump" ||
					  (!isGrounded && blockedMid  && _currentCollidingMidGO != null && _currentCollidingMidGO.tag  == "WallJump");

		// Touching a wall other than the current one stops horizontal movement.
		if(currentWall != col.gameObject && isWall) {
			speedController.ChangeCurrentSpeed(0);
		}
		
		// Clinging zeroes vertical velocity and sets gravity to 0.25, so the runner slides slowly
		// down instead of falling.
		if( 	!hasDashed && 
		   		wallJumpStatus == WallJumpStatus.NOT_GROUNDED_THEN_JUMP && 
		    	!isGrounded && 
				_currentCollidingGO.tag == "WallJump" && 
			    !againstWallJump &&
				currentWall != _currentCollidingGO) {
			currentWall = _currentCollidingGO;
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
			rigidbody2D.gravityScale = 0.25f;
			againstWallJump = true;
		}
		else if(!hasDashed && wallJumpStatus == WallJumpStatus.GROUNDED_THEN_JUMP && 
		        !isGrounded && 
			  	_currentCollidingGO.tag == "WallJump" && 
			    !againstWallJump &&
				currentWall != _currentCollidingGO) {
			if(rigidbody2D.velocity.y < 0) {
				currentWall = _currentCollidingGO;
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
				rigidbody2D.gravityScale = 0.25f;
				againstWallJump = true;
			}
		}
		
		// Drops the wall once the runner stands stopped on a non-wall contact, and restarts
		// regular speed.
		if(currentWall != null && !isWall && !againstWall && isGrounded && speedController.CurrentSpeed == 0 && !playerController.IsFreezed) {
			currentWall = null;
			rigidbody2D.gravityScale = 1;
			againstWallJump = false;
			speedController.ResetToRegularSpeed();
		}
	}
	
	/// <summary>
	/// Snaps x onto the bouncer, then sets velocity. With maxSpeed 8 and CurrentSpeed -1, the
	/// horizontal velocity is -8 and the vertical velocity is the bounce force.
	/// </summary>
	void Bounce(BounceInfo bounceInfo) {
		anim.SetTrigger("Jump");
		
		playerController.Hits = false;
		mTransform.position = new Vector3(bounceInfo.myCollider.transform.position.x, mTransform.position.y, mTransform.position.z);
		
		rigidbody2D.velocity = new Vector2(currentMovementData.maxSpeed * speedController.CurrentSpeed, bounceInfo.forceToApply);
	}
	
	void BounceOnBumper(float verticalForce) {
		anim.SetTrigger("Jump");
		
		playerController.Hits = false;
		
		rigidbody2D.velocity = new Vector2(currentMovementData.maxSpeed * speedController.CurrentSpeed, verticalForce);
	}
	
	/// <summary>
	/// Despite its parameter name, callers pass a direction of 1 or -1. Gravity is reset because a
	/// jump off a wall starts from 0.25.
	/// </summary>
	private void Jumps(float currentSpeed) {
		if(rigidbody2D.gravityScale != 1) {
			rigidbody2D.gravityScale = 1;
		}
		speedController.ChangeCurrentSpeed(currentSpeed);
	}
	
	void OnTakeDamage() {
		jump = false;
		anim.SetTrigger("Hurt");
		playerController.Hits = false;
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
		// Both branches clear Hits; ending a slide also stops the slide effect and triggers the
		// run animation again.
		anim.SetBool("SlideOn", b);
		playerController.Hits = false;
		if(!b) {
			fxController.Slide(false);
			anim.SetTrigger("RunResume");
			
			playerController.Hits = false;
		}
		else {
			
			fxController.Slide(true);
		}
	}
	
	private string specialTriggerAnimName;
	/// <summary>
	/// Stores the name that Update checks to choose between the rope and wall-friction poses.
	/// </summary>
	void SetSpecialTriggerAnim(string s) {
		specialTriggerAnimName = s;
	}
}
