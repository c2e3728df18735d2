/*
 * Draws the in-game heads-up display and the pause, defeat and victory screens with Unity's
 * immediate-mode GUI. It also runs the level timer, the compass and the full-screen fades behind
 * them. Update drives the state in gameState: it copies the level clock into minutes and seconds,
 * aims the compass, picks drawThis and drawColor, steps fadeAlpha and switches to defeat or
 * victory from the player's flags. OnGUI reads those shared fields to draw the overlay and the
 * buttons for the current state, and on victory saves best times, coins and unlocked levels
 * through xmlWriter and PlayerPrefs. Start must run first, because it finds the player and point
 * system, starts the opening fade hold and fills the piece tables used by the victory screen.
 */
using System;
using System.Collections.Generic;


using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour {
	
	/// <summary>
	/// Found once in Start. Update reads its doing.won, doing.dead and dieOnLand flags to freeze
	/// the timer, gate the pause key and pick the end state.
	/// </summary>
	private PlayerController player;
	/// <summary>
	/// Found once in Start. Supplies the score labels and takes the penalty for pausing too often.
	/// </summary>
	private pointSystem pointSys;
	
	/// <summary>
	/// play is the running level and escMenu the pause screen. defeat and victory are entered from
	/// the player's flags at the end of Update.
	/// </summary>
	public enum gameStates {play, escMenu, defeat, victory}
	
	
	/// <summary>
	/// Each Update moves this to z 0 and turns it toward the object named gateLookPos; its x euler
	/// angle then feeds compassAngle.
	/// </summary>
	public GameObject compassNeedle;
	public Transform bodyAnchor;
	
	public GUISkin skin;
	
	private bool showSplashScreen;
	
	/// <summary>
	/// When true and the world manager is not in tutorial mode, the Next buttons load levelToLoad
	/// in place of "Level" plus the next build index.
	/// </summary>
	public bool loadOtherLevel;
	/// <summary>
	/// Scene name loaded by Next when loadOtherLevel is set, or when worldManager.loadTutorial is
	/// set.
	/// </summary>
	public string levelToLoad;
	
	
	//textures
		//splash
		public Texture2D splashScreen;
		
		
		//play
		public Texture hudSlabPlay;
		public Texture hudSlabPause;
		public Texture compassTex;
		
		public Texture coin1;
		public Texture coin2;
		public Texture coin3;
		public Texture coin;
		
		
		//escMenu
		public Texture2D pauseHomeNormal;
		public Texture2D pauseHomeHovor;
		public Texture2D pauseHomeActive;
		
		public Texture2D pauseRestartNormal;
		public Texture2D pauseRestartHover;
		public Texture2D pauseRestartActive;
		
		public Texture2D pauseExitNormal;
		public Texture2D pauseExitHovor;
		public Texture2D pauseExitActive;
		
		public Texture2D victorySlab;
		public Texture2D victorySlabTutorial;
		
		//defeat
		public Texture2D defeatNormal;
		public Texture2D defeatHovor;
		public Texture2D defeatActive;
		public Texture2D defeatGray;
		public Texture2D iconNext;
		public Texture2D iconReplay;
		public Texture2D iconHome;
		public Texture2D iconExit;
		
		public Texture2D vReplayNormal;
		public Texture2D vReplayHover;
		public Texture2D vReplayActive;
		
		public Texture2D vPauseNormal;
		public Texture2D vPauseHover;
		public Texture2D vPauseActive;
		public Texture2D vPauseNo;
		
		public Texture2D iconExitSmall;
		public Texture2D iconHomeSmall;
		public Texture2D iconNextSmall;
		public Texture2D iconReplaySmall;
		
		public Texture2D HudBar;
		
		public Texture2D pieceFalse;
		public Texture2D pieceTrue;
		
		public Texture2D randomNormal;
		public Texture2D randomHover;
		public Texture2D randomActive;
		
		public Texture2D randomIcon;
	
		//regular
		public Texture whiteTexture;
		public Texture blackTexture;
		public Texture blurTexture;
		/// <summary>
		/// Full-screen texture chosen by Update for the current state: the splash image during
		/// play, and a white texture on defeat and victory.
		/// </summary>
		private Texture drawThis;
		/// <summary>
		/// Tint for drawThis, set by Update. Its alpha is fadeAlpha, which is how fades become
		/// visible; it is black on defeat and white in the other states.
		/// </summary>
		private Color drawColor;
	
	/// <summary>
	/// Degrees the compass texture is turned by in OnGUI, worked out each Update from the needle
	/// and the camera roll.
	/// </summary>
	public float compassAngle;
	
	//fading
	public float fadeAlpha;
	public bool escMenuOpen;
	/// <summary>
	/// While true, Update moves fadeAlpha toward 1, so the screen becomes covered.
	/// </summary>
	public bool fadeOut;
	/// <summary>
	/// While true, Update moves fadeAlpha toward 0 at 2 per second, so the screen is revealed.
	/// </summary>
	public bool fadeIn;
	/// <summary>
	/// Halves the fade-out rate to 1 per second; set in the defeat state.
	/// </summary>
	public bool slowFade;
	/// <summary>
	/// True during holdFade's wait. It stops Update's play case from starting the fade-in early.
	/// </summary>
	private bool holdingFade;
	
	//dying seq
	private bool showDefeat;
	
	private float _seconds;
	
	/// <summary>
	/// Elapsed level time as split by Update. It stops changing once the player has won or died, so
	/// it keeps the finish reading.
	/// </summary>
	public int minutes;
	public int seconds;
	
	/// <summary>
	/// Written by Update and read by OnGUI. The end states are set again on every frame while the
	/// player's flag stays set.
	/// </summary>
	public gameStates gameState;
	
	public Rect rect;
	
	//end screen
	private string finalTime;
	/// <summary>
	/// Whole seconds since level load at the first victory OnGUI call. It is stored as the best
	/// time when it beats the saved one.
	/// </summary>
	public int finalTimeInt;
	/// <summary>
	/// Guards the victory bookkeeping so it runs only on the first victory OnGUI call.
	/// </summary>
	private bool finalTimeSet;
	
	/// <summary>
	/// Piece name for each group of ten levels, indexed by (build index - 1) / 10. The victory
	/// screen passes it to xmlWriter.getPiece.
	/// </summary>
	public string[] pieceStrings;
	/// <summary>
	/// For each of the same eight groups, the row (1 to 10) within the group that shows the piece
	/// icon on the victory screen.
	/// </summary>
	public int[] pieceLevels;
	
	/// <summary>
	/// Counts resumes from the pause menu. From the fourth resume on, each one costs 100 points.
	/// </summary>
	private int pauseAmount;
	
	/// <summary>
	/// Set on tutorial-mode build index 80 when fewer than eight pieces are held, to show the
	/// missing-pieces message.
	/// </summary>
	private bool showPieceLabel;
	
	// Use this for initialization
	void Start () {
		// Restores normal time. The pause menu sets timeScale to 0, and that global value would
		// otherwise carry into a scene loaded from the menu.
		Time.timeScale = 1;
		player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		pointSys = (pointSystem)FindObjectOfType(typeof(pointSystem));
		
		//anims, shakes, and fades
			fadeAlpha = 1;
			slowFade = false;
			// The screen starts fully covered (fadeAlpha 1). holdFade keeps it that way for 1.5
			// seconds before it turns on fadeIn, and Update's play case leaves fadeIn alone while
			// holdingFade is set.
			StartCoroutine("holdFade", 1.5f);
		
		// One entry per group of ten levels. The victory screen only indexes these for groups
		// below 80, so the index stays between 0 and 7.
		pieceStrings = new string[8];
		pieceStrings[0] = "field";
		pieceStrings[1] = "mountains";
		pieceStrings[2] = "desert";
		pieceStrings[3] = "savanna";
		pieceStrings[4] = "jungle";
		pieceStrings[5] = "aquatic";
		pieceStrings[6] = "arctic";
		pieceStrings[7] = "subterrane";		
		
		pieceLevels = new int[8];
		// Row within each group where the piece appears. For example, group index 2 (levels 21 to
		// 30) shows it on row 8, which is level 28.
		pieceLevels[0] = 5;
		pieceLevels[1] = 5;
		pieceLevels[2] = 8;
		pieceLevels[3] = 3;
		pieceLevels[4] = 8;
		pieceLevels[5] = 1;
		pieceLevels[6] = 9;
		pieceLevels[7] = 4;
		
		//load resources
			vReplayNormal = Resources.Load("Replay", typeof(Texture2D)) as Texture2D;
			// These loads replace whatever the inspector assigned to the same fields. The as-cast
			// yields null if the asset is absent or is not a Texture2D.
			vReplayHover = Resources.Load("ReplayMO", typeof(Texture2D)) as Texture2D;
			vReplayActive = Resources.Load("ReplayActive", typeof(Texture2D)) as Texture2D;
			
			vPauseNormal = Resources.Load("ButtonOffV", typeof(Texture2D)) as Texture2D;
			vPauseHover = Resources.Load("ButtonClickedV", typeof(Texture2D)) as Texture2D;
			vPauseActive = Resources.Load("ButtonActiveV", typeof(Texture2D)) as Texture2D;
			vPauseNo = Resources.Load("ButtonNOV", typeof(Texture2D)) as Texture2D;
			
			HudBar = Resources.Load("HudBar", typeof(Texture2D)) as Texture2D;
			
			iconExitSmall = Resources.Load("IconExitSmall", typeof(Texture2D)) as Texture2D;
			iconHomeSmall = Resources.Load("IconHomeSmall", typeof(Texture2D)) as Texture2D;
			iconNextSmall = Resources.Load("IconNextSmall", typeof(Texture2D)) as Texture2D;
			iconReplaySmall = Resources.Load("IconReplaySmall", typeof(Texture2D)) as Texture2D;
			
			pieceFalse = Resources.Load("pieceImprint", typeof(Texture2D)) as Texture2D;
			pieceTrue = Resources.Load("piecereal", typeof(Texture2D)) as Texture2D;
			
			randomNormal = Resources.Load("ButtonOffFlipped", typeof(Texture2D)) as Texture2D;
			randomHover = Resources.Load("ButtonActiveFlipped", typeof(Texture2D)) as Texture2D;
			randomActive = Resources.Load("ButtonClickedFlipped", typeof(Texture2D)) as Texture2D;
			
			randomIcon = Resources.Load("IconRandom", typeof(Texture2D)) as Texture2D;
		
	}
	/// <summary>
	/// Splits a count of seconds into whole minutes (x) and leftover seconds (y), dropping the
	/// fraction; for example, 135.7 gives (2, 15). Used to format the best times read from
	/// xmlWriter.
	/// </summary>
	private Vector2 getTime(float s) {
		int time = Mathf.FloorToInt(s);
		int minutes = Mathf.FloorToInt(time / 60);
		int seconds = time - (minutes * 60);
		return new Vector2(minutes, seconds);
	}
	
	/// <summary>
	/// IMGUI can call this several times per frame (layout, repaint and input events). Button
	/// clicks and the one-time victory bookkeeping therefore happen inside these calls, reading
	/// state that Update prepared.
	/// </summary>
	void OnGUI () {
		
		// Looked up on every OnGUI call. It supplies the coin count, stage name, level number and
		// the two tutorial flags.
		worldManager worldMan = (worldManager)FindObjectOfType(typeof(worldManager)) ;
		
		
		GUI.skin = skin;
		
		// Seconds are padded to two digits, so minutes 3 and seconds 7 read 3:07.
		string timeDisplay = string.Empty; 
		
		//put in format
		if(seconds < 10)
			timeDisplay = minutes.ToString() + ":0" + seconds.ToString();
		else 
			timeDisplay = minutes.ToString() + ":" + seconds.ToString();
		
		if(gameState == gameStates.play) {
			
			//check current playtime, once a frame
			if(Event.current.type == EventType.Repaint) {
				// Limited to Repaint events, so one frame's deltaTime is added per drawn frame.
				// The first such frame only creates the key at 0.
				if(PlayerPrefs.HasKey("timePlayed")) {
					PlayerPrefs.SetFloat("timePlayed", PlayerPrefs.GetFloat("timePlayed")+Time.deltaTime);
				}
				else {
					PlayerPrefs.SetFloat("timePlayed", 0);
				}
			}
			
			// Full white, so the HUD slab is drawn untinted whatever colour an earlier call left
			// behind.
			GUI.color = new Color(1, 1, 1, 1);
			//draw graphics box
				GUI.DrawTexture(new Rect(0, -23, hudSlabPlay.width / 4, hudSlabPlay.height / 4), hudSlabPlay);
			//draw compass with rotation
				GUIUtility.RotateAroundPivot (compassAngle, new Vector2 (hudSlabPlay.height / 4 / 2, -23 + hudSlabPlay.height / 4 / 2));
				// Drawn under the rotation applied just above. The pivot's x and y both come from
				// the slab's quarter height. The next line rotates back by the same angle so the
				// labels stay upright.
				GUI.DrawTexture(new Rect(0, -23, hudSlabPlay.width / 4, hudSlabPlay.height / 4), compassTex);
				GUIUtility.RotateAroundPivot(-compassAngle, new Vector2 (hudSlabPlay.height / 4 / 2, -23 + hudSlabPlay.height / 4 / 2));
			
			//draw current time
				GUI.Label(new Rect(18, -1.5f, 100, 20), timeDisplay);
				
			//draw pointys
				GUI.Label(new Rect(135, -1.5f, 100, 20), pointSys.modifiedCurrentPoints.ToString());
			//draw coin count
				
				int amount = worldMan.collectedCoins;
				// Overlays one to three coin images on the slab; a count of 0 or above 3 draws
				// none.
				switch (amount) {
					case(1) :
						GUI.DrawTexture(new Rect(0, -23, hudSlabPlay.width / 4, hudSlabPlay.height / 4), coin1, ScaleMode.StretchToFill);
						break;
					case(2) : 
						GUI.DrawTexture(new Rect(0, -23, hudSlabPlay.width / 4, hudSlabPlay.height / 4), coin2, ScaleMode.StretchToFill);
						break;
					case(3) :
						GUI.DrawTexture(new Rect(0, -23, hudSlabPlay.width / 4, hudSlabPlay.height / 4), coin3, ScaleMode.StretchToFill);
						break;
				}
				
		}
		
		if(gameState == gameStates.escMenu) {
			// Pause bar drawn at the texture's size divided by 2.9.
			GUI.DrawTexture(new Rect(160, 0, HudBar.width / 2.9f, HudBar.height / 2.9f), HudBar, ScaleMode.StretchToFill);
		}
				
		
		
		// Saves the GUI colour so the tinted full-screen draws below can be undone before the
		// menus.
		Color c = GUI.color;
		// drawColor carries fadeAlpha, so every full-screen texture below fades with it.
		GUI.color = drawColor;
		Cam cam = (Cam)FindObjectOfType(typeof(Cam));
		

		
		if(gameState == gameStates.play) {
			
			// The label style is shared by the whole skin. The large right-aligned style is set
			// for the stage title here and put back right after it.
			GUI.skin.label.alignment = TextAnchor.MiddleRight;
			GUI.skin.label.fontSize = 50;
			
			
			
			// Height left over when the splash is fitted to the screen width, split into bars
			// above and below. With a 1920x1080 screen and a 1920x800 splash, barSize is 280 and
			// each bar is 140 pixels; the maths is all integer.
			float barSize = Screen.height - splashScreen.height * Screen.width / splashScreen.width;
			// The whole screen is covered first, so the ScaleToFit splash sits on black while
			// fadeAlpha is above zero.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, barSize/2), blackTexture);
			GUI.DrawTexture(new Rect(0, Screen.height - barSize/2, Screen.width, barSize/2), blackTexture);
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), drawThis, ScaleMode.ScaleToFit);
			
			// Unity's object truth test: the title is drawn only when a splash texture is
			// assigned.
			if(splashScreen) {
				Color prevColor = GUI.color;
				// The title text also uses fadeAlpha, so it fades out together with the splash.
				GUI.color = new Color(0.9f, 0.9f, 0.9f, fadeAlpha);
				GUI.Label(new Rect(Screen.width - 555, Screen.height * 0.5f - 65, 500, 60), worldMan.stageName );
				GUI.Label(new Rect(Screen.width - 555, Screen.height * 0.5f - 15, 500, 55), "Section " + worldMan.levelNumber);
				GUI.color = prevColor;
			}
			
			// Puts back the small left-aligned style that the other labels use.
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			GUI.skin.label.fontSize = 12;
			
			// The splash flag is cleared once the fade has fully ended.
			if(showSplashScreen && fadeAlpha <= 0) {
				showSplashScreen = false;
			}
		} else {
		
			// In the pause state Update leaves drawThis and drawColor as play last set them. Their
			// alpha is already 0, because the menu can only open after the fade has ended.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), drawThis);
		}
		
		// Restores the saved colour so the menu buttons and labels are not faded.
		GUI.color = c;
		
		switch (gameState) {
			case(gameStates.play) :
				break;
			case(gameStates.escMenu) :
				//back up button styles
					Texture2D upBut = GUI.skin.button.normal.background;
					Texture2D hoverBut = GUI.skin.button.hover.background;
					Texture2D actBut = GUI.skin.button.active.background;
				
				// The bottom-left random button appears only once the finishedGame key exists. It
				// loads Level1 to Level89, because the int form of Random.Range excludes its upper
				// bound.
				if(PlayerPrefs.HasKey("finishedGame")) {
					GUI.skin.button.normal.background = defeatNormal;
					GUI.skin.button.hover.background = defeatHovor;
					GUI.skin.button.active.background = defeatActive;
					
					if(GUI.Button(new Rect(0, Screen.height - defeatNormal.height * 0.4f, defeatNormal.width * 0.4f, defeatNormal.height * 0.4f), string.Empty)) {
						Application.LoadLevelAsync("Level"+UnityEngine.Random.Range(1, 90));
					}
					// Every image button here is an empty-label GUI.Button with its icon drawn
					// over it afterwards in the same rectangle.
					GUI.DrawTexture(new Rect(0, Screen.height - defeatNormal.height * 0.4f, defeatNormal.width * 0.4f, defeatNormal.height * 0.4f), randomIcon);
				}
				
				GUI.skin.button.normal.background = vPauseNormal;
				GUI.skin.button.hover.background = vPauseHover;
				GUI.skin.button.active.background = vPauseActive;
				if(GUI.Button(new Rect(480, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), string.Empty)) {
					// Home sets noSplash to 1 before loading the menu scene, while Exit sets it to
					// 0 before quitting.
					PlayerPrefs.SetInt("noSplash", 1);
					Application.LoadLevelAsync("menu");
				}
				GUI.DrawTexture(new Rect(480, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), iconHomeSmall);
				
				if(GUI.Button(new Rect(555, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), string.Empty)) {
					
					PlayerPrefs.SetInt("noSplash", 0);
					
					Application.Quit();
				}
				GUI.DrawTexture(new Rect(555, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), iconExitSmall);
				
				// Next button at x 70. Outside tutorial mode it loads levelToLoad when
				// loadOtherLevel is set; otherwise it loads the next numbered level if
				// unlockedLevels has reached it, and otherwise it uses the grey vPauseNo style and
				// does nothing. For example, at build index 12 with unlockedLevels 13, it loads
				// Level13.
				if(!worldMan.loadTutorial) {
					if (loadOtherLevel) {
						GUI.skin.button.normal.background = vPauseNormal;
						GUI.skin.button.hover.background = vPauseHover;
						GUI.skin.button.active.background = vPauseActive;
						if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
							Application.LoadLevelAsync(levelToLoad);
						}
						
					} else if(PlayerPrefs.GetInt("unlockedLevels") >= Application.loadedLevel + 1) {
						GUI.skin.button.normal.background = vPauseNormal;
						GUI.skin.button.hover.background = vPauseHover;
						GUI.skin.button.active.background = vPauseActive;
						if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
							Application.LoadLevelAsync("Level"+(Application.loadedLevel + 1));
						}
					} else {
						GUI.skin.button.normal.background = vPauseNo;
						GUI.skin.button.hover.background = vPauseNo;
						GUI.skin.button.active.background = vPauseNo;
						
						if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
						//do nothing 
						}
					}
				} else {
					// In tutorial mode, build index 80 keeps Next grey until unlockedLevels passes
					// 80; every other index loads levelToLoad.
					if(Application.loadedLevel == 80) {
						if(PlayerPrefs.GetInt("unlockedLevels") <= 80) {
							GUI.skin.button.normal.background = vPauseNo;
							GUI.skin.button.hover.background = vPauseNo;
							GUI.skin.button.active.background = vPauseNo;
							
							if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
							//do nothing 
							}
							
						} else {
							GUI.skin.button.normal.background = vPauseNormal;
							GUI.skin.button.hover.background = vPauseHover;
							GUI.skin.button.active.background = vPauseActive;
							if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
								Application.LoadLevelAsync(levelToLoad);
							}
						}
					} else {
						GUI.skin.button.normal.background = vPauseNormal;
						GUI.skin.button.hover.background = vPauseHover;
						GUI.skin.button.active.background = vPauseActive;
						if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
							Application.LoadLevelAsync(levelToLoad);
						}
					}
				}
				// The next icon is drawn whichever branch above picked the button style.
				GUI.DrawTexture(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), iconNextSmall);
				
				GUI.skin.button.normal.background = vPauseNormal;
				GUI.skin.button.hover.background = vPauseHover;
				GUI.skin.button.active.background = vPauseActive;
				// Replay reloads the current scene by name.
				if(GUI.Button(new Rect(-5, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
					Application.LoadLevelAsync(Application.loadedLevelName);
				}
				GUI.DrawTexture(new Rect(-5, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), iconReplaySmall);
				
				//back to life
					GUI.skin.button.normal.background = upBut;
					GUI.skin.button.hover.background = hoverBut;
					GUI.skin.button.active.background = actBut;
					
				//show time
					int oldsize = GUI.skin.label.fontSize;
					
					
					// Smaller font for the pause bar text. The size in use before is kept in
					// oldsize.
					GUI.skin.label.fontSize = 16;
					
					
					GUI.skin.label.alignment = TextAnchor.MiddleLeft;
					GUI.Label(new Rect(300, 0.5f, 200, 50), "Current:");
					GUI.Label(new Rect(380, 0.5f, 200, 50), timeDisplay);
					
					GUI.Label(new Rect(175, 9, 200, 50), worldMan.stageName + " - " + worldMan.levelNumber);
					
					//show pointys
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
					// Right-aligned in a 200-wide box at x 265, so the score ends at x 465, just
					// before the time labels.
					GUI.Label(new Rect(265, 0.5f, 200, 50), pointSys.modifiedCurrentPoints.ToString());
				
				if(!worldMan.levelIsTutorial) {
					
					//high score and best time
						GUI.skin.label.alignment = TextAnchor.MiddleLeft;
						GUI.Label(new Rect(300, 20, 200, 50), "Best:");
						// Best time for this build index, formatted like the running time. A level
						// with no saved time (0) shows 0:00.
						Vector2 bestTime = getTime(xmlWriter.instance.GetBestTime(Application.loadedLevel));
						string bts = string.Empty;
						if(bestTime.y < 10)
							bts = bestTime.x.ToString() + ":0" + bestTime.y.ToString();
						else
							bts = bestTime.x.ToString() + ":" + bestTime.y.ToString();
						
						GUI.Label(new Rect(380, 20, 200, 50), bts);
						
						
						//pointys are high score in the end
						GUI.skin.label.alignment = TextAnchor.MiddleRight;
						// The stored high score takes the place of the current score on the second
						// row.
						GUI.Label(new Rect(265, 20, 200, 50), xmlWriter.instance.GetHighScore(Application.loadedLevel).ToString());
					
						//check coins?
						int bestCoins = xmlWriter.instance.GetBestCoins(Application.loadedLevel);
						
						GUI.skin.label.fontSize = oldsize;
				} 
				
				break;
			case (gameStates.defeat) :
				// Same bar and buttons as the pause menu. The game keeps running here, because
				// Update sets timeScale to 1 in this state.
				GUI.DrawTexture(new Rect(160, 0, HudBar.width / 2.9f, HudBar.height / 2.9f), HudBar, ScaleMode.StretchToFill);
					
					//XTRAS
					if(PlayerPrefs.HasKey("finishedGame")) {
						GUI.skin.button.normal.background = defeatNormal;
						GUI.skin.button.hover.background = defeatHovor;
						GUI.skin.button.active.background = defeatActive;
						
						if(GUI.Button(new Rect(0, Screen.height - defeatNormal.height * 0.4f, defeatNormal.width * 0.4f, defeatNormal.height * 0.4f), string.Empty)) {
							Application.LoadLevelAsync("Level"+UnityEngine.Random.Range(1, 90));
						}
						GUI.DrawTexture(new Rect(0, Screen.height - defeatNormal.height * 0.4f, defeatNormal.width * 0.4f, defeatNormal.height * 0.4f), randomIcon);
					}
				
				//back up button styles
					Texture2D upButa = GUI.skin.button.normal.background;
					Texture2D hoverButa = GUI.skin.button.hover.background;
					Texture2D actButa = GUI.skin.button.active.background;
					
					GUI.skin.button.normal.background = vPauseNormal;
					GUI.skin.button.hover.background = vPauseHover;
					GUI.skin.button.active.background = vPauseActive;
					if(GUI.Button(new Rect(480, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), string.Empty)) {
						PlayerPrefs.SetInt("noSplash", 1);
						Application.LoadLevelAsync("menu");
					}
					GUI.DrawTexture(new Rect(480, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), iconHomeSmall);
					
					if(GUI.Button(new Rect(555, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), string.Empty)) {
						
						PlayerPrefs.SetInt("noSplash", 0);
						
						Application.Quit();
					}
					GUI.DrawTexture(new Rect(555, 0, vPauseActive.width / 2.9f, vPauseActive.height / 2.9f), iconExitSmall);
					
					if(!worldMan.loadTutorial) {
						if (loadOtherLevel) {
							GUI.skin.button.normal.background = vPauseNormal;
							GUI.skin.button.hover.background = vPauseHover;
							GUI.skin.button.active.background = vPauseActive;
							if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
								Application.LoadLevelAsync(levelToLoad);
							}
							
						} else if(PlayerPrefs.GetInt("unlockedLevels") >= Application.loadedLevel + 1) {
							GUI.skin.button.normal.background = vPauseNormal;
							GUI.skin.button.hover.background = vPauseHover;
							GUI.skin.button.active.background = vPauseActive;
							if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
								Application.LoadLevelAsync("Level"+(Application.loadedLevel + 1));
							}
						} else {
							GUI.skin.button.normal.background = vPauseNo;
							GUI.skin.button.hover.background = vPauseNo;
							GUI.skin.button.active.background = vPauseNo;
							
							// Grey Next button whose click result is ignored.
							GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty);
						}
					} else {
						if(Application.loadedLevel == 80) {
							if(PlayerPrefs.GetInt("unlockedLevels") <= 80) {
								GUI.skin.button.normal.background = vPauseNo;
								GUI.skin.button.hover.background = vPauseNo;
								GUI.skin.button.active.background = vPauseNo;
										
								if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
								//do nothing 
								}
								
							} else {
								GUI.skin.button.normal.background = vPauseNormal;
								GUI.skin.button.hover.background = vPauseHover;
								GUI.skin.button.active.background = vPauseActive;
								if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
									Application.LoadLevelAsync(levelToLoad);
								}
							}
						} else {
							GUI.skin.button.normal.background = vPauseNormal;
							GUI.skin.button.hover.background = vPauseHover;
							GUI.skin.button.active.background = vPauseActive;
							if(GUI.Button(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
								Application.LoadLevelAsync(levelToLoad);
							}
						}
					}
						
						
					GUI.DrawTexture(new Rect(70, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), iconNextSmall);
					
					GUI.skin.button.normal.background = vPauseNormal;
					GUI.skin.button.hover.background = vPauseHover;
					GUI.skin.button.active.background = vPauseActive;
					if(GUI.Button(new Rect(-5, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), string.Empty)) {
						Application.LoadLevelAsync(Application.loadedLevelName);
					}
					GUI.DrawTexture(new Rect(-5, 0, vPauseNormal.width / 2.9f, vPauseNormal.height / 2.9f), iconReplaySmall);
				
				
				//show time
					GUI.skin.button.normal.background = upButa;
					// Restores the saved skin backgrounds before the labels are drawn.
					GUI.skin.button.hover.background = hoverButa;
					GUI.skin.button.active.background = actButa;
					
					int oldsizea = GUI.skin.label.fontSize;
					
					GUI.skin.label.fontSize = 16;
				
				
					GUI.skin.label.alignment = TextAnchor.MiddleLeft;
					GUI.Label(new Rect(300, 0.5f, 200, 50), "Current:");
					GUI.Label(new Rect(380, 0.5f, 200, 50), timeDisplay);
					
					GUI.Label(new Rect(175, 9, 200, 50), worldMan.stageName + " - " + worldMan.levelNumber);
					
					//show pointys
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
					GUI.Label(new Rect(265, 0.5f, 200, 50), pointSys.modifiedCurrentPoints.ToString());
				
				// Same best time and high score rows as on the pause menu.
				if(!worldMan.levelIsTutorial) {
					//high score and best time
						GUI.skin.label.alignment = TextAnchor.MiddleLeft;
						GUI.Label(new Rect(300, 20, 200, 50), "Best:");
						Vector2 bestTime = getTime(xmlWriter.instance.GetBestTime(Application.loadedLevel));
						string bts = string.Empty;
						if(bestTime.y < 10)
							bts = bestTime.x.ToString() + ":0" + bestTime.y.ToString();
						else
							bts = bestTime.x.ToString() + ":" + bestTime.y.ToString();
						
						GUI.Label(new Rect(380, 20, 200, 50), bts);
						
						
						//pointys are high score in the end
						GUI.skin.label.alignment = TextAnchor.MiddleRight;
						GUI.Label(new Rect(265, 20, 200, 50), xmlWriter.instance.GetHighScore(Application.loadedLevel).ToString());
						GUI.skin.label.fontSize = oldsizea;
				}
				
				break;
			case (gameStates.victory) :
				// Nothing is drawn while a scene is loading, so none of these buttons can start a
				// second load.
				if(!Application.isLoadingLevel) {
				// The gate found here decides whether this victory ends the game.
				gate myGate = (gate)FindObjectOfType(typeof(gate));
					
					if(PlayerPrefs.HasKey("finishedGame")) {
						GUI.skin.button.normal.background = defeatNormal;
						GUI.skin.button.hover.background = defeatHovor;
						GUI.skin.button.active.background = defeatActive;
						
						if(GUI.Button(new Rect(0, Screen.height - defeatNormal.height * 0.4f, defeatNormal.width * 0.4f, defeatNormal.height * 0.4f), string.Empty)) {
							Application.LoadLevelAsync("Level"+UnityEngine.Random.Range(1, 90));
						}
						GUI.DrawTexture(new Rect(0, Screen.height - defeatNormal.height * 0.4f, defeatNormal.width * 0.4f, defeatNormal.height * 0.4f), randomIcon);
					}
						
					
				//check for end game variable
					if(!finalTimeSet) {
						// The stored best time is replaced when none is saved (0) or the new time
						// is lower; for example, saved 95 and finished in 88 stores 88. Coins are
						// stored only when more were collected than the saved best. Tutorial
						// levels save nothing.
						finalTimeInt = Mathf.FloorToInt(Time.timeSinceLevelLoad);
						if(!worldMan.levelIsTutorial) {
							int savedTime = xmlWriter.instance.GetBestTime(Application.loadedLevel);
							if(savedTime == 0 || savedTime > finalTimeInt) {
								xmlWriter.instance.SetBestTime(Application.loadedLevel, finalTimeInt);
							}
							if(worldMan.collectedCoins > xmlWriter.instance.GetBestCoins(Application.loadedLevel)) {
								xmlWriter.instance.SetBestCoins(Application.loadedLevel, worldMan.collectedCoins);
							}
						}
						// timeDisplay comes from minutes and seconds, which Update stopped
						// advancing when the player won, so this is the finish time.
						finalTime = timeDisplay;
						finalTimeSet = true;
					}
				
				//check for final level
					if(myGate.finalGate) {
						// LoadLevel returns, and the two PlayerPrefs writes below still run in
						// this call, storing the time and the total score.
						Application.LoadLevel("finalCutscene");
						PlayerPrefs.SetString("finalLevelTime", timeDisplay);
						PlayerPrefs.SetString("finalLevelScore", pointSys.totalPoints.ToString());
					} else {
						
						//victory texture
						if(!worldMan.levelIsTutorial) {
							
							// The panel fills the screen height at its own aspect ratio and is
							// anchored to the right edge. A 600x1200 panel on a 1920x1080 screen
							// is 540 wide at x 1380. Every button and label below is placed as a
							// fraction of this width, measured back from the right edge.
							GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height, 0, Screen.height * victorySlab.width / victorySlab.height, Screen.height), victorySlab);
						
							//unlock levels
									if(Application.loadedLevel != 80) {
										// Beating any level except build index 80 unlocks the next
										// one. unlockedLevels is only ever raised here.
										if(PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel + 1)
											PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel + 1);
									} else {
										
										// At build index 80 the next level is unlocked only when
										// unlockEndgame is 1. With fewer than eight pieces it is
										// first reset to 0, so unlockedLevels rises at most to 80.
										if(xmlWriter.instance.getAllPieces () < 8) {
											PlayerPrefs.SetInt("unlockEndgame", 0);
										} 
										
										if(PlayerPrefs.HasKey("unlockEndgame")) {
											if(PlayerPrefs.GetInt("unlockEndgame") == 1) {
												if(PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel + 1)
													PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel + 1);
											} else {
												if(PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel)
													PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel);
											}
										} else {
											if(PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel)
												PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel);
										}
										
									}
						
						} else {
							// Tutorial levels use the other panel image but keep the main panel's
							// size.
							GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height, 0, Screen.height * victorySlab.width / victorySlab.height, Screen.height), victorySlabTutorial);
						
						}
						
						// Label alignment is saved here and restored at the end of the victory
						// screen.
						TextAnchor oldskin = GUI.skin.label.alignment;
						GUI.skin.button.normal.background = defeatNormal;
						GUI.skin.button.hover.background = defeatHovor;
						GUI.skin.button.active.background = defeatActive;
						
						// Next button in the column at 0.9 of the panel width. It follows the same
						// rules as on the pause menu, with defeatGray as the disabled look.
						if(!worldMan.loadTutorial) {
							
							if (loadOtherLevel) {
								GUI.skin.button.normal.background = defeatNormal;
								GUI.skin.button.hover.background = defeatHovor;
								GUI.skin.button.active.background = defeatActive;
								if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
									Application.LoadLevelAsync(levelToLoad);
								}
								
							} else if(PlayerPrefs.GetInt("unlockedLevels") >= Application.loadedLevel + 1) {
								GUI.skin.button.normal.background = defeatNormal;
								GUI.skin.button.hover.background = defeatHovor;
								GUI.skin.button.active.background = defeatActive;
								if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
									Application.LoadLevelAsync("Level"+(Application.loadedLevel + 1));
								}
							} else {
								GUI.skin.button.normal.background = defeatGray;
								GUI.skin.button.hover.background = defeatGray;
								GUI.skin.button.active.background = defeatGray;
								if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
									//do nothing!
								}
							}
						} else {
							// In tutorial mode at build index 80 with unlockedLevels not past 80,
							// Next is disabled and the pieces message is shown when fewer than
							// eight pieces are held. Otherwise Next loads levelToLoad.
							if(Application.loadedLevel == 80) {
								if(PlayerPrefs.GetInt("unlockedLevels") <= 80) {
										if(xmlWriter.instance.getAllPieces () < 8) {
											PlayerPrefs.SetInt("unlockEndgame", 0);
											GUI.skin.button.normal.background = defeatGray;
											GUI.skin.button.hover.background = defeatGray;
											GUI.skin.button.active.background = defeatGray;
											if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
												
											}
											showPieceLabel = true;
										} else {
											GUI.skin.button.normal.background = defeatNormal;
											GUI.skin.button.hover.background = defeatHovor;
											GUI.skin.button.active.background = defeatActive;
											if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
												Application.LoadLevelAsync(levelToLoad);
											}
										}
							
								} else {
									GUI.skin.button.normal.background = defeatNormal;
									GUI.skin.button.hover.background = defeatHovor;
									GUI.skin.button.active.background = defeatActive;
									if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
										Application.LoadLevelAsync(levelToLoad);
									}
								}
							} else {
								GUI.skin.button.normal.background = defeatNormal;
								GUI.skin.button.hover.background = defeatHovor;
								GUI.skin.button.active.background = defeatActive;
								if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
									Application.LoadLevelAsync(levelToLoad);
								}							
							}
						}
						
						GUI.skin.button.normal.background = defeatNormal;
						GUI.skin.button.hover.background = defeatHovor;
						GUI.skin.button.active.background = defeatActive;
						// Replay column at 0.72. Outside tutorials, replaying first unlocks the
						// next level if it is not already unlocked.
						if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.72f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
							if(!worldMan.levelIsTutorial && Application.loadedLevel + 1 > PlayerPrefs.GetInt("unlockedLevels")) {
								PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel + 1);
							}
							Application.LoadLevelAsync(Application.loadedLevelName);
						}
						
						// Home (0.54) and Exit (0.36) set noSplash the same way as on the pause
						// menu.
						if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.54f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
							
							PlayerPrefs.SetInt("noSplash", 1);
							
							Application.LoadLevelAsync("menu");
						}
						
						if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.36f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), string.Empty)) {
							
							PlayerPrefs.SetInt("noSplash", 0);
							
							Application.Quit();
						}
						// Icons are drawn over the four buttons in the same rectangles.
						GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.9f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), iconNext);
						GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.72f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), iconReplay);
						GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.54f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), iconHome);
						GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.36f, 0.798f * Screen.height, defeatNormal.width * (Screen.height * 0.1f) / defeatNormal.height , Screen.height * 0.1f), iconExit);
						
						//pieces / stage
							for(int i = 1; i<= 10; i++) {
								// Integer division gives the group base. At build index 23, (22 /
								// 10) * 10 = 20, so determiner runs from 21 to 30 for rows 1 to
								// 10.
								int levelMax = Mathf.FloorToInt((Application.loadedLevel - 1) / 10) * 10;
								int determiner = i + Mathf.FloorToInt((Application.loadedLevel - 1) / 10)*10;
								
								
								// Piece icons are drawn only for groups 0 to 7, only on the row
								// listed in pieceLevels, and only once the level after that row is
								// unlocked. The icon is filled if xmlWriter reports the group's
								// piece as 1, and an outline otherwise. At build index 23 this
								// checks desert on row 8 (level 28) when unlockedLevels exceeds
								// 28.
								if(levelMax < 80 && !worldMan.levelIsTutorial) {
									if(PlayerPrefs.GetInt("unlockedLevels") > determiner) {
										if(pieceLevels[Mathf.RoundToInt(levelMax / 10)] == i) {
											if(xmlWriter.instance.getPiece(pieceStrings[Mathf.RoundToInt(levelMax/10)]) == 1) {
												GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.78f, (0.362f + 0.0324f * (i - 1)) * Screen.height, pieceFalse.width * (Screen.height * 0.04f) / pieceFalse.height, Screen.height * 0.04f), pieceTrue);
											} else {
												GUI.DrawTexture(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.78f, (0.362f + 0.0324f * (i - 1)) * Screen.height, pieceFalse.width * (Screen.height * 0.04f) / pieceFalse.height, Screen.height * 0.04f), pieceFalse);
											}
										}
									}
								}
								
								// Best time and high score are listed for every level in the
								// group, unlocked or not.
								Vector2 bestTimes = getTime(xmlWriter.instance.GetBestTime(determiner));
								string bestTimess = string.Empty;
								if(bestTimes.y < 10)
									bestTimess = bestTimes.x.ToString() + ":0" + bestTimes.y.ToString();
								else
									bestTimess = bestTimes.x.ToString() + ":" + bestTimes.y.ToString();
								
								
								
								GUI.skin.label.alignment = TextAnchor.MiddleLeft;
								GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.82f, Screen.height * (0.368f + 0.032f * (i - 1)), 200, 30), i.ToString());
								GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.65f, Screen.height * (0.368f + 0.032f * (i - 1)), 200, 30), bestTimess);
								
								//best 
								int myBest = xmlWriter.instance.GetHighScore(determiner);
								GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.46f, Screen.height * (0.368f + 0.032f * (i - 1)), 200, 30), myBest.ToString());
								
								GUI.skin.button.normal.background = vReplayNormal;
								GUI.skin.button.hover.background = vReplayHover;
								GUI.skin.button.active.background = vReplayActive;
								// A small replay button per row, shown only for levels below
								// unlockedLevels, loads that level directly.
								if(PlayerPrefs.GetInt("unlockedLevels") > determiner) {
									if(GUI.Button(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.93f, (0.370F + 0.0324f * (i - 1)) * Screen.height, defeatNormal.width * (Screen.height * 0.05f) / defeatNormal.height , Screen.height * 0.025f), string.Empty)) {
										Application.LoadLevelAsync("Level" + determiner);
									}
								}
							}
						
						
						// Footer: the stage and level, then, in one shared box, the label on the
						// left, the finish time captured in finalTime in the centre and the run's
						// total points on the right.
						GUI.skin.label.alignment = TextAnchor.MiddleLeft;
						GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.966f, 0.732f * Screen.height, defeatNormal.width * (Screen.height * 0.346f) / defeatNormal.height , Screen.height * 0.06f), worldMan.stageName + " - " + worldMan.levelNumber);
						
						GUI.skin.label.alignment = TextAnchor.MiddleLeft;
						GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.668f, 0.738f * Screen.height, defeatNormal.width * (Screen.height * 0.2f) / defeatNormal.height , Screen.height * 0.03f), "Current:");
						GUI.skin.label.alignment = TextAnchor.MiddleCenter;
						GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.668f, 0.738f * Screen.height, defeatNormal.width * (Screen.height * 0.2f) / defeatNormal.height , Screen.height * 0.03f), finalTime);
						
						GUI.skin.label.alignment = TextAnchor.MiddleRight;
						GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.668f, 0.738f * Screen.height, defeatNormal.width * (Screen.height * 0.194f) / defeatNormal.height , Screen.height * 0.03f), pointSys.totalPoints.ToString());
					
						// The best row is read after the bookkeeping above, so a new record shows
						// straight away.
						if(!worldMan.levelIsTutorial) {
							GUI.skin.label.alignment = TextAnchor.MiddleLeft;
							GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.668f, 0.764f * Screen.height, defeatNormal.width * (Screen.height * 0.2f) / defeatNormal.height , Screen.height * 0.03f), "Best:");
							
							string bestTimes = string.Empty;
							Vector2 bestTimess = getTime(xmlWriter.instance.GetBestTime(Application.loadedLevel));
							if(bestTimess.y < 10)
								bestTimes = bestTimess.x.ToString() + ":0" + bestTimess.y.ToString();
							else
								bestTimes = bestTimess.x.ToString() + ":" + bestTimess.y.ToString();
								
							GUI.skin.label.alignment = TextAnchor.MiddleCenter;
							GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.668f, 0.764f * Screen.height, defeatNormal.width * (Screen.height * 0.2f) / defeatNormal.height , Screen.height * 0.03f), bestTimes);
							
							GUI.skin.label.alignment = TextAnchor.MiddleRight;
							GUI.Label(new Rect(Screen.width - Screen.height * victorySlab.width / victorySlab.height * 0.668f, 0.764f * Screen.height, defeatNormal.width * (Screen.height * 0.194f) / defeatNormal.height , Screen.height * 0.03f), xmlWriter.instance.GetHighScore(Application.loadedLevel).ToString());
					
						}
						
						// Message across the left half of the screen. The font size and alignment
						// are put back afterwards.
						if(showPieceLabel) {
							int oldss = GUI.skin.label.fontSize;
							GUI.skin.label.fontSize = 25;
							TextAnchor info = GUI.skin.label.alignment;
							GUI.skin.label.alignment = TextAnchor.MiddleCenter;
							GUI.Label(new Rect(0, 0, Screen.width / 2, Screen.height), "You need to collect all of the pieces before you can go to the next clime.");
							GUI.skin.label.fontSize = oldss;
							GUI.skin.label.alignment = info;
						}
						
						GUI.skin.label.alignment = oldskin;
					}
				}
				break;
		}
					
	}
	
	
	/// <summary>
	/// Calls resetPos on the Cam object found in the scene.
	/// </summary>
	void resetCam() {
		Cam cam = (Cam)FindObjectOfType(typeof(Cam));
		cam.resetPos();
	}
	
	
	
	/// <summary>
	/// Target of the delayed Invoke calls in the defeat state; it starts the fade to black.
	/// </summary>
	void truifyFadeOut() {
		fadeOut = true;
	}
	
	
	
	/// <summary>
	/// Started from Start with 1.5 seconds. It keeps the splash fully covering the screen for that
	/// long, then starts the fade-in.
	/// </summary>
	IEnumerator holdFade(float time) {
		holdingFade = true;
		yield return new WaitForSeconds(time);
		holdingFade = false;
		fadeIn = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// Found each frame. Its z rotation enters the compass angle, and its move flag gates the
		// pause key.
		Cam cam = (Cam)FindObjectOfType(typeof(Cam));
		
		
		// The timer stops once the player has won or died.
		if(!player.doing.won && !player.doing.dead ) {
			// Here, rounding x + 0.5 and then subtracting 1, and rounding t - 0.5, both work as
			// floors. At 125.3 s, minutes is Round(2.59) - 1 = 2 and seconds is Round(124.8) - 120
			// = 5.
			minutes = Mathf.RoundToInt(Time.timeSinceLevelLoad / 60 + 0.5f) - 1;
			seconds = Mathf.RoundToInt(Time.timeSinceLevelLoad - 0.5f) - (minutes * 60);
			
		}
		
		//get angle to gate for compass va level physics scene
			GameObject gate = GameObject.Find("gateLookPos");
			// The gate marker is looked up by name every frame. The needle is moved to z 0 and
			// aimed at the marker, and only its resulting x euler angle is used.
			compassNeedle.transform.position = new Vector3(compassNeedle.transform.position.x, compassNeedle.transform.position.y, 0);
			compassNeedle.transform.LookAt(gate.transform.position);
			
		//check right and left
		if(player.transform.position.x < gate.transform.position.x) {
			// One formula for each side of the gate. Left of it the angle is needle x + camera z +
			// 90; right of it, 360 - (needle x - (camera z + 270)), which equals 630 + camera z -
			// needle x.
			compassAngle = compassNeedle.transform.eulerAngles.x + (cam.transform.eulerAngles.z + 90);
		} else {
			compassAngle = 360 - (compassNeedle.transform.eulerAngles.x - (cam.transform.eulerAngles.z + 270));
		}
		
		switch (gameState) {
			case (gameStates.play) :
				// In the play state the splash is the overlay, and its fade is driven below.
				drawThis = splashScreen;
				Screen.showCursor = false;
				drawColor = new Color(255, 255, 255, fadeAlpha);
				// Escape opens the pause menu only after the opening fade has ended. The player
				// must also be neither won, dead nor marked dieOnLand, and the camera's move flag
				// must be set.
				if(fadeAlpha <= 0) {
					if(!player.doing.won && !player.doing.dead && !player.dieOnLand && cam.move) {
						if(Input.GetKeyDown(KeyCode.Escape)) {
							gameState = gameStates.escMenu;
							cam.ZoomOut();
						}
					}
				}
				
				// Nothing fades out during play. Once holdFade is done, fadeIn stays on until
				// fadeAlpha reaches 0.
				fadeOut = false;
				if(!holdingFade) {
					if(fadeAlpha > 0)
						fadeIn = true;
					else
						fadeIn = false;
				}
				break;
			case (gameStates.escMenu) :
				//literally make the game pauze exist
				Time.timeScale = 0;
				// With timeScale 0, Time.deltaTime is 0, so fades stop and the scaled level clock
				// does not advance. Update still runs and reads the Escape key.
				Screen.showCursor = true;
				
				
				if(Input.GetKeyDown(KeyCode.Escape)) {
					gameState = gameStates.play;
					Time.timeScale = 1;
					// Every resume is counted. The fourth and each later resume subtract 100
					// points and show the Forgetful text.
					pauseAmount++;
					if(pauseAmount > 3) {
						pointSys.AddPoints(-100, true);
						pointSys.PlainText("Forgetful: -100");
					}
				}
				break;
			case (gameStates.defeat) :
				
				// Normal time is restored so the fade and the Invoke delays run.
				Time.timeScale = 1;
				
				
				drawThis = whiteTexture;
				Screen.showCursor = true;
				// A black tint on the white texture, so a rising fadeAlpha darkens the screen.
				drawColor = new Color(0, 0, 0, fadeAlpha);
				
				// Until the fade-in begins, slow fading is on and fadeOut is scheduled. The delay
				// is 1.4 seconds if the animation manager reports killerDead and 0.5 seconds
				// otherwise; this is requested on every such frame.
				if(!fadeIn) {
					slowFade = true;
					animationManager animMan = (animationManager)FindObjectOfType(typeof(animationManager));
					if(animMan.killerDead) {
						Invoke("truifyFadeOut", 1.4f);
					} else {
						Invoke("truifyFadeOut", 0.5f);
					}
				}	
				// Once the screen is fully black, the fade reverses and reveals the defeat menu.
				if(fadeAlpha >= 1) {
					fadeOut = false;
					fadeIn = true;
				}
				
				break;
			case (gameStates.victory) :
				
				Time.timeScale = 1;
				drawThis = whiteTexture;
				Screen.showCursor = true;
				// White flash: fadeOut starts at once at 2 per second, so the screen turns white
				// in about half a second. It then fades back to show the victory panel.
				drawColor = new Color(255, 255, 255, fadeAlpha);
				if(!fadeIn) {
					fadeOut = true;
				}
				if(fadeAlpha >= 1) {
					fadeOut = false;
					fadeIn = true;
				}
				break;
		}
		
		// fadeOut and fadeIn can both be true in one frame; both steps then apply, with the
		// fade-in last. MoveTowards clamps, so fadeAlpha stays between 0 and 1.
		if(fadeOut) {
			// A full-speed fade-out takes 0.5 s to go from 0 to 1, and a slow fade takes 1 s.
			if(!slowFade)
				fadeAlpha = Mathf.MoveTowards(fadeAlpha, 1, Time.deltaTime*2);
			else
				fadeAlpha = Mathf.MoveTowards(fadeAlpha, 1, Time.deltaTime);

		}
		if(fadeIn) {
			fadeAlpha = Mathf.MoveTowards(fadeAlpha, 0, Time.deltaTime*2);
		}
	
		
		// Checked every frame after the switch, so a dead or won flag overrides any state set
		// above, including the pause menu. won is checked last and takes over if both flags are
		// set.
		if(player.doing.dead) {
			gameState = gameStates.defeat;
			
		}
		if(player.doing.won) {
			gameState = gameStates.victory;
		}
		
	}
}
