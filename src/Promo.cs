using UnityEngine;
	

public class Promo : MonoBehaviour {


	public Texture texture;
	
	void OnGUI () {
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texture, ScaleMode.ScaleToFit);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			Application.LoadLevel(0);
		}
	}
}
