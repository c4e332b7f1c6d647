/*
 * Marks a respawn point. When a live, non-reloading player enters, it arms its hit box with
 * WaitForHit and plays feedback, and it registers with CheckpointManager only when HitByPlayer
 * comes back. On respawn it restores the runner type and forwards OnPlayerRespawned to the listed
 * objects, coins and active mobs. In hardcore mode every checkpoint but the start one is hidden
 * and made non-collidable, and its listed audio sources stop.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    bool hasEntered;
    CheckpointManager checkpointManager;
    public GameObject[] objectsToReset;
    public GameObject[] coinsToReset;
    public GameObject[] mobsToReset;
    public Animator anim;
    public int respawnDirection = 1;
    public int respawnHeadings = 1;
    public RunnerType runnerTypeToRestore = RunnerType.MARCUS;
    PlayerDataManager playerDataManager;
    bool disableCheckpoints;
    public BoxCollider2D mCollider;
    public SpriteRenderer mSprite;
    public AudioSource[] audioSources;
    public AudioSource mainSource;
    DeathManager deathManager;
    DataManager dataManager;

    void Awake()
    {
        dataManager = DataManager.GetInstance();
    }

    void Start()
    {
        checkpointManager = CheckpointManager.GetInstance();
        playerDataManager = PlayerDataManager.GetInstance();
        disableCheckpoints = playerDataManager.IsHardcoreModeOn();
        deathManager = PlayerController.GetInstance().deathManager;

        if (disableCheckpoints)
        {
            // The start checkpoint is recognised by either of two object names, and it stays
            // visible and collidable even in hardcore mode.
            if (gameObject.name != "[LD]Checkpoint-Start" && gameObject.name != "[LD]Checkpoint Start")
            {
                if (mCollider != null)
                    mCollider.enabled = false;
                if (mSprite != null)
                    mSprite.enabled = false;
            }
            if (audioSources != null)
            {
                foreach (AudioSource source in audioSources)
                {
                    source.Stop();
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!disableCheckpoints && !hasEntered && coll.gameObject.tag == "Player" && !deathManager.isDead
        && !dataManager.marcusIsReloading)
        {
            hasEntered = true;
            // A handler such as HitBoxArea2D receives this and sends HitByPlayer to its configured
            // object on its next Update, which completes activation below.
            SendMessage("WaitForHit", true);

            if (anim != null)
            {
                anim.SetTrigger("Checkpoint");
            }
            if (mainSource != null)
            {
                mainSource.Play();
            }

        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (hasEntered)
        {
            if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Sword")
            {
                hasEntered = false;
            }
        }
    }

    void HitByPlayer()
    {
        // If the player or sword left before the hit message arrived, hasEntered is already false
        // and the checkpoint is not set.
        if (hasEntered)
        {
            Activate();
        }
    }

    void Activate()
    {
        checkpointManager.SetCurrentCheckpoint(this);
    }

    void OnPlayerRespawned()
    {
        PlayerController playerController = PlayerController.GetInstance();
        // The runner type is restored before the linked objects are reset.
        playerController.SendMessage("ChangeRunningType", runnerTypeToRestore);
        foreach (GameObject obj in objectsToReset)
        {
            if (obj != null)
            {
                obj.SendMessage("OnPlayerRespawned");
            }
        }

        foreach (GameObject coin in coinsToReset)
        {
            if (coin != null)
            {
                coin.SendMessage("OnPlayerRespawned");
            }
        }

        foreach (GameObject mob in mobsToReset)
        {
            // Mobs that are inactive in the hierarchy are skipped, so only live ones receive the
            // reset.
            if (mob != null && mob.activeInHierarchy)
            {
                mob.SendMessage("OnPlayerRespawned");
            }
        }
    }
}
