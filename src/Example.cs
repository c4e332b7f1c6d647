/*
 * Starts GA with a key and a channel, turns its logging on, and draws two buttons that call
 * GA.StartLevel and GA.FinishLevel with a fixed name.
 */
using Umeng;
using UnityEngine;

public class Example : MonoBehaviour {
	void Start() {
		GA.StartWithAppKeyAndChannelId("app key", "App Store");
		GA.SetLogEnabled(true);
	}

	void OnGUI() {
		if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel")) {
			GA.StartLevel("your level name");
		}

		if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel")) {
			GA.FinishLevel("your level name");
		}
			

	}
}
