/*
 * One-shot collectible that disables its collider, notifies a manager, triggers a pick-up
 * animation and plays its sound. A respawn re-enables it, moves it back to its Awake position and
 * restarts the rotating animation.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public GameObject managerToNotify;
    public SpriteRenderer mRenderer;
    public Collider2D mCollider;
    bool hasPickedUp;
    Vector3 originPosition;
    public Animator anim;

    void Awake()
    {
        originPosition = transform.position;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!hasPickedUp && coll.gameObject.tag == "Player")
        {
            PicksUp();

        }
    }

    void PicksUp()
    {
        {
            if (!hasPickedUp)
            {
                hasPickedUp = true;
                mCollider.enabled = false;
                // The manager receives this object's AudioSource component as the message
                // argument.
                managerToNotify.SendMessage("PicksUp", audio);
                if (anim != null)
                    anim.SetTrigger("PickUpChokobongo");

                audio.Play();
            }
        }
    }

    void OnPlayerRespawned()
    {
        hasPickedUp = false;
        mRenderer.enabled = true;
        mCollider.enabled = true;
        transform.position = originPosition;
        if (anim != null)
            anim.SetTrigger("Rotates");
    }
}
