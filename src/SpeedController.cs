using UnityEngine;

/// <summary>
/// Run direction of the player. RegularSpeed is the direction the level sends the player (1 right,
/// -1 left); CurrentSpeed is the factor applied this frame (1, -1 or 0 when stopped). Velocity x is
/// CurrentSpeed x maxSpeed (x dashFactor during a dash). The player starts stopped, until
/// StopRunning(false).
/// </summary>
public class SpeedController : MonoBehaviour
{
	public float dashFactor = 2f;

	private float regularSpeed = 1f;
	private float currentSpeed;
	private bool stopped = true;
	private bool dashing;

	public float RegularSpeed {
		get { return regularSpeed; }
		set { regularSpeed = value; }
	}

	public float CurrentSpeed {
		get { return currentSpeed; }
	}

	/// <summary>
	/// Multiplier of maxSpeed: dashFactor while a dash runs, else 1.
	/// </summary>
	public float SpeedFactor {
		get { return dashing ? dashFactor : 1f; }
	}

	/// <summary>
	/// While stopped, every change keeps the speed at 0.
	/// </summary>
	public void ChangeCurrentSpeed(float speed)
	{
		currentSpeed = stopped ? 0 : speed;
	}

	public void ResetToRegularSpeed()
	{
		ChangeCurrentSpeed(regularSpeed);
	}

	public void Dash(bool b)
	{
		dashing = b;
	}

	/// <summary>
	/// true stops the player until StopRunning(false), which sets off at the regular speed.
	/// </summary>
	public void StopRunning(bool b)
	{
		stopped = b;
		dashing = false;
		currentSpeed = b ? 0 : regularSpeed;
	}
}
