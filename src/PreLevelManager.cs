using UnityEngine;
using System.Collections;

/// <summary>
/// The pre-level panel's logic: buys power-ups for the coming run with the player's coins, and
/// on Go hands them to the HUD, starts its countdown and, when the countdown is over, the run.
/// </summary>
public class PreLevelManager : MonoBehaviour
{
	public HudManager hud;

	private ActivatedPowerUpData[] activatedPowerUps;
	private bool goPressed;

	void Awake()
	{
		int count = DataManager.GetInstance().powerUpStaticData.Length;
		activatedPowerUps = new ActivatedPowerUpData[count];
		for (int i = 0; i < count; i++)
			activatedPowerUps[i] = new ActivatedPowerUpData();
	}

	void Start()
	{
		if (hud == null)
			hud = FindObjectOfType(typeof(HudManager)) as HudManager;
	}

	/// <summary>
	/// Pays the power-up's price and activates it at the player's level of it; false when it is
	/// already bought or the coins are short.
	/// </summary>
	public bool TryToBuy(PowerUpData data)
	{
		if (activatedPowerUps[data.id].activated)
			return false;
		PlayerDataManager playerDataManager = PlayerDataManager.GetInstance();
		int price = DataManager.GetInstance().GetPowerUpStaticData(data.id).price;
		if (playerDataManager.globalData.nbCoins < price)
			return false;
		playerDataManager.UpdateCoinsValue(price);
		activatedPowerUps[data.id].activated = true;
		activatedPowerUps[data.id].level = playerDataManager.GetPlayerPowerUpLevel(data.id);
		return true;
	}

	/// <summary>
	/// The Go button (once).
	/// </summary>
	public void OnGoButtonPressed()
	{
		if (goPressed)
			return;
		goPressed = true;
		hud.OnGoButtonPressed();
		hud.SendMessage("EnablePowerUps", activatedPowerUps);
		hud.countDownDisplayed = true;
		hud.Activate(true);
		StartCoroutine(WaitForCountdown());
	}

	IEnumerator WaitForCountdown()
	{
		while (hud.countDownDisplayed)
			yield return null;
		PlayerController.GetInstance().BeginRun();
	}
}
