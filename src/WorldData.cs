using UnityEngine;

/// <summary>
/// Static data of a world, read from Resources/Data/Worlds.xml. badgeAmount is the badge total that
/// unlocks a LOCKED world.
/// </summary>
[System.Serializable]
public class WorldData
{
	public int id;
	public string name;
	public MapNodeStatusType defaultStatus;
	public int badgeAmount;
	public LevelData[] levels;
}
