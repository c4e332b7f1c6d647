using UnityEngine;

/// <summary>
/// Hearts of the player: RunnerData.startHealth at each life, one taken by each hit.
/// </summary>
public class PlayerHealthManager : MonoBehaviour
{
	private RunnerData data;
	private int currentHealth;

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
	}

	/// <summary>
	/// Takes a heart and returns the hearts left.
	/// </summary>
	public int TakeDamage()
	{
		currentHealth--;
		return currentHealth;
	}
}
