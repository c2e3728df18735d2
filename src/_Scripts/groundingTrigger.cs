/*
 * Tracks whether this trigger rests on a solid, non-Player collider and reports changes in state:
 * Enter or Exit on the frame they happen, which LateUpdate turns into Stay or ExitStay.
 */
using UnityEngine;

public class groundingTrigger : MonoBehaviour {
	public bool isGrounded;
	public Collider collidingWith;
	public string state = "ExitStay";

	void OnTriggerEnter(Collider other){
		land(other);
	}

	void OnTriggerStay(Collider other){
		land(other);
	}

	void land(Collider other){
		//triggers and the player's own colliders are not ground
		if(other.isTrigger || other.tag == "Player"){ return; }
		if(!isGrounded){
			state = "Enter";
		}
		isGrounded = true;
		collidingWith = other;
	}

	void OnTriggerExit(Collider other){
		// Leaving any collider other than the one last landed on keeps the grounding.
		if(isGrounded && other == collidingWith){
			isGrounded = false;
			state = "Exit";
		}
	}

	void LateUpdate(){
		if(state == "Enter"){
			state = "Stay";
		}else if(state == "Exit"){
			state = "ExitStay";
			collidingWith = null;
		}
	}
}
