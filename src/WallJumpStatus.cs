using UnityEngine;

/// <summary>
/// Three wall jump states; NONE is zero, so it is the default.
/// </summary>
public enum WallJumpStatus
{
    NONE,
    GROUNDED_THEN_JUMP,
    NOT_GROUNDED_THEN_JUMP
}
