/*
 * Draws and drives the game's main menu with Unity's immediate-mode GUI: an intro movie splash,
 * then a phone-style screen whose side slab slides in or out to show stage select, statistics or
 * options. Awake starts the splash timer and caches the coin total. Start restores saved display
 * and quality settings from xmlWriter and reads one-shot PlayerPrefs flags. Update recomputes the
 * 1024:640 letterbox offsets and eases slabPos each frame, and OnGUI uses those offsets and the
 * menu field to lay out and handle every button. Progress counts come from PlayerPrefs keys such
 * as unlockedLevels and unlockedTutorials, while times, scores, coins, pieces and settings go
 * through xmlWriter.instance, and chosen scenes start with Application.LoadLevelAsync.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Holds all menu state in fields because OnGUI can run several times per frame and keeps nothing
/// between calls; the selection indices below are what carry a choice from one frame to the next.
/// </summary>
public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Screen the menu shows; OnGUI branches on main, stageSelect, options_main and statistics, and
    /// each value's number is set explicitly.
    /// </summary>
    public enum Menus
    {
        main = 0,
        stageSelect =1,
        options_main = 2,
        options_sound = 3,
        options_graphics = 4,
        statistics = 5,
        options_general = 6,
        credits = 7,
        exit = 8
    }

    /// <summary>
    /// Current screen; set to main in Awake and changed only by button presses in OnGUI. Any value
    /// other than stageSelect makes OnGUI set slabIn back to true.
    /// </summary>
    public MainMenu.Menus menu;

    /// <summary>
    /// Found once in Awake; its stages array supplies each stage's levelRange.x, the number of that
    /// stage's first level, used both to unlock level buttons and to build the scene name to load.
    /// </summary>
    private GameManager gManager;
    /// <summary>
    /// Labels for the nine stage buttons, read at indices 0 to 8 with a leading space added, so it
    /// needs at least nine entries.
    /// </summary>
    public string[] levelStrings;
    /// <summary>
    /// Save keys passed to xmlWriter.getPiece for the first eight statistics rows; row i reads
    /// pieceNames[i].
    /// </summary>
    public string[] pieceNames = new string[9];
    /// <summary>
    /// Per stage, the 1-based level number within that stage that carries a piece; the statistics
    /// screen compares it with the selected cell number plus one, so 3 means the third level of the
    /// row.
    /// </summary>
    public int[] pieceLevels = new int[8];

    /// <summary>
    /// Played from Awake and drawn full screen during the splash and during the fade that follows
    /// it.
    /// </summary>
    public MovieTexture introMovie;

    public AudioClip menuUp;
    public AudioClip menuSelect;
    public AudioClip menuBack;

	public Texture	phoneFrame,wallpaper,playSlab,glare,blackBG,phoneScreenBlack,
					phoneScreenDW,phoneScreenGT,optionsSlab,statisticsSlab,optionsMenu,quitBackground;

    public string[] graphicsLevelNames;
    /// <summary>
    /// Layout divisors rather than positions: a stage button's x is Screen.width / (stageButPos -
    /// widthOffsetUp), so on a 1024-wide 4:3 screen it sits at 1024 / 7.1 ≈ 144 px, and on a
    /// 1920-wide screen with aspect above 1.7 at 1920 / (7.1 - 2.11) ≈ 385 px.
    /// </summary>
    public float stageButPos = 7.1f;
    /// <summary>
    /// Width divisor shared by stage and level buttons; 1024 / 3.28 gives about 312 px on a
    /// 1024-wide screen.
    /// </summary>
    public float stageButWidth = 3.28f;
    /// <summary>
    /// x divisor for the level column, reduced by heightOffsetDn (0.116) on screens wider than 1.7.
    /// </summary>
    public float levelButPos = 3.136f;
    public float levelButWidth = 3.29f;
    /// <summary>
    /// 1-based selected stage and level for the main game, 0 meaning nothing chosen; a level loads
    /// only when both are non-zero.
    /// </summary>
    private int ss_stage, ss_level; //singleplayer
    /// <summary>
    /// Tutorial selection: ts_stage is 1 while the tutorial row is chosen and ts_level is the
    /// 1-based tutorial number.
    /// </summary>
    private int ts_stage, ts_level; //tutorial

    /// <summary>
    /// True while the intro movie covers the menu; OnGUI draws no menu buttons until it turns
    /// false, after six seconds, on Escape, or at once when Start sees the noSplash flag.
    /// </summary>
    public bool splashScreen;
    /// <summary>
    /// slabPos is the slab's horizontal offset as a fraction of Screen.width, eased each frame by
    /// Update toward max when slabIn is true and toward min when false; panels and stage buttons
    /// appear only once it passes fixed thresholds in OnGUI.
    /// </summary>
    public float slabPos;public float slabSpeed;public bool slabIn;

    /// <summary>
    /// resolutionLevel indexes Screen.resolutions, graphicsLevel runs 0 to 4 and maps onto
    /// QualityLevel, and selectedRes is the resolution Apply will save.
    /// </summary>
    public int resolutionLevel,graphicsLevel;public Resolution selectedRes;
    /// <summary>
    /// Loaded from xmlWriter in Start, edited by the options toggles and saved by Apply.
    /// </summary>
    public bool fullscreen,postfx;

    public GUISkin	mainButtons,ssButtons1,ssButtons2,arrowButtons;public Texture2D arrow,arrowF,arrowMO,arrowMOf,arrowA,arrowAf;
    public Texture2D	mainNormal,mainHover,mainActive,bluebar,bluebarLit,bluebarUnlit,optionsNormal,optionsHover,
					optionsActive,buttonOff,buttonOn,pieceFalse,pieceTrue,defeatNormal,defeatActive,defeatHovor,randomIcon;

    public Rect buttonRects;public Texture buttonTex1,buttonTex2,buttonTex3,buttonTex4,buttonTex5;
    private Rect mainButRect1,mainButRect2,mainButRect3,mainButRect4;
    /// <summary>
    /// Bounds of the centred 1024:640 area in screen pixels, recomputed every frame in Update and
    /// used by OnGUI for positions.
    /// </summary>
    private float TopOffset,BottomOffset,LeftOffset,RightOffset,bgWidth,bgHeight;
    private string[] stageTexts;
    private string[] levelTexts;
    public float offset;
    public Rect rect;
    public Rect rect2;public float min,max;
    
    public int qualityLevelSet,qualityLevelGet;

    /// <summary>
    /// Drive the movie's fade: introAlpha starts at 1 and is reduced by frame time while
    /// fadeOutIntro is set.
    /// </summary>
    private bool fadeOutIntro;
    private float introAlpha;

    /// <summary>
    /// selectedStats[i] is the chosen cell (0 to 9) of statistics row i and is reset to zeros
    /// whenever the statistics button is pressed. totalCoinsCollected is cached from xmlWriter
    /// rather than read every frame.
    /// </summary>
    public int[] selectedStats;private int totalCoinsCollected;
    /// <summary>
    /// flashScreen allows the post-splash movie fade to show, and clearYesNo switches the
    /// clear-data button to its Yes/No confirmation.
    /// </summary>
    public MeshRenderer[] allRenderers;bool flashScreen,clearYesNo;

    /// <summary>
    /// Splits seconds into whole minutes (x) and leftover seconds (y), dropping fractions; 125.7
    /// gives allSec 125, m 2 and sec 5, which callers print as 2:05 by padding seconds below 10
    /// with a zero.
    /// </summary>
    Vector2 getTime(float s)
    {
        int allSec = Mathf.FloorToInt(s);
        // allSec / 60 is integer division, so the floor is already done before FloorToInt sees it.
        int m = Mathf.FloorToInt(allSec / 60);
        int sec = allSec - (m * 60);
        Vector2 time = new Vector2(m, sec);
        return time;
    }

    /// <summary>
    /// Started by name from Awake: after six seconds it ends the splash and starts the fade. If
    /// Escape ended the splash earlier this still sets fadeOutIntro, but with introAlpha already 0
    /// the fade branch in OnGUI only clears the flag.
    /// </summary>
    IEnumerator endSplashScreen()
    {
        yield return new WaitForSeconds(6);
        fadeOutIntro = true;
        splashScreen = false;
    }
    /// <summary>
    /// Reads a setting stored as an integer; only 1 counts as true, so 0 or any other number gives
    /// false.
    /// </summary>
    bool GetXmlBool(string path)
    {
        int value = xmlWriter.instance.getSetting(path);
        if (value == 1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Stores a bool as 1 or 0, the form GetXmlBool reads back.
    /// </summary>
    void SetXmlBool(string path, bool Value)
    {
        if (Value)
            xmlWriter.instance.SetSetting(path, 1);
        else
            xmlWriter.instance.SetSetting(path, 0);
    }

    /// <summary>
    /// Plays on this object's AudioSource without stopping a clip already playing, so quick clicks
    /// overlap.
    /// </summary>
    void playSound(AudioClip clip)
    {
        audio.PlayOneShot(clip);
    }

    /// <summary>
    /// Writes 0 to the playedSplash key whenever the application closes.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("playedSplash", 0);
    }

    /// <summary>
    /// Runs after Awake and before the first OnGUI: restores music, display, quality and splash
    /// settings.
    /// </summary>
    void Start()
    {
        Screen.showCursor = true;
        Time.timeScale = 1;

        // stopMenuMusic is a one-shot flag: when it is 1 the AudioSource on the object named
        // backgroundMusic is stopped and the flag set back to 0, so it acts only once.
        if (PlayerPrefs.HasKey("stopMenuMusic"))
        {
            if (PlayerPrefs.GetInt("stopMenuMusic") == 1)
            {
                AudioSource mmusic = GameObject.Find("backgroundMusic").GetComponent<AudioSource>();
                mmusic.Stop();
                PlayerPrefs.SetInt("stopMenuMusic", 0);
            }
        }
        fullscreen = GetXmlBool("fullscreen");
        postfx = GetXmlBool("postfx");
        // Applies the saved width and height with the saved fullscreen flag; any exception is only
        // logged and the current resolution kept.
        try
        {
            Resolution res = new Resolution();
            res.width = xmlWriter.instance.getSetting("screenWidth");
            res.height = xmlWriter.instance.getSetting("screenHeight");
            Screen.SetResolution(res.width, res.height, fullscreen);
        }
        catch
        {
            Debug.Log("Computer only has one possible res");
        }
        // Finds the index of Screen.currentResolution in Screen.resolutions so the options arrows
        // start there; if no entry matches both width and height, resolutionLevel keeps its
        // previous value, and with duplicates the last match wins.
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            if (Screen.resolutions[i].height == Screen.currentResolution.height)
            {
                if (Screen.resolutions[i].width == Screen.currentResolution.width)
                { resolutionLevel = i; }
            }
        }


        // Saved quality 0 to 4 maps in order from Fastest to Beautiful; any other number leaves
        // the current quality unchanged.
        int num = xmlWriter.instance.getSetting("qualityLevel");
        switch (num)
        {
            case 0:
                QualitySettings.currentLevel = QualityLevel.Fastest;
                break;
            case 1:
                QualitySettings.currentLevel = QualityLevel.Fast;
                break;
            case 2:
                QualitySettings.currentLevel = QualityLevel.Simple;
                break;
            case 3:
                QualitySettings.currentLevel = QualityLevel.Good;
                break;
            case 4:
                QualitySettings.currentLevel = QualityLevel.Beautiful;
                break;
        }

        // noSplash is also one-shot: when 1 it skips the splash, disables the follow-up fade and
        // is reset to 0; otherwise, including when the key is absent, the fade after the splash is
        // allowed.
        if (PlayerPrefs.HasKey("noSplash"))
        {
            if (PlayerPrefs.GetInt("noSplash") == 1)
            {
                PlayerPrefs.SetInt("noSplash", 0);
                splashScreen = false;
                flashScreen = false;
            }
            else
                flashScreen = true;
        }
        else
            flashScreen = true;
    }

    /// <summary>
    /// Runs before Start, so the splash and its six-second timer always start here; if Start then
    /// cancels the splash, the timer still fires but flashScreen is false and no fade is drawn.
    /// </summary>
    void Awake()
    {
        gManager = (GameManager)FindObjectOfType(typeof(GameManager));
        Time.timeScale = 1;
        splashScreen = true;
        StartCoroutine("endSplashScreen");
        introMovie.Play();
        menu = Menus.main;
        slabIn = true;
        levelTexts = new string[9];
        introAlpha = 1;
        // Sized 10 to match the reset loops, which clear ten entries.
        selectedStats = new int[10];
        // Cached once here and refreshed only after Clear All Saved Data.
        totalCoinsCollected = xmlWriter.instance.GetAllCoins();
    }

    /// <summary>
    /// Each frame, chooses how the 1024:640 background fits the screen and eases the slab toward
    /// its target.
    /// </summary>
    void Update()
    {
        Camera cam = (Camera)FindObjectOfType(typeof(Camera));
        float widthOffsetMin=0, widthOffsetMax=0;
        // Screens wider than 1.7 (16:9 is about 1.78) move the slab targets 0.02 and 0.12 further
        // left; OnGUI subtracts the same 0.12 from its panel threshold so the panels still appear
        // when the slab arrives.
        if (cam.aspect > 1.7)
        {
            widthOffsetMin = .02f;
            widthOffsetMax = .12f;
        }
        if (PlayerPrefs.GetInt("unlockedLevels") > 5)
        { }
        if (PlayerPrefs.GetInt("unlockedTutorials") > 1)
        { }
        // Narrower than 1.6: fit the width and centre vertically. The right-hand sides are integer
        // arithmetic; on 1024x768 the image is 640 px tall, TopOffset is (768 - 640) / 2 = 64 and
        // BottomOffset 704.
        if (cam.aspect < 1.6f)
        {
            TopOffset = (Screen.height - 640 * Screen.width / 1024) / 2;
            BottomOffset = (Screen.height - 640 * Screen.width / 1024) / 2 + 640 * Screen.width / 1024;
            bgHeight = 640 * Screen.width / 1024;
            bgWidth = Screen.width;
            LeftOffset = 0;
            RightOffset = Screen.width;
        }
        else
        {
            // Otherwise fit the height and centre horizontally; on 1920x1080 the image is 1024 *
            // 1080 / 640 = 1728 px wide, so LeftOffset is 96 and RightOffset 1824.
            TopOffset = 0;
            BottomOffset = Screen.height;
            LeftOffset = (Screen.width - 1024 * Screen.height / 640) / 2;
            RightOffset = LeftOffset + 1024 * Screen.height / 640;
            bgHeight = Screen.height;
            bgWidth = 1024 * Screen.height / 640;
        }

        // Lerp with slabSpeed * deltaTime moves that fraction of the remaining gap each frame, so
        // the slab eases out and slows as it nears its target.
        if (slabIn)
        {
            slabPos = Mathf.Lerp(slabPos, max-widthOffsetMax, slabSpeed * Time.deltaTime);
        }
        else
        {
            slabPos = Mathf.Lerp(slabPos, min-widthOffsetMin, slabSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Immediate-mode UI: each call redraws everything and GUI.Button returns true on the click, so
    /// drawing order sets layering and every state change happens inside these branches. Nothing is
    /// drawn while a scene is loading.
    /// </summary>
    void OnGUI()
    {
        if (!Application.isLoadingLevel)
        {
            // Menu branch; the else at the end draws the splash movie instead.
            if (splashScreen == false)
            {
                Camera cam = (Camera)FindObjectOfType(typeof(Camera));
                GUI.skin = mainButtons;
                // Background layers back to front: wallpaper, the sliding slab, the phone frame,
                // then glare, each scaled to fit the screen.
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), wallpaper,ScaleMode.ScaleToFit);
                // The slab's x is slabPos times Screen.width plus LeftOffset, so slabPos 0.5 on a
                // 1024-wide 4:3 screen puts its left edge at 512 px.
                GUI.DrawTexture(new Rect(Screen.width * slabPos + LeftOffset, 0, Screen.width, Screen.height), playSlab, ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), phoneFrame, ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), glare, ScaleMode.ScaleToFit);
                // On screens wider than 1.5, covers the strip starting at RightOffset, twice the
                // side margin wide.
                if (cam.aspect > 1.5f)
                    GUI.DrawTexture(new Rect(RightOffset, 0, LeftOffset * 2, Screen.height), blackBG);

                // Extra shifts used only when aspect exceeds 1.7; widthOffsetDn2 matches the 0.12
                // that Update takes off the slab's max.
                float widthOffsetUp=0, widthOffsetDn=0, heightOffsetDn=0, widthOffsetUp2=0, widthOffsetDn2=0, invertBoxwidth = .0052f;
                if (cam.aspect > 1.7)
                {
                    widthOffsetUp = 2.11f;
                    widthOffsetDn = .37f;
                    heightOffsetDn = .116f;
                    widthOffsetUp2 = .02f;
                    widthOffsetDn2 = .12f;
                }
                // The stage-select column shows only once slabPos is at or below -0.058, and
                // slabIn is false only in stageSelect.
                if (slabIn == false && slabPos <= -0.058)
                {
                    // ssButtons2 marks the selected row; the skin is swapped per button, and
                    // alignment changes write into whichever shared skin is current.
                    if (ts_stage != 1)
                        GUI.skin = ssButtons1;
                    else
                        GUI.skin = ssButtons2;
                    GUI.skin.button.alignment = TextAnchor.MiddleLeft;
                    // Rows use the image height computed from the width inside the margins, 640 *
                    // (Screen.width - 2 * LeftOffset) / 1024; each row is one fifteenth of that,
                    // and the tutorial row's top sits 0.195 of it above the vertical centre.
                    if (GUI.Button(new Rect(Screen.width / (stageButPos - widthOffsetUp), TopOffset + (BottomOffset - TopOffset) / 2 - 640 * (Screen.width - LeftOffset * 2) / 1024 * 0.195f, Screen.width / (stageButWidth + widthOffsetDn), 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), " Tutorial"))
                    {
                        // Choosing the tutorial clears any main-game stage and level, so the load
                        // button knows which kind to start.
                        ts_stage = 1;
                        ss_stage = 0;
                        ss_level = 0;
                        playSound(menuUp);
                    }

                    // Nine stages; stage i unlocks once unlockedLevels exceeds i * 10, so stage 0
                    // needs 1, stage 1 needs 11 and stage 8 needs 81. Each row sits 0.0658 image
                    // heights below the last, starting at 0.1292, exactly one step below the
                    // tutorial row's 0.195.
                    for (int i = 0; i < 9; i++)
                    {
                        if (PlayerPrefs.GetInt("unlockedLevels") > i * 10)
                        {
                            if (ss_stage != (i + 1))
                                GUI.skin = ssButtons1;
                            else
                            {
                                GUI.skin = ssButtons2;
                                // While a main stage is the selected one, the tutorial selection
                                // is dropped every frame.
                                ts_stage = 0;
                            }
                            GUI.skin.button.alignment = TextAnchor.MiddleLeft;
							if (GUI.Button(new Rect(Screen.width / (stageButPos - widthOffsetUp), TopOffset + (BottomOffset - TopOffset) / 2 - 640 * (Screen.width - LeftOffset * 2) / 1024 * (0.1292f-0.0658f * i), Screen.width / (stageButWidth + widthOffsetDn), 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), " " + levelStrings[i]))
                            {
                                // Switching stage clears the level, so the load button stays
                                // disabled until a level in the new stage is picked.
                                ts_stage = 0;
                                ts_level = 0;
                                ss_stage = (i + 1);
                                ss_level = 0;
                                playSound(menuUp);
                            }
                        }
                        else
                        {
                            // Locked stages get a plain label in the same slot so the column keeps
                            // its spacing.
                            GUI.Label(new Rect(Screen.width / (stageButPos - widthOffsetUp), TopOffset + (BottomOffset - TopOffset) / 2 -640 * (Screen.width - LeftOffset * 2) / 1024 * (0.1292f-0.0658f * i), Screen.width / 3.28f, 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), " Locked");
                        }
                    }
                    GUI.skin.button.alignment = TextAnchor.LowerRight;
                    // Level column for the chosen stage: up to ten buttons, numbered 1 to 10
                    // within the stage.
                    if (ss_stage > 0)
                    {
                        for (int j = 0; j < 10; j++)
                        {
                            // Level j is unlocked when unlockedLevels reaches the stage's first
                            // level number plus j; with a first level of 11 and unlockedLevels 13,
                            // levels 1 to 3 are buttons and the rest empty labels.
                            if (PlayerPrefs.GetInt("unlockedLevels") >= Mathf.RoundToInt(gManager.stages[ss_stage - 1].levelRange.x) + j)
                            {
                                if (ss_level != (j + 1))
                                    GUI.skin = ssButtons1;
                                else
                                    GUI.skin = ssButtons2;
                                GUI.skin.button.alignment = TextAnchor.MiddleRight;
								// padding.right is changed on the shared skin only for this button
								// and restored right after, so other buttons drawn with the same
								// skin keep their padding.
								int back = GUI.skin.button.padding.right;
								GUI.skin.button.padding.right = 10;
								if (GUI.Button(new Rect(Screen.width / (levelButPos - heightOffsetDn), TopOffset + (BottomOffset - TopOffset) / 2 - 640 * (Screen.width - LeftOffset * 2) / 1024 * (0.195f-0.0658f*j), Screen.width / (stageButWidth + widthOffsetDn), 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), (j + 1).ToString() + "    "))
                                {
                                    ss_level = (j + 1);
                                    ts_level = 0;
                                    playSound(menuUp);
                                }
								GUI.skin.button.padding.right = back;
                            }
                            else
                            {
                                GUI.Label(new Rect(Screen.width / (levelButPos - heightOffsetDn), TopOffset + (BottomOffset - TopOffset) / 2 -640 * (Screen.width - LeftOffset * 2) / 1024 * (0.195f-0.0658f*j), Screen.width / (stageButWidth + widthOffsetDn), 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), "");
                            }
                        }
                    }
                    // Tutorial column: tutorial j + 1 becomes a button once unlockedTutorials
                    // reaches j + 1, at most nine.
                    if (ts_stage > 0)
                    {
                        for (int j = 0; j < 9; j++)
                        {
                            if (PlayerPrefs.GetInt("unlockedTutorials") >= j + 1)
                            {
                                if (ts_level != (j + 1))
                                    GUI.skin = ssButtons1;
                                else
                                    GUI.skin = ssButtons2;
                                GUI.skin.button.alignment = TextAnchor.MiddleRight;
								int back = GUI.skin.button.padding.right;
								GUI.skin.button.padding.right = 10;
								if (GUI.Button(new Rect(Screen.width / (levelButPos - heightOffsetDn), TopOffset + (BottomOffset - TopOffset) / 2 - 640 * (Screen.width - LeftOffset * 2) / 1024 * (0.195f-0.0658f*j), Screen.width / (stageButWidth + widthOffsetDn), 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), (j + 1).ToString()))
                                {
                                    ts_level = (j + 1);
                                    playSound(menuUp);
                                }
								GUI.skin.button.padding.right = back;
                            }
                            else
                            {
                                GUI.Label(new Rect(Screen.width / (levelButPos - heightOffsetDn), TopOffset + (BottomOffset - TopOffset) / 2 - 640 * (Screen.width - LeftOffset * 2) / 1024 * (0.195f-0.0658f*j), Screen.width / (stageButWidth + widthOffsetDn), 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), "");
                            }
                        }
                    }
                    // Nothing chosen: ten empty labels fill the level column, then the main skin
                    // is restored for the buttons that follow.
                    if (ss_stage <= 0 && ts_stage <= 0)
                    {
                        for (int j = 0; j < 10; j++)
						{
							GUI.Label(new Rect(Screen.width / (levelButPos - heightOffsetDn), TopOffset + (BottomOffset - TopOffset) / 2 - 640 * (Screen.width - LeftOffset * 2) / 1024 * (0.195f-0.0658f*j), Screen.width / (stageButWidth + widthOffsetDn), 640 * (Screen.width - LeftOffset * 2) / 1024 / 15), "");
                        }
                        GUI.skin = mainButtons;
                    }
                }
                // Screens up to aspect 1.5 place the four side buttons from the width-based image
                // height, stacked top to bottom as rect1 to rect4: 1/2.5 and 1/4.9 above centre,
                // 1/135 just above it, and 1/5.3 below, since dividing by a negative adds.
                if (cam.aspect <= 1.5f)
                {
                    mainButRect4 = new Rect(Screen.width / 1.235f, TopOffset + (BottomOffset - TopOffset) / 2 - 640 * Screen.width / 1024 / -5.3f, Screen.width / 8.9f, 640 * Screen.width / 1024 / 4.5f);
                }
                if (cam.aspect <= 1.5f)
                {
                    mainButRect3 = new Rect(Screen.width / 1.235f, TopOffset + (BottomOffset - TopOffset) / 2 - 640 * Screen.width / 1024 / 135, Screen.width / 8.9f, 640 * Screen.width / 1024 / 4.5f);
                }
                if (cam.aspect <= 1.5f)
                {
                    mainButRect2 = new Rect(Screen.width / 1.235f, TopOffset + (BottomOffset - TopOffset) / 2 - 640 * Screen.width / 1024 / 4.9f, Screen.width / 8.9f, 640 * Screen.width / 1024 / 4.5f);
                }
                if (cam.aspect <= 1.5f)
                {
                    mainButRect1 = new Rect(Screen.width / 1.235f, TopOffset + (BottomOffset - TopOffset) / 2 - 640 * Screen.width / 1024 / 2.5f, Screen.width / 8.9f, 640 * Screen.width / 1024 / 4.5f);
                }

                // Wider screens work from the height: all four share one x, right of the image
                // centre by its width over 3.25, with y at Screen.height divided by 9.9, 3.3, 1.99
                // and 1.43.
                if (cam.aspect > 1.5f)
                {
                    mainButRect4 = new Rect(LeftOffset + (RightOffset - LeftOffset) / 2 - 1024 * Screen.height / 640 / -3.25f, Screen.height / 1.43f, 1024 * Screen.height / 640 / 8.7f, Screen.height / 4.6f);
                }
                if (cam.aspect > 1.5f)
                {
                    mainButRect3 = new Rect(LeftOffset + (RightOffset - LeftOffset) / 2 - 1024 * Screen.height / 640 / -3.25f, Screen.height / 1.99f, 1024 * Screen.height / 640 / 8.7f, Screen.height / 4.6f);
                }
                if (cam.aspect > 1.5f)
                {
                    mainButRect2 = new Rect(LeftOffset + (RightOffset - LeftOffset) / 2 - 1024 * Screen.height / 640 / -3.25f, Screen.height / 3.3f, 1024 * Screen.height / 640 / 8.7f, Screen.height / 4.6f);
                }
                if (cam.aspect > 1.5f)
                {
                    mainButRect1 = new Rect(LeftOffset + (RightOffset - LeftOffset) / 2 - 1024 * Screen.height / 640 / -3.25f, Screen.height / 9.9f, 1024 * Screen.height / 640 / 8.7f, Screen.height / 4.6f);
                }
                // Button backgrounds are reset before each button because earlier branches may
                // have changed the shared skin's states.
                GUI.skin = mainButtons;
                GUI.skin.button.normal.background = mainNormal;
                GUI.skin.button.hover.background = mainHover;
                GUI.skin.button.active.background = mainActive;
                // The options button is handled in every menu. It reloads graphicsLevel from the
                // saved setting and starts selectedRes at the first resolution, which the options
                // panel replaces with Screen.resolutions[resolutionLevel] when more than one
                // exists.
                if (GUI.Button(mainButRect3, ""))
                {
                    menu = Menus.options_main;
                    graphicsLevel = xmlWriter.instance.getSetting("qualityLevel");
                    selectedRes = Screen.resolutions[0];
                    playSound(menuSelect);
                }
                // Main menu: rect1 plays, rect2 opens statistics and rect4 quits.
                if (menu == Menus.main)
                {
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect1, ""))
                    {
						// Until the playedCutscene key exists the play button loads the Cutscene
						// scene instead of opening stage select; the key's value is not checked.
						// Opening stage select clears any earlier selection.
						if(!PlayerPrefs.HasKey(
						"playedCutscene"))
							Application.LoadLevelAsync("Cutscene");
						else
						{
							menu = Menus.stageSelect;
							ts_stage = 0;
							ss_stage = 0;
							ss_level = 0;
							playSound(menuSelect);
						}
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect2, ""))
                    {
                        menu = Menus.statistics;
                        for (int i = 0; i < 10; i++)
                        {
                            selectedStats[i] = 0;
                        }
                        playSound(menuSelect);
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect4, ""))
                    {
                        // Application.Quit has no effect when running in the editor.
                        Application.Quit();
                    }
                }
                // Statistics panel and rows appear once slabPos reaches 0.639, less 0.12 on
                // screens wider than 1.7.
                if (menu == Menus.statistics)
                {
                    if (slabPos >= 0.639f - widthOffsetDn2)
                    {
                        GUI.DrawTexture(new Rect(Screen.width*0.08f, TopOffset, Screen.width, Screen.height - TopOffset*2), statisticsSlab, ScaleMode.ScaleToFit);
                    }

                    /////StageSelect////
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    // The side buttons repeat the main menu's play and statistics actions, while
                    // rect4 becomes Back.
                    if (GUI.Button(mainButRect1, ""))
                    {
						if(!PlayerPrefs.HasKey(
						"playedCutscene"))
							Application.LoadLevelAsync("Cutscene");
						else
						{
							menu = Menus.stageSelect;
							ts_stage = 0;
							ss_stage = 0;
							ss_level = 0;
							playSound(menuSelect);
						}
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect2, ""))
                    {
                        menu = Menus.statistics;
                        for (int i = 0; i < 10; i++)
                        {
                            selectedStats[i] = 0;
                        }
                        playSound(menuSelect);
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect4, ""))
                    {
                        menu = Menus.main;
                        playSound(menuBack);
                    }
                    /////!Stage Select!////
                    if (slabPos >= 0.639f - widthOffsetDn2)
                    {
                        // Statistic rows are SelectionGrids, whose selected cell draws with the
                        // on* states, so those are set here too.
                        GUI.skin.button.normal.background = bluebar;
                        GUI.skin.button.hover.background = bluebarLit;
                        GUI.skin.button.active.background = bluebarUnlit;
                        GUI.skin.button.onHover.background = bluebarLit;
                        GUI.skin.button.onNormal.background = bluebarLit;
                        GUI.skin.button.onActive.background = bluebarLit;
                        GUI.skin.label.fontSize = 15;
                        string sTime = "";
                        GUI.skin.label.alignment = TextAnchor.MiddleLeft;
                        // Total play time from timePlayed, shown as minutes and zero-padded
                        // seconds; without the key a fixed 0:00 text is shown.
                        if (PlayerPrefs.HasKey("timePlayed"))
                        {
                            Vector2 time = getTime(PlayerPrefs.GetFloat("timePlayed"));
                            if (time.y < 10) sTime = "Total Time: " + time.x.ToString() + ":0" + time.y.ToString();
                            else sTime = "Total Time: " + time.x.ToString() + ":" + time.y.ToString();
                            GUI.Label(new Rect((Screen.width - LeftOffset*2)*.446f+LeftOffset, (Screen.height - TopOffset*2)*.1148f + TopOffset, 150, 30), sTime);                                                       //total time played
                        }
                        else
                            GUI.Label(new Rect((Screen.width - LeftOffset * 2) * .446f + LeftOffset, (Screen.height - TopOffset * 2) * .1148f + TopOffset, 150, 30), "Time Played: 0:00");                      //first time playing (00:00)
                        // Coin total cached in Awake, shown against a fixed maximum of 270.
                        GUI.Label(new Rect((Screen.width - LeftOffset * 2) * .446f + LeftOffset, (Screen.height - TopOffset * 2) * .1648f + TopOffset, 180, 30), "Orbs Collected: " + totalCoinsCollected.ToString() + "/270");        //Display Coins/MaxCoins

                        int numLevels, numTutorials;
                        // Completed count is unlocked minus one for both levels and tutorials;
                        // unlockedLevels 15 and unlockedTutorials 4 give 14 + 3 = 17. Once
                        // finishedGame is 1 the count is fixed at 90 + 9.
                        if (PlayerPrefs.GetInt("finishedGame") != 1)
                        {
                            numLevels = PlayerPrefs.GetInt("unlockedLevels") - 1;                          // totalLevels (unlockedlevels/tutorials+1 because the first level is 1, not 0)
                            numTutorials = PlayerPrefs.GetInt("unlockedTutorials") - 1;
                        }
                        else
                        {
                            numLevels = 90;
                            numTutorials = 9;
                        }
                        GUI.Label(new Rect((Screen.width - LeftOffset * 2) * .446f + LeftOffset, (Screen.height - TopOffset * 2) * .2136f + TopOffset, 180, 30), "Levels Completed: " + (numLevels + numTutorials).ToString());
                        GUI.Label(new Rect((Screen.width - LeftOffset * 2) * .446f + LeftOffset, (Screen.height - TopOffset * 2) * .2624f + TopOffset, 180, 30), "Pieces Collected: " + xmlWriter.instance.getAllPieces().ToString()+"/8");

                        GUI.skin.label.normal.background = null;

                        // One row per stage: ten empty cells pick level 1 to 10 of that stage, and
                        // lookups use cell + 1 + 10 * row, so cell index 3 in row 2 is level 24.
                        for (int i = 0; i < 9; i++)
                        {
                            // Below aspect 1.7 rows are spaced from the full width times the
                            // phoneScreenGT texture's height-to-width ratio; wider screens use the
                            // width inside the margins instead.
                            if (cam.aspect < 1.7f)
                                selectedStats[i] = GUI.SelectionGrid(new Rect(Screen.width * .535f, TopOffset + Screen.width * phoneScreenGT.height / phoneScreenGT.width * (0.37182f + 0.068f * i), (Screen.width - LeftOffset * 2) * .21798f, Screen.width * bluebar.height / bluebar.width * 0.02f), selectedStats[i], new string[] { "" , "", "", "", "", "", "", "", "", "" }, 10);
                            else
                                selectedStats[i] = GUI.SelectionGrid(new Rect(Screen.width * .5394f, TopOffset + (Screen.width - LeftOffset * 2) * phoneScreenGT.height / phoneScreenGT.width * (0.37174f + 0.0676f * i), (Screen.width - LeftOffset*2) * .21798f, (Screen.width - LeftOffset*2) * bluebar.height / bluebar.width * 0.02f), selectedStats[i], new string[] { "" , "", "", "", "", "", "", "", "", "" }, 10);
                              
                        Vector2 time = getTime(xmlWriter.instance.GetBestTime(selectedStats[i] + 1 + 10 * i));
                        string tShow = "";
                        string highScore = "";
                        if (selectedStats[i]+1 != 0)
                        {
                            // A best time of 0:00 is treated as no record, and then the high score
                            // is not fetched either.
                            if (time.x == 0 && time.y == 0) { tShow = "N/A"; highScore = "N/A"; }
                            else
                            {
                                highScore = xmlWriter.instance.GetHighScore(selectedStats[i] + 1 + 10 * i).ToString();
                                if (time.y < 10) tShow = time.x.ToString() + ":0" + time.y.ToString();
                                else tShow = time.x.ToString() + ":" + time.y.ToString();
                            }
                        }

                        string stats = "Best Time: " + tShow + "  High Score: " + highScore;
                        GUI.skin.label.fontSize = 11;
                        if (cam.aspect<1.7f)
                        {
                            GUI.Label(new Rect(Screen.width * 0.535f, TopOffset + Screen.width * phoneScreenGT.height / phoneScreenGT.width * (0.388f + 0.068f * i), (Screen.width - LeftOffset*2) * .23f, Screen.width * bluebar.height / bluebar.width * 0.072f), stats);
                            // piece acquired check
                            if (i < 8)
                            {
                                // Piece icons appear for the first eight rows only, when the
                                // selected level is below unlockedLevels and the selected cell
                                // plus one equals pieceLevels[i]; with pieceLevels[2] = 7, cell 7
                                // of row 2 is level 27 and shows once unlockedLevels exceeds 27.
                                // getPiece returning 1 picks pieceTrue.
                                if ((selectedStats[i] + 1 + 10 * i) < PlayerPrefs.GetInt("unlockedLevels") && (selectedStats[i] + 1) == pieceLevels[i])
                                {
                                    if (xmlWriter.instance.getPiece(pieceNames[i]) == 1)
                                        GUI.DrawTexture(new Rect(Screen.width * .756f, TopOffset + Screen.width * phoneScreenGT.height / phoneScreenGT.width * (0.360f + 0.0678f * i), Screen.width * pieceTrue.height / pieceTrue.width * .025f, Screen.width * pieceTrue.height / pieceTrue.width * .025f), pieceTrue);
                                    else
                                        GUI.DrawTexture(new Rect(Screen.width * .756f, TopOffset + Screen.width * phoneScreenGT.height / phoneScreenGT.width * (0.360f + 0.0678f * i), Screen.width * pieceTrue.height / pieceTrue.width * .025f, Screen.width * pieceTrue.height / pieceTrue.width * .025f), pieceFalse);
                                }

                            }
                        }
                        else
                        {
                            // Wide-screen layout of the same label and icon, with its own spacing
                            // constants.
                            GUI.Label(new Rect(Screen.width * 0.5394f, TopOffset + Screen.width * phoneScreenGT.height / phoneScreenGT.width * (0.348f + 0.0610f * i), (Screen.width - LeftOffset*2) * .23f, Screen.width * bluebar.height / bluebar.width * 0.072f), stats);
                            // piece acquired check
                            if (i < 8)
                            {
                                if ((selectedStats[i] + 1 + 10 * i) < PlayerPrefs.GetInt("unlockedLevels") && (selectedStats[i] + 1) == pieceLevels[i])
                                {
                                    if (xmlWriter.instance.getPiece(pieceNames[i]) == 1)
                                        GUI.DrawTexture(new Rect(Screen.width * .738f, TopOffset + Screen.width *phoneScreenGT.height/phoneScreenGT.width*(0.320f+0.0610f*i), Screen.width * pieceTrue.height / pieceTrue.width * .025f, Screen.width * pieceTrue.height / pieceTrue.width * .025f), pieceTrue);
                                    else
                                        GUI.DrawTexture(new Rect(Screen.width * .738f, TopOffset + Screen.width * phoneScreenGT.height / phoneScreenGT.width * (0.320f + 0.0610f * i), Screen.width * pieceTrue.height / pieceTrue.width * .025f, Screen.width * pieceTrue.height / pieceTrue.width * .025f), pieceFalse);
                                }

                            }
                        }
                    }
                    }
                }
                // Stage select: entering it sets slabIn false so Update slides the slab toward
                // min; every other menu sets it back to true in the else below.
                if (menu == Menus.stageSelect)
                {
                    slabIn = false;

                    // With no level or tutorial chosen, the play slot is drawn in its off look and
                    // its click result is ignored.
                    if (ts_level == 0 && ss_level == 0)
                    {
                        GUI.skin.button.normal.background = buttonOff;
                        GUI.skin.button.hover.background = buttonOff;
                        GUI.skin.button.active.background = buttonOff;
                        GUI.Button(mainButRect1, "");
                    }
                    else
                    {
                        GUI.skin.button.normal.background = buttonOn;
                        GUI.skin.button.hover.background = mainHover;
                        GUI.skin.button.active.background = mainActive;
                        // A chosen tutorial takes priority and loads Tutorial plus its number;
                        // otherwise the level number is the stage's first level plus ss_level - 1,
                        // so a first level of 11 and ss_level 3 load Level13.
                        if (GUI.Button(mainButRect1, ""))
                        {
                            if (ts_stage >= 1)
                            {
                                Application.LoadLevelAsync("Tutorial" + ts_level);
                            }
                            else
                                if (ss_level > 0 && ss_stage > 0)
                                {
                                    Application.LoadLevelAsync("Level" + Mathf.RoundToInt(gManager.stages[ss_stage-1].levelRange.x+ss_level-1));
                                }
                        }
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect2, ""))
                    {
                        menu = Menus.statistics;
                        for (int i = 0; i < 10; i++)
                        {
                            selectedStats[i] = 0;
                        }
                        playSound(menuSelect);
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect4, ""))
                    {
                        menu = Menus.main;
                        playSound(menuBack);
                    }
                }
                else
                    slabIn = true;
                // Options: side buttons as in the other menus, then the settings panel once the
                // slab passes the same threshold as statistics.
                if (menu == Menus.options_main)
                {
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect1, ""))
                    {
						if(!PlayerPrefs.HasKey(
						"playedCutscene"))
							Application.LoadLevelAsync("Cutscene");
						else
						{
							menu = Menus.stageSelect;
							ts_stage = 0;
							ss_stage = 0;
							ss_level = 0;
						}
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect2, ""))
                    {
                        menu = Menus.statistics;
                        for (int i = 0; i < 10; i++)
                        {
                            selectedStats[i] = 0;
                        }
                        playSound(menuSelect);
                    }
                    GUI.skin.button.normal.background = mainNormal;
                    GUI.skin.button.hover.background = mainHover;
                    GUI.skin.button.active.background = mainActive;
                    if (GUI.Button(mainButRect4, ""))
                    {
                        menu = Menus.main;
                        playSound(menuBack);
                    }
                    //OPTIONS
                    if (slabPos >= 0.639f - widthOffsetDn2)
                    {
                        GUI.DrawTexture(new Rect(Screen.width*0.1f, TopOffset, Screen.width, Screen.height - TopOffset*2), optionsSlab,ScaleMode.ScaleToFit);
                        GUI.Label(new Rect(LeftOffset + bgWidth * .615f, TopOffset + bgHeight * .085f, bgWidth * 0.1f, bgHeight * 0.1f), selectedRes.width + " x " + selectedRes.height);

                        GUI.skin = arrowButtons;
                        // Arrows step resolutionLevel within 0 to Length - 1; at either end the
                        // arrow is drawn in its pressed look and its click ignored. With a single
                        // resolution no arrows appear and selectedRes keeps the value set when
                        // options opened.
                        if (Screen.resolutions.Length > 1)
                        {
                            selectedRes = Screen.resolutions[resolutionLevel];
                            if (resolutionLevel > 0)
                            {
                                arrowButtons.button.normal.background = arrowF;
                                arrowButtons.button.hover.background = arrowMOf;
                                arrowButtons.button.active.background = arrowAf;
                                if (GUI.Button(new Rect(LeftOffset + bgWidth * .56f, TopOffset + bgHeight * .105f, bgWidth * 0.035f, bgHeight * 0.055f), ""))
                                {
                                    resolutionLevel -= 1;
                                }
                            }
                            else
                            {
                                arrowButtons.button.normal.background = arrowAf;
                                arrowButtons.button.hover.background = arrowAf;
                                arrowButtons.button.active.background = arrowAf;
                                GUI.Button(new Rect(LeftOffset + bgWidth * .56f, TopOffset + bgHeight * .105f, bgWidth * 0.035f, bgHeight * 0.055f), "");
                            }
                            if (resolutionLevel < Screen.resolutions.Length - 1)
                            {
                                arrowButtons.button.normal.background = arrow;
                                arrowButtons.button.hover.background = arrowMO;
                                arrowButtons.button.active.background = arrowA;
                                if (GUI.Button(new Rect(LeftOffset + bgWidth * .73f, TopOffset + bgHeight * .105f, bgWidth * .035f, bgHeight * .055f), ""))
                                {
                                    resolutionLevel += 1;
                                }
                            }
                            else
                            {
                                arrowButtons.button.normal.background = arrowA;
                                arrowButtons.button.hover.background = arrowA;
                                arrowButtons.button.active.background = arrowA;
                                GUI.Button(new Rect(LeftOffset + bgWidth * .73f, TopOffset + bgHeight * .105f, bgWidth * 0.035f, bgHeight * 0.055f), "");
                            }
                        }
                        // Graphics arrows clamp the same way to 0 to 4, the range the Apply switch
                        // maps, and the label indexes graphicsLevelNames by it, so that array
                        // needs five entries.
                        if (graphicsLevel > 0)
                        {
                            arrowButtons.button.normal.background = arrowF;
                            arrowButtons.button.hover.background = arrowMOf;
                            arrowButtons.button.active.background = arrowAf;
                            if (GUI.Button(new Rect(LeftOffset + bgWidth * .602f, TopOffset + bgHeight * .454f, bgWidth * 0.035f, bgHeight * 0.055f), ""))
                            {
                                graphicsLevel -= 1;
                            }
                        }
                        else
                        {
                            arrowButtons.button.normal.background = arrowAf;
                            arrowButtons.button.hover.background = arrowAf;
                            arrowButtons.button.active.background = arrowAf;
                            GUI.Button(new Rect(LeftOffset + bgWidth * .602f, TopOffset + bgHeight * .454f, bgWidth * 0.035f, bgHeight * 0.055f), "");
                        }
                        if (graphicsLevel < 4)
                        {
                            arrowButtons.button.normal.background = arrow;
                            arrowButtons.button.hover.background = arrowMO;
                            arrowButtons.button.active.background = arrowA;
                            if (GUI.Button(new Rect(LeftOffset + bgWidth * .73f, TopOffset + bgHeight * .454f, bgWidth * .035f, bgHeight * .055f), ""))
                            {
                                graphicsLevel += 1;
                            }
                        }
                        else
                        {
                            arrowButtons.button.normal.background = arrowA;
                            arrowButtons.button.hover.background = arrowA;
                            arrowButtons.button.active.background = arrowA;
                            GUI.Button(new Rect(LeftOffset + bgWidth * .73f, TopOffset + bgHeight * .454f, bgWidth * 0.035f, bgHeight * 0.055f), "");
                        }
                        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                        GUI.Label(new Rect(LeftOffset + bgWidth * .634f, TopOffset + bgHeight * .4366f, bgWidth * 0.1f, bgHeight * 0.1f), graphicsLevelNames[graphicsLevel]);
                        // The toggles edit only the fields; nothing is written until Apply.
                        fullscreen = GUI.Toggle(new Rect(LeftOffset + bgWidth * .65f, TopOffset + bgHeight * .212f, bgWidth * .0155f, bgHeight * .04f), fullscreen, "");
                        postfx = GUI.Toggle(new Rect(LeftOffset + bgWidth * .65f, TopOffset + bgHeight * .28f, bgWidth * 0.1f, bgHeight * 0.1f), postfx, "");

                        GUI.skin = mainButtons;
                        GUI.skin.button.normal.background = optionsNormal;
                        GUI.skin.button.hover.background = optionsHover;
                        GUI.skin.button.active.background = optionsActive;
                        // Black text for the panel's buttons, set back to white at the end of this
                        // block.
                        GUI.contentColor = new Color(0, 0, 0, 1.0f);
                        // Apply saves resolution, quality and both flags through xmlWriter, then
                        // applies quality and resolution at once and returns to main, which also
                        // slides the slab back.
                        if (GUI.Button(new Rect(LeftOffset + bgWidth * .66f, TopOffset + bgHeight * .85f, bgWidth * 0.1f, bgHeight * 0.1f), "Apply"))
                        {
                            xmlWriter.instance.SetSetting("screenWidth", selectedRes.width);
                            xmlWriter.instance.SetSetting("screenHeight", selectedRes.height);
                            xmlWriter.instance.SetSetting("qualityLevel", graphicsLevel);
                            SetXmlBool("postfx", postfx);
                            SetXmlBool("fullscreen", fullscreen);
                            QualityLevel qLevel = QualityLevel.Fastest;
                            switch (graphicsLevel)
                            {
                                case 0:
                                    qLevel = QualityLevel.Fastest;
                                    break;
                                case 1:
                                    qLevel = QualityLevel.Fast;
                                    break;
                                case 2:
                                    qLevel = QualityLevel.Simple;
                                    break;
                                case 3:
                                    qLevel = QualityLevel.Good;
                                    break;
                                case 4:
                                    qLevel = QualityLevel.Beautiful;
                                    break;
                            }
                            QualitySettings.currentLevel = qLevel;
                            Screen.SetResolution(selectedRes.width, selectedRes.height, fullscreen);
                            menu = Menus.main;
                        }
                        // Two-step clear: the first click only switches to the Yes/No
                        // confirmation.
                        if (!clearYesNo)       //clear all data button
                        {
                            if (GUI.Button(new Rect(LeftOffset + bgWidth * .45f, TopOffset + bgHeight * .63f, bgWidth * .3f, bgHeight * .1f), "Clear All Saved Data"))
                            {
                                clearYesNo = true;
                            }
                        }
                        else
                        {
                            if (GUI.Button(new Rect(LeftOffset + bgWidth * .5f, TopOffset + bgHeight * .63f, bgWidth * .1f, bgHeight * .1f), "Yes"))
                            {
                                // DeleteAll removes every PlayerPrefs key, including
                                // playedCutscene and finishedGame, so the next play goes through
                                // the cutscene and the random-level button disappears;
                                // unlockedLevels is put back to 1 so the first stage and its first
                                // level stay open.
                                PlayerPrefs.DeleteAll();
                                PlayerPrefs.SetInt("unlockedLevels", 1);
                                xmlWriter.instance.clearAll();
                                totalCoinsCollected = xmlWriter.instance.GetAllCoins();
                                clearYesNo = false;
                            }
                            if (GUI.Button(new Rect(LeftOffset + bgWidth * .61f, TopOffset + bgHeight * .63f, bgWidth * .1f, bgHeight * .1f), "No"))
                            {
                                clearYesNo = false;
                            }
                            // Label alignment is saved and restored because the skin is shared
                            // with other labels.
                            TextAnchor tempAnchor = GUI.skin.label.alignment;
                            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                            GUI.Label(new Rect(LeftOffset + bgWidth * .508f, TopOffset + bgHeight * .55f, bgWidth * .2f, bgHeight * .1f), "Are you Sure?");
                            GUI.skin.label.alignment = tempAnchor;
                        }
                        if (GUI.Button(new Rect(LeftOffset + bgWidth * .45f, TopOffset + bgHeight * .84f, bgWidth * .1f, bgHeight * .05f), "Watch Intro"))
                        {
                            Application.LoadLevelAsync("basicIntro");
                        }
                        // The ending button appears only when finishedGame is exactly 1.
                        if (PlayerPrefs.HasKey("finishedGame"))
                        {
                            if (PlayerPrefs.GetInt("finishedGame") == 1)
                            {
                                if (GUI.Button(new Rect(LeftOffset + bgWidth * .45f, TopOffset + bgHeight * .9f, bgWidth * .1f, bgHeight * .05f), "Watch Ending"))
                                {
                                    Application.LoadLevelAsync("basicEnding");
                                }
                            }
                        }
                        GUI.contentColor = new Color(1f, 1f, 1f, 1.0f);
                    }
                }

                // Icons are drawn after all buttons so they sit on top of the button backgrounds;
                // rect4 shows buttonTex4 on the main menu and buttonTex5 elsewhere.
                GUI.DrawTexture(mainButRect1, buttonTex1);
                GUI.DrawTexture(mainButRect2, buttonTex2);
                GUI.DrawTexture(mainButRect3, buttonTex3);
                if (menu == Menus.main)
                    GUI.DrawTexture(mainButRect4, buttonTex4);
                else
                    GUI.DrawTexture(mainButRect4, buttonTex5);
                // Any stored finishedGame value, even 0, shows a bottom-left button sized to 40%
                // of its texture that loads a random level.
                if(PlayerPrefs.HasKey("finishedGame"))
                {
                    GUI.skin.button.normal.background = defeatNormal;
                    GUI.skin.button.hover.background = defeatHovor;
                    GUI.skin.button.active.background = defeatActive;

                    if (GUI.Button(new Rect(0,Screen.height-defeatNormal.height*0.4f, defeatNormal.width*0.4f, defeatNormal.height*0.4f), ""))
                    {
                        // The int overload of Random.Range excludes its upper bound, so this picks
                        // Level1 to Level90.
                        Application.LoadLevelAsync("Level" + Random.Range(1, 91));
                    }

                    GUI.DrawTexture(new Rect(0, Screen.height - defeatNormal.height * 0.4f, defeatNormal.width * 0.4f, defeatNormal.height * 0.4f), randomIcon);

                }
            }
            else
            {
                // Splash branch: the movie is drawn with introAlpha; endSplashScreen sets
                // fadeOutIntro at the moment splashScreen turns false, so the fade normally runs
                // in the branch below.
                if (fadeOutIntro)
                    introAlpha -= Time.deltaTime;
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, introAlpha);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), introMovie,ScaleMode.ScaleToFit);

                // Escape skips the splash with alpha already 0, so no visible fade follows.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    fadeOutIntro = false;
                    introAlpha = 0;
                    splashScreen = false;
                }
            }

            // Post-splash fade drawn over the menu: at twice frame time, alpha 1 reaches 0 in
            // about half a second, after which the flag is cleared.
            if (fadeOutIntro && flashScreen)
            {
                if (introAlpha > 0)
                    introAlpha -= Time.deltaTime * 2;
                else
                    fadeOutIntro = false;
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, introAlpha);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), introMovie,ScaleMode.ScaleToFit);
            }
        }
    }
}
