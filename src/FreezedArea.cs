/*
 * Freezes the player while they are inside the trigger and unfreezes them on exit. In frogDiving
 * mode it also toggles FrogDiving, and it can force a flip and a direction change. hasEntered
 * limits entry handling to once per stay; with rememberWentThrough it stays set after exit until a
 * respawn, so the area acts once per life.
 */
using UnityEngine;

public class FreezedArea : MonoBehaviour
{
    bool hasEntered;
    public bool frogDiving;
    public float forceChangeDirection;
    public bool rememberWentThrough;
    GameObject player;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            player = coll.gameObject;

            if (!hasEntered)
            {
                hasEntered = true;
                if (frogDiving && player != null)
                {
                    // The flip is sent before the freeze, and the direction reference after
                    // FrogDiving; a zero forceChangeDirection skips both.
                    if (forceChangeDirection != 0)
                    {
                        player.SendMessage("ForceFlip", forceChangeDirection);
                    }
                    player.SendMessage("OnFreezePlayer", true);
                    player.SendMessage("FrogDiving", true);
                    if (forceChangeDirection != 0)
                    {
                        player.SendMessage("ChangeDirectionReference", forceChangeDirection);
                    }
                }
                else if (player != null)
                {
                    player.SendMessage("OnFreezePlayer", true);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Sword")
        {
            // Exit messages go to the player stored on entry rather than to the exiting collider,
            // so a Sword exit also unfreezes the player.
            if (frogDiving && player != null)
            {
                player.SendMessage("OnFreezePlayer", false);
                player.SendMessage("FrogDiving", false);
            }
            else if (player != null)
            {
                player.SendMessage("OnFreezePlayer", false);
            }
            if (!rememberWentThrough)
            {
                hasEntered = false;
            }
        }
    }

    void OnPlayerRespawned()
    {
        hasEntered = false;
    }
}
