using UnityEngine;

/// <summary>
/// Two shop tabs with explicit values, BONUS zero and COINS one.
/// </summary>
public enum ShopTabType
{
	BONUS = 0,
	COINS = 1
}
