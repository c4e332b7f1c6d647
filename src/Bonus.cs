/*
 * Hides and disables this pickup the first time a "Player"-tagged collider enters it. It tells the
 * manager object which runner type was picked up, and can also push the player with a jump. A
 * respawn message makes it visible and collidable again.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{

    public GameObject managerToNotify;
    public SpriteRenderer mRenderer;
    public Collider2D mCollider;
    bool hasPickedUp;
    public RunnerType runnerType;
    public bool applyJump;
    public Vector2 jumpForce;


    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!hasPickedUp && coll.gameObject.tag == "Player")
        {
            hasPickedUp = true;

            mCollider.enabled = false;
            mRenderer.enabled = false;
            managerToNotify.SendMessage("PicksUp", runnerType);

            if (applyJump)
                coll.gameObject.SendMessage("ApplyJump", jumpForce);
        }
    }

    void OnPlayerRespawned()
    {
        hasPickedUp = false;
        mRenderer.enabled = true;
        mCollider.enabled = true;
    }
}
