using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a tutorial's title and text (localized) on its panel; Close hides it, or shows the next
/// one when several were asked for at once. A tutorial shown with pauseGame stops time until it
/// is closed.
/// </summary>
public class TutorialDisplayManager : MonoBehaviour
{
	public GameObject panel;
	public UILabel titleLabel;
	public UILabel textLabel;

	private Queue<KeyValuePair<TutorialData, bool>> waiting = new Queue<KeyValuePair<TutorialData, bool>>();
	private TutorialData current;
	private bool pausedGame;

	public TutorialData Current {
		get { return current; }
	}

	public void EnableTutorial(TutorialData data, bool pauseGame)
	{
		if (current != null)
			waiting.Enqueue(new KeyValuePair<TutorialData, bool>(data, pauseGame));
		else
			Show(data, pauseGame);
	}

	void Show(TutorialData data, bool pauseGame)
	{
		current = data;
		LocalizationManager localizationManager = DataManager.GetInstance().getLocalizationManager();
		titleLabel.text = localizationManager.GetText(data.titleKey);
		textLabel.text = localizationManager.GetText(data.textKey);
		panel.SetActive(true);
		if (pauseGame)
		{
			pausedGame = true;
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// The panel's close button.
	/// </summary>
	public void Close()
	{
		if (current == null)
			return;
		current = null;
		if (waiting.Count > 0)
		{
			KeyValuePair<TutorialData, bool> next = waiting.Dequeue();
			Show(next.Key, next.Value || pausedGame);
			return;
		}
		panel.SetActive(false);
		if (pausedGame)
		{
			pausedGame = false;
			Time.timeScale = 1;
		}
	}
}
