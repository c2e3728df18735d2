/*
 * Drives the player model's legacy Animation component, its one-shot sounds and short position
 * locks for every player action. Other scripts start coroutines such as land, the shifts, climb or
 * the switch pickups. Each one sets a public busy flag, snaps the player to a computed spot, often
 * turns physics off by making the rigidbody kinematic and the collider a trigger, plays a clip,
 * and waits set fractions of its length before undoing it all. Update reads those flags and
 * PlayerController's doing state every frame to pick idle, run, jump, fall or death clips. It also
 * keeps re-applying holdPosLoc or the climb node's position while a lock is set. Start must run
 * first: it caches the scene managers, loads the extra clips, sets layers and wrap modes, and
 * starts spawn.
 */
using UnityEngine;
using System.Collections;

public class animationManager : MonoBehaviour {	
	//managers and triggers	
	private PlayerController player;
	private worldManager manager;
	private Cam cam;
	private effectManager eManager;		
	
	//player sound effects
	public AudioClip sf_shift1;
	public AudioClip sf_shift2;	
	public AudioClip sf_land;
	public AudioClip sf_moverActivate;
	public AudioClip sf_climb;
	public AudioClip sf_killer;	
	public AudioClip sf_footstep;	
	public AudioClip sf_spawner;
	public AudioClip sf_noShift;
		
	//animations to call from other scripts	
	public bool allowLand;
	/// <summary>
	/// Seconds spent standing still. Update adds deltaTime while standing still and resets it to 0
	/// otherwise. From 15 seconds on, idle gives way to superIdle.
	/// </summary>
	public float stillTime;

	//level piece start animation	
	public Animation piece;
	public Material pieceMat;
	private bool showPiece;
	
	//misc animations
	public bool spawning;	
	public bool landing;
	public bool climbing;	
	public bool shiftingUp;
	public bool shiftingForward;
	public bool shiftingBackwards;	
	public bool wallShifting;
	public bool killerDead;
	public bool activatingMover;
	public bool activatingSpawner;
	public bool deactivatingNegater;
	public bool insertingPiece;
	public bool fillingGravityWell;
	public bool grabbingPiece;	
	/// <summary>
	/// True while the model is turned 180 degrees about its local Y axis. turnAround toggles it and
	/// insert resets it. Most snap offsets and rotation steps are mirrored on it.
	/// </summary>
	public bool flipped;		
	
	//node to hold the player's position
	public CTNode moverClimbNode;
	public bool holdNodePos;	
	
	//positioning stuff
	private Vector3 shiftUpPos;
	/// <summary>
	/// wallShift sets this from the colliding position of the right or left side trigger.
	/// </summary>
	public Vector3 wallShiftPos;	
	/// <summary>
	/// While holdPosition is true, Update overwrites the player's position with holdPosLoc every
	/// frame. Physics and input therefore can't move the player during the action clip. Each
	/// coroutine that sets it clears it again at its end.
	/// </summary>
	private bool holdPosition;
	private Vector3 holdPosLoc;
	
	//jump positioning for surface shifting
	public float wallClimbJumpPos = 0.25f;
	public float forwardShiftJumpPos = 0.35f;
	public float backwardShiftJumpPos = 0.35f;
		
	//variables for finding the player's movement velocity
	public float tempOne;
	public float tempTwo;
	public float tempThree;
	public float tempFour;
	
	//the more complex animations
	private Animation pieceAnim;	
	private SkinnedMeshRenderer pieceRenderer;
	
	//Upwards shifting blockers
	private GameObject[] upShiftBlockers;
		
	//set up clip extensions for more complicated animations
	public void remotePlay (string anim, float f, PlayMode mode) {
		animation.CrossFade(anim, f, mode);	
	}
	
	//piece grab animation (when in the air / on a moving platform / landing / bouncing etc.)
	public IEnumerator pieceGrab () {
		grabbingPiece = true;
		animation.CrossFade("pieceGrab", 0.1f);
		pieceAnim.CrossFade("pieceGrab", 0.1f);
		pieceRenderer.material.color = new Color(1, 1, 1, 1);
		holdPosLoc = player.transform.position;
		holdPosition = true;		
		// The clip's speed is never changed in Start, so its raw length is how long it plays.
		yield return new WaitForSeconds(animation["pieceGrab"].length);
		holdPosition = false;
		grabbingPiece = false;
	}
	
