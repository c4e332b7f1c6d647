/*
 * Freezes the player across a bumper trajectory once a Bumper arms it with
 * SetReadyForFreezed(true). While armed, every stay frame freezes the player and sets setFreezed,
 * and leaving while armed unfreezes and disarms it. On entry it sends the current armed state
 * unless a freeze is already active, so an unarmed entry sends false. All three handlers ignore a
 * dead or reloading player, and a respawn clears both flags.
 */
using UnityEngine;

public class FreezedBumper : MonoBehaviour
{
    bool willBeFreezed;
    bool setFreezed;
    PlayerController playerController;
    DeathManager deathManager;
    DataManager dataManager;

    void Awake()
    {
        playerController = PlayerController.GetInstance();
        deathManager = playerController.deathManager;
        dataManager = DataManager.GetInstance();
    }

    void SetReadyForFreezed(bool b)
    {
        willBeFreezed = b;
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" && !deathManager.isDead && !dataManager.marcusIsReloading
        && willBeFreezed)
        {
            setFreezed = true;
            coll.gameObject.SendMessage("OnFreezePlayer", willBeFreezed);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" && !deathManager.isDead && !dataManager.marcusIsReloading
        && !setFreezed)
        {
            coll.gameObject.SendMessage("OnFreezePlayer", willBeFreezed);
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" && !deathManager.isDead && !dataManager.marcusIsReloading
        && willBeFreezed)
        {
            setFreezed = false;
            SetReadyForFreezed(false);
            coll.gameObject.SendMessage("OnFreezePlayer", willBeFreezed);
        }
    }

    void OnPlayerRespawned()
    {
        willBeFreezed = false;
        setFreezed = false;
    }
}
