/*
 * Edge anchors as separate bits, so values combine with bitwise OR.
 */
using UnityEngine;

public enum AnchorType
{
	ANCHOR_NONE = 0x00, 
	ANCHOR_LEFT = 0x01,
	ANCHOR_TOP = 0x02, 
	ANCHOR_RIGHT = 0x04, 
	ANCHOR_BOTTOM = 0x08, 
	/// <summary>
	/// 0x0F is LEFT, TOP, RIGHT and BOTTOM set together.
	/// </summary>
	AHCHOR_ALL = 0x0F  
}
