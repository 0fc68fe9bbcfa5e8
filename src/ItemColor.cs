/*
 * Item colors; NONE_COLOR is zero, so a default ItemColor means none.
 */
using UnityEngine;

public enum ItemColor
{
	NONE_COLOR = 0x0, 
	COLOR_RED = 0x1,
	COLOR_BLUE = 0x2,
	COLOR_GREEN = 0x3,
	COLOR_PURPLE = 0x4
}
