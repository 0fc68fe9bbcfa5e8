/*
 * Holds shared fixed values: banner dimensions, a movement speed, mode and factory name strings, a
 * restart key and an aspect ratio.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Constants : MonoBehaviour
{
	[NonSerialized] public readonly static Vector2 BANNER_SIZE = new Vector2(640, 100);
	/// <summary>
	/// Derived from BANNER_SIZE, so 640 / 2 and 100 / 2 give (320, 50); static fields initialise in
	/// textual order, so BANNER_SIZE must stay above this line.
	/// </summary>
	[NonSerialized] public readonly static Vector2 HALF_BANNER_SIZE = new Vector2(BANNER_SIZE.x / 2, BANNER_SIZE.y / 2);
	
	[NonSerialized] public const float MOVEMENT_SPEED = 4f;
	
	[NonSerialized] public const string MENU_MAIN_MODE = "MainMenu";
	[NonSerialized] public const string SELECT_EPISODE_MODE = "Episode";
	[NonSerialized] public const string TELEPORT_FACTORY_NAME = "TeleportFactory";
	[NonSerialized] public const string DOOR_FACTORY_NAME = "DoorFactory";
	[NonSerialized] public const string ITEM_FACTORY_NAME = "ItemFactory";
	[NonSerialized] public const string MONEY_ITEM_FACTORY_NAME = "MoneyItemFactory";
	[NonSerialized] public const string TRAP_FACTORY_NAME = "TrapFactory";
	
	[NonSerialized] public const string RESTART_LEVEL_KEY = "RESTART_LEVEL_KEY";
	
	[NonSerialized] public const float IPAD_ASPECT_RATIO = 1.5f;
}
