/*
 * Runs the coin-pack shop. Awake caches the pack data and writes each quantity label, and the
 * OnBuyPack and OnBuyGift handlers pass a fixed pack to Buy. Buy either credits coins directly
 * when the DebugMode preference is 1, or asks PluginManager for the product named "Choco" plus the
 * quantity. The result comes back by name through onProductPurchaseSuccess or
 * onPurchaseFailedEvent. On success, the coins parsed from the product name are credited and every
 * coin label is refreshed.
 */
using UnityEngine;

public class BuyCoinsManager : MonoBehaviour 
{
	DataManager dataManager;
	
	PlayerDataManager playerDataManager;
	
	public UILabel[] prices;
	public UILabel[] quantities;
	
	public UILabel[] chokoAmountToRefresh;

	CoinPackData[] coinData;
	public GameObject waitingForBuyingToBeComplete;
	
	public GameObject joy;
	
	void Awake()
	{
		waitingForBuyingToBeComplete.SetActive (false);
		dataManager = DataManager.GetInstance();
		playerDataManager = PlayerDataManager.GetInstance();
		coinData = dataManager.coinData;
		
		// quantities needs at least as many labels as coinData has packs.
		for (int i = 0; i < coinData.Length; i++)
		{
			quantities[i].text = coinData[i].quantity + "\n巧克力";
		}
		
		// Both product-id arrays read packs 0 to 3, so Awake needs at least four packs.
		string[] androidProductIds = new string[4]{
			coinData[0].androidProductId,
			coinData[1].androidProductId,
			coinData[2].androidProductId,
			coinData[3].androidProductId
		};
		
		string[] iosProductIds = new string[4]{
			coinData[0].iosProductId,
			coinData[1].iosProductId,
			coinData[2].iosProductId,
			coinData[3].iosProductId
		};
	}
	
	public void Buy(CoinPackData data)
	{
		
		string path = PlayerDataManager.GlobalSavePath + "/" + "gift.txt";
		// The gift pack, id 7, is refused as soon as gift.txt exists in PlayerDataManager's save
		// folder.
		if(ES2.Exists(path) && data.id == 7)
		{
			return;
		}
		
		// Calling Awake again reloads coinData, rewrites the quantity labels and hides the waiting
		// object before each purchase.
		Awake ();
		
		if(PlayerPrefs.GetInt("DebugMode", 0) == 1)
		{
			
			path = PlayerDataManager.GlobalSavePath + "/" + "gift.txt";
			
			playerDataManager.BuyCoins(data.quantity);
			if(data.id == 7)
			{
				playerDataManager.UnlockAllLevels();
				playerDataManager.UnlockAllWorlds();
				// This sets this class's own static GlobalSavePath, not PlayerDataManager's. If
				// the worldBoughtAccess1 tag already exists in gift.txt, Buy returns before the
				// coin labels are refreshed.
				GlobalSavePath = Application.persistentDataPath;
				path = GlobalSavePath + "/gift.txt";
				
				if(ES2.Exists(path + "?tag=worldBoughtAccess1"))
				{
					return; 
				}
				
				ES2.Save<bool>(true, path + "?tag=worldBoughtAccess1");
			}
			
			foreach (UILabel tmpLabel in chokoAmountToRefresh)
			{
				tmpLabel.text = "X" + playerDataManager.globalData.nbCoins;
			}
		}
		else
		{
			path = PlayerDataManager.GlobalSavePath + "/" + "gift.txt";
			if(ES2.Exists(path) && data.id == 7)
			{
				return;
			}
			
			// For example, a 400-coin pack requests Choco400, and onProductPurchaseSuccess parses
			// 400 back from that name.
			PluginManager.Purchase("Choco" + data.quantity);
		}
	}
	
	/// <summary>
	/// Each handler uses a fixed index, so coinData needs eight packs for all of them to work.
	/// </summary>
	public void OnBuyPack1()
	{
		Buy(coinData[0]);
	}
	
	public void OnBuyPack2()
	{
		Buy (coinData[1]);
	}
	
	public void OnBuyPack3()
	{
		Buy (coinData[2]);
	}
	
	public void OnBuyPack4()
	{
		Buy (coinData[3]);
	}
	
	public void OnBuyPack5()
	{
		Buy (coinData [4]);
	}
	
	public void OnBuyPack6()
	{
		Buy (coinData[5]);
	}
	
	public void OnBuyPack7()
	{
		Buy (coinData[6]);
	}
	
	public void OnBuyGift()
	{
		Buy (coinData [7]);
	}
	
	void onProductPurchaseSuccess(string item)
	{
		// amount is only the first value passed to Umeng.GA.Pay; the coins credited come from the
		// product name. An item not listed here leaves amount at 0.
		int amount = 0;
		switch (item)
		{
		case "Choco200":
			amount = 1;
			break;
		case "Choco400":
			amount = 2;
			break;
		case "Choco1500":
			amount = 6;
			break;
		case "Choco3500":
			amount = 12;
			break;
		case "Choco6000":
			amount = 18;
			break;
		case "Choco9600":
			amount = 24;
			break;
		case "Choco15000":
			amount = 30;
			break;
		case "Choco5000":
			amount = 30;
			PluginManager.showlog("Choco5000 1");
			playerDataManager.UnlockAllLevels();
			playerDataManager.UnlockAllWorlds();
			GlobalSavePath = Application.persistentDataPath;
			// If the tag already exists, the method returns before crediting coins or hiding the
			// waiting object. Otherwise the tag is written and processing continues.
			path = GlobalSavePath + "/gift.txt";
			
			if(ES2.Exists(path + "?tag=worldBoughtAccess1"))
			{
				PluginManager.showlog("Choco5000 2");
				return;
			}
			PluginManager.showlog("Choco5000 3");
			ES2.Save<bool>(true, path + "?tag=worldBoughtAccess1");
			break;
		}
		
		// Substring(5) drops the "Choco" prefix, so "Choco1500" gives 1500. The item must be that
		// prefix followed by digits, or int.Parse throws.
		int amountBought = int.Parse(item.Substring(5));
		playerDataManager.BuyCoins(amountBought);
		
		foreach (UILabel tmpLabel in chokoAmountToRefresh)
		{
			tmpLabel.text = "X" + playerDataManager.globalData.nbCoins;
		}
		waitingForBuyingToBeComplete.SetActive (false);
		Umeng.GA.Pay((double)amount, Umeng.GA.PaySource.移动, (double)amountBought);
		PlayerPrefs.SetString ("noad", "1");
	}

	
	void onPurchaseFailedEvent()
	{
		waitingForBuyingToBeComplete.SetActive (false);
	}

	/// <summary>
	/// Written by Buy and onProductPurchaseSuccess, and separate from
	/// PlayerDataManager.GlobalSavePath.
	/// </summary>
	public static string GlobalSavePath;
	string path;
}
