using UnityEngine;

/// <summary>
/// Static data of an achievement, read from Resources/Data/Achievements.xml; the id is the
/// AchievementType value and levels are the amounts of each tier.
/// </summary>
[System.Serializable]
public class AchievementData
{
	public int id;
	public string name;
	public string description;
	public string iconName;
	public int[] levels;
}
