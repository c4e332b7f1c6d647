using UnityEngine;

/// <summary>
/// Static data of a coin pack, read from Resources/Data/CoinPacks.xml.
/// </summary>
[System.Serializable]
public class CoinPackData
{
	public int id;
	public int quantity;
	public string androidProductId;
	public string iosProductId;
}
