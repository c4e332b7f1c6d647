/*
 * Shows the player's saved coin and badge totals, each as "X" followed by the count, read once
 * when the menu wakes.
 */
using UnityEngine;

public class HudMainMenuManager : MonoBehaviour {

	public UILabel coinLabel;
	public UILabel badgeLabel;
	
	private PlayerDataManager playerDataManager;
	
	private void Awake () {
		playerDataManager = PlayerDataManager.GetInstance();
		OnRefresh();
	}
	
	private void OnRefresh () {
		coinLabel.text = "X" + playerDataManager.globalData.nbCoins;
		badgeLabel.text = "X" + playerDataManager.globalData.nbBadges;
	}
}
