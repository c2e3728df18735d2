/*
 * Ends the level once when the living player enters: a computerGate calls insert on the
 * animationManager, a gate neither normal nor computer calls fillGravityWell, applyPiece stores
 * pieceName through xmlWriter, and Update then counts seconds in endLevelTime.
 */
using UnityEngine;

public class gate : MonoBehaviour {
	public bool endLevel;
	public float endLevelTime;
	public float waitBeforeVictoryScreen = 2;
	public bool normalGate;
	public bool computerGate;
	public bool finalGate;
	public string pieceName;
	public bool applyPiece;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
			if(!player.isDead && !endLevel){
				// Setting it before the calls makes every later entry skip this block.
				endLevel = true;
				animationManager aManager = (animationManager)FindObjectOfType(typeof(animationManager));
				if(computerGate){
					aManager.insert();
				}
				if(!normalGate && !computerGate){
					aManager.fillGravityWell();
				}
				if(applyPiece){
					xmlWriter.instance.setPiece(pieceName, true);
				}
			}
		}
	}

	void Update(){
		if(endLevel){
			endLevelTime += Time.deltaTime;
		}
	}
}
