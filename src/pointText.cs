/*
 * Once showUp is set, moves the object up half a unit per second while its label fades out over
 * one second, then destroys it; OnGUI draws the text at its screen point, flipped because GUI y
 * grows downward.
 */
using UnityEngine;

public class pointText : MonoBehaviour {
	public Color color;
	public string text;
	public bool showUp;
	float alpha = 1;

	void Update(){
		if(showUp){
			transform.Translate(Vector3.up * 0.5f * Time.deltaTime);
			alpha -= Time.deltaTime;
			if(alpha <= 0){
				Destroy(gameObject);
			}
		}
	}

	void OnGUI(){
		if(showUp){
			Camera cam = (Camera)FindObjectOfType(typeof(Camera));
			Vector3 p = cam.WorldToScreenPoint(transform.position);
			Color old = GUI.color;
			GUI.color = new Color(color.r, color.g, color.b, alpha);
			GUI.Label(new Rect(p.x, Screen.height - p.y, 200, 30), text);
			GUI.color = old;
		}
	}
}
