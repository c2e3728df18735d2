/*
 * Controls the player model shown on the win and lose screens. Start sets the victory and defeat
 * clips to hold their last frame. It also attaches a DefeatGround object to the model and a
 * NoShiftFX object to a spine bone. When the camera reports a death screen, Update poses the model
 * for the HUD's game state each frame. On victory it removes the background and the effect. On
 * defeat it runs the noShift effect sequence once.
 */
using UnityEngine;
using System.Collections;

public class fadedPlayer : MonoBehaviour {

	public Vector3 temp;
	public GameObject winLoseBG;
	private Cam cam;
	private HUD hud;
	private Animation noShiftFX;
	private MeshRenderer[] noShiftRenderers;
	private bool playedFX;

	void Start () {
		playedFX = false;
		animation.wrapMode = WrapMode.Loop;
		// Layer 0 and ClampForever keep the result pose on its last frame instead of looping like
		// the other clips.
		animation["victory"].layer = 0;
		animation["victory"].wrapMode = WrapMode.ClampForever;
		animation["defeat"].layer = 0;
		animation["defeat"].wrapMode = WrapMode.ClampForever;
		animation.Stop();

		winLoseBG = GameObject.Find("win/lose_BG");
		cam = (Cam) FindObjectOfType(typeof(Cam));
		hud = (HUD) FindObjectOfType(typeof(HUD));

		GameObject DefeatGround = (GameObject) Instantiate(Resources.Load("DefeatGround", typeof(GameObject)), Vector3.zero, Quaternion.Euler(0,0,0));
		DefeatGround.transform.parent = this.transform;
		DefeatGround.transform.localPosition = new Vector3(0.0f,0.0f,1.5f);
		DefeatGround.transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
		DefeatGround.transform.localScale = new Vector3(0.5f,0.5f,0.5f);

		GameObject noShift = (GameObject) Instantiate(Resources.Load("NoShiftFX", typeof(GameObject)), Vector3.zero, Quaternion.Euler(0,0,0));
		// This path must exist in the model's hierarchy, or FindChild returns null and the next
		// lines fail.
		GameObject HeadPoint = transform.FindChild("BodyCtrl").FindChild("HipCtrl").FindChild("Spine 1").FindChild("Spine 2").gameObject;
		noShift.transform.parent = HeadPoint.transform;
		noShift.transform.localPosition = new Vector3(0.03f, 0.54f, 0.1f);
		noShift.transform.localEulerAngles = new Vector3(0f, 180f, 275f);
		noShift.transform.localScale = new Vector3(33.4f, 33.4f, 33.4f);

		noShiftFX = noShift.GetComponent<Animation>();

		noShiftRenderers = noShiftFX.transform.GetComponentsInChildren<MeshRenderer>();
	}

	private IEnumerator noShift() {
		// After 2.2 seconds the effect meshes become opaque white and play "on". Once "on" has
		// finished they become transparent black and play "off".
		yield return new WaitForSeconds(2.2f);
		foreach(MeshRenderer renderer in noShiftRenderers) {
			renderer.material.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		noShiftFX.Play("on");
		yield return new WaitForSeconds(noShiftFX["on"].length);
		foreach(MeshRenderer renderer in noShiftRenderers) {
			renderer.material.color = new Color(0.0f,0.0f,0.0f,0.0f);
		}
		noShiftFX.Play("off");
	}

	void Update () {
		if(cam.screenIsDeath) {	
			if(hud.gameState == HUD.gameStates.victory) {
				if(winLoseBG) { Destroy(winLoseBG); }
				if(noShiftFX) { Destroy(noShiftFX.gameObject); }
				// The screen point is 280 pixels from the left, at the bottom edge, and 1.8 units
				// in front of the near clip plane. Only its x and z are used; y is fixed at -3.35.
				Vector3 temp = cam.cam.camera.ScreenToWorldPoint(new Vector3(280.0f, 0.0f, cam.cam.camera.nearClipPlane + 1.8f));
				transform.position = new Vector3(temp.x, -3.35f, temp.z);
				transform.eulerAngles = new Vector3(0.0f, 320.0f, 0.0f);
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				animation.CrossFade("victory", 1.0f, PlayMode.StopAll);
			}
			if(hud.gameState == HUD.gameStates.defeat) {
				winLoseBG.transform.position = new Vector3(0, 0, -20f);
				// playedFX makes the effect coroutine start only once, even though this branch
				// runs every frame.
				if(!playedFX) {
					StartCoroutine("noShift");
					playedFX = true;
				}
				// The screen x is 1.3 times the camera's pixel width and y is -150. Both values
				// lie outside the visible pixel range, and the depth is the near clip plane plus
				// 0.8.
				transform.position = cam.cam.camera.ScreenToWorldPoint(new Vector3(cam.cam.camera.pixelWidth*1.3f, -150.0f, cam.cam.camera.nearClipPlane + 0.8f));
				transform.eulerAngles = new Vector3(0.0f, 145.0f, 0.0f);
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				animation.CrossFade("defeat", 1.0f, PlayMode.StopAll);
			}
		}
	}
}
