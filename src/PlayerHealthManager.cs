using UnityEngine;

/// <summary>
/// Hearts of the player: RunnerData.startHealth at each life; a hit takes one, then none is taken
/// for RunnerData.hitCooldown seconds.
/// </summary>
public class PlayerHealthManager : MonoBehaviour
{
	private RunnerData data;
	private int currentHealth;
	private float lastHitTime = -1;

	public int CurrentHealth {
		get { return currentHealth; }
	}

	void Awake()
	{
		data = GetComponent<PlayerController>().data;
		ResetHealth();
	}

	public void ResetHealth()
	{
		currentHealth = data.startHealth;
		lastHitTime = -1;
	}

	/// <summary>
	/// False while the cooldown of the last hit runs or when no heart is left.
	/// </summary>
	public bool CanBeHurt()
	{
		return currentHealth > 0 && (lastHitTime < 0 || Time.time - lastHitTime >= data.hitCooldown);
	}

	/// <summary>
	/// Takes a heart and returns the hearts left.
	/// </summary>
	public int TakeDamage()
	{
		currentHealth--;
		lastHitTime = Time.time;
		return currentHealth;
	}
}
