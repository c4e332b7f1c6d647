/*
 * Turns a WaitForHit(true) message into a single HitByPlayer message to notifyObjectWhenHit on the
 * next Update. The flag is cleared first, so it fires once per request.
 */
using UnityEngine;

public class HitBoxArea2D : MonoBehaviour
{
    PlayerController playerController;
    bool waitForHit;
    public GameObject notifyObjectWhenHit;

    void Awake()
    {
        playerController = PlayerController.GetInstance();

    }
    void Start()
    {
    }

    void WaitForHit(bool b)
    {
        waitForHit = b;
    }

    void Update()
    {
        if (waitForHit)
        {
            waitForHit = false;
            notifyObjectWhenHit.SendMessage("HitByPlayer");
        }
    }
}
