/*
 * While a level loads, shows a full-screen "Loading" label and turns this object about x in
 * 90-degree steps, pausing stopTime between them via the shared rotate and destination fields;
 * otherwise parks it at (0, 100, 0).
 */
using UnityEngine;
using System.Collections;
	
public class LoadScreenRotate : MonoBehaviour {

	public float rotateSpeed;
	public float stopTime;

	public GUISkin skin;
	public Font font;

	private bool rotate;
	private float xRot;
	private float destination;

	public Vector3 vector;

	Camera cam;

	void Awake() {
		destination = 90.0f;
		rotate = true;
		cam = (Camera) FindObjectOfType(typeof(Camera));

	}

	IEnumerator stopForTime(){
		rotate = false;
		yield return new WaitForSeconds(stopTime);
		rotate = true;
		// Raised only after the pause, so xRot differs again and the next step begins: 90, then
		// 180.
		destination += 90.0f;
	}

	void OnGUI() {
		if(Application.isLoadingLevel) {

			GUI.skin = skin;
			GUI.skin.font = font;
			GUI.skin.label.fontSize = 100;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), "Loading");

		}
	}

	void Update () {

		if(Application.isLoadingLevel) {
			if(gameObject.layer != 8) {
				gameObject.layer = 8;
			}

			// vector.x is pixels in from the right edge; vector.z is depth in front of the camera.
			transform.position = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth - vector.x, vector.y, vector.z));

			print (xRot.ToString());
			if(rotate) {
				xRot = Mathf.MoveTowards(xRot, destination, rotateSpeed * Time.deltaTime);
				if(xRot == destination) {
					// The coroutine clears rotate before its first yield, so no second one starts
					// next frame.
					StartCoroutine("stopForTime");
				}	
			}
			transform.eulerAngles = new Vector3(xRot, 110, 0);

		} 
		else {
			transform.position = new Vector3(0, 100, 0);
			if(gameObject.layer != 9) {
				gameObject.layer = 9;
			}
		}

	}
}
