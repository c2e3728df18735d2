/*
 * Runs the end-of-game screen: a movie plays full screen under a victory slab that lists best time
 * and high score for ten levels, the current and best result for the last one, and four icon
 * buttons. Layout is given as fractions of the slab's drawn width, which is the screen height
 * times the slab texture's aspect ratio. Update sets PlayerPrefs flags, hides the cursor, and
 * loads the menu scene after length seconds. After statsLength seconds it clears showStats, so
 * OnGUI fades the slab out.
 */
using UnityEngine;
public class finalCutscene : MonoBehaviour {
	public Rect rect;
	public MovieTexture movie;
	public float length = 100f;
	public float statsLength = 5f;
	public Texture2D victorySlab;
	public Texture2D defeatNormal;
    public Texture2D defeatHovor;
    public Texture2D defeatActive;
	public Texture2D iconNext;
	public Texture2D iconReplay;
	public Texture2D iconHome;
	public Texture2D iconExit;
	public Texture2D coin;
	
	public Texture2D vReplayNormal;
    public Texture2D vReplayHover;
    public Texture2D vReplayActive;
	
	private float fadeValue;
	private bool showStats = true;
	
	public bool finalTimeSet;
	public string finalTime;
	
	public string s;
	public string totalPoints;
	
	
	
	
	
