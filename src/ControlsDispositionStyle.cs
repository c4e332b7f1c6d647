/*
 * Two control disposition styles with explicit values, REGULAR zero, GOOFY one.
 */
using UnityEngine;

public enum ControlsDispositionStyle
{
	REGULAR = 0,
	GOOFY = 1
}
