/*
 * Positioning modes and horizontal and vertical anchors, each with a None value.
 */
using UnityEngine;

public enum OGPositioningTypeEnum {
	None,
	Anchor,
	PercentageSpread
};

public enum OGAnchorX {
	None,
	Center,
	Left,
	Right
};

public enum OGAnchorY {
	None,
	Center,
	Top,
	Bottom
};