	/// <summary>
	/// Splits a seconds count into whole minutes (x) and remaining seconds (y), dropping the
	/// fraction; for example 125.7 floors to 125, giving (2, 5), which is shown below as 2:05.
	/// </summary>
	Vector2 getTime(float s){
		int sInt = Mathf.FloorToInt(s);
		int m = Mathf.FloorToInt((sInt / 60));
		int sec = sInt - (m * 60);
		return new Vector2(m, sec);
	}
	
	
	void Start () {
		PlayerPrefs.SetInt ("stopMenuMusic", 1);
		vReplayNormal = (Texture2D)Resources.Load("Replay", typeof(Texture2D));
        vReplayHover = (Texture2D)Resources.Load("ReplayMO", typeof(Texture2D));
        vReplayActive = (Texture2D)Resources.Load("ReplayActive", typeof(Texture2D));
		// fadeValue starts at 1, so the slab is fully opaque until the stats period ends.
		fadeValue = 1f;
		showStats = true;
		movie.Play();
	}
	void OnGUI(){
		// The movie is drawn first so that everything after it lies on top.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), movie, ScaleMode.ScaleToFit);
		GUI.color = new Color (1, 1, 1, fadeValue);
		GUI.DrawTexture(new Rect(0, 0, Screen.height * victorySlab.width/victorySlab.height, Screen.height), victorySlab);
		
		TextAnchor cachedAlignment = GUI.skin.label.alignment;
		GUI.skin.button.normal.background = defeatNormal;
        GUI.skin.button.hover.background = defeatHovor;
        GUI.skin.button.active.background = defeatActive;
        // Four buttons sit at 0.09, 0.27, 0.45 and 0.63 of the slab width, 79.8% down the screen;
        // each is 10% of the screen tall and takes its width from defeatNormal's aspect ratio. The
        // icons drawn next reuse the same rectangles, so each icon covers its button.
        GUI.Button(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.09f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.1f), "");
        GUI.Button(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.27f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height*0.1f), "");
		GUI.Button(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.45f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height* 0.1f), "");
        GUI.Button(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.63f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.1f), "");
		GUI.DrawTexture(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.09f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.1f), iconNext);
		GUI.DrawTexture(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.27f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.1f), iconReplay);
		GUI.DrawTexture(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.45f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.1f), iconExit);
		GUI.DrawTexture(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.63f, 0.798F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.1f), iconHome);
		
		// Rows 1 to 10 show saved records for level keys 81 to 90 from xmlWriter; row i sits at
		// 0.36 + 0.033*(i-1) of the screen height, so row 10 lands at 0.657.
		for(int i = 1; i <= 10; i++){
			int j = i + 80;
			Vector2 lastTime = getTime(xmlWriter.instance.GetBestTime(j));
			string sTime = "";
			// Seconds under 10 get a leading zero, so 2:05 is not shown as 2:5.
			if(lastTime.y < 10){
				sTime = lastTime.x.ToString()+":0"+lastTime.y.ToString();
			}
			else{
				sTime = lastTime.x.ToString()+":"+lastTime.y.ToString();
			}
			GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * -0.07f, (Screen.height * (0.360f + (0.033f*(i-1)))), 200, 30), i.ToString());
			int s = xmlWriter.instance.GetHighScore(j);
			GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.32f, (Screen.height * (0.360f + (0.033f*(i-1)))), 200, 30), (s).ToString());
			GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.12f, (Screen.height * (0.360f + (0.033f*(i-1)))), 200, 30), sTime);
			// The per-row replay buttons use these textures; the four buttons above set the defeat
			// textures again on every pass before they draw.
			GUI.skin.button.normal.background = vReplayNormal;
        	GUI.skin.button.hover.background = vReplayHover;
        	GUI.skin.button.active.background = vReplayActive;
        	// Each replay button starts 0.01 of the screen height lower than its label row and
        	// steps by 0.0324 instead of 0.033.
        	GUI.Button(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.06f, (Screen.height * (0.370f + (0.0324f*(i-1)))), 
				defeatNormal.width* (Screen.height*0.05f)/defeatNormal.height, Screen.height * 0.025f), "");
		}
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.036f, Screen.height*0.740F, 
				200, 30), "The Warehouse - 10");
		
		GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.324f, Screen.height*0.730F, 
				200, 30), "Current:");
		// The current run's time and score are read from PlayerPrefs strings as stored; a missing
		// key shows as blank.
		GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.480f, Screen.height*0.730F, 
				200, 30), PlayerPrefs.GetString("finalLevelTime"));
		GUI.skin.label.alignment = TextAnchor.MiddleRight;
		GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.526f, 0.736F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.030f), PlayerPrefs.GetString("finalLevelScore"));
		
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.324f, Screen.height*0.756F, 
				200, 30), "Best:");
		// The best result for level key 90 uses the same minute:second formatting as the table
		// rows.
		Vector2 bestTime = getTime(xmlWriter.instance.GetBestTime(90));
		string stringTime = "";
		if(bestTime.y < 10){
			stringTime = bestTime.x.ToString()+":0"+bestTime.y.ToString();
		}
		else{
			stringTime = bestTime.x.ToString()+":"+bestTime.y.ToString();
		}
		GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.480f, Screen.height*0.756F, 
				200, 30), stringTime);
		GUI.skin.label.alignment = TextAnchor.MiddleRight;
		GUI.Label(new Rect((Screen.height * victorySlab.width/victorySlab.height) * 0.526f, 0.76F*Screen.height, 
				defeatNormal.width* (Screen.height*0.1f)/defeatNormal.height, Screen.height * 0.030f), (xmlWriter.instance.GetHighScore(90)).ToString());
		GUI.skin.label.normal.background = null;
		// Puts back the label alignment saved at the top, so the alignment changes here do not
		// carry into later GUI drawing.
		GUI.skin.label.alignment = cachedAlignment;
		// OnGUI runs for several events per frame, so the fade steps only on Repaint; at 2 per
		// second the slab goes from 1 to 0 in about half a second once showStats turns false.
		if(Event.current.type == EventType.Repaint && showStats == false && fadeValue > 0){
			fadeValue -= Time.deltaTime * 2;
		}
	}
	void Update(){
		PlayerPrefs.SetInt ("finishedGame", 1);
		// Once the scene has run for length seconds (100 by default), it returns to the menu
		// scene.
		if(Time.timeSinceLevelLoad > length){
			Application.LoadLevel("menu");
		}
		
		Screen.showCursor = false;
		print(Time.timeSinceLevelLoad.ToString());
		
		// showStats stays true for the first statsLength seconds (5 by default), which keeps the
		// slab opaque; after that OnGUI starts fading it.
		if(Time.timeSinceLevelLoad < statsLength){
			showStats = true;
		}
		else{
			showStats = false;
		}
	}
}
