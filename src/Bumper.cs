/*
 * Launches the player upward on entry, after an optional delay, with an optional animation, sound
 * and freeze handoff to a linked FreezedBumper. hasBeenLaunched blocks repeat launches until the
 * coroutine finishes, BumperExitZone clears it, or a respawn resets it. Leaving the trigger
 * cancels a launch that is still waiting.
 */
using System.Collections;
using UnityEngine;

public class Bumper : MonoBehaviour
{
    public float verticalForce;
    public bool isFreezedDuringTrajectory;
    public float timeBeforeExecute;
    public FreezedBumper freezedBumper;
    public string animToPlay;
    public Animator anim;
    [HideInInspector]
    public bool hasBeenLaunched;
    PlayerController playerController;
    DeathManager deathManager;
    DataManager dataManager;

    void Awake()
    {
        playerController = PlayerController.GetInstance();
        deathManager = playerController.deathManager;
        dataManager = DataManager.GetInstance();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" && !hasBeenLaunched
        && !deathManager.isDead && !dataManager.marcusIsReloading)
        {
            hasBeenLaunched = true;
            // Starting the coroutine by name lets StopAllCoroutines in OnTriggerExit2D cancel it
            // during the delay. After a cancel, hasBeenLaunched is cleared only by BumperExitZone
            // or a respawn.
            StartCoroutine("LaunchBump", coll);
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Sword")
        {
            StopAllCoroutines();
        }
    }

    IEnumerator LaunchBump(Collider2D coll)
    {
        if (timeBeforeExecute > 0)
        {
            yield return new WaitForSeconds(timeBeforeExecute);
        }

        if (anim != null && !string.IsNullOrEmpty(animToPlay))
        {
            anim.SetTrigger(animToPlay);
        }

        if (audio != null && audio.clip != null)
        {
            audio.Play();
        }

        if (isFreezedDuringTrajectory && freezedBumper != null)
        {
            // Arming the freeze bumper here lets its OnTriggerStay2D freeze the player along the
            // bounce.
            freezedBumper.SendMessage("SetReadyForFreezed", true);
        }

        coll.gameObject.SendMessage("BounceOnBumper", verticalForce);
        // Clearing the flag only after the bounce is sent keeps one entry from firing twice.
        hasBeenLaunched = false;
    }

    void OnPlayerRespawned()
    {
        hasBeenLaunched = false;
        if (freezedBumper != null)
            freezedBumper.SendMessage("OnPlayerRespawned");
    }
}
