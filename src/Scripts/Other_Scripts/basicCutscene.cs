/*
 * Plays a movie drawn scaled to fit the screen with the cursor hidden, and records that the
 * cutscene played. After movieLenght seconds it sets noSplash and loads the menu scene.
 */
using UnityEngine;
using System.Collections;
public class basicCutscene : MonoBehaviour {
	public MovieTexture movie;
	public float movieLenght;
	void Awake(){
		movie.Play();
		StartCoroutine("endCutscene");
		PlayerPrefs.SetFloat ("playedCutscene", 1);
	}
	IEnumerator endCutscene(){
		yield return new WaitForSeconds(movieLenght);
		PlayerPrefs.SetInt ("noSplash", 1);
		Application.LoadLevel("menu");
	}
	void OnGUI(){
		GUI.DrawTexture(new Rect(0, 1, Screen.width, Screen.height), movie, ScaleMode.ScaleToFit);
	}
	void Update(){
		Screen.showCursor = false;
	}
}
