/*
 * Three duration sizes with explicit values zero to two, SHORT first.
 */
using UnityEngine;

public enum DestroyDurationType
{
	SHORT = 0,
	MEDIUM = 1,
	LONG = 2
}
