/*
 * Records the latest collider inside this trigger and its position; when a Player enters and
 * enterMessage is set, that message goes to every GameObject, carrying this trigger as argument if
 * sendSelfWithMessage is set.
 */
using UnityEngine;

public class isCollidingTrigger : MonoBehaviour {
	public bool isColliding;
	public Collider collidingWith;
	public Vector3 collidingWithPos;
	public string enterMessage;
	public bool sendSelfWithMessage;

	void OnTriggerEnter(Collider other){
		isColliding = true;
		collidingWith = other;
		collidingWithPos = other.transform.position;
		if(other.tag == "Player" && enterMessage != null && enterMessage != ""){
			foreach(GameObject obj in (GameObject[])FindObjectsOfType(typeof(GameObject))){
				if(sendSelfWithMessage){
					obj.SendMessage(enterMessage, this, SendMessageOptions.DontRequireReceiver);
				}else{
					obj.SendMessage(enterMessage, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	void OnTriggerStay(Collider other){
		isColliding = true;
		collidingWith = other;
		collidingWithPos = other.transform.position;
	}

	void OnTriggerExit(Collider other){
		// Any exit clears the flag, even while another collider is still inside.
		isColliding = false;
		collidingWith = null;
	}
}
