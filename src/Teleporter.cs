/*
 * Pairs two trigger pads and, on a repeating cycle, moves the player from one pad to the other.
 * Update counts teleportCountdown down and resets it to checkTime when it runs out. At each reset
 * the ring animation plays, and a grounded player standing on a pad while facing that pad's
 * direction is sent by teleport to the other pad. Chromatic aberration on the Vignetting effect
 * builds up while the player waits on a pad near a pulse, and fades again afterwards. Awake finds
 * the player and the effect that Update and teleport depend on.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {


	/// <summary>
	/// Seconds left until the next pulse. Awake lowers the Inspector value by checkTime, so an
	/// Inspector value of 8 gives a first pulse after 3 seconds of counting.
	/// </summary>
	public float teleportCountdown;
	public float timeOffset = 1.8f;
	public float checkTime = 5.0f;

	public isCollidingTrigger teleporter1;
	public isCollidingTrigger teleporter2;

	/// <summary>
	/// The shiftDirection the player must have on this pad to be sent away. It is also the
	/// direction applied when arriving at this pad, using teleport's codes 1 to 4.
	/// </summary>
	public int teleporter1Direction;
	public int teleporter2Direction;

	public Animation teleAnim;
	private PlayerController player;
	private Vignetting warp;

	/// <summary>
	/// Length in seconds of the warp ramp before a pulse. It also divides the ramp rate, so a
	/// shorter ramp builds up faster.
	/// </summary>
	public float warpStart;
	public float vignettingAmount;

	// Use this for initialization
	void Awake () {
		warpStart = 1.0f;
		vignettingAmount = 100.0f;
		checkTime = 5.0f;
		teleportCountdown = teleportCountdown - checkTime;
		player = (PlayerController) FindObjectOfType(typeof(PlayerController));
		warp = (Vignetting) FindObjectOfType(typeof(Vignetting));
		if(teleAnim) {
			MeshRenderer ring = teleAnim.transform.FindChild("Teleporter").GetComponent<MeshRenderer>();
			ring.material.renderQueue = -1;
			
			climbTrigger BL = null;
			climbTrigger BR = null;
			climbTrigger TL = null;
			climbTrigger TR = null;
			
			if(teleAnim.transform.FindChild("BottomLeftCT")){	BL = teleAnim.transform.FindChild("BottomLeftCT").GetComponent<climbTrigger>(); }
			if(teleAnim.transform.FindChild("BottomRightCT")){	BR = teleAnim.transform.FindChild("BottomRightCT").GetComponent<climbTrigger>(); }
			if(teleAnim.transform.FindChild("TopLeftCT")){		TL = teleAnim.transform.FindChild("TopLeftCT").GetComponent<climbTrigger>(); }
			if(teleAnim.transform.FindChild("TopRightCT")){		TR = teleAnim.transform.FindChild("TopRightCT").GetComponent<climbTrigger>(); }
			
			if(BL) {
				// Puts the two nodes of each corner climb trigger at fixed local offsets inside
				// the ring. Corners that have no such child are skipped.
				BL.node1.transform.localPosition = new Vector3(0.24f, 0.7f, 0.0f);
				BL.node2.transform.localPosition = new Vector3(0.7f, 0.24f, 0.0f);
			}
			if(BR) {
				BR.node1.transform.localPosition = new Vector3(0.24f, 0.7f, 0.0f);
				BR.node2.transform.localPosition = new Vector3(0.7f, 0.24f, 0.0f);
			}
			if(TL) {
				TL.node1.transform.localPosition = new Vector3(0.24f, 0.7f, 0.0f);
				TL.node2.transform.localPosition = new Vector3(0.7f, 0.24f, 0.0f);
			}
			if(TR) {
				TR.node1.transform.localPosition = new Vector3(0.24f, 0.7f, 0.0f);
				TR.node2.transform.localPosition = new Vector3(0.7f, 0.24f, 0.0f);
			}
		}
	}
	
	void Update () {
		
		
		// Nothing happens during the first 4.8 seconds after a level load, so neither the
		// countdown nor the warp advances then.
		if(Time.timeSinceLevelLoad > 4.8f) {
			if(teleporter1.isColliding && teleporter1.collidingWith.tag == "Player" && player.gTrig.isGrounded && teleportCountdown < warpStart) {
				// This rises by vignettingAmount / warpStart per second. With the defaults that is
				// 100 per second for the final second before a pulse. It applies only while the
				// player is grounded on a pad, in either direction.
				warp.chromaticAberrationIntensity += (Time.deltaTime*vignettingAmount)/warpStart;
			}
			if(teleporter2.isColliding && teleporter2.collidingWith.tag == "Player" && player.gTrig.isGrounded && teleportCountdown < warpStart) {
				warp.chromaticAberrationIntensity += (Time.deltaTime*vignettingAmount)/warpStart;
			}

			// Outside the ramp window the intensity falls at the same rate until it reaches 0. The
			// clamp keeps it from going negative.
			if(teleportCountdown > warpStart) {
				if(warp.chromaticAberrationIntensity > 0.0f) {
					warp.chromaticAberrationIntensity -= (Time.deltaTime*vignettingAmount)/warpStart;
				}
				if(warp.chromaticAberrationIntensity <= 0.0f) {
					warp.chromaticAberrationIntensity = 0.0f;
				}
			}

			if(teleportCountdown > 0.0f) {
				teleportCountdown -= Time.deltaTime;
			}
			else {
				// The countdown restarts at checkTime, which is 5 seconds, so pulses repeat every
				// 5 seconds of level time after the first one.
				teleportCountdown = checkTime;
				if(teleAnim) {
					teleAnim.Play("teleporterAnim");
				}

				// A player who is stopped, airborne, or facing a different direction stays on the
				// pad. Pad 1 sends the player to pad 2 and gives pad 2's direction.
				if (teleporter1.isColliding && player.shiftDirection == teleporter1Direction && (teleporter1.collidingWith).tag == "Player" && player.gTrig.isGrounded && !player.stopped) { 
					teleport(teleporter2.transform.position, teleporter2Direction);
				}

				if (teleporter2.isColliding && player.shiftDirection == teleporter2Direction && (teleporter2.collidingWith).tag == "Player" && player.gTrig.isGrounded && !player.stopped) { 
					teleport(teleporter1.transform.position, teleporter1Direction);
				}
			}

		}
	}

	private void teleport (Vector3 position, int shiftDirection) {
	 	// Codes 1, 2, 3 and 4 set gravity to South, East, North and West. Each code also rolls the
	 	// player by 0, 90, 180 or 270 degrees about z. Any other code leaves gravity and rotation
	 	// as they were but still moves the player and stores the code.
	 	switch(shiftDirection) {

		    case 1:
			    player.currentGD = PlayerController.gravityDirections.South;
				player.transform.eulerAngles = Vector3.zero;  
		    	break;
		   
		    case 2:
			    player.currentGD = PlayerController.gravityDirections.East;
			    player.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f); 
		    	break;
		   
		    case 3:
			    player.currentGD = PlayerController.gravityDirections.North;
			    player.transform.eulerAngles = new Vector3(0.0f, 0.0f, 180.0f);  
		    	break;
		    
		    case 4:
			    player.currentGD = PlayerController.gravityDirections.West;
			    player.transform.eulerAngles = new Vector3(0.0f, 0.0f, 270.0f);  
		    	break;
		}

		// Only x and y come from the pad; z is forced to 0.
		player.transform.position = new Vector3(position.x, position.y, 0.0f );
		player.shiftDirection = shiftDirection;
		Cam cam = (Cam)FindObjectOfType(typeof(Cam));
		// The camera is re-centred after the move.
		cam.resetPos();

	}
}
