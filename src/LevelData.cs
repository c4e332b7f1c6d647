using UnityEngine;

/// <summary>
/// Static data of a level, read with its world from Resources/Data/Worlds.xml. badgeAmount -1 means
/// badges never open the level; price is the coin price the unlock panel asks.
/// </summary>
[System.Serializable]
public class LevelData
{
	public int id;
	public int worldId;
	public string name;
	public string title;
	public LevelType levelType;
	public MapNodeStatusType defaultStatus;
	public float timeToAchieve;
	public int badgeAmount;
	public int price;
	public string levelToLoad;
	public string availableMatToApply;
	public string unavailableMatToApply;
	public string galleryThumbnailName;
	public string galleryScreenName;
	public string galleryImageTitle;
}
