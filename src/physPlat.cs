/*
 * Each frame, records whether the found PlayerController is grounded on this object's collider.
 */
using UnityEngine;

public class physPlat : MonoBehaviour {
	public bool playerStanding;

	void Update(){
		PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		playerStanding = player && player.gTrig.isGrounded && player.gTrig.collidingWith == collider;
	}
}
