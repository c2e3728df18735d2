/*
 * Groups boolean movement and outcome flags; System.Serializable lets Unity serialize them and
 * show them in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class states
{
	/// <summary>
	/// Nothing here keeps these flags exclusive, so several can be true at once.
	/// </summary>
	public bool standingStill;
	public bool running;
	public bool airControlling;
	public bool inAir;
	public bool jumping;
	public bool shiftUpFalling;
	public bool shiftSideFalling;
	public bool pusherFalling;
	public bool falling;
	public bool climbing;
	public bool won;
	public bool dead; //trumps all
}
