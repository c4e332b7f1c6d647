using UnityEngine;

/// <summary>
/// Static data of a power-up, read from Resources/Data/PowerUps.xml. levelData holds the value of
/// each upgrade level (seconds for the time bonus); levelPrices[i] is the price to go from level i
/// to i+1; price is what one use costs before a level.
/// </summary>
[System.Serializable]
public class PowerUpData
{
	public int id;
	public string name;
	public string description;
	public int price;
	public float[] levelData;
	public int[] levelPrices;
}
