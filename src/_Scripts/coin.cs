/*
 * When a Player-tagged collider enters and the player isn't dead, adds one to the worldManager's
 * collectedCoins, requests coinGet or airCoinGrab by whether the player is grounded, and destroys
 * the coin.
 */
using UnityEngine;

public class coin : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
			if(!player.isDead){
				worldManager manager = (worldManager)FindObjectOfType(typeof(worldManager));
				manager.collectedCoins++;
				if(player.gTrig.isGrounded){
					player.aManager.remotePlay("coinGet", 0.1f, PlayMode.StopSameLayer);
				}else{
					player.aManager.remotePlay("airCoinGrab", 0.1f, PlayMode.StopSameLayer);
				}
				Destroy(gameObject);
			}
		}
	}
}
