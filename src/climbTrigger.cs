/*
 * Reports which single node of a climb point is touching something. node1Colliding is true only
 * when node1 alone touches. node2Colliding is true only when node2 alone touches. If both nodes or
 * neither touch, both flags are false.
 */
using UnityEngine;

public class climbTrigger : MonoBehaviour {
	public CTNode node1;
	public CTNode node2;
	public bool node1Colliding;
	public bool node2Colliding;
	public bool canUse = true;
	
	// Use this for initialization
	void Awake () {
		canUse = true;
	}
	
	// Update is called once per frame
	void Update () {
		tag = "climbTrigger";
		if(node1.isColliding && !node2.isColliding) { 	node1Colliding = true;	node2Colliding = false; 	}
		else 											{	node1Colliding = false; 									}
		if(!node1.isColliding && node2.isColliding) { 	node1Colliding = false;	node2Colliding = true;		}
		else 											{	node2Colliding = false;										}
	}
}
