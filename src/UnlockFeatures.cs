using UnityEngine;

/// <summary>
/// Three unlockable features; NONE is zero, so it is the default.
/// </summary>
public enum UnlockFeatures
{
    NONE,
    HIT,
    DASH
}
