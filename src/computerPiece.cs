/*
 * A collectible piece that bobs in place and is picked up by a grounded, moving player who is not
 * climbing. On pickup it starts the "pieceGrab" animation and plays the piece sound. For a
 * non-tutorial piece it also sets the gate's applyPiece flag.
 */
using UnityEngine;

public class computerPiece : isCollidingTrigger {
	public string stage;
	public float moveSpeed;
	private float direction;
	private PlayerController player;
	private gate Gate;
	public bool tutorialPiece;

	private musicController source;
	private AudioClip clip;

	void Awake() {
		player = (PlayerController) FindObjectOfType(typeof(PlayerController));
		Gate = 	(gate) FindObjectOfType(typeof(gate));

		// Already collected pieces (getPiece returns 1) remove themselves; tutorial pieces always
		// stay. Destroy is deferred, so the gate name and sound setup below still run.
		if(xmlWriter.instance.getPiece(this.stage) == 1 && !tutorialPiece) {
			Destroy(this.gameObject);
		}

		Gate.pieceName = stage;

		source = GameObject.Find("backgroundMusic").GetComponent<musicController>();
		source.clips.piece = (AudioClip) Resources.Load("PieceSFX", typeof(AudioClip));

	}

	void Update () {
		direction = Mathf.PingPong(Time.time, 2.0f);
		// PingPong gives 0 to 2, and subtracting 1 gives -1 to 1. The vertical speed therefore
		// swings smoothly between -moveSpeed and +moveSpeed, which makes the piece bob up and
		// down.
		transform.Translate(Vector3.up*((direction-1)*moveSpeed*Time.deltaTime));
		if(isColliding && this.collidingWith.tag == "Player" && player.gTrig.isGrounded && !player.stopped && !player.aManager.climbing) {
			if(!tutorialPiece) {
				Gate.applyPiece = true;
			}
			print("ok");
			player.aManager.StartCoroutine("pieceGrab");
			source.playPiece();
			Destroy(this.gameObject);
		}
	}
}
