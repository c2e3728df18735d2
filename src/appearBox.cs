/*
 * A box stays hidden until the player activates its spawner trigger, and then it appears at its
 * placed position. Start records that position, resets the spawner material to opaque, and sets
 * the corner climb-trigger nodes. Update hands activation to the animationManager coroutine
 * "activateSpawner". Once spawned is true it moves the box into place, deletes the spawner and the
 * listed objects, and disables the listed climb triggers. After playAnim is set, the animation
 * plays and the spawner material fades out.
 */
using UnityEngine;
using System.Collections;

public class appearBox : MonoBehaviour {

	public PlayerController player;

	public isCollidingTrigger spawner;
	public bool spawned;
	public bool playAnim;
	private Vector3 targetPos;
	public climbTrigger[] disabledTriggers;
	public GameObject[] destroyedObjects;

	public Material spawnerFX;
	/// <summary>
	/// Set when activation is handed to animationManager, so the coroutine is started only once per
	/// box.
	/// </summary>
	public bool _spawned;
	public Animation anim;
	public bool fadeOut;

	/// <summary>
	/// 0 lets the player activate the box from any direction. Any other value requires
	/// player.shiftDirection to equal it.
	/// </summary>
	public int collectDirection;

private bool deletedStuffs;

	void Start () {
		deletedStuffs = false;
		_spawned = false;
		spawned = false;
		player = (PlayerController) FindObjectOfType(typeof(PlayerController));
		// spawnerFX is a shared material, so its alpha is set back to fully opaque at every start.
		spawnerFX.color = new Color(1f,1f,1f,1f);
		targetPos = this.transform.position;

		climbTrigger BL = null;
		climbTrigger BR = null;
		climbTrigger TL = null;
		climbTrigger TR = null;
		
		if(this.transform.FindChild("BottomLeftCT")){	BL = this.transform.FindChild("BottomLeftCT").GetComponent<climbTrigger>(); }
		if(this.transform.FindChild("BottomRightCT")){	BR = this.transform.FindChild("BottomRightCT").GetComponent<climbTrigger>(); }
		if(this.transform.FindChild("TopLeftCT")){		TL = this.transform.FindChild("TopLeftCT").GetComponent<climbTrigger>(); }
		if(this.transform.FindChild("TopRightCT")){		TR = this.transform.FindChild("TopRightCT").GetComponent<climbTrigger>(); }
		
		if(BL) {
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
	
	IEnumerator fadeActivator() {
		// Waits 70% of the "play" clip's length before the fade begins.
		yield return new WaitForSeconds(anim["play"].length*0.7f);
		fadeOut = true;
	}

		
	void Update () {
		if(fadeOut) {
			if(spawnerFX.color.a > 0.0f) {
				// Alpha drops by 1 per second, so a full fade takes about one second.
				spawnerFX.color = new Color(1f,1f,1f,spawnerFX.color.a - Time.deltaTime);
			}
		}


		// This early return also covers the spawner after it is destroyed below. Unity then treats
		// the reference as null, so only the fade above keeps running.
		if(!spawner) { return; }

		if(spawner.isColliding && player.gTrig.isGrounded && !player.stopped && !spawned && !_spawned && !player.aManager.climbing) {
			print("activated");
			if(collectDirection == 0) {
				animationManager shiftPoses = (animationManager) FindObjectOfType(typeof(animationManager));
				shiftPoses.StartCoroutine("activateSpawner", this);
				_spawned = true;
			}
			else if(player.shiftDirection == collectDirection) {
				animationManager shiftPoses = (animationManager) FindObjectOfType(typeof(animationManager));
				shiftPoses.StartCoroutine("activateSpawner", this);
				_spawned = true;
			}
		}

		if(playAnim && !anim.isPlaying) {
			anim.Play("play");
			StartCoroutine("fadeActivator");
		}

		if(spawned) {

			// deletedStuffs makes the placement and deletions happen once.
			if(!deletedStuffs) {
				this.transform.position = new Vector3(targetPos.x, targetPos.y, 0);
				Destroy(spawner.gameObject);
				foreach(climbTrigger ctnl in disabledTriggers) {
					if(ctnl) {
						ctnl.canUse = false;
					}
				}
				foreach(GameObject destroyIt in destroyedObjects) {
					if(destroyIt) {
						Destroy(destroyIt);
					}
				}
				deletedStuffs = true;
			}


		}
		else {
			// Until spawned, the box is kept 50 units below its target and at z = -50, away from
			// the play plane.
			this.transform.position = new Vector3(targetPos.x, targetPos.y - 50.0f, -50.0f);
		}
	}

}
