using UnityEngine;

/// <summary>
/// Six unlock condition kinds; NONE is zero, so it is the default.
/// </summary>
public enum UnlockConditionType
{
    NONE,
    MAP_LOADING,
    PRE_LEVEL,
    COMPLETE_SCREEN,
    TRIGGER,
    SELECT_WORLD
}
