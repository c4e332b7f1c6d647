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

	private Queue<TutorialData> waiting = new Queue<TutorialData>();
	private Queue<bool> waitingPauses = new Queue<bool>();
	private TutorialData current;
	private bool pausedGame;

	public TutorialData Current {
		get { return current; }
	}

	public void EnableTutorial(TutorialData data, bool pauseGame)
	{
		if (current != null)
		{
			waiting.Enqueue(data);
			waitingPauses.Enqueue(pauseGame);
			return;
		}
		Show(data, pauseGame);
	}

	void Show(TutorialData data, bool pauseGame)
	{
		current = data;
		LocalizationManager localizationManager = DataManager.GetInstance().getLocalizationManager();
		if (titleLabel != null)
			titleLabel.text = localizationManager.GetText(data.titleKey);
		if (textLabel != null)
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
			Show(waiting.Dequeue(), waitingPauses.Dequeue() || pausedGame);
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
