/*
 * Selectable game modes, numbered from zero in declaration order.
 */
using UnityEngine;

public enum GameModes
{
	MainGameMode,
	TreasureGameMode,
	SpeedGameMode,
	CrashTileGameMode,
}
