/*
 * Lists games numbered implicitly from zero, so Count equals their number.
 */
using UnityEngine;

public enum DalbeTraGames
{
	Minigore2 = 0,
	ACS,
	DD,
	GrannySmith,
	Sprinkle,
	AntHill,
	GemLegend,
	TotalRecoil,
	ToTheEnd,
	RollerRally,
	MarcusLevel,
	Shadomania,
	InsideOut,
	OneMoreBeer,
	Count
}
