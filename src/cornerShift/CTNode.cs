/*
 * Gives each corner node a blocker. On Start it loads the cornerShiftBlocker prefab, parents it to
 * this node, and places it according to the parent object's name (one of four corners) and this
 * node's compass orientation. It also sets the blocker's own orientation to name the corner and
 * side it guards. The trigger callbacks keep isColliding true while an object tagged Player is
 * inside this node's trigger.
 */
using UnityEngine;

public class CTNode : MonoBehaviour {
	public enum orientations{North, South, East, West};
	public CTNode.orientations orientation;
	public bool isColliding;
	
	void Start(){
		// Spawned at the world origin; assigning the parent keeps that world position, so a corner
		// and orientation pair with no branch below leaves the blocker at the origin.
		GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("cornerShiftBlocker", typeof(GameObject)), Vector3.zero, Quaternion.Euler(0, 0, 0));
		temp.transform.parent = transform;
		noShiftTrigger block = temp.GetComponent<noShiftTrigger>();
		// transform.parent must exist or this check throws. Each corner accepts two orientations,
		// and the blocker takes one of two local layouts: unrotated at (-0.055, 0.1), or turned 90
		// degrees about z at (0.2, -0.055).
		if(transform.parent.name == "TopLeftCT"){
			if(orientation == CTNode.orientations.South){
				temp.transform.localPosition = new Vector3(-0.055f, 0.1f, 0);
				temp.transform.localEulerAngles = (Vector3.zero);
				block.orientation = noShiftTrigger.orientations.NorthWest;
			}
			if(orientation == CTNode.orientations.East){
				temp.transform.localPosition = new Vector3(0.2f, -0.055f, 0);
				temp.transform.localEulerAngles = new Vector3(0, 0, 90);
				block.orientation = noShiftTrigger.orientations.WestNorth;
			}
		}
		if(transform.parent.name == "TopRightCT"){
			if(orientation == CTNode.orientations.South){
				temp.transform.localPosition = new Vector3(0.2f, -0.055f, 0);
				temp.transform.localEulerAngles = new Vector3(0, 0, 90);
				block.orientation = noShiftTrigger.orientations.NorthEast;
			}
			if(orientation == CTNode.orientations.West){
				temp.transform.localPosition = new Vector3(-0.055f, 0.1f, 0);
				temp.transform.localEulerAngles = (Vector3.zero);
				block.orientation = noShiftTrigger.orientations.EastNorth;
			}
		}
		if(transform.parent.name == "BottomRightCT"){
			if(orientation == CTNode.orientations.West){
				temp.transform.localPosition = new Vector3(0.2f, -0.055f, 0);
				temp.transform.localEulerAngles = new Vector3(0, 0, 90);
				block.orientation = noShiftTrigger.orientations.EastSouth;
			}
			if(orientation == CTNode.orientations.North){
				temp.transform.localPosition = new Vector3(-0.055f, 0.1f, 0);
				temp.transform.localEulerAngles = (Vector3.zero);
				block.orientation = noShiftTrigger.orientations.SouthEast;
			}
		}
		if(transform.parent.name == "BottomLeftCT"){
			if(orientation == CTNode.orientations.North){
				temp.transform.localPosition = new Vector3(0.2f, -0.055f, 0);
				temp.transform.localEulerAngles = new Vector3(0, 0, 90);
				block.orientation = noShiftTrigger.orientations.SouthWest;
			}
			if(orientation == CTNode.orientations.East){
				temp.transform.localPosition = new Vector3(-0.055f, 0.1f, 0);
				temp.transform.localEulerAngles = (Vector3.zero);
				block.orientation = noShiftTrigger.orientations.WestSouth;
			}
		}
	}
	void OnTriggerEnter( Collider collision ) {
        if(collision.tag == "Player"){
        	isColliding = true;
       	}
    }
    /// <summary>
    /// Stay sets the flag on each physics step the player remains inside, not only on entry.
    /// </summary>
    void OnTriggerStay( Collider collision ) {
        if(collision.tag == "Player"){
        	isColliding = true;
       	}
    }
    /// <summary>
    /// Exit clears the flag; nothing else in this class resets isColliding.
    /// </summary>
    void OnTriggerExit( Collider collision ) {
        if(collision.tag == "Player"){
        	isColliding = false;
       	}
    }
}
