/*
 * Tracks whether a Player-tagged collider is inside its trigger in switchable. It sets switchable
 * on enter or stay and clears it on exit.
 */
using UnityEngine;

public class NegaterSwitch : MonoBehaviour {
	public bool switchable;
	public bool switched;
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			switchable = true;}
	}
			
	void OnTriggerStay(Collider other){
		if(other.tag == "Player"){
			switchable = true;}
	}
			
	
	void OnTriggerExit(Collider other){
		if(other.tag == "Player"){
			switchable = false;}
	}
}