	//negater touch animation
	public IEnumerator deactivateNegater (Negater negater) {
		if (!player.doing.dead && !player.dieOnLand && !player.stopped && !landing && player.gTrig.isGrounded) {
			bool shouldTurnAround = false;			
			deactivatingNegater = true;
			switch (player.currentGD) {
				// Example: the player at x=3.4 and the trigger at x=4.0 gives x=3.88, and
				// holdPosLoc gets the same point. A turn is queued when flipped is true, so the
				// model ends unflipped on this side and flipped on the other.
				case PlayerController.gravityDirections.South:
					if (player.transform.position.x < negater.trig.transform.position.x) {
						player.transform.position = new Vector3(negater.trig.transform.position.x -.12f, player.transform.position.y, 0);
						holdPosLoc = new Vector3(negater.trig.transform.position.x -.12f, player.transform.position.y, 0);	
						if (flipped) { shouldTurnAround = true; }
					} else {
						print ("ok");
						player.transform.position = new Vector3(negater.trig.transform.position.x +.12f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(negater.trig.transform.position.x +.12f, player.transform.position.y, 0);	
						if (!flipped) { shouldTurnAround = true; }						
					}
				break;	
				// Under North the comparison is reversed (>) and the gap shrinks to 0.08, which
				// mirrors the South case.
				case PlayerController.gravityDirections.North:
					if (player.transform.position.x > negater.trig.transform.position.x) {
						player.transform.position = new Vector3(negater.trig.transform.position.x +.08f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(negater.trig.transform.position.x +.08f, player.transform.position.y, 0);	
						if (flipped) { shouldTurnAround = true; }
					} else {
						player.transform.position = new Vector3(negater.trig.transform.position.x -.08f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(negater.trig.transform.position.x -.08f, player.transform.position.y, 0);	
						if (!flipped) { shouldTurnAround = true; }						
					}
				break;	
				case PlayerController.gravityDirections.East:
					if (player.transform.position.y < negater.trig.transform.position.y) {
						player.transform.position = new Vector3(player.transform.position.x, negater.trig.transform.position.y -.12f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, negater.trig.transform.position.y -.12f, 0);	
						if (flipped) { shouldTurnAround = true; }
					} else {
						player.transform.position = new Vector3(player.transform.position.x, negater.trig.transform.position.y +.12f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, negater.trig.transform.position.y +.12f, 0);	
						if (!flipped) { shouldTurnAround = true; }						
					}
				break;	
				// West uses the same y comparison as East, but the flipped tests are inverted,
				// because the walking direction along y is reversed.
				case PlayerController.gravityDirections.West:
					if (player.transform.position.y < negater.trig.transform.position.y) {
						player.transform.position = new Vector3(player.transform.position.x, negater.trig.transform.position.y -.12f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, negater.trig.transform.position.y -.12f, 0);	
						if (!flipped) { shouldTurnAround = true; }
					} else {
						player.transform.position = new Vector3(player.transform.position.x, negater.trig.transform.position.y +.12f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, negater.trig.transform.position.y +.12f, 0);	
						if (flipped) { shouldTurnAround = true; }						
					}
				break;			
			}
			// Set after the snap so Update keeps the player on holdPosLoc through the turn and the
			// whole clip.
			holdPosition = true;			
			// turnAround plays the turnAround clip. A fixed 0.55 s wait lets it finish before the
			// next clip replaces it with StopAll.
			if (shouldTurnAround) { 
				turnAround();
				yield return new WaitForSeconds(.55f);	
			}
			animation.CrossFade("negaterDeactivate", .3f, PlayMode.StopAll);
			// Starts the negater's own "offAnimations" coroutine by name, so its animation runs
			// alongside the player's clip.
			negater.StartCoroutine("offAnimations");
			yield return new WaitForSeconds (animation["negaterDeactivate"].length);
			// Once the clip has ended, the next clip follows the current horizontal input: run if
			// there is input, idle if not.
			if (Input.GetAxis("Horizontal") != 0) {
				animation.CrossFade("run", .5f);
			} else {
				animation.CrossFade("idle");
			}
			holdPosition = false;
			deactivatingNegater = false;
		}
	}	
	
	//spawner touch animation
	public IEnumerator activateSpawner (appearBox box) {
		if (!player.doing.dead && !player.dieOnLand && !player.stopped) {
			bool shouldTurnAround = false;			
			activatingSpawner = true;
			switch (player.currentGD) {
				case PlayerController.gravityDirections.South:
					if (player.transform.position.x < box.spawner.transform.position.x) {
						player.transform.position = new Vector3(box.spawner.transform.position.x -.15f, player.transform.position.y, 0);
						holdPosLoc = new Vector3(box.spawner.transform.position.x -.15f, player.transform.position.y, 0);	
						if (flipped) { shouldTurnAround = true; }
					} else {
						player.transform.position = new Vector3(box.spawner.transform.position.x +.15f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(box.spawner.transform.position.x +.15f, player.transform.position.y, 0);	
						if (!flipped) { shouldTurnAround = true; }						
					}
				break;	
				case PlayerController.gravityDirections.North:
					if (player.transform.position.x > box.spawner.transform.position.x) {
						player.transform.position = new Vector3(box.spawner.transform.position.x +.15f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(box.spawner.transform.position.x +.15f, player.transform.position.y, 0);
						if (flipped) { shouldTurnAround = true; }						
					} else {
						player.transform.position = new Vector3(box.spawner.transform.position.x -.15f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(box.spawner.transform.position.x -.15f, player.transform.position.y, 0);	
						if (!flipped) { shouldTurnAround = true; }						
					}
				break;	
				case PlayerController.gravityDirections.East:
					if (player.transform.position.y < box.spawner.transform.position.y) {
						player.transform.position = new Vector3(player.transform.position.x, box.spawner.transform.position.y -.15f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, box.spawner.transform.position.y -.15f, 0);	
						if (flipped) { shouldTurnAround = true; }						
					} else {
						player.transform.position = new Vector3(player.transform.position.x, box.spawner.transform.position.y +.15f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, box.spawner.transform.position.y +.15f, 0);	
						if (!flipped) { shouldTurnAround = true; }						
					}
				break;	
				case PlayerController.gravityDirections.West:
					if (player.transform.position.y < box.spawner.transform.position.y) {
						player.transform.position = new Vector3(player.transform.position.x, box.spawner.transform.position.y -.15f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, box.spawner.transform.position.y -.15f, 0);	
						if (!flipped) { shouldTurnAround = true; }
					} else {
						player.transform.position = new Vector3(player.transform.position.x, box.spawner.transform.position.y +.15f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, box.spawner.transform.position.y +.15f, 0);	
						if (flipped) { shouldTurnAround = true; }
					}
				break;			
			}
			holdPosition = true;
			if (shouldTurnAround) {
				turnAround();
				yield return new WaitForSeconds(.55f);	
			}
			// Stopping every state first means the cross-fade starts from a still pose rather than
			// blending out of the turn or run.
			animation.Stop();
			animation.CrossFade("spawnerPickup", .3f, PlayMode.StopAll);
			yield return new WaitForSeconds(animation["spawnerPickup"].length /2);
			box.spawned = true;
			box.playAnim = true;
			yield return new WaitForSeconds(animation["spawnerPickup"].length /2);
			// Fades to idle for 0.1 s, then picks idle or run from the input. Before returning
			// control it also ends any jump or land state that may have begun during the pickup.
			animation.CrossFade("idle");				
			yield return new WaitForSeconds(.1f);		
			if (Input.GetAxis("Horizontal") == 0) {
				animation.CrossFade("idle");	
			} else {
				animation.CrossFade("run", .5f);
			}
			player.doing.jumping = false;
			landing = false;
			holdPosition = false;
			activatingSpawner = false;
		}
	}
	
	//animation for landing from a jump
	public IEnumerator land () {
		allowLand = false;
		if (!player.doing.dead && !player.dieOnLand && !wallShifting && !player.stopped) {
			bool hardLand = false;
			// Checks y when gravity is South or has the enum value 0, and x when it is East or
			// West.
			if (player.currentGD == 0 || player.currentGD == PlayerController.gravityDirections.South) { 
				if (Mathf.Abs(player.transform.position.y - player.leavePos.y) > .5f) { hardLand = true; }
			}
			if (player.currentGD == PlayerController.gravityDirections.East || player.currentGD == PlayerController.gravityDirections.West) {
				if (Mathf.Abs(player.transform.position.x - player.leavePos.x) > .5f) { hardLand = true; }				
			}
			if (!hardLand) {
				allowLand = false;		
				player.doing.shiftUpFalling = false;
				player.doing.shiftSideFalling = false;
				landing = true;
				// The layer is written on each call because the hard branch leaves it at 2. The
				// velocity is zeroed so the soft landing doesn't slide.
				animation["land"].layer = 1;
				player.rigidbody.velocity = Vector3.zero;
				animation.CrossFade("land", .15f, PlayMode.StopAll);			
				yield return new WaitForSeconds(animation["land"].length *.08f);
				if (Input.GetAxis("Horizontal") == 0) {
					if (player.onMover) {
						animation.CrossFade("ride", 1);					
					} else {
						animation.CrossFade("idle", 1);
					}
				} else {
					animation.CrossFade("run", .8f);					
				}
				player.doing.jumping = false;
				landing = false;
			} else {
				s_land();
				eManager.e_jump();
				allowLand = false;		
				player.doing.shiftUpFalling = false;
				player.doing.shiftSideFalling = false;
				landing = true;
				// Layer 2 lets the hard landing outrank the layer-1 idle and run clips that Update
				// keeps cross-fading in the meantime.
				animation["land"].layer = 2;
				animation.CrossFade("land", .15f, PlayMode.StopAll);			
				yield return new WaitForSeconds(animation["land"].length *.6f);
				if (Input.GetAxis("Horizontal") == 0) {
					if (player.onMover) {
						animation.CrossFade("ride", 1);					
					} else {
						animation.CrossFade("idle", 1);
					}
				} else {
					animation.CrossFade("run", .8f);					
				}
				player.doing.jumping = false;
				landing = false;			
			}
		}
	}
	
	/// <summary>
	/// Started once from Start. It waits 1.5 s, then plays spawn. For the first 62% of the clip the
	/// player is kinematic and a trigger, then physics returns for the remaining 38%. spawning
	/// blocks Update's idle/run block for the whole time.
	/// </summary>
	IEnumerator spawn () {
		spawning = true;
		yield return new WaitForSeconds(1.5f);
		animation.Play("spawn", PlayMode.StopAll);
		
		//prevent player from touching top of spawn box
		player.rigidbody.isKinematic = true;
		player.collider.isTrigger = true;
		yield return new WaitForSeconds (animation["spawn"].length * .62f);
		player.collider.isTrigger = false;
		player.rigidbody.isKinematic = false;
		
		yield return new WaitForSeconds (animation["spawn"].length * .38f);
		animation.CrossFade("idle");
		yield return new WaitForSeconds (.1f);
		if (Input.GetAxis("Horizontal") == 0) {
			animation.CrossFade("idle");
		} else {
			animation.CrossFade("run");
		}
		spawning = false;
	}	
	
	/// <summary>
	/// On a negater the shift is refused: a no-shift clip and sound play and nothing else changes.
	/// Otherwise it costs points, plays a shift sound and turns physics off. It lifts the player
	/// half a unit against gravity, rotates it half a turn and plays shiftUp. Physics and control
	/// return after 80% of the clip.
	/// </summary>
	public IEnumerator shiftUp () {
		if (!player.stopped) {			
			if (!player.onNegater) {
				// For each blocker whose trigger is touching the Player, the player is first
				// nudged 0.25 units along the axis set by the blocker's orientation. Example:
				// NorthEast moves x from 2.0 to 1.75.
				foreach (GameObject obj in upShiftBlockers) {
					if (obj) {
						isCollidingTrigger trig = obj.GetComponent<isCollidingTrigger>();
						if (trig.isColliding) {
							if (trig.collidingWith.tag == "Player") {
								noShiftTrigger nsTrig = obj.GetComponent<noShiftTrigger>();
								Vector3 cornerJumpPos = Vector3.zero;
								switch (nsTrig.orientation) {
									case noShiftTrigger.orientations.NorthEast:
										cornerJumpPos = new Vector3(player.transform.position.x - .25f, player.transform.position.y, 0);
										break;
									case noShiftTrigger.orientations.EastNorth:
										cornerJumpPos = new Vector3(player.transform.position.x, player.transform.position.y -.25f, 0);
										break;
									case noShiftTrigger.orientations.EastSouth:
										cornerJumpPos = new Vector3(player.transform.position.x, player.transform.position.y + .25f, 0);
										break;
									case noShiftTrigger.orientations.SouthEast:
										cornerJumpPos = new Vector3(player.transform.position.x - .25f, player.transform.position.y, 0);
										break;
									case noShiftTrigger.orientations.SouthWest:
										cornerJumpPos = new Vector3(player.transform.position.x + .25f, player.transform.position.y, 0);
										break;
									case noShiftTrigger.orientations.WestSouth:
										cornerJumpPos = new Vector3(player.transform.position.x, player.transform.position.y + .25f, 0);
										break;
									case noShiftTrigger.orientations.WestNorth:
										cornerJumpPos = new Vector3(player.transform.position.x, player.transform.position.y - .25f, 0);
										break;
									case noShiftTrigger.orientations.NorthWest:
										cornerJumpPos = new Vector3(player.transform.position.x + .25f, player.transform.position.y, 0);
										break;
								}	
								player.transform.position = cornerJumpPos;
							}
						}
					}
				}
				
				// Costs 50 directness points per shift.
				subtractPoints();			
				audio.pitch = 1;
				audio.volume = .5f;
				// Random.value lies between 0 and 1, so rounding gives 0 or 1 and picks one of the
				// two shift sounds with roughly even odds.
				int rand = Mathf.RoundToInt(Random.value);
				if (rand == 1) { audio.PlayOneShot(sf_shift1); }
				if (rand == 0) { audio.PlayOneShot(sf_shift2); }

				// shiftUpFalling stays set after this coroutine ends. Update then plays
				// defaultFall and re-arms landing while the player is airborne, and land clears
				// the flag.
				shiftingUp = true;
				player.doing.shiftUpFalling = true;
				// With the body kinematic and the collider a trigger, the player passes through
				// the block and gravity doesn't act during the teleport and clip.
				player.rigidbody.isKinematic = true;
				player.collider.isTrigger = true;
				
				//move player to top of block
				if (!player.moverShift) {
					Vector3 _jumpPos = Vector3.zero;
					if (player.currentGD == PlayerController.gravityDirections.South) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x, player.transform.position.y + .5f, 0);	}	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x, player.transform.position.y + .5f, 0);	}									
					}
					if (player.currentGD == 0) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x, player.transform.position.y - .5f, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x, player.transform.position.y - .5f, 0); }
					}
					if (player.currentGD == PlayerController.gravityDirections.East) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x - .5f, player.transform.position.y, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x - .5f, player.transform.position.y, 0); }	
					}
					if (player.currentGD == PlayerController.gravityDirections.West) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x + .5f, player.transform.position.y, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x + .5f, player.transform.position.y, 0); }						
					}
					player.transform.position = _jumpPos;
					holdPosLoc = _jumpPos;				
				
					holdPosition = true;
				}
				
				//rotate player
				player.shiftDirection += 2;
				if (player.shiftDirection < 1) { player.shiftDirection += 4; } if (player.shiftDirection > 4) { player.shiftDirection -= 4;}
				switch (player.shiftDirection) {
					case 1:
						player.transform.eulerAngles = new Vector3(0, 0, 0);
					break;
					case 2:
						player.transform.eulerAngles = new Vector3(0, 0, 90);					
					break;
					case 3:
						player.transform.eulerAngles = new Vector3(0, 0, 180);					
					break;
					case 4:
						player.transform.eulerAngles = new Vector3(0, 0, 270);							
					break;
				}	
				// The camera stops rotating for the first half of the clip and is set back to 3
				// afterwards.
				cam.rotateSpeed = 0;
				animation.Play("shiftUp", PlayMode.StopAll);
					
				// Waits divide length by speed because Start sets this clip to speed 1.3. Example:
				// a 1.3 s clip plays in 1 s, giving waits of 0.5 s and 0.3 s. leavePos is recorded
				// at the midpoint, so land measures its drop from there.
				yield return new WaitForSeconds(animation["shiftUp"].length / animation["shiftUp"].speed * .5f);
				cam.rotateSpeed = 3;
				player.leavePos = player.transform.position;
				yield return new WaitForSeconds(animation["shiftUp"].length / animation["shiftUp"].speed * .3f);
				holdPosition = false;
				player.collider.isTrigger = false;
				player.rigidbody.isKinematic = false;
				if (player.moverShift) { player.moverShift = false; }
				allowLand = true;
				shiftingUp = false; 
			} else {
				animation.CrossFade("negaterNoShift");
				audio.PlayOneShot(sf_noShift);
				yield return new WaitForSeconds(animation["negaterNoShift"].length);
			}
		}
	}
	
	/// <summary>
	/// Refused on a negater like shiftUp. Otherwise it rotates a quarter turn in the facing
	/// direction (+1 unflipped, -1 flipped). It sets player.deathDistance from where the player
	/// stands on the block under it, then moves the player 0.25 units forward and 0.078 units
	/// against gravity. It needs player.gTrig.collidingWith to be set, because the block position
	/// is read from it.
	/// </summary>
	public IEnumerator shiftForward () {
		if (!player.stopped) {	
			if (!player.onNegater) {	
				subtractPoints();
				audio.pitch = 1;
				audio.volume = .5f;
				int rand = Mathf.RoundToInt(Random.value);
				if (rand == 1) { audio.PlayOneShot(sf_shift1); }
				if (rand == 0) { audio.PlayOneShot(sf_shift2); }

				shiftingForward = true;
				player.doing.shiftSideFalling = true;
				player.rigidbody.isKinematic = true;
				player.collider.isTrigger = true;
				
				//rotate player		
				if (!flipped) { player.shiftDirection++; }
				if (flipped) { player.shiftDirection--; }
				if (player.shiftDirection < 1) { player.shiftDirection += 4; } if (player.shiftDirection > 4) { player.shiftDirection -= 4;}
				switch (player.shiftDirection) {
					case 1:
						player.transform.eulerAngles = new Vector3(0, 0, 0);
					break;
					case 2:
						player.transform.eulerAngles = new Vector3(0, 0, 90);					
					break;
					case 3:
						player.transform.eulerAngles = new Vector3(0, 0, 180);					
					break;
					case 4:
						player.transform.eulerAngles = new Vector3(0, 0, 270);							
					break;
				}	
				if (player.currentGD == PlayerController.gravityDirections.South) {
					// With d = player x - block x + 0.5, an unflipped South shift gives 1 + (1 -
					// d) and a flipped one gives 1 + d. Example: player x 10.3 on block x 10 gives
					// d=0.8, so 1.2 unflipped and 1.8 flipped. The other gravity directions swap
					// which form goes with flipped, and use y for East and West.
					if (!flipped) { player.deathDistance = 1 + (1 - (player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }	
					if (flipped) { player.deathDistance = 1 + ((player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }					
				}
				if (player.currentGD == 0) {
					if (!flipped) { player.deathDistance = 1 + ((player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }	
					if (flipped) { player.deathDistance = 1 + (1 - (player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }		
				}
				if (player.currentGD == PlayerController.gravityDirections.East) {
					if (!flipped) { player.deathDistance = 1 + (1 - (player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f)); }	
					if (flipped) { player.deathDistance = 1 + ((player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f)); }	
				}
				if (player.currentGD == PlayerController.gravityDirections.West) {
					if (!flipped) { player.deathDistance = 1 + (player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f); }	
					if (flipped) { player.deathDistance = 1 + (1 - (player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f)); }				
				}
				
				//move player to end of block
				if (!player.moverShift) {
					Vector3 _jumpPos = Vector3.zero;
					if (player.currentGD == PlayerController.gravityDirections.South) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x + .25f, player.transform.position.y + .078f, 0);	}	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x - .25f, player.transform.position.y + .078f, 0);	}		
					}
					if (player.currentGD == 0) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x - .25f, player.transform.position.y - .078f, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x + .25f, player.transform.position.y - .078f, 0); }	
					}
					if (player.currentGD == PlayerController.gravityDirections.East) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x - .078f, player.transform.position.y + .25f, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x - .078f, player.transform.position.y - .25f, 0); }	
					}
					if (player.currentGD == PlayerController.gravityDirections.West) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x + .078f, player.transform.position.y - .25f, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x + .078f, player.transform.position.y + .25f, 0); }			
					}
					player.transform.position = _jumpPos;
					holdPosLoc = _jumpPos;				
				
					holdPosition = true;
				}
				
				cam.rotateSpeed = 0;
				animation.Play("shiftForward", PlayMode.StopAll);	
				
				// Waits 37.5% then 45% of the speed-scaled clip. leavePos is taken at the first
				// point for a normal shift and at the second point for a mover shift.
				yield return new WaitForSeconds(animation["shiftForward"].length / animation["shiftForward"].speed * .375f);
				cam.rotateSpeed = 3;
				if (!player.moverShift) { player.leavePos = player.transform.position; }
				yield return new WaitForSeconds(animation["shiftForward"].length / animation["shiftForward"].speed * .45f);
				if (player.moverShift) { player.leavePos = player.transform.position; }
				// Physics is restored with zero velocity, so the fall after the shift starts from
				// rest.
				player.collider.isTrigger = false;
				player.rigidbody.isKinematic = false;
				player.rigidbody.velocity = Vector3.zero;
				
				// Set again at the end so Update's post-shift block takes over with defaultFall
				// and re-arms landing.
				player.doing.shiftSideFalling = true;
				holdPosition = false;		
				
				allowLand = true;
				if (player.moverShift) { player.moverShift = false; }
				shiftingForward = false;
			} else {
				animation.CrossFade("negaterNoShift");
				audio.PlayOneShot(sf_noShift);
				yield return new WaitForSeconds(animation["negaterNoShift"].length);
			}
		}
	}	
	
	/// <summary>
	/// Mirror of shiftForward: the rotation steps the other way (-1 unflipped, +1 flipped), and the
	/// two deathDistance forms are swapped between flipped and unflipped. The teleport uses 0.24
	/// forward and 0.072 against gravity, and the waits are 40% then 45% of the speed-scaled clip.
	/// </summary>
	public IEnumerator shiftBackward () {
		if (!player.stopped) {	
			if (!player.onNegater) {	
				subtractPoints();
				audio.pitch = 1;
				audio.volume = .5f;
				int rand = Mathf.RoundToInt(Random.value);
				if (rand == 1) { audio.PlayOneShot(sf_shift1); }
				if (rand == 0) { audio.PlayOneShot(sf_shift2); }

				shiftingBackwards = true;
				player.doing.shiftSideFalling = true;
				player.rigidbody.isKinematic = true;
				player.collider.isTrigger = true;
				
				
				//rotate player
				if (!flipped) { player.shiftDirection--; }
				if (flipped) { player.shiftDirection++; }
				if (player.shiftDirection < 1) { player.shiftDirection += 4; } if (player.shiftDirection > 4) { player.shiftDirection -= 4;}
				switch (player.shiftDirection) {
					case 1:
						player.transform.eulerAngles = new Vector3(0, 0, 0);
					break;
					case 2:
						player.transform.eulerAngles = new Vector3(0, 0, 90);					
					break;
					case 3:
						player.transform.eulerAngles = new Vector3(0, 0, 180);					
					break;
					case 4:
						player.transform.eulerAngles = new Vector3(0, 0, 270);							
					break;
				}	
				
				//move player to start of block
				if (player.currentGD == PlayerController.gravityDirections.South) {
					if (flipped) { player.deathDistance = 1 + (1 - (player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }	
					if (!flipped) { player.deathDistance = 1 + ((player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }					
				}
				if (player.currentGD == 0) {
					if (flipped) { player.deathDistance = 1 + ((player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }	
					if (!flipped) { player.deathDistance = 1 + (1 - (player.transform.position.x - player.gTrig.collidingWith.transform.position.x + .5f)); }		
				}
				if (player.currentGD == PlayerController.gravityDirections.East) {
					if (flipped) { player.deathDistance = 1 + (1 - (player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f)); }	
					if (!flipped) { player.deathDistance = 1 + ((player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f)); }	
				}
				if (player.currentGD == PlayerController.gravityDirections.West) {
					if (flipped) { player.deathDistance = 1 + (player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f); }	
					if (!flipped) { player.deathDistance = 1 + (1 - (player.transform.position.y - player.gTrig.collidingWith.transform.position.y + .5f)); }				
				}
				if (!player.moverShift) {
					Vector3 _jumpPos = Vector3.zero;
					if (player.currentGD == PlayerController.gravityDirections.South) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x - .24f, player.transform.position.y + .072f, 0);	}	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x + .24f, player.transform.position.y + .072f, 0);	}		
					}
					if (player.currentGD == 0) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x + .24f, player.transform.position.y - .072f, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x - .24f, player.transform.position.y - .072f, 0); }	
					}
					if (player.currentGD == PlayerController.gravityDirections.East) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x - .072f, player.transform.position.y - .24f, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x - .072f, player.transform.position.y + .24f, 0); }	
					}
					if (player.currentGD == PlayerController.gravityDirections.West) {
						if (!flipped) { _jumpPos = new Vector3(player.transform.position.x + .072f, player.transform.position.y + .24f, 0); }	
						if (flipped) { _jumpPos = new Vector3(player.transform.position.x + .072f, player.transform.position.y - .24f, 0); }			
					}
					player.transform.position = _jumpPos;
					holdPosLoc = _jumpPos;				
				
					holdPosition = true;
				}
					
				cam.rotateSpeed = 0;
				animation.Play("shiftBackward", PlayMode.StopAll);	
				
				yield return new WaitForSeconds(animation["shiftBackward"].length / animation["shiftBackward"].speed * .4f);
				cam.rotateSpeed = 3;
				player.leavePos = player.transform.position;
				yield return new WaitForSeconds(animation["shiftBackward"].length / animation["shiftBackward"].speed * .45f);
				player.collider.isTrigger = false;
				player.rigidbody.isKinematic = false;
				holdPosition = false;		
				
				allowLand = true;
				if (player.moverShift) { player.moverShift = false; }
				shiftingBackwards = false;
				player.doing.shiftSideFalling = true;
			} else {
				animation.CrossFade("negaterNoShift");
				audio.PlayOneShot(sf_noShift);
				yield return new WaitForSeconds(animation["negaterNoShift"].length);
			}	
		}
	}
	
	/// <summary>
	/// With TurnAround set, the model first turns and waits the turnAround clip length. Physics is
	/// off only for the first 5% of the wallShift clip. After a further 50%, standUp plays and the
	/// rotation is applied. shiftDirection only steps when TurnAround is false: +1 with the right
	/// trigger's position unflipped, -1 with the left trigger's flipped. On a negater nothing
	/// happens.
	/// </summary>
	public IEnumerator wallShift (bool TurnAround) {
		if (!player.stopped) {	
			if (!player.onNegater) {
				subtractPoints();			
				wallShifting = true;
				player.wallShiftTime = 0;
				player.rigidbody.isKinematic = true;
				player.collider.isTrigger = true;
				if (TurnAround) {
					turnAround();
					yield return new WaitForSeconds(animation["turnAround"].length);
				}
				animation.CrossFade("wallShift", .2f, PlayMode.StopAll);
					
				yield return new WaitForSeconds(animation["wallShift"].length * .05f);
				player.rigidbody.isKinematic = false;
				player.collider.isTrigger = false;			
					
				yield return new WaitForSeconds(animation["wallShift"].length * .5f);
				animation.Play("standUp");
					
				if (!TurnAround) {
					if (!flipped) { 
						player.shiftDirection++;
						wallShiftPos = player.rTrig.collidingWithPos;
					}
					if (flipped) { 
						player.shiftDirection--;
						wallShiftPos = player.lTrig.collidingWithPos;
					}
				}
				if (player.shiftDirection < 1) { player.shiftDirection += 4; } if (player.shiftDirection > 4) { player.shiftDirection -= 4;}
				switch (player.shiftDirection) {
					case 1:
						player.transform.eulerAngles = new Vector3(0, 0, 0);
					break;
					case 2:
						player.transform.eulerAngles = new Vector3(0, 0, 90);					
					break;
					case 3:
						player.transform.eulerAngles = new Vector3(0, 0, 180);					
					break;
					case 4:
						player.transform.eulerAngles = new Vector3(0, 0, 270);							
					break;
				}	
					
				// Cleared here and again at the end, so no landing is armed by Update's ExitStay
				// check while the wall shift is finishing.
				allowLand = false;
				
				cam.rotateSpeed = 3;
				yield return new WaitForSeconds(animation["standUp"].length * .6f);
					
				if (Input.GetAxis("Horizontal") == 0) {
					if (!player.onMover) {
						animation.CrossFade("idle", .5f);
					} else {
						animation.CrossFade("ride", .5f);
					}
				} else {
					animation.CrossFade("run");
				}
				allowLand = false;
				wallShifting = false;	
			}	
		}
	}
	
	/// <summary>
	/// Steps the rotation +1 when worldManager.turnAroundOnClimb is set, turning first if
	/// unflipped. Otherwise it steps -1, turning first if flipped. It teleports the player onto the
	/// node and plays climb at speed 1.3. Physics returns partway through, and idle, ride or run
	/// follows after 80% of the clip. On a mover, holdNodePos keeps the player pinned to the node
	/// until physics returns.
	/// </summary>
	IEnumerator climb (CTNode node) {
		if (!player.stopped) {
			if (!player.onNegater) {
				subtractPoints();
				worldManager manager = (worldManager)GameObject.FindObjectOfType(typeof(worldManager));
				player.doing.climbing = true;
				player.collider.isTrigger = true;
				player.rigidbody.isKinematic = true;
				climbing = true;
				cam.rotateSpeed = 0;		
		
				if (manager.turnAroundOnClimb) { 
					player.shiftDirection++;
					if (!flipped) { 
						turnAround();
						yield return new WaitForSeconds(.55f);
					}
				} else {
					player.shiftDirection--;
					if (flipped) { 
						turnAround();
						yield return new WaitForSeconds(.55f);
					}
				}
				
				// shiftDirection has already changed before the turn wait, but the new rotation is
				// applied only after this teleport.
				player.transform.position = node.transform.position;
				moverClimbNode = node;
				
				if (player.onMover) { holdNodePos = true; }
		
				if (player.shiftDirection < 1) { player.shiftDirection += 4; } if (player.shiftDirection > 4) { player.shiftDirection -= 4;}
				switch (player.shiftDirection) {
					case 1:
						player.transform.eulerAngles = new Vector3(0, 0, 0);
					break;
					case 2:
						player.transform.eulerAngles = new Vector3(0, 0, 90);					
					break;
					case 3:
						player.transform.eulerAngles = new Vector3(0, 0, 180);					
					break;
					case 4:
						player.transform.eulerAngles = new Vector3(0, 0, 270);							
					break;
				}	
				
				animation.Stop();
				animation.Play("climb", PlayMode.StopAll);
				// Random.value * 2 rounds to 0, 1 or 2. Only 2 plays the climb sound, and that
				// happens for values of 1.5 or more, about a quarter of climbs.
				int rand = Mathf.RoundToInt(Random.value * 2);
				audio.volume = 1;
				audio.pitch = 1.1f;
				
				// Three timing paths. On a mover, physics returns only after the full 30+20+30%
				// and holdNodePos is released with it. Off a mover, or with no ground contact,
				// physics returns at 50%.
				if (player.gTrig.collidingWith) {
					if (player.onMover) {
						yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .3f);
						cam.rotateSpeed = 3;
				
						yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .2f);
						if (rand == 2) {
							audio.PlayOneShot(sf_climb);
						}	
						yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .3f);	
						player.collider.isTrigger = false;
						player.rigidbody.isKinematic = false;
						holdNodePos = false;
					} else {
						yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .3f);
						cam.rotateSpeed = 3;
				
						yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .2f);
						player.collider.isTrigger = false;
						player.rigidbody.isKinematic = false;
						if (rand == 2) {
							audio.PlayOneShot(sf_climb);
						}	
						yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .3f);
					}
				} else {
					yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .3f);
					cam.rotateSpeed = 3;
				
					yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .2f);
					player.collider.isTrigger = false;
					player.rigidbody.isKinematic = false;
					if (rand == 2) {
						audio.PlayOneShot(sf_climb);
					}	
					yield return new WaitForSeconds(animation["climb"].length / animation["climb"].speed * .3f);
				}			
				if (Input.GetAxis("Horizontal") == 0) {
					if (!player.onMover) {
						animation.CrossFade("idle", 1);	
					} else {
						animation.CrossFade("ride", 1);
					}
				} else {
					animation.CrossFade("run", .3f);
				}
				// The short wait lets the follow-up cross-fade begin before the flags that block
				// Update's locomotion logic are cleared.
				yield return new WaitForSeconds(.01f);
				holdNodePos = false;			
				climbing = false;
				player.doing.climbing = false;
			} else {
				animation.CrossFade("negaterNoShift");
				audio.PlayOneShot(sf_noShift);
				yield return new WaitForSeconds(animation["negaterNoShift"].length);
			}
		}					
	}
	
	/// <summary>
	/// Snaps the player 0.02 units from the box's Switch along the walking axis, on the side set by
	/// gravity and flipped, with no turn. At 70% of moverPickup it plays the activation sound at
	/// pitch 2 and sets box.gogogo. Update's ride logic reads gogogo. The lock is released after
	/// the remaining 30%.
	/// </summary>
	IEnumerator activateMover (movingBox box) {
		if (!player.doing.dead && !player.dieOnLand && !player.stopped) {
			
			switch (player.currentGD) {
				case PlayerController.gravityDirections.South:
					if (flipped) {
						player.transform.position = new Vector3(box.Switch.transform.position.x - .02f, player.transform.position.y, 0);
						holdPosLoc = new Vector3(box.Switch.transform.position.x- .02f, player.transform.position.y, 0);
					} else {
						player.transform.position = new Vector3(box.Switch.transform.position.x + .02f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(box.Switch.transform.position.x + .02f, player.transform.position.y, 0);	
					}
				break;	
				case PlayerController.gravityDirections.North:
					if (flipped) {
						player.transform.position = new Vector3(box.Switch.transform.position.x + .02f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(box.Switch.transform.position.x + .02f, player.transform.position.y, 0);
					} else {
						player.transform.position = new Vector3(box.Switch.transform.position.x - .02f, player.transform.position.y, 0);	
						holdPosLoc = new Vector3(box.Switch.transform.position.x - .02f, player.transform.position.y, 0);	
					}
				break;	
				case PlayerController.gravityDirections.East:
					if (flipped) {
						player.transform.position = new Vector3(player.transform.position.x, box.Switch.transform.position.y - .02f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, box.Switch.transform.position.y - .02f, 0);
					} else {
						player.transform.position = new Vector3(player.transform.position.x, box.Switch.transform.position.y + .02f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, box.Switch.transform.position.y + .02f, 0);
					}
				break;	
				case PlayerController.gravityDirections.West:
					if (flipped) {
						player.transform.position = new Vector3(player.transform.position.x, box.Switch.transform.position.y + .02f, 0);
						holdPosLoc = new Vector3(player.transform.position.x, box.Switch.transform.position.y + .02f, 0);
					} else {
						player.transform.position = new Vector3(player.transform.position.x, box.Switch.transform.position.y - .02f, 0);	
						holdPosLoc = new Vector3(player.transform.position.x, box.Switch.transform.position.y - .02f, 0);
					}
				break;			
			}
		
			holdPosition = true;
			activatingMover = true;
			animation.CrossFade("moverPickup", .3f, PlayMode.StopAll);
			yield return new WaitForSeconds(animation["moverPickup"].length * .7f);
			audio.volume = 1;		
			audio.pitch = 2;
			audio.PlayOneShot(sf_moverActivate);	
			box.gogogo = true;
			yield return new WaitForSeconds(animation["moverPickup"].length * .3f);
			activatingMover = false;
			holdPosition = false;
		}
	}
	
	/// <summary>
	/// Looks up the pointSystem by scene search on every call and adds -50 directness points. Only
	/// shifts and climbs call it, not the refusals on a negater.
	/// </summary>
	private void subtractPoints () {
		pointSystem pSystem = (pointSystem)GameObject.FindObjectOfType(typeof(pointSystem));
		pSystem.AddDirectnessPoints(-50);
	}
	
	/// <summary>
	/// Unflips the model by zeroing its local rotation, plays insert and pins the player where it
	/// stands. insert is set to ClampForever in Start, so its last frame holds.
	/// </summary>
	public void insert () {
		if (flipped) {
			flipped = false;
			transform.localEulerAngles = Vector3.zero;
		}
		animation.Play("insert", PlayMode.StopAll);
		insertingPiece = true;
		holdPosLoc = player.transform.position;
		holdPosition = true;
	}	
	
	/// <summary>
	/// Shows the piece: Update reads showPiece and makes pieceMat opaque.
	/// </summary>
	private void startPiece () {
		piece.Play("insert");
		showPiece = true;
	}
	
	/// <summary>
	/// Pins the player in place and plays gravWell, which is set to ClampForever in Start if the
	/// clip exists.
	/// </summary>
	public void fillGravityWell () {
		fillingGravityWell = true;
		holdPosLoc = player.transform.position;
		holdPosition = true;		
		animation.CrossFade("gravWell", .3f, PlayMode.StopAll);
	}
			
	//adding clips and animation values
	void Start (){
		upShiftBlockers = GameObject.FindGameObjectsWithTag("noUpShift");
		
		AnimationClip coinCollect = (AnimationClip)Resources.Load("coinGet", typeof(AnimationClip));
		AnimationClip airCoinCollect = (AnimationClip)Resources.Load("airCoinGrab", typeof(AnimationClip));
		AnimationClip pieceAC = (AnimationClip)Resources.Load("pieceGrab", typeof(AnimationClip));	
		
		GameObject tempPieceAnim = (GameObject)Instantiate (Resources.Load("pieceAnim", typeof(GameObject)), Vector3.zero, Quaternion.Euler(0,0,0));
		tempPieceAnim.transform.parent = transform;
		tempPieceAnim.transform.localPosition = Vector3.zero;
		tempPieceAnim.transform.localEulerAngles = Vector3.zero;
		tempPieceAnim.transform.localScale = Vector3.one;
		
		pieceAnim = tempPieceAnim.GetComponent<Animation>();
		pieceRenderer = tempPieceAnim.transform.GetComponentInChildren<SkinnedMeshRenderer>();
		pieceRenderer.material.color = new Color(0, 0, 0, 0);
		
		animation.AddClip(coinCollect, "coinGet");
		animation.AddClip(airCoinCollect, "airCoinGrab");
		animation.AddClip(pieceAC, "pieceGrab");		
		
		player = (PlayerController) FindObjectOfType(typeof(PlayerController));	
		manager = (worldManager) FindObjectOfType(typeof(worldManager));	
		cam = (Cam)FindObjectOfType(typeof(Cam));
		eManager = (effectManager)FindObjectOfType(typeof(effectManager));		

		//set default wrap mode for everything
			animation.wrapMode = WrapMode.Loop;

		//set up layers and work out special wrap modes
			
			//additive animations
			animation["airCoinGrab"].layer = 2;
				animation["airCoinGrab"].wrapMode = WrapMode.Once;
			animation["pieceGrab"].layer = 2;
				animation["pieceGrab"].wrapMode = WrapMode.Once;
		
			//others	
			animation["moverPickup"].layer = 3;
				animation["moverPickup"].wrapMode = WrapMode.Once;
			animation["coinGet"].layer = 3;
				animation["coinGet"].wrapMode = WrapMode.Once;
			animation["idle"].layer = 1;
				animation["idle"].wrapMode = WrapMode.Loop;
			animation["run"].layer = 1;
				animation["run"].wrapMode = WrapMode.Loop;								
			animation["jump"].layer = 1;
				animation["jump"].wrapMode = WrapMode.Once;
			animation["fall"].layer = 1;
				animation["fall"].wrapMode = WrapMode.Loop;	
			animation["land"].layer = 1;
				animation["land"].wrapMode = WrapMode.Once;	
			animation["standUp"].layer = 2;
				animation["standUp"].wrapMode = WrapMode.Once;				
			animation["landDead"].layer = 3;
				animation["landDead"].wrapMode = WrapMode.ClampForever;					
			animation["superIdle"].layer = 1;
				animation["superIdle"].wrapMode = WrapMode.Loop;					
			animation["spawn"].layer = 3;
				animation["spawn"].wrapMode = WrapMode.Once;	
			animation["turnAround"].layer = 1;
				animation["turnAround"].wrapMode = WrapMode.Once;
			animation["gate"].layer = 3;
				animation["gate"].wrapMode = WrapMode.ClampForever;
			animation["shiftBackward"].layer = 2;
				animation["shiftBackward"].wrapMode = WrapMode.Once;
				animation["shiftBackward"].speed = 1.3f;
			animation["defaultFall"].layer = 2;
				animation["defaultFall"].wrapMode = WrapMode.Loop;				
			animation["shiftForward"].layer = 2;
				animation["shiftForward"].wrapMode = WrapMode.Once;
				animation["shiftForward"].speed = 1.3f;
			animation["wallShift"].layer = 1;
				animation["wallShift"].wrapMode = WrapMode.Once;
			animation["climb"].layer = 1;
				animation["climb"].wrapMode = WrapMode.Once;
				animation["climb"].speed = 1.3f;
			animation["shiftUp"].layer = 2;
				animation["shiftUp"].wrapMode = WrapMode.Once;
				animation["shiftUp"].speed = 1.3f;
			animation["unsureIdle"].layer = 1;
				animation["unsureIdle"].wrapMode = WrapMode.Loop;				
			animation["deadKiller"].layer = 3;
				animation["deadKiller"].wrapMode = WrapMode.ClampForever;
			animation["spawnerPickup"].layer = 3;
				animation["spawnerPickup"].wrapMode = WrapMode.Once;
			animation["moverPickup"].layer = 3;
				animation["moverPickup"].wrapMode = WrapMode.Once;
			animation["ride"].layer = 1;
				animation["ride"].wrapMode = WrapMode.Loop;
			animation["negaterNoShift"].layer = 2;
				animation["negaterNoShift"].wrapMode = WrapMode.Once;	
			animation["negaterDeactivate"].layer = 3;
				animation["negaterDeactivate"].wrapMode = WrapMode.Once;
			// gravWell and insert are checked before use, so the model may lack them. Every other
			// name set above must exist on the Animation, or its indexer returns null and setting
			// the layer throws.
			if (animation["gravWell"]) {
				animation["gravWell"].layer = 3;
					animation["gravWell"].wrapMode = WrapMode.ClampForever;
			}
			if (animation["insert"]) {
				animation["insert"].layer = 3;
					animation["insert"].wrapMode = WrapMode.ClampForever;			
			}
		// Stops everything that autoplayed and hides the piece before spawn takes over.
		animation.Stop();
		showPiece = false;
		StartCoroutine("spawn");
	}
	
	/// <summary>
	/// Does nothing while player.Gate.endLevel is set. Otherwise it rotates the model 180 degrees
	/// about local Y (or back), toggles flipped and plays turnAround. Callers wait 0.55 s or the
	/// clip length before playing anything else.
	/// </summary>
	private void turnAround () { 
		if (!player.Gate.endLevel) {
			if (!flipped ) { transform.localEulerAngles = new Vector3(0, 180, 0); }
			if (flipped ) { transform.localEulerAngles = new Vector3(0, 0, 0); }		
			flipped = !flipped;
			animation.Play("turnAround", PlayMode.StopAll);
		}
	}
	
	/// <summary>
	/// Plays a footstep only while there is horizontal input.
	/// </summary>
	private void s_footstep () {
		if (Input.GetAxis("Horizontal") != 0) {
			audio.volume = .7f;
			audio.pitch = 1;
			audio.PlayOneShot(sf_footstep);
		}
	}
	
	private void s_land () {
		audio.volume = .7f;
		audio.pitch = .8f;
		audio.PlayOneShot(sf_land);			
	}
	
	private void s_spawner () {
		audio.volume = .9f;
		audio.pitch = 2;
		audio.PlayOneShot(sf_spawner);				
	}
	
	private void s_shift () {
		audio.pitch = 1;
		audio.volume = .5f;
		int rand = Mathf.RoundToInt(Random.value);
		if (rand == 1) { audio.PlayOneShot(sf_shift1); }
		if (rand == 0) { audio.PlayOneShot(sf_shift2); }			
	}
	
	
	
	/// <summary>
	/// Runs in this order each frame: piece visibility, idle and run, death, jump, land and fall,
	/// the position locks, then the jump-state reset. The locks are applied after the clip choices,
	/// and the node lock after holdPosition, so the node wins when both are set.
	/// </summary>
	void Update() {
		//level piece start animation
		if (pieceMat) {
			if (showPiece == true) {
				pieceMat.color = new Color(1, 1, 1, 1);
			} else pieceMat.color = new Color(1, 1, 1, 0);		
		}		
			//General idle & run idle setup
			if (!spawning) {
				// The nested checks let the idle/run logic run only when no jump, air time, climb,
				// landing or other listed action is in progress.
				if (!player.doing.jumping) { if (!player.doing.inAir) { if (!player.doing.climbing) { if (!landing) { if (!shiftingUp) { if (!shiftingForward) { if (!wallShifting) { if (!activatingMover) { if (!activatingSpawner) { if (!fillingGravityWell) { if (!insertingPiece) {
				if (player.doing.standingStill) {
					stillTime += Time.deltaTime;
					// On a mover, the movingBox is read from the parent of the object under the
					// ground trigger. ride plays once that box's gogogo is set. Otherwise idle
					// plays, or superIdle once stillTime reaches 15 (15.0 already counts).
					if (player.onMover) { 
						movingBox box = (movingBox)player.gTrig.collidingWith.transform.parent.GetComponent(typeof(movingBox));
						if (box.gogogo) {
							animation.CrossFade("ride");
						} else {
							if (stillTime < 15) {
								if (!player.onMover) { animation.CrossFade("idle", .4f); } else { animation.CrossFade("ride", .4f); }
							} else {
								animation.CrossFade("superIdle");
							}
						}
					}
					// Near a killer, unsureIdle is cross-faded every frame in place of the normal
					// idle choice.
					if (manager.nearKiller == true) { animation.CrossFade("unsureIdle"); }
					if (manager.nearKiller == false) { if (!player.onMover) {
						if (stillTime < 15) {
							animation.CrossFade("idle", .4f);
						} else {
							animation.CrossFade("superIdle");
						}
					} }
				} 
				if (player.doing.running) { if (player.activeSpeed != 0) { animation.CrossFade("run"); } }	
				// The facing follows the sign of the input: negative input turns an unflipped
				// model and positive input turns a flipped one. Because turnAround toggles
				// flipped, it fires once per change of direction.
				if (flipped == false) { if (Input.GetAxis("Horizontal") < 0) { turnAround(); }}	
				if (flipped == true) { if (Input.GetAxis("Horizontal") >  0) { turnAround(); }}
				} } } } } } } } } } }
			
			//killer animation
			if (player.isDead == true) {
				if (killerDead == false) {
					animation.CrossFade("landDead", .1f, PlayMode.StopAll);
				} else {
					animation.CrossFade("deadKiller", .1f, PlayMode.StopAll);
				}
			}

			//jumping, landing & falling
			if (player.doing.jumping == true) { if (player.gTrig.state != "Enter") { if (landing == false) {
				animation.CrossFade("jump", .05f, PlayMode.StopSameLayer);
			} } }
			// Started by name. land clears allowLand straight away, so later frames in Enter or
			// Stay don't start another one.
			if (player.gTrig.state == "Enter" || player.gTrig.state == "Stay") {
				if (allowLand == true) {
				if (!player.doing.dead) { 	
					StartCoroutine("land"); 
				} }
			}
			// Leaving the ground normally arms landing. This is skipped during climbs, upward and
			// forward shifts, their fall flags, and when the player is marked to die on landing.
			if (player.gTrig.state == "ExitStay") 											{
				if (player.doing.climbing == false) {
				if (shiftingUp == false) { if (player.doing.shiftUpFalling == false) { if (player.doing.shiftSideFalling == false) {
				if (shiftingForward == false) { 
				if (player.dieOnLand == false) {
					allowLand = true;
				} } } } }	}
			}
			
			// stillTime only counts an unbroken stretch of standing still.
			if (player.doing.standingStill == false) { stillTime = 0; }
			
			// The ordinary fall clip plays only for airborne time that is not part of a jump,
			// death, win, stop or fall after a shift.
			if (player.doing.inAir) { if (!player.doing.jumping) { if (!player.doing.dead) { if (!player.doing.won) { if (!player.stopped) {
			if (!player.doing.shiftUpFalling) { if (!player.doing.shiftSideFalling) {
					print("fall");
					animation.CrossFade("fall", .25f);
			} } } } } } }
			
			//post-shifting
			if (player.doing.shiftUpFalling == true || player.doing.shiftSideFalling == true) {
				if (!shiftingUp) { if (!shiftingForward) { if (!shiftingBackwards) { if (player.doing.inAir) { if (landing == false) {
						print ("defaultFall");
						animation.CrossFade("defaultFall", .15f);
						allowLand = true;
				} } } } }
			}
			
			if (holdPosition) { player.transform.position = holdPosLoc; }
			if (holdNodePos) { player.transform.position = moverClimbNode.transform.position; }
			
			// stillTime is below 0.1 only in the first moments of standing still. A jump flag
			// still set then is treated as over, and the fall flags after a shift are cleared with
			// it.
			if (player.doing.jumping) { if (player.doing.standingStill) { if (stillTime < .1f) {
				player.doing.shiftUpFalling = false;
				player.doing.shiftSideFalling = false;
				player.doing.jumping = false;
			} } }
			}
	}	
}
