/*
 * Re-arms a linked Bumper by clearing its hasBeenLaunched flag when the player or its sword leaves
 * this trigger.
 */
using UnityEngine;

public class BumperExitZone : MonoBehaviour
{
    public Bumper bumperToNotify;

    void OnTriggerExit2D(Collider2D coll)
    {
        if (bumperToNotify != null && (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Sword"))
        {
            bumperToNotify.hasBeenLaunched = false;
        }
    }
}
