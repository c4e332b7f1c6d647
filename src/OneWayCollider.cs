/*
 * Turns the edge collider into a pass-through trigger on the "Trigger" layer while a qualifying
 * box collider is inside this trigger. It makes the edge solid ground on the "Ground" layer again
 * when that collider leaves.
 */
using UnityEngine;

public class OneWayCollider : MonoBehaviour
{
    public Collider2D edgeCollider;
    bool oneWayCollider;

    void Start()
    {
    }

    void ChangePhysics()
    {
        edgeCollider.isTrigger = oneWayCollider;
        edgeCollider.gameObject.layer = oneWayCollider ? LayerMask.NameToLayer("Trigger") : LayerMask.NameToLayer("Ground");
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Only exact BoxCollider2D types count, not subclasses, and a sword never does.
        if (coll.GetType() == typeof(BoxCollider2D) && coll.gameObject.tag != "Sword")
        {
            oneWayCollider = true;
            ChangePhysics();
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        // The change is reapplied on every stay frame, so one exit restores solid ground only
        // until the next stay frame of any collider still inside.
        if (coll.GetType() == typeof(BoxCollider2D) && coll.gameObject.tag != "Sword")
        {
            oneWayCollider = true;
            ChangePhysics();
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.GetType() == typeof(BoxCollider2D) && coll.gameObject.tag != "Sword")
        {
            oneWayCollider = false;
            ChangePhysics();
        }
    }
}
