namespace JALMEZO
{
	/// <summary>
	/// The languages of the game, read from Resources/Data/Languages.xml.
	/// </summary>
	[System.Serializable]
	public class LanguageData
	{
		public LanguageInformation[] availableLanguages;
	}
}
