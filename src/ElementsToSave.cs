/*
 * Five kinds of saved elements, numbered explicitly from zero to four.
 */
using UnityEngine;

public enum ElementsToSave
{
	OPTIONS = 0,
	MUTE = 1,
	LANGUAGE = 2,
	QUALITY = 3,
	CONTROLS = 4
}
