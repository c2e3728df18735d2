/*
 * Puts an object on layer 9 at wake and moves it to layer 8 once it becomes visible. The move
 * happens only if the camera can move, is not zoomed out and is not on the death screen, the gate
 * has not ended the level, the player is neither dead nor won, and the HUD is in play.
 */
using UnityEngine;

public class hideUntilShown : MonoBehaviour {
	private Cam cam;
	public bool hidden;
	public hideUntilShown[] siblings;
	private gate Gate;
	private PlayerController player;
	
	void Awake () {
		hidden = true;
		cam = (Cam)FindObjectOfType(typeof(Cam));
		Gate = (gate)FindObjectOfType(typeof(gate));
		player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		gameObject.layer = 9;
	}
	void OnBecameVisible(){
		// Cleared before the checks, so hidden reads false even when the layer stays at 9 until
		// the next time the object becomes visible.
		hidden = false;
		if(cam.zoomOut==false && Gate.endLevel==false && cam.screenIsDeath==false && player.doing.dead==false && player.doing.won==false && cam.move==true && cam.hud.gameState == HUD.gameStates.play && hidden==false){
            Unhide();
		}
	}
	void Unhide(){
		if(Gate.endLevel == false && cam.screenIsDeath == false && player.doing.dead == false && player.doing.won == false && cam.move == true && cam.hud.gameState == HUD.gameStates.play){
			gameObject.layer = 8;
			hidden = false;
		}
	}
}
