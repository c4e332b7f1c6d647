/*
 * Deactivates its own GameObject as soon as Awake runs.
 */
using UnityEngine;

public class LowDeviceDisabler : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
