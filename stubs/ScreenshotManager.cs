// Plain stand-in of the device ScreenshotManager plugin: the photo album is the folder Album/ under persistentDataPath.
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	/// <summary>Copies an existing image file into the album (Album/ under persistentDataPath); the flag is not used.</summary>
	public static IEnumerator SaveExisting(string path, bool flag)
	{
		string album = Path.Combine(Application.persistentDataPath, "Album");
		Directory.CreateDirectory(album);
		if (File.Exists(path))
		{
			File.Copy(path, Path.Combine(album, Path.GetFileName(path)), true);
		}
		else
			Debug.LogError("ScreenshotManager: no file " + path);
		yield return null;
	}
}
