/*
 * Tags itself "fogdot" and removes itself as soon as a Player-tagged collider enters or stays in
 * its trigger.
 */
using UnityEngine;
 
public class FogOfWar : MonoBehaviour {
	
	private void Awake() {
		gameObject.tag = "fogdot";
	}
	
	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			Destroy(gameObject);
		}
	}
	private void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			Destroy(gameObject);
		}
	}
}
