/*
 * Runs a player character whose gravity can point down, up, left or right, doing its work each
 * frame in Update. Update reads the ground and side trigger components and the input, sets
 * moveDirection (applied through Translate) and a rotated constant force for gravity, and hands
 * shift, wall-shift and climb moves to the animation manager as coroutines. While any of that
 * manager's busy flags or the gate's endLevel is set, the controller marks itself stopped and,
 * after a shift from a moving platform, pins itself to that platform. Falls longer than
 * deathDistance from the leave point set dieOnLand, which becomes isDead on landing or after one
 * second.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Declared order gives North 0, South 1, East 2, West 3; climb uses these integer values as an
	/// array index.
	/// </summary>
	public enum gravityDirections{North, South, East, West};

	public Transform graphics;
	public animationManager aManager;
	/// <summary>
	/// Shared flag set (jumping, dead, won, inAir and others) that Update both reads and writes
	/// each frame.
	/// </summary>
	public states doing;
	public gate Gate;
	public Cam cam;

	/// <summary>
	/// Its isGrounded, collidingWith and state string ("Enter", "Stay", "Exit", "ExitStay") drive
	/// most branches in Update.
	/// </summary>
	public groundingTrigger gTrig;
	public isCollidingTrigger lTrig;
	public isCollidingTrigger rTrig;

	public gravityDirections currentGD;

	public AudioClip sf_jump;

	public Vector3 startPosition;
	/// <summary>
	/// Position saved on the frame the ground trigger reports "Exit"; fall distance and
	/// shift-falling checks are measured from it.
	/// </summary>
	public Vector3 leavePos;

	/// <summary>
	/// Seconds spent airborne during a jump; once it reaches 0.3 it starts raising gravity.
	/// </summary>
	private float jumpTime = 0;

	/// <summary>
	/// Set when a fall passes deathDistance; a grounded frame or one second of it being set turns
	/// it into isDead.
	/// </summary>
	public bool dieOnLand = false;
	private float dieOnLandTime = 0;

	public bool isDead;
	
	public float waitForVictoryScreenTime = 2;
	public float defaultDeathDistance = 1.8f;
	/// <summary>
	/// Reset to defaultDeathDistance unless a side shift or pusher fall is under way; pusherFalling
	/// sets it to 2.3.
	/// </summary>
	public float deathDistance = 1.8f;
	public float speed = 1;
	public float activeSpeed = 1;
	public float gravity = 9.8f;
	public Vector3 moveDirection;
	/// <summary>
	/// Kept in 1..4 by the wrap in Update; 1 South, 2 East, 3 North, 4 West when copied into
	/// currentGD.
	/// </summary>
	public int shiftDirection;
	/// <summary>
	/// Gates the three shift buttons; cleared on every airborne frame and by jump, set again by the
	/// shiftDelay countdown or truifyAS.
	/// </summary>
	public bool allowShift = true;
	public bool airControl;
	public bool stopped;
	public float wallShiftDelay = 0.25f;
	/// <summary>
	/// Applied as a relative constant force, so its y of -gravity pulls along the body's rotated
	/// down axis.
	/// </summary>
	private Vector3 force;
	public Vector3 jumpForce;

	/// <summary>
	/// Makes truifyAS get scheduled once per landing; cleared on each airborne frame.
	/// </summary>
	private bool allowedShift;
	public float shiftDelay;
	private float _shiftDelay;

	//Mover Grabber
	public bool moverShift;
	/// <summary>
	/// Platform grabbed at a shift press while standing on a "movingPlat"; moverShiftPos is the
	/// player's x/y offset from it at that moment.
	/// </summary>
	public GameObject moverShiftPlat;
	public Vector3 moverShiftPos;
	public bool onMover;

	public float wallShiftTime;
	public bool onNegater;

	/// <summary>
	/// Set three seconds after death; from then Update keeps the object at (-5, -5, 0).
	/// </summary>
	private bool StayAtZero = false;

	/// <summary>
	/// True only on the "Tutorial1" level, where it forces onNegater while grounded for the first
	/// ten seconds after load.
	/// </summary>
	private bool waitToEnableShift;
	/// <summary>
	/// Needs a gate, an animationManager and an object named "Cam" in the scene, since each is
	/// looked up here and then read; wallShiftDelay is overwritten to 0.1 whatever the inspector
	/// held.
	/// </summary>
	void Awake(){
		// x scales horizontal input at take-off and y is the push away from the floor.
		jumpForce = new Vector3(0.2f, 2.4f, 0);
		activeSpeed = speed;
		_shiftDelay = shiftDelay;
		currentGD = gravityDirections.South;
		shiftDirection = 1;
		dieOnLand = false;
		StayAtZero = false;
		moverShift = false;
		aManager = (animationManager)FindObjectOfType(typeof(animationManager));
		Gate = (gate)FindObjectOfType(typeof(gate));
		waitForVictoryScreenTime = Gate.waitBeforeVictoryScreen;
		cam = GameObject.Find("Cam").GetComponent<Cam>();
		if(Application.loadedLevelName == "Tutorial1"){
			waitToEnableShift = true;
		}

		wallShiftDelay = 0.1f;
	}

	//the climb turns round when the node's gravity (South 1, East 2, North 3, West 4) is one more than shiftDirection
	void climb(CTNode node){
		// Index is node.orientation as an int; for shiftDirection 4 the test is against 4 % 4 + 1
		// = 1, for shiftDirection 1 against 2.
		int[] directions = {3, 1, 2, 4};
		worldManager manager = (worldManager)FindObjectOfType(typeof(worldManager));
		manager.turnAroundOnClimb = directions[(int)node.orientation] == shiftDirection % 4 + 1;
		aManager.StartCoroutine("climb", node);
	}

	/// <summary>
	/// Invoked 0.1 s after each shift press.
	/// </summary>
	public void zeroMoveX(){
		moveDirection.x = 0;
		airControl = false;
	}

	/// <summary>
	/// Invoked 0.25 s after a landing; it re-enables shifting only if still grounded and touching
	/// no wall at that moment.
	/// </summary>
	void truifyAS(){
		if(gTrig.isGrounded && !lTrig.isColliding && !rTrig.isColliding){
			allowShift = true;
		}
	}

	/// <summary>
	/// Only turns a pending fatal fall into death; it does nothing when dieOnLand is false.
	/// </summary>
	public void stopAndDie(){
		if(!isDead&&dieOnLand){
			isDead = true;
		}
	}

	/// <summary>
	/// Grounding is checked once at the start; speed is frozen for time seconds (0.1 from Update)
	/// before the launch velocity is set.
	/// </summary>
	public IEnumerator jump(float time){
		if(!stopped&&gTrig.isGrounded){
			doing.jumping = true;
			allowShift = false;
			activeSpeed = 0;
			yield return new WaitForSeconds(time);
			activeSpeed = 2;
			if(!rigidbody.isKinematic){
				// Each case rotates (input × jumpForce.x, jumpForce.y) into the frame that the
				// rotation Update gives that direction, e.g. North flips both signs and East puts
				// the push on -x and the input on y.
				switch (currentGD) 
				{
					case gravityDirections.South:
						rigidbody.velocity = new Vector3( Input.GetAxis("Horizontal") * jumpForce.x,  jumpForce.y, 0);
						break;
					case gravityDirections.North:
						rigidbody.velocity = new Vector3(Input.GetAxis("Horizontal") * -jumpForce.x, -jumpForce.y, 0);
						break;
					case gravityDirections.East:
						rigidbody.velocity = new Vector3(-jumpForce.y, Input.GetAxis("Horizontal") * jumpForce.x,  0);
						break;
					case gravityDirections.West:
						rigidbody.velocity = new Vector3( jumpForce.y, Input.GetAxis("Horizontal") * -jumpForce.x, 0);
						break;
					default:
						break;
				}
			}
		}
	}

	/// <summary>
	/// Update starts this on every dead frame, so the first copy to finish, three seconds after
	/// death, sets the flag.
	/// </summary>
	IEnumerator stayAtZero(){
		yield return new WaitForSeconds(3);
		StayAtZero = true;
	}

	/// <summary>
	/// Lets the game run at normal speed through two end-of-frame waits, then sets the time scale
	/// to zero.
	/// </summary>
	IEnumerator stepThroughTime(){
		Time.timeScale = 1;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Time.timeScale = 0;
	}

	void Update () {
		if(Input.GetKey(KeyCode.L)){
		}

		if(Input.GetKey(KeyCode.J)){
		}

		if(moverShiftPlat){
			Debug.DrawLine(Vector3.zero, new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x, moverShiftPlat.transform.position.y + moverShiftPos.y, 0));
		}

		// Translate works in local space here, so moveDirection.x runs along whichever floor the
		// body is rotated onto.
		transform.Translate (moveDirection * Time.deltaTime);
		// The force from the previous frame is applied before gravity is rewritten below.
		constantForce.relativeForce = force;

		// At level end gravity is no longer written, so the zeroed force at the gate stays zero.
		if(!Gate.endLevel){
			force.y = -gravity;
		}

		// Parenting to a "movingPlat" makes the platform's motion carry the player on top of its
		// own Translate.
		if(gTrig.collidingWith!=null){
			if(gTrig.collidingWith.tag == "movingPlat"){
				onMover = true;
				transform.parent = gTrig.collidingWith.transform;
			}else{
				onMover = false;
				transform.parent = null;
			}
		}else{
			onMover = false;
			transform.parent = null;
		}

		if(gTrig.collidingWith!=null){
			if(gTrig.collidingWith.tag == "negater"){
				onNegater = true;
			}else{
				onNegater = false;
			}
		}else{
			onNegater = false;
		}

		//climb as the feet leave the ground (onNegater still tells that ground), not on a jump
		if(gTrig.state == "Exit" && !isDead && !stopped && !doing.jumping && !Gate.endLevel){
			// Each usable climb trigger sends the player to the node opposite the one currently
			// touched.
			foreach(GameObject obj in GameObject.FindGameObjectsWithTag("climbTrigger")){
				climbTrigger trig = obj.GetComponent<climbTrigger>();
				if(trig.canUse){
					if(trig.node1Colliding){ climb(trig.node2); }
					if(trig.node2Colliding){ climb(trig.node1); }
				}
			}
		}

		// Wraps by a single step, e.g. 0 becomes 4 and 5 becomes 1.
		if(shiftDirection < 1){shiftDirection+=4;}
		if(shiftDirection > 4){shiftDirection-=4;}

		// Counts down only while shifting is locked; since airborne frames relock it, the
		// countdown in practice finishes on the ground.
		if(!allowShift){
			if(_shiftDelay > 0){
				_shiftDelay-= Time.deltaTime;
			}
			if(_shiftDelay <= 0){
				_shiftDelay = shiftDelay;
				allowShift = true;
			}
		}

		if(!stopped){
			if(!doing.dead){
				if(!doing.won){
					//______________WallShift______________

					if(lTrig.isColliding && lTrig.collidingWith.tag!="noWallShift"){
						if(Input.GetAxis("Horizontal") < 0){
							if(!aManager.wallShifting){
								moveDirection.x = 0;
							}
							// South/North floors run along world x, East/West along world y, so
							// only that velocity component is cleared.
							if(currentGD == gravityDirections.South || currentGD == gravityDirections.North){
								rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
							}
							if(currentGD == gravityDirections.East || currentGD == gravityDirections.West){
								rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, 0);
							}
							if(gTrig.isGrounded){
								wallShiftTime+= Time.deltaTime;
							}
							if(wallShiftTime > wallShiftDelay && !aManager.wallShifting && gTrig.isGrounded){
								aManager.StartCoroutine("wallShift", false);
							}
							
						}else{
							wallShiftTime = 0;
						}
					}

					// Mirror of the left-wall case for pushing right into a right wall.
					if(rTrig.isColliding && rTrig.collidingWith.tag!="noWallShift"){
						if(Input.GetAxis("Horizontal") > 0){
							if(!aManager.wallShifting){
								moveDirection.x = 0;
							}
							if(currentGD == gravityDirections.South || currentGD == gravityDirections.North){
								rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
							}
							if(currentGD == gravityDirections.East || currentGD == gravityDirections.West){
								rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, 0);
							}
							if(gTrig.isGrounded){
								wallShiftTime+= Time.deltaTime;
							}
							if(wallShiftTime > wallShiftDelay && !aManager.wallShifting && gTrig.isGrounded){
								aManager.StartCoroutine("wallShift", false);
							}
						}else{
							wallShiftTime = 0;
						}
					}
					// Leaving the ground restarts the wall-push timer.
					if(!gTrig.isGrounded){
						wallShiftTime = 0;
					}
				}
			}
		}

		// Shift-falling flags clear once the player is grounded more than 0.05 away from where it
		// left the ground.
		if(gTrig.state == "Enter" || gTrig.state == "Stay"){
			if(Vector3.Distance(leavePos, transform.position) > 0.05f){
				doing.shiftUpFalling = false;
				doing.shiftSideFalling = false;
			}
		}

		if(gTrig.isGrounded){
			if(waitToEnableShift){
				if(Time.timeSinceLevelLoad < 10){
					onNegater = true;
				}else{
					onNegater = false;
					waitToEnableShift = false;
				}
			}
			// allowedShift keeps this to one delayed truifyAS per landing.
			if(!allowedShift){
				Invoke("truifyAS", 0.25f);
				allowedShift = true;
			}
			// Any grounded frame with a pending fatal fall kills the player.
			if(dieOnLand){
				isDead = true;
			}
			if(!isDead && !Gate.endLevel){

				airControl = true;
				// Walls block only motion into them; with a left wall only positive input moves,
				// with a right wall only negative.
				if(!cam.zoomOut && !stopped){
					if(!lTrig.isColliding && !rTrig.isColliding){
						moveDirection.x = Input.GetAxis("Horizontal") * activeSpeed;
					}
					//direction
					if(lTrig.isColliding){
						if(Input.GetAxis("Horizontal") > 0){
							moveDirection.x = Input.GetAxis("Horizontal") * activeSpeed;
						}else{
							moveDirection.x = 0;
						}
					}
					if(rTrig.isColliding){
						if(Input.GetAxis("Horizontal") < 0){
							moveDirection.x = Input.GetAxis("Horizontal") * activeSpeed;
						}else{
							moveDirection.x = 0;
						}
					}
					if(Input.GetButtonDown("Jump") && !doing.jumping && !stopped){
						StartCoroutine("jump", 0.1f);
						// Random.value × 2 rounds to 2 only from 1.5 up, so the sound plays on
						// roughly a quarter of jumps.
						int r = Mathf.RoundToInt(Random.value*2);
						if(r == 2){
							audio.volume = 0.75f;
							audio.pitch = 1.1f;
							audio.PlayOneShot(sf_jump);
						}
					}
				}

				// Each shift press records the platform offset, drops air control, zeroes run
				// speed 0.1 s later, starts the move's coroutine and sets its falling flag.
				if(allowShift && !cam.zoomOut && !stopped){
					if(Input.GetButtonDown("ShiftUp")){
						//Mover Grabber
						if(gTrig.collidingWith && onMover){
							moverShiftPlat = gTrig.collidingWith.gameObject;
							moverShift = true;
							// This offset is reused on every busy frame below to keep the player
							// fixed to the platform.
							moverShiftPos = new Vector3(this.transform.position.x - moverShiftPlat.transform.position.x, this.transform.position.y - moverShiftPlat.transform.position.y, 0);
						}

						//shiftup
						airControl = false;
						Invoke("zeroMoveX", 0.1f);

						aManager.StartCoroutine("shiftUp");
						doing.shiftUpFalling = true;
					}
					if(Input.GetButtonDown("ShiftRight")){
						//Mover Grabber
						if(gTrig.collidingWith && onMover){
							moverShiftPlat = gTrig.collidingWith.gameObject;
							moverShift = true;
							moverShiftPos = new Vector3(this.transform.position.x - moverShiftPlat.transform.position.x, this.transform.position.y - moverShiftPlat.transform.position.y, 0);
						}

						//shiftright
						airControl = false;
						Invoke("zeroMoveX", 0.1f);
						// When flipped, right is backward; touching a right wall while grounded
						// starts wallShift(true) instead of shiftBackward.
						if(aManager.flipped){
							if(rTrig.isColliding){
								if(gTrig.isGrounded){
									aManager.StartCoroutine("wallShift", true);
								}
							}else{
								aManager.StartCoroutine("shiftBackward");
							}
						}if(!aManager.flipped){
							if(rTrig.isColliding){
								if(gTrig.isGrounded){
									aManager.StartCoroutine("wallShift", false);
								}
							}else{
								aManager.StartCoroutine("shiftForward");
							}
						}
						doing.shiftSideFalling = true;
					}
					if(Input.GetButtonDown("ShiftLeft")){
						//Mover Grabber
						if(gTrig.collidingWith && onMover){
							moverShiftPlat = gTrig.collidingWith.gameObject;
							moverShift = true;
							moverShiftPos = new Vector3(this.transform.position.x - moverShiftPlat.transform.position.x, this.transform.position.y - moverShiftPlat.transform.position.y, 0);
						}

						//shiftleft
						airControl = false;
						Invoke("zeroMoveX", 0.1f);
						// Mirror of ShiftRight: unflipped, left is backward.
						if(!aManager.flipped){
							if(lTrig.isColliding){
								if(gTrig.isGrounded){
									aManager.StartCoroutine("wallShift", true);
								}
							}else{
								aManager.StartCoroutine("shiftBackward");
							}
						}if(aManager.flipped){
							if(lTrig.isColliding){
								if(gTrig.isGrounded){
									aManager.StartCoroutine("wallShift", false);
								}
							}else{
								aManager.StartCoroutine("shiftForward");
							}
						}
						doing.shiftSideFalling = true;
					}
				}
			}
			//set direction
			if(shiftDirection == 1){
				currentGD = gravityDirections.South;
			}
			if(shiftDirection == 2){
				currentGD = gravityDirections.East;
			}
			if(shiftDirection == 3){
				currentGD = gravityDirections.North;
			}
			if(shiftDirection == 4){
				currentGD = gravityDirections.West;
			}
			jumpTime = 0;
			gravity = 9.8f;
			// Landing restores friction of 0.4; airborne frames set it to zero.
			collider.material.dynamicFriction = 0.4f;
			collider.material.staticFriction = 0.4f;
		}else{
			collider.material.dynamicFriction = 0;
			collider.material.staticFriction = 0;
			onNegater = false;
		}

		// In the air shifting stays locked; without walls and with air control input gets 1.2×
		// speed, otherwise the body drifts 0.2 to a side chosen by flipped.
		if(!gTrig.isGrounded && !isDead && !Gate.endLevel){
			allowShift = false;
			allowedShift = false;
			if(!lTrig.isColliding && !rTrig.isColliding && airControl){
				moveDirection.x = Input.GetAxis("Horizontal") * (activeSpeed*1.2f);
			}else if(aManager.flipped){
				moveDirection.x = 0.2f;
			}else{
				moveDirection.x = -0.2f;
			}
			//jumpHeightVariation
			if(doing.jumping&&!aManager.landing&&!lTrig.isColliding&&!rTrig.isColliding){
				jumpTime+=Time.deltaTime;
				// Gravity rises with jump time, e.g. 0.3 s gives 15 and 0.5 s gives 25 against the
				// normal 9.8.
				if(jumpTime >= 0.3f){
					gravity = 50*jumpTime;
				}
			}else{
				jumpTime = 0;
				gravity = 9.8f;
			}
		}

		// At level end run speed stops; with a normal gate, after 0.25 s the upward speed grows by
		// deltaTime each frame and the force is zeroed.
		if(Gate.endLevel){
			moveDirection.x = 0;
			if(Gate.normalGate && Gate.endLevelTime >= 0.25f){
				moveDirection.y+= Time.deltaTime;
				force = Vector3.zero;
			}
		}

		if(!aManager.shiftingBackwards && !aManager.shiftingForward && !doing.shiftSideFalling && !doing.pusherFalling){
			deathDistance = defaultDeathDistance;
		}

		if(doing.pusherFalling){
			deathDistance = 2.3f;
		}

		if(!Gate.endLevel){
			if(gTrig.state == "Exit" && !isDead){
				leavePos = transform.position;
			}
			if(!gTrig.isGrounded && !isDead){
				// Along the gravity axis the limit is deathDistance, across it deathDistance +
				// 0.9; with 1.8, South gravity, dropping 1.9 or sliding 2.8 sideways sets
				// dieOnLand.
				if(currentGD == gravityDirections.South || currentGD == gravityDirections.North){
					if(Mathf.Abs(transform.position.y - leavePos.y) > deathDistance || Mathf.Abs(transform.position.x - leavePos.x) > deathDistance+0.9f){
						dieOnLand = true;
						doing.jumping = false;
					}
				}if(currentGD == gravityDirections.East || currentGD == gravityDirections.West){
					if(Mathf.Abs(transform.position.x - leavePos.x) > deathDistance || Mathf.Abs(transform.position.y - leavePos.y) > deathDistance+0.9f){
						dieOnLand = true;
						doing.jumping = false;
					}
				}
			}
			if(isDead){
				moveDirection.x = 0;
			}
			// A pending fatal fall also kills after one second, even without landing.
			if(dieOnLand){
				dieOnLandTime+=Time.deltaTime;
			}else{
				dieOnLandTime = 0;
			}
			if(dieOnLandTime >= 1){
				isDead = true;
			}
		}

		// Climbing and wall shifting own the rotation while they run; otherwise it snaps to the
		// current direction.
		if(!doing.climbing && !aManager.wallShifting){
			switch (currentGD)
			{
				case gravityDirections.North:
					transform.eulerAngles = new Vector3(0, 0, 180);
					break;
				case gravityDirections.South:
					transform.eulerAngles = new Vector3(0, 0, 0);
					break;
				case gravityDirections.East:
					transform.eulerAngles = new Vector3(0, 0, 90);
					break;
				case gravityDirections.West:
					transform.eulerAngles = new Vector3(0, 0, 270);
					break;
				default:
					break;
			}
		}

		if(doing.jumping){
			if(gTrig.state == "Enter"){
			}
		}
		// Only "ExitStay" counts as airborne; running, air control and standing still derive from
		// that and the horizontal input.
		if(gTrig.state=="ExitStay"){
			doing.inAir = true;
		}else{
			doing.inAir = false;
		}
		if(doing.inAir){
			doing.running = false;
			if(Input.GetAxis("Horizontal") == 0){
				doing.airControlling = false;
			}else{
				doing.airControlling = true;
			}
		}
		if(!doing.inAir){
			doing.airControlling = false;
			if(Input.GetAxis("Horizontal") == 0){
				doing.running = false;
			}else{
				doing.running = true;
			}
		}
		if(!doing.inAir && Input.GetAxis("Horizontal") == 0){
			doing.standingStill = true;
		}else{
			doing.standingStill = false;
		}

		if(isDead){
			doing.dead = true;
			StartCoroutine("stayAtZero");
		}

		if(doing.standingStill){
			doing.shiftSideFalling = false;
		}

		// The wait was copied from the gate in Awake.
		if(Gate.endLevelTime > waitForVictoryScreenTime){
			doing.won = true;
		}

		if(StayAtZero){
			transform.position = new Vector3(-5, -5, 0);
		}

		// After winning the player is aligned with the gate along its floor axis.
		if(doing.won){
			if(currentGD == gravityDirections.South || currentGD == gravityDirections.North){
				transform.position = new Vector3(Gate.transform.position.x, transform.position.y, 0);
			}
			if(currentGD == gravityDirections.East || currentGD == gravityDirections.West){
				transform.position = new Vector3(transform.position.x, Gate.transform.position.y, 0);
			}
		}
		// Any busy animation flag or level end stops the controller; stopped then blocks jumping,
		// input and wall shifts in the next frame.
		if(aManager.spawning ||
			aManager.landing ||
			aManager.climbing ||
			aManager.shiftingBackwards ||
			aManager.shiftingUp ||
			aManager.shiftingForward ||
			aManager.wallShifting ||
			aManager.killerDead ||
			aManager.activatingMover ||
			aManager.activatingSpawner ||
			aManager.deactivatingNegater ||
			Gate.endLevel ||
			aManager.fillingGravityWell ||
			aManager.insertingPiece ||
			aManager.grabbingPiece){

			activeSpeed = 0;
			stopped = true;
			moveDirection.x = 0;
			//mover grabber
			if(moverShift){
				if(aManager.shiftingUp){
					switch (currentGD){
						case gravityDirections.North:
							transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.52f, 0);
							break;
						case gravityDirections.South:
							transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.52f, 0);
							break;
						case gravityDirections.East:
							transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.52f, moverShiftPlat.transform.position.y + moverShiftPos.y, 0);
							break;
						case gravityDirections.West:
							transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.52f, moverShiftPlat.transform.position.y + moverShiftPos.y, 0);
							break;
					}
				}
				// Forward nudges go 0.25 along the body's up axis and 0.07 along the floor, the
				// floor sign set by direction and flipped.
				if(aManager.shiftingForward){
					switch (currentGD){
						case gravityDirections.North:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.25f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.25f, 0);
							}
							break;
						case gravityDirections.South:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.25f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.25f, 0);
							}
							break;
						case gravityDirections.East:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.07f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.07f, 0);
							}
							break;
						case gravityDirections.West:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.07f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.07f, 0);
							}
							break;
					}
				}
				// Backward uses the same nudges as forward with the floor component mirrored.
				if(aManager.shiftingBackwards){
					switch (currentGD){
						case gravityDirections.North:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.25f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.25f, 0);
							}
							break;
						case gravityDirections.South:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.25f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.07f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.25f, 0);
							}
							break;
						case gravityDirections.East:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.07f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x + 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.07f, 0);
							}
							break;
						case gravityDirections.West:
							if(aManager.flipped){
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y - 0.07f, 0);
							}else{
								transform.position = new Vector3(moverShiftPlat.transform.position.x + moverShiftPos.x - 0.25f, moverShiftPlat.transform.position.y + moverShiftPos.y + 0.07f, 0);
							}
							break;
					}
				}
			}
			
		}else{
			// Leaving the busy state restores full speed and clears stopped.
			activeSpeed = speed;
			stopped = false;
		}
	}
}
