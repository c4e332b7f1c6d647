using UnityEngine;

/// <summary>
/// A language of the game; identifier names its text file in Resources/Localization.
/// </summary>
[System.Serializable]
public class LanguageInformation
{
	public int id;
	public string identifier;
	public string flagSpriteName;
}
