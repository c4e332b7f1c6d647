/*
 * Lists distribution channels numbered implicitly from zero, so Count equals their number.
 */
using UnityEngine;

public enum Channels
{
	Q360,
	MI,
	M4399,
	MM,
	MITV,
	WDJ,
	M91,
	DuoKu,
	MyApp,
	UC,
	Uni,
	UniTV,
	Tele,
	TeleTV,
	Oppo,
	Gionee,
	Dcn,
	Vivo,
	Anzhi,
	Zte,
	Sogou,
	MHA,
	Huawei,
	Kugou,
	XiaoLajiao,

	Count
}
