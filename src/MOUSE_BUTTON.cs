/*
 * Mouse button indices: left is 0, right is 1.
 */
using UnityEngine;

public enum MOUSE_BUTTON
{
	LEFT = 0x00,
	RIGHT = 0x01
}
