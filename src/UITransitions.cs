/*
 * Enums naming slide directions and screen anchors for placing UI elements on or off screen.
 */
using UnityEngine;

public enum UITransitions
{
	NONE = 0,
	RIGHT = 1,
	RIGHT_TOP = 2,
	RIGHT_CENTER = 3,
	RIGHT_BOTTOM = 4,
	
	LEFT = 5,
	LEFT_TOP = 6,
	LEFT_CENTER = 7,
	LEFT_BOTTOM = 8,
	
	TOP = 9,
	CENTER_TOP = 10,
	BOTTOM = 11,
	CENTER_BOTTOM = 12
}

public enum PositionType
{
	TOP_ON_SCREEN = 0,
	TOP_OFF_SCREEN = 1,
	BOTTOM_ON_SCREEN = 2,
	BOTTOM_OFF_SCREEN = 3,
	LEFT_ON_SCREEN = 4,
	LEFT_OFF_SCREEN = 5,
	RIGHT_ON_SCREEN = 6,
	RIGHT_OFF_SCREEN = 7,
	CENTER_OF_SCREEN_X = 8,
	CENTER_OF_SCREEN_Y = 9,
	CURRENT_X = 10,
	CURRENT_Y = 11
}

public enum UIAxisX
{
	/// <summary>
	/// No explicit values, so members number from 0 in order, and reordering changes stored values.
	/// </summary>
	LEFT,
	RIGHT,
	CENTER,
	CURRENT
}

public enum UIAxisY
{
	TOP,
	BOTTOM,
	CENTER,
	CURRENT
}
