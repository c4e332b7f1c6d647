using UnityEngine;

/// <summary>
/// Static data of a tutorial, read from Resources/Data/Tutorials.xml; the id is also its index in
/// the array. titleKey and textKey are localization keys of what it shows.
/// </summary>
[System.Serializable]
public class TutorialData
{
	public int id;
	public UnlockConditionType conditionType;
	public string unlockArg;
	public string titleKey;
	public string textKey;
}
