using UnityEngine;

/// <summary>
/// Data block of a trap, held by the scene. No code reads a member of it yet.
/// </summary>
[System.Serializable]
public class TrapData
{
}
