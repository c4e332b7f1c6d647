/*
 * Sends the player a new direction reference once per pass, and a half-turn animation message if
 * playAnim is set. The flag clears when the player or sword leaves, or on respawn, so a single
 * pass through the zone triggers only once.
 */
using UnityEngine;

public class ChangeDirection : MonoBehaviour
{
    bool hasEntered;
    public float direction = 1f;
    public bool playAnim = false;

    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" && !hasEntered)
        {
            hasEntered = true;
            coll.gameObject.SendMessage("ChangeDirectionReference", direction);
            if (playAnim)
                coll.gameObject.SendMessage("PlayDemiTour");
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Sword")
        {
            if (hasEntered)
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
