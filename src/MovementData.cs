using UnityEngine;

/// <summary>
/// How one runner type moves: its run speed (velocity x is CurrentSpeed x maxSpeed), its jump
/// velocity and the gravity scale used during an air dash.
/// </summary>
[System.Serializable]
public class MovementData
{
	public float maxSpeed = 8f;
	public float jumpForce = 12f;
	public float gravityScaleOnDash = 0f;
}
