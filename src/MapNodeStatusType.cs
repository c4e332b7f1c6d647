using UnityEngine;

/// <summary>
/// Four map node states, explicitly numbered zero to three in order.
/// </summary>
public enum MapNodeStatusType
{
    UNAVAILABLE = 0,
    LOCKED = 1,
    AVAILABLE = 2,
    COMPLETE = 3
}
