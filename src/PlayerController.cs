using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player object's hub (tag "Player"). It holds the state the runners read, measures ground
/// and blocks with Physics2D from the markers under collisionCheckersParent, applies the run
/// velocity, and runs the level flow: pre-level or retry, run start, damage, death and respawn at
/// the current checkpoint, runner changes and the level end, telling the HUD each step.
/// </summary>
public class PlayerController : MonoBehaviour
{
	static PlayerController instance;

	public RunnerData data = new RunnerData();
	/// <summary>
	/// One entry per RunnerType, in the enum's order.
	/// </summary>
	public MovementData[] movementData = new MovementData[] {
		new MovementData(), new MovementData(), new MovementData(), new MovementData(), new MovementData()
	};

	public SpeedController speedController;
	public DeathManager deathManager;
	public PlayerHealthManager healthManager;
	public MarcusController marcus;
	public MonkeyController monkey;
	public FxController sfxController;
	public HudManager hud;

	/// <summary>
	/// Parent of the markers "groundCheck", "blockCheck-Top", "blockCheck-Mid" and
	/// "blockCheck-Bottom"; the player's own transform when not set.
	/// </summary>
	public Transform collisionCheckersParent;
	public LayerMask groundMask = 1 << 8;
	public LayerMask blockMask = (1 << 8) | (1 << 11);
	public float groundCheckRadius = 0.2f;

	/// <summary>
	/// Velocity given by a hit that does not kill, away from what hit, for bounceBackDuration.
	/// </summary>
	public Vector2 bounceBackForce = new Vector2(4f, 4f);
	public float bounceBackDuration = 0.3f;
	public float respawnDelay = 2f;

	public bool facingRight = true;
	[HideInInspector] public bool Grounded;
	[HideInInspector] public bool IsFreezed;
	[HideInInspector] public bool Hits;
	/// <summary>
	/// True while the player may not act: before the run starts, while dead, after the end.
	/// </summary>
	[HideInInspector] public bool CancelUpdate = true;
	[HideInInspector] public bool LevelCleared;
	[HideInInspector] public bool WaitingForGround;
	[HideInInspector] public bool WaitingForRespawn;
	[HideInInspector] public bool BouncingBack;
	[HideInInspector] public bool Flipping;
	[HideInInspector] public bool blockedTop;
	[HideInInspector] public bool blockedBottom;

	private bool blockedMid;
	private bool freezeUntilGround;
	private bool frogDiving;
	private RunnerType runnerType = RunnerType.MARCUS_START;
	private List<string> runSecrets = new List<string>();
	private Collider2D[] groundHits = new Collider2D[1];
	private Transform groundCheck, blockCheckTop, blockCheckMid, blockCheckBottom;
	private DataManager dataManager;
	private CoinManager coinManager;
	private CheckpointManager checkpointManager;

