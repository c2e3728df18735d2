/*
 * A platform that, once switched on, shuttles back and forth between its start position and
 * endPoint, pausing at each end. Start replaces any corner climb triggers with a
 * "MoverClimbTriggers" prefab, and autoOn decides whether the platform is already moving. Each
 * Update finds the player and "shiftposes" by name and switches the physics material of moverPlats
 * with the player's onMover flag. It starts "activateMover" when the player stands on both
 * triggers. While gogogo is true it moves the box, with audio and the platform rotate animation.
 */
using UnityEngine;

public class movingBox : MonoBehaviour {
	
	public Transform endPoint;
	public GameObject Switch;
	private Vector3 startPos;
	/// <summary>
	/// Time still left in the current end pause. Start and each direction change reset it to
	/// pauseTime.
	/// </summary>
	private float _pauseTime;
	public float speed = 1.0f;
	private bool pause;
	public float pauseTime = 1.0f;
	/// <summary>
	/// True while heading to endPoint, false while returning to startPos.
	/// </summary>
	private bool firstMove;
	public bool autoOn;
	/// <summary>
	/// 0 lets the player activate it from any direction. Any other value requires
	/// player.shiftDirection to equal it.
	/// </summary>
	public int collectDirection;

	public PhysicMaterial solid;
	public PhysicMaterial slippery;
	public GameObject[] moverPlats;
	private bool isSolid;
	public AudioClip sf_mover;

	public isCollidingTrigger trig1;
	public isCollidingTrigger trig2;

	
	public bool gogogo;
	public bool preventClimb;
public Animation[] plats;
	void Start() {
		if(autoOn) {	gogogo = true;	}
		else 		{	gogogo = false;	}
		pause 		= false;
		_pauseTime 	= pauseTime;
		startPos 	= this.transform.position;
		firstMove 	= true;
		audio.clip = sf_mover;
		audio.maxDistance = 5.0f;



		climbTrigger BL = null;
		climbTrigger BR = null;
		climbTrigger TL = null;
		climbTrigger TR = null;
		
		if(this.transform.FindChild("BottomLeftCT")){	BL = this.transform.FindChild("BottomLeftCT").GetComponent<climbTrigger>(); }
		if(this.transform.FindChild("BottomRightCT")){	BR = this.transform.FindChild("BottomRightCT").GetComponent<climbTrigger>(); }
		if(this.transform.FindChild("TopLeftCT")){		TL = this.transform.FindChild("TopLeftCT").GetComponent<climbTrigger>(); }
		if(this.transform.FindChild("TopRightCT")){		TR = this.transform.FindChild("TopRightCT").GetComponent<climbTrigger>(); }
		
		if(BL) { Destroy(BL.gameObject); }
		if(BR) { Destroy(BR.gameObject); }
		if(TL) { Destroy(TL.gameObject); }
		if(TR) { Destroy(TR.gameObject); }

		GameObject go = (GameObject) Instantiate(Resources.Load("MoverClimbTriggers", typeof(GameObject)), Vector3.zero, Quaternion.Euler(0,0,0));
		go.transform.parent = this.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
	}

	void OnDrawGizmos() {
		Gizmos.DrawLine (transform.position, endPoint.position);
		Gizmos.DrawCube (endPoint.position, new Vector3(0.1f,0.1f,0.1f));
	}

	void Update () {
		
		PlayerController pc = GameObject.Find("Player").GetComponent<PlayerController>();
		animationManager ap = GameObject.Find("shiftposes").GetComponent<animationManager>();

		if(pc.onMover) {
			// isSolid limits the material swap to frames where onMover changes, instead of
			// reassigning every collider each frame.
			if(!isSolid) {
				for(int i=0;i<moverPlats.Length;i++) {
					moverPlats[i].collider.material = solid;
				}
				isSolid = true;
			}
		}
		else {
			if(isSolid) {
				for(int i=0;i<moverPlats.Length;i++) {
					moverPlats[i].collider.material = slippery;
				}
				isSolid = false;
			}
		}


		if(collectDirection == 0) {
			// Both triggers must be touching the player. gogogo and activatingMover stop the
			// coroutine being started again while it runs or after the platform is moving.
			if(pc.gTrig.isGrounded && !pc.stopped && !pc.aManager.climbing && !pc.aManager.landing && !gogogo && trig1.isColliding && trig2.isColliding && trig1.collidingWith.tag == "Player" && trig2.collidingWith.tag == "Player" && !ap.activatingMover) {
				ap.StartCoroutine("activateMover", this);
			}
		}
		else {
			if(pc.shiftDirection == collectDirection && pc.gTrig.isGrounded && !pc.stopped && !pc.aManager.climbing && !pc.aManager.landing && !gogogo && trig1.isColliding && trig2.isColliding && trig1.collidingWith.tag == "Player" && trig2.collidingWith.tag == "Player" && !ap.activatingMover) {
				ap.StartCoroutine("activateMover", this);
			}
		}

		if(gogogo) {
			if(!audio.isPlaying) {
				audio.Play();
			}

			foreach(Animation plat in plats) {
				plat.Play("rotate", PlayMode.StopAll);
			}
			if(firstMove) {
			// MoveTowards never overshoots. With speed 1, a 3-unit leg takes about 3 seconds
			// before the pause starts within 0.05 units of the target.
			transform.position = Vector3.MoveTowards (transform.position, endPoint.position, speed * Time.deltaTime);
				if (Vector3.Distance(transform.position, endPoint.position) <= 0.05f) {
					pause = true;
				}
			}
			else {
				transform.position = Vector3.MoveTowards (transform.position, startPos, speed * Time.deltaTime);
				if (Vector3.Distance(transform.position, startPos) <= 0.05f) {
					pause = true;
				}
			}
			// During the pause the box keeps closing the last gap to the same target. When the
			// pause ends, the target flips and the pause time is restored.
			if(pause) {
				if(_pauseTime > 0.0f) {
				_pauseTime = _pauseTime - Time.deltaTime;
				}
				if(_pauseTime <= 0.0f) {
					firstMove = !firstMove;
					_pauseTime = pauseTime;
					pause = false;
				}
			}
		}
	}
}
