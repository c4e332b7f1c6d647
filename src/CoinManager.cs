using UnityEngine;

/// <summary>
/// Counts the coins picked in the run and shows the count on the HUD.
/// </summary>
public class CoinManager : MonoBehaviour
{
	public HudManager hud;
	private int nbCoin;

	public int NbCoin {
		get { return nbCoin; }
		set { nbCoin = value; }
	}

	void Start()
	{
		if (hud == null)
			hud = FindObjectOfType(typeof(HudManager)) as HudManager;
	}

	/// <summary>
	/// Sent by a Collectible with its own AudioSource, which plays the pickup sound itself.
	/// </summary>
	public void PicksUp(AudioSource source)
	{
		nbCoin++;
		RefreshHud();
	}

	public void RefreshHud()
	{
		if (hud != null)
			hud.SendMessage("OnCoinPickUp", nbCoin);
	}
}