	public static PlayerController GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(PlayerController)) as PlayerController;
			if (instance != null)
				instance.FindParts();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		FindParts();
	}

	void FindParts()
	{
		if (speedController == null) speedController = GetComponent<SpeedController>();
		if (deathManager == null) deathManager = GetComponent<DeathManager>();
		if (healthManager == null) healthManager = GetComponent<PlayerHealthManager>();
		if (marcus == null) marcus = GetComponent<MarcusController>();
		if (monkey == null) monkey = GetComponent<MonkeyController>();
		if (sfxController == null) sfxController = GetComponent<FxController>();
		if (collisionCheckersParent == null) collisionCheckersParent = transform;
		groundCheck = collisionCheckersParent.Find("groundCheck");
		blockCheckTop = collisionCheckersParent.Find("blockCheck-Top");
		blockCheckMid = collisionCheckersParent.Find("blockCheck-Mid");
		blockCheckBottom = collisionCheckersParent.Find("blockCheck-Bottom");
	}

	/// <summary>
	/// Level start: the pre-level panel, or straight to the run on a retry.
	/// </summary>
	void Start()
	{
		dataManager = DataManager.GetInstance();
		checkpointManager = CheckpointManager.GetInstance();
		if (hud == null) hud = FindObjectOfType(typeof(HudManager)) as HudManager;
		if (sfxController == null) sfxController = FindObjectOfType(typeof(FxController)) as FxController;
		coinManager = hud.coinManager;
		ApplyRunner();
		CheckCollisions();

		if (dataManager.marcusIsReloading)
		{
			dataManager.marcusIsReloading = false;
			hud.Activate(false);
			BeginRun();
		}
		else
		{
			hud.DisplayPreLevel();
		}
	}

	/// <summary>
	/// The player runs and the HUD's chrono starts (after the countdown, a retry or a respawn).
	/// </summary>
	public void BeginRun()
	{
		if (LevelCleared)
			return;
		CancelUpdate = false;
		speedController.StopRunning(false);
		ToHud("Begin", null);
	}

	void FixedUpdate()
	{
		CheckCollisions();
		if (WaitingForGround && Grounded)
		{
			WaitingForGround = false;
			if (freezeUntilGround)
			{
				freezeUntilGround = false;
				IsFreezed = false;
			}
		}

		if (deathManager.isDead || WaitingForRespawn || LevelCleared || BouncingBack)
			return;
		float x = 0;
		if (!IsFreezed || frogDiving)
			x = speedController.CurrentSpeed * speedController.SpeedFactor * GetCurrentMovementData(runnerType).maxSpeed;
		rigidbody2D.velocity = new Vector2(x, rigidbody2D.velocity.y);
	}

	void LateUpdate()
	{
		Flipping = false;
	}

	#region Checks
	public bool IsBlocked()
	{
		return blockedMid;
	}

	/// <summary>
	/// Measures again now, with the current position and facing.
	/// </summary>
	public void ManualCheckColl()
	{
		CheckCollisions();
	}

	/// <summary>
	/// Grounded: a circle at "groundCheck" touches the ground mask. Blocks: a level line from the
	/// player's x to the marker, on the facing side, at the marker's height, touches the block
	/// mask.
	/// </summary>
	void CheckCollisions()
	{
		Vector3 groundPos = groundCheck != null ? groundCheck.position : transform.position;
		Grounded = Physics2D.OverlapCircleNonAlloc(new Vector2(groundPos.x, groundPos.y), groundCheckRadius, groundHits, groundMask) > 0;
		blockedTop = CheckAhead(blockCheckTop);
		blockedMid = CheckAhead(blockCheckMid);
		blockedBottom = CheckAhead(blockCheckBottom);
	}

	bool CheckAhead(Transform marker)
	{
		if (marker == null)
			return false;
		float reach = Mathf.Abs(marker.position.x - transform.position.x);
		Vector2 from = new Vector2(transform.position.x, marker.position.y);
		Vector2 to = new Vector2(transform.position.x + (facingRight ? reach : -reach), marker.position.y);
		return Physics2D.Linecast(from, to, blockMask);
	}
	#endregion

	public void Flip()
	{
		facingRight = !facingRight;
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
		// Contacts are ignored by the hero until the end of this frame.
		Flipping = true;
	}

	public MovementData GetCurrentMovementData(RunnerType type)
	{
		return movementData[(int)type];
	}

	public void RemoveSecret(string id)
	{
		runSecrets.Remove(id);
	}

	void NewSecretDiscovered(string id)
	{
		if (!runSecrets.Contains(id))
			runSecrets.Add(id);
	}

	void OnHitButtonPressed()
	{
		Hits = marcus.enabled && marcus.isHitUnlocked;
	}

	void OnHitButtonReleased()
	{
		Hits = false;
	}

	#region Runner type
	/// <summary>
	/// MONKEY runs with MonkeyController, every other type with MarcusController; both get the
	/// type's MovementData. A real change to MONKEY, FROG or CLOUD counts its TRANSFO achievement.
	/// </summary>
	void ChangeRunningType(RunnerType type)
	{
		bool changed = type != runnerType;
		runnerType = type;
		ApplyRunner();
		SendMessage("OnChangeRunningType", GetCurrentMovementData(type));
		if (!changed)
			return;
		if (type == RunnerType.MONKEY)
			Achieve(AchievementType.TRANSFO_MONKEY);
		else if (type == RunnerType.FROG)
			Achieve(AchievementType.TRANSFO_FROG);
		else if (type == RunnerType.CLOUD)
			Achieve(AchievementType.TRANSFO_CLOUD);
	}

	void ApplyRunner()
	{
		bool isMonkey = runnerType == RunnerType.MONKEY && monkey != null;
		if (monkey != null && monkey.enabled != isMonkey)
			monkey.enabled = isMonkey;
		if (marcus.enabled == isMonkey)
			marcus.enabled = !isMonkey;
	}
	#endregion

	#region Freeze and direction
	void OnFreezePlayer(bool b)
	{
		IsFreezed = b;
		if (!b)
			freezeUntilGround = false;
	}

	/// <summary>
	/// Frozen from now until the next frame that finds ground.
	/// </summary>
	void OnFreezePlayerUntilGround()
	{
		IsFreezed = true;
		freezeUntilGround = true;
		WaitingForGround = true;
	}

	/// <summary>
	/// While diving the frozen player keeps moving in its direction.
	/// </summary>
	void FrogDiving(bool b)
	{
		frogDiving = b;
	}

	void ForceFlip(float direction)
	{
		if ((direction > 0) != facingRight)
			Flip();
	}

	/// <summary>
	/// New run direction: the runners turn to it on the ground.
	/// </summary>
	void ChangeDirectionReference(float direction)
	{
		speedController.RegularSpeed = Mathf.Sign(direction);
		if (speedController.CurrentSpeed != 0)
			speedController.ResetToRegularSpeed();
	}
	#endregion

	#region Damage, death, respawn
	void CheckForDamage(HitInfo hitInfo)
	{
		if (deathManager.isDead || WaitingForRespawn || LevelCleared)
			return;
		int hp = healthManager.TakeDamage();
		Achieve(AchievementType.HURT);
		SendMessage("OnTakeDamage");
		ToHud("OnHurt", (float)hp);
		if (hp <= 0)
			Die();
		else
			StartCoroutine("BounceBack", hitInfo);
	}

	IEnumerator BounceBack(HitInfo hitInfo)
	{
		float away = facingRight ? -1 : 1;
		if (hitInfo != null && hitInfo.source != null && hitInfo.source.position.x != transform.position.x)
			away = Mathf.Sign(transform.position.x - hitInfo.source.position.x);
		BouncingBack = true;
		rigidbody2D.velocity = new Vector2(away * bounceBackForce.x, bounceBackForce.y);
		yield return new WaitForSeconds(bounceBackDuration);
		BouncingBack = false;
	}

	void Die()
	{
		StopCoroutine("BounceBack");
		BouncingBack = false;
		deathManager.isDead = true;
		CancelUpdate = true;
		WaitingForRespawn = true;
		speedController.StopRunning(true);
		rigidbody2D.velocity = Vector2.zero;
		SendMessage("IsDead");
		ToHud("OnPlayerDie", null);
		StartCoroutine(Respawn());
	}

	/// <summary>
	/// After respawnDelay: back at the current checkpoint with its direction and heading, hearts
	/// full, coins as when it was reached; the checkpoint resets its objects (and the runner type),
	/// the runners and the HUD are told, and the run begins again.
	/// </summary>
	IEnumerator Respawn()
	{
		yield return new WaitForSeconds(respawnDelay);
		Checkpoint checkpoint = checkpointManager.CurrentCheckpoint;
		transform.position = checkpoint.transform.position;
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.gravityScale = 1;
		IsFreezed = false;
		freezeUntilGround = false;
		frogDiving = false;
		WaitingForGround = false;
		Hits = false;
		speedController.RegularSpeed = checkpoint.respawnDirection;
		if ((checkpoint.respawnHeadings > 0) != facingRight)
			Flip();
		healthManager.ResetHealth();
		coinManager.NbCoin = checkpointManager.CoinsAtCheckpoint;
		coinManager.RefreshHud();
		deathManager.isDead = false;
		WaitingForRespawn = false;
		CheckCollisions();

		checkpoint.gameObject.SendMessage("OnPlayerRespawned");
		SendMessage("OnPlayerRespawned");
		ToHud(checkpoint == checkpointManager.startCheckpoint ? "OnPlayerRespawnedAndResetTime" : "OnPlayerRespawned", (float)healthManager.CurrentHealth);
		BeginRun();
	}
	#endregion

	#region Level end
	void ActivateGameOverCamera(AchievementType achievement)
	{
		if (LevelCleared)
			return;
		StopAtEnd();
		if (achievement != AchievementType.NONE)
			Achieve(achievement);
		CompleteLevel();
	}

	/// <summary>
	/// A boss level's end first stops the player and the chrono, then ActivateEndBossLevel
	/// completes the level once the ending has played.
	/// </summary>
	void ActivateBossLevelGameOverCamera()
	{
		if (!LevelCleared)
			StopAtEnd();
	}

	void ActivateEndBossLevel()
	{
		if (!LevelCleared)
			StopAtEnd();
		Achieve(AchievementType.KILL_BOSS);
		CompleteLevel();
	}

	void StopAtEnd()
	{
		LevelCleared = true;
		CancelUpdate = true;
		speedController.StopRunning(true);
		rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
		hud.StopTime();
	}

	void CompleteLevel()
	{
		EndLevelData endData = new EndLevelData();
		endData.nbCoins = coinManager.NbCoin;
		endData.knownSecrets = runSecrets.ToArray();
		endData.achievedTime = hud.OnLevelComplete();
		endData.hurtTimes = hud.HurtTimes;
		hud.SendMessage("OpenLevelCompletePanel", endData);
	}

	IEnumerator GoNext()
	{
		LoadingManager.GetInstance().LoadScene("Map", false);
		yield break;
	}
	#endregion

	void Achieve(AchievementType type)
	{
		AchievementManager.GetInstance().AddNewAchievementSensorData(type);
	}

	void ToHud(string message, object arg)
	{
		if (arg == null)
			hud.SendMessage(message);
		else
			hud.SendMessage(message, arg);
	}
}
