/*
 * Shows tutorial dialogue and instruction lines when the player enters trigger volumes. Each frame
 * Update scans both talkString arrays. The first time any trigger of an entry reports the player,
 * the entry is marked and a coroutine waits its waitTime. That coroutine then plays textSound
 * through the Main Camera's AudioSource and sets the text or instruction string. OnGUI draws those
 * two strings as full-width banners at a quarter and three quarters of the screen height, faded by
 * the HUD's fadeAlpha.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class talkString{
	public string text;
	public float displayTime;
	public bool displayed;
	public isCollidingTrigger[] trig;
	public float waitTime;
}
public class coroutineValues{
	public talkString text;
	public float time;
}
public class TutorialTalk : MonoBehaviour {
	
	public Font font;
	public Texture2D textBG;
	public Texture2D instructionBG;
	public AudioClip textSound;
	public talkString[] texts;
	public talkString[] instructions;
	public string text;
	public string instruction;
	private talkString toDisplay;
	public GUISkin skin;
	public Rect rect;
	/// <summary>
	/// Clears only the instruction banner; the dialogue text stays until another line replaces it.
	/// </summary>
	IEnumerator removeText(float waitTime){
		yield return new WaitForSeconds(waitTime);
		instruction = "";
	}
	void displayText(string _text, float screenTime){
		PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		AudioSource cameraAudio = GameObject.Find ("Main Camera").GetComponent<AudioSource> ();
		// The sound is skipped once the player is dead or has won, but the text is still set.
		if(!player.doing.dead && !player.doing.won){
			cameraAudio.PlayOneShot(textSound);
		}
		text = "Dad: "+_text;
	}
	void displayInstruction(string _text, float screenTime){
		PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		AudioSource cameraAudio = GameObject.Find ("Main Camera").GetComponent<AudioSource> ();
		if(!player.doing.dead && !player.doing.won){
			cameraAudio.PlayOneShot(textSound);
		}
		instruction = _text;
		// Restarting by name cancels any older countdown, so a new instruction gets its full
		// displayTime instead of being cleared early by the previous timer; stopping by string
		// works because the coroutine is also started by string.
		StopCoroutine("removeText");
		StartCoroutine("removeText", screenTime);
	}
	IEnumerator waitText(talkString text){
		yield return new WaitForSeconds (text.waitTime);
		displayText(text.text, text.displayTime);
		text.displayed = true;
	}
	IEnumerator waitInstruction(talkString instruction){
		yield return new WaitForSeconds (instruction.waitTime);
		displayInstruction(instruction.text, instruction.displayTime);
		instruction.displayed = true;
	}
	void OnGUI(){
		PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		HUD hudRef = (HUD)FindObjectOfType(typeof(HUD));
		// A HUD fade of 1 gives alpha 0, hiding both banners while the screen is faded out.
		float alpha = 1f - hudRef.fadeAlpha;
		GUI.color = new Color (1f, 1f, 1f, alpha);
		GUI.skin = skin;
		GUI.skin.font = font;
		GUI.contentColor = Color.black;
		GUI.skin.label.fontSize = 18;
		GUI.skin.label.normal.background = textBG;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		if(!player.doing.won && !player.doing.dead){
			GUI.Label(new Rect(0, Screen.height*0.25f, Screen.width, 60), text);
		}
		GUI.skin.label.normal.background = instructionBG;
		GUI.contentColor = Color.white;
		// The instruction banner is drawn at 80% of the faded alpha.
		GUI.color = new Color (1f, 1f, 1f, 0.8f*alpha);
		GUI.skin.label.fontStyle = FontStyle.Bold;
		if(!player.doing.won && !player.doing.dead){
			GUI.Label(new Rect(0, Screen.height*0.75f, Screen.width, 60), instruction);
		}
		// The skin asset is edited in place, so bold and the background are put back; otherwise
		// bold would carry into next frame's dialogue label and anything else drawn with this
		// skin.
		GUI.skin.label.fontStyle = FontStyle.Normal;
		GUI.color = new Color (1f, 1f, 1f, alpha);
		GUI.skin.label.normal.background = null;
	}
	void Update(){
		checkTexts();
	}
	void checkTexts(){
		foreach(talkString t in texts){
			foreach(isCollidingTrigger A in t.trig){
				if(A.isColliding && !t.displayed && A.collidingWith.tag == "Player"){
					// Marked before the delay starts, so a trigger that still reports the player
					// on later frames does not start the coroutine again.
					t.displayed = true;
					StartCoroutine("waitText", t);
				}
			}
		}
		foreach(talkString t in instructions){
			foreach(isCollidingTrigger A in t.trig){
				if(A.isColliding && !t.displayed && A.collidingWith.tag == "Player"){
					t.displayed = true;
					StartCoroutine("waitInstruction", t);
				}
			}
		}
	}
}
