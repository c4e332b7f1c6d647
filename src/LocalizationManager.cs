using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the texts of the current language, read from Resources/Localization/&lt;identifier&gt;.txt:
/// one "[KEY]=text" a line, "\n" in a text is a line break, lines starting with # are comments.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	Dictionary<string, string> texts = new Dictionary<string, string>();
	public string currentLanguage;

	public void setCurrentLanguage(LanguageInformation info)
	{
		texts.Clear();
		currentLanguage = info.identifier;
		TextAsset asset = Resources.Load("Localization/" + info.identifier) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Missing localization " + info.identifier);
			return;
		}
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			int equal = line.IndexOf('=');
			if (line.StartsWith("#") || equal <= 0)
				continue;
			texts[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Replace("\\n", "\n");
		}
	}

	public string GetText(string key)
	{
		string text;
		if (key != null && texts.TryGetValue(key, out text))
			return text;
		return key;
	}
}
