/*
 * An isCollidingTrigger that also carries one of eight corner orientations.
 */
using UnityEngine;

public class noShiftTrigger : isCollidingTrigger {
	public enum orientations{NorthEast, EastNorth, EastSouth, SouthEast, SouthWest, WestSouth, WestNorth, NorthWest};
	public orientations orientation;
}
