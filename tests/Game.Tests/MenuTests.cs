/*
 * Drives the menu, cutscene, promo and loading scenes through Play's text commands, and checks
 * what the commands print, PlayerPrefs, the saves.xml text and engine state. Most tests begin with
 * Play.Start for a fresh start, then either call Open, which sets the prefs and skips the splash,
 * or write records through xmlWriter.instance and reload the menu so it reads them. Clicks are
 * screen coordinates on the 1024 x 640 menu, and "frames N" lets page slides and timers run; 40
 * frames is enough for a page to come in. The cutscene tests imply 20 frames per second.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 1-6, 18-21: the menu, its pages and the save file, unlocking, cutscenes, promo, loading screen, pref arrays.
public class MenuTests {
	// The main buttons (mainButRect1..4) on the 1024 x 640 screen; a stage row and a level row of the stage select.
	const string PlayBut = "click 880 130", StatsBut = "click 880 260", OptionsBut = "click 880 390", BackBut = "click 880 515";

	/// <summary>
	/// Rows are about 42.1 pixels apart, starting at 216, and the sum is truncated: Row(2) gives
	/// "click 200 300" (216 + 84.2 = 300.2). Row is 0-based, with row 0 the tutorials, while Level
	/// is 1-based: Level(5) clicks y 384 (216 + 42.1 * 4 = 384.4).
	/// </summary>
	static string Row(int i) { return "click 200 " + (int)(216 + 42.1 * i); }
	static string Level(int j) { return "click 550 " + (int)(216 + 42.1 * (j - 1)); }

	// The menu just loaded (Play.Start), past its splash, with prefs set before its scripts start; then the commands.
	static string Open(int unlockedLevels, params string[] commands) {
		// Without playedCutscene, the Play button loads the Cutscene scene instead of opening the
		// stage select (see FirstPlayWithoutPlayedCutsceneLoadsCutscene).
		PlayerPrefs.SetFloat("playedCutscene", 1);
		PlayerPrefs.SetInt("unlockedLevels", unlockedLevels);
		// Escape ends the splash, and two frames let the four main buttons draw, as Job01 checks.
		return Play.Run(new[] { "press Escape", "frames 2" }.Concat(commands).ToArray());
	}

	/// <summary>
	/// Regex.Escape makes quotes and other characters match literally; matches are counted without
	/// overlap.
	/// </summary>
	static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	[Fact]
	public void Job01_MainMenuSplashThenPages() {
		// After two frames the splash shows only introMovie and none of the main buttons.
		string splash = Play.Start("menu", "frames 2", "screen");
		Assert.Contains("texture introMovie", splash);
		Assert.DoesNotContain("buttonTex1", splash);
		string main = Play.Run("press Escape", "frames 2", "screen");
		Assert.DoesNotContain("introMovie", main);
		foreach (string tex in new[] { "buttonTex1", "buttonTex2", "buttonTex3", "buttonTex4" }) Assert.Contains("texture " + tex, main);
		// The statistics and options pages slide in, so each click is followed by 40 frames before
		// the screen is read.
		Assert.Contains("texture statisticsSlab", Play.Run(StatsBut, "frames 40", "screen"));
		string options = Play.Run(OptionsBut, "frames 40", "screen");
		Assert.Contains("texture optionsSlab", options);
		Assert.DoesNotContain("statisticsSlab", options);
		// Back on a sub-page returns to the main buttons; Back on the main page prints "quit".
		Assert.Contains("texture buttonTex4", Play.Run(BackBut, "frames 1", "screen"));
		Assert.Contains("quit", Play.Run(BackBut, "frames 1"));
		// 99999999999 is larger than int.MaxValue, and the command comes back as unknown instead
		// of running.
		Assert.Equal("unknown: frames 99999999999", Play.Run("frames 99999999999"));
	}

	[Fact]
	public void SplashEndsByItselfAfterSixSeconds() {
		// At 20 frames per second, 115 frames (5.75 s) is still inside the splash, and 125 frames
		// (6.25 s) is past it.
		Assert.DoesNotContain("buttonTex1", Play.Start("menu", "frames 115", "screen"));
		Assert.Contains("texture buttonTex1", Play.Run("frames 10", "screen"));
	}

	[Fact]
	public void Job02_StageSelectPlaysChosenLevel() {
		Play.Start("menu");
		// With 15 levels unlocked, 9 - (15 + 9) / 10 = 7 stages show " Locked", following the
		// formula in UnlockThresholdsAndEndgameLock.
		string stages = Open(15, PlayBut, "frames 40", "screen");
		Assert.Contains("button \" Tutorial\"", stages);
		Assert.Contains("button \" The Field\"", stages);
		Assert.Contains("button \" The Mountains\"", stages);
		Assert.Equal(7, Count(stages, "label \" Locked\""));
		// Row 2 is the stage that holds levels 11 to 20, and only its first 5 are unlocked, so
		// buttons stop at "5    ".
		string levels = Play.Run(Row(2), "frames 1", "screen");
		Assert.Contains("button \"5    \"", levels);
		Assert.DoesNotContain("\"6    \"", levels);
		// Play with no level chosen loads nothing.
		Assert.DoesNotContain("scene", Play.Run(PlayBut, "frames 5"));
		// Level 5 of that stage is scene Level15.
		Assert.Contains("scene Level15", Play.Run(Level(5), "frames 1", PlayBut, "frames 5"));
	}

	[Fact]
	public void StageSelectTutorialsFollowUnlockedTutorials() {
		Play.Start("menu");
		// 21 levels give 3 tutorials (ceil(21 / 10)), so row 0 lists tutorials 1 to 3.
		string tutorials = Open(21, PlayBut, "frames 40", Row(0), "frames 1", "screen");
		Assert.Contains("button \"3\"", tutorials);
		Assert.DoesNotContain("button \"4\"", tutorials);
		Assert.Contains("scene Tutorial3", Play.Run(Level(3), "frames 1", PlayBut, "frames 5"));
	}

	[Fact]
	public void FirstPlayWithoutPlayedCutsceneLoadsCutscene() {
		Play.Start("menu");
		Assert.Contains("scene Cutscene", Play.Run("press Escape", "frames 2", PlayBut, "frames 5"));
		// The second visit opens the stage select although the test never sets playedCutscene, so
		// the first Play has left it set.
		Assert.Contains("button \" Tutorial\"", Play.Run("load menu", "press Escape", "frames 2", PlayBut, "frames 40", "screen"));
	}

	[Fact]
	public void Job03_StatisticsPageShowsTotalsAndStageRows() {
		Play.Start("menu");
		// 125 seconds is drawn as "2:05", and best time 65 as "1:05".
		PlayerPrefs.SetFloat("timePlayed", 125);
		PlayerPrefs.SetInt("unlockedLevels", 15);
		xmlWriter.instance.SetBestTime(1, 65);
		xmlWriter.instance.SetHighScore(1, 900);
		xmlWriter.instance.SetBestCoins(1, 3);
		xmlWriter.instance.SetBestTime(5, 30);
		xmlWriter.instance.setPiece("field", true);
		string stats = Play.Run("load menu", "press Escape", "frames 2", StatsBut, "frames 40", "screen");
		Assert.Contains("label \"Total Time: 2:05\"", stats);
		// Orbs count best coins over 270; only level 1 has any (3).
		Assert.Contains("label \"Orbs Collected: 3/270\"", stats);
		Assert.Contains("label \"Levels Completed: 15\"", stats);
		Assert.Contains("label \"Pieces Collected: 1/8\"", stats);
		Assert.Contains("label \"Best Time: 1:05  High Score: 900\"", stats);
		Assert.Equal(8, Count(stats, "Best Time: N/A  High Score: N/A"));
		Assert.DoesNotContain("pieceTrue", stats);
		// level 5 of the first stage, its piece level: the piece icon shows
		string level5 = Play.Run("click 648 248", "frames 1", "screen");
		Assert.Contains("grid 4", level5);
		Assert.Contains("label \"Best Time: 0:30  High Score: 0\"", level5);
		Assert.Contains("texture pieceTrue", level5);
	}

	[Fact]
	public void Job04_OptionsApplySavesAndApplies() {
		Play.Start("menu");
		// Defaults on a fresh save: 1024 x 640 and quality Good.
		string options = Open(1, OptionsBut, "frames 40", "screen");
		Assert.Contains("label \"1024 x 640\"", options);
		Assert.Contains("label \"Good\"", options);
		// resolution right arrow, quality left arrow, fullscreen on, post-fx off
		string chosen = Play.Run("click 765 85", "frames 1", "click 634 308", "frames 1", "click 672 148", "frames 1", "click 700 210", "frames 1", "frames 1", "screen");
		Assert.Contains("label \"1280 x 800\"", chosen);
		Assert.Contains("label \"Simple\"", chosen);
		Assert.Contains("toggle on (665.6, 135.7", chosen);
		Assert.Contains("toggle off (665.6, 179.2", chosen);
		Assert.Contains("texture buttonTex4", Play.Run("click 720 570", "frames 1", "screen"));
		// The saved quality is a Unity QualityLevel number: 2 is Simple, 3 Good, 1 Fast.
		foreach (string s in new[] { "<qualityLevel>2<", "<fullscreen>1<", "<postfx>0<", "<screenWidth>1280<", "<screenHeight>800<" }) Assert.Contains(s, Play.Saves);
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
		Assert.Equal(1280, Screen.width);
		// a level's camera effects follow the saved post-fx, off and then on again
		Play.Run("load Level1", "frames 1");
		foreach (string effect in new[] { "Vignetting", "BloomAndFlares", "DepthOfField" }) Assert.Equal("False", Play.Get("Main Camera", effect, "enabled"));
		// Writes the setting straight to the save file; the level applies it only when it is
		// loaded again.
		xmlWriter.instance.SetSetting("postfx", 1);
		Play.Run("load Level1", "frames 1");
		foreach (string effect in new[] { "Vignetting", "BloomAndFlares", "DepthOfField" }) Assert.Equal("True", Play.Get("Main Camera", effect, "enabled"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OptionsClearAllSavedDataAsksYesOrNo(bool yes) {
		Play.Start("menu");
		xmlWriter.instance.SetHighScore(4, 900);
		xmlWriter.instance.setPiece("field", true);
		PlayerPrefs.SetFloat("timePlayed", 30);
		// 600 430 is the "Clear All Saved Data" button, and the question replaces it; yes is at
		// 560 430, no at 670 430.
		string asked = Open(15, OptionsBut, "frames 40", "click 600 430", "frames 2", "screen");
		Assert.Contains("label \"Are you Sure?\"", asked);
		Assert.DoesNotContain("Clear All Saved Data", asked);
		Assert.Contains("Clear All Saved Data", Play.Run(yes ? "click 560 430" : "click 670 430", "frames 1", "frames 1", "screen"));
		// Yes resets unlockedLevels to 1, deletes playedCutscene and zeroes scores and pieces; no
		// keeps them all.
		Assert.Equal(yes ? 1 : 15, PlayerPrefs.GetInt("unlockedLevels"));
		Assert.Equal(!yes, PlayerPrefs.HasKey("playedCutscene"));
		Assert.Equal(yes ? 0 : 900, xmlWriter.instance.GetHighScore(4));
		Assert.Equal(yes ? 0 : 1, xmlWriter.instance.getAllPieces());
		// In both branches the quality setting stays at its default Good (3).
		Assert.Contains("<qualityLevel>3<", Play.Saves);
	}

	[Theory]
	[InlineData(0, "click 510 553", "scene basicIntro")]
	[InlineData(1, "click 510 590", "scene basicEnding")]
	[InlineData(0, "click 510 590", "")]
	public void OptionsWatchIntroAndEndingOnceFinished(int finishedGame, string click, string loaded) {
		Play.Start("menu");
		PlayerPrefs.SetInt("finishedGame", finishedGame);
		string shown = Open(1, OptionsBut, "frames 40", "screen");
		Assert.Equal(finishedGame == 1, shown.Contains("button \"Watch Ending\""));
		// FirstOrDefault gives null when no scene line is printed, and that null becomes "".
		// Without finishedGame, the ending button is not drawn, so its click loads nothing.
		Assert.Equal(loaded, Play.Run(click, "frames 5").Split('\n').FirstOrDefault(l => l.StartsWith("scene")) ?? "");
	}

	[Fact]
	public void Job05_SaveFileKeepsRecordsAcrossScenes() {
		Play.Start("menu", "frames 1");
		xmlWriter w = xmlWriter.instance;
		w.SetHighScore(12, 1500);
		w.SetBestTime(12, 75);
		w.SetBestCoins(12, 2);
		w.SetSetting("qualityLevel", 1);
		w.setPiece("mountains", true);
		// Whitespace is stripped so the tag checks do not depend on how the XML is indented.
		string saves = Regex.Replace(Play.Saves, @"\s", "");
		// Searching from <points> onward keeps level12 from matching in the times or coins
		// sections; an unset level11 is written as 0 right before it.
		Assert.Contains("<level11>0</level11><level12>1500</level12>", saves.Substring(saves.IndexOf("<points>")));
		Assert.Contains("<level12>75</level12>", saves.Substring(saves.IndexOf("<times>")));
		Assert.Contains("<level12>2</level12>", saves.Substring(saves.IndexOf("<coins>")));
		Assert.Contains("<mountains>1</mountains>", saves);
		Play.Run("load menu", "frames 1");
		// Fetched again after the reload, so the values are read back from the saved file.
		w = xmlWriter.instance;
		Assert.Equal(new[] { 1500, 75, 2, 1, 1 }, new[] { w.GetHighScore(12), w.GetBestTime(12), w.GetBestCoins(12), w.getPiece("mountains"), w.getSetting("qualityLevel") });
		// The menu applies the saved quality 1 on load, which is Fast.
		Assert.Equal(QualityLevel.Fast, QualitySettings.currentLevel);
	}

	[Fact]
	public void Job06_UnlockingAsLevelsAndTutorialsAreWon() {
		Play.Level("Level3");
		// Entering Level3 raises unlockedLevels to 3, and touching the gate to win unlocks 4.
		Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevels"));
		Play.Run("touch Player gate", "frames 100");
		Assert.Equal(4, PlayerPrefs.GetInt("unlockedLevels"));
		// Replay on Level1's victory screen keeps the levels won since
		Assert.Contains("scene Level1", Play.Run("load Level1", "frames 60", "touch gTrig Ground", "frames 10", "touch Player gate", "frames 60", "click 580 530", "frames 6"));
		Assert.Equal(4, PlayerPrefs.GetInt("unlockedLevels"));
		Play.Run("load Tutorial2", "frames 2");
		// Loading tutorial t raises levels to 10 * (t - 1) + 1, here 11.
		Assert.Equal(2, PlayerPrefs.GetInt("unlockedTutorials"));
		Assert.Equal(11, PlayerPrefs.GetInt("unlockedLevels"));
	}

	// GameManager's thresholds and the endgame lock (stage 9 needs the 8 pieces), as the stage select then shows them.
	[Theory]
	[InlineData(0, 0, 0, 1, 1)]
	[InlineData(11, 1, 0, 11, 2)]
	[InlineData(45, 1, 0, 45, 5)]
	[InlineData(1, 4, 0, 31, 4)]
	[InlineData(80, 8, 7, 80, 8)]
	[InlineData(90, 9, 7, 80, null)]
	[InlineData(80, 8, 8, 81, 9)]
	[InlineData(95, 9, 8, 90, 9)]
	public void UnlockThresholdsAndEndgameLock(int levels, int tutorials, int pieces, int levelsAfter, int? tutorialsAfter) {
		Play.Start("menu");
		// Each saved piece is named in Scenes.pieceNames; stage 9 opens only when all 8 are set.
		for (int i = 0; i < pieces; i++) xmlWriter.instance.setPiece(Scenes.pieceNames[i], true);
		PlayerPrefs.SetInt("unlockedTutorials", tutorials);
		string shown = Open(levels, PlayBut, "frames 40", "screen");
		// Across these cases, tutorials become ceil(levels / 10): 45 gives 5. Tutorials t raise
		// levels to 10 * (t - 1) + 1: 4 gives 31. Levels are capped at 80 when fewer than 8 pieces
		// are set (90 with 7 pieces gives 80), and otherwise at 90 (95 gives 90).
		Assert.Equal(levelsAfter, PlayerPrefs.GetInt("unlockedLevels"));
		// null: unlockedTutorials stays 9 there, the endgame tutorial is not locked with the stage
		if (tutorialsAfter != null) Assert.Equal(tutorialsAfter, PlayerPrefs.GetInt("unlockedTutorials"));
		Assert.Equal(levelsAfter > 80, shown.Contains("button \" The Warehouse\""));
		// Locked stages are 9 - ceil(levels / 10): 1 gives 8, 80 gives 1, and 81 or 90 give 0.
		Assert.Equal(9 - (levelsAfter + 9) / 10, Count(shown, "label \" Locked\""));
	}

	[Theory]
	[InlineData("Cutscene", 5, "Tutorial1")]
	[InlineData("basicIntro", 5, "menu")]
	[InlineData("basicEnding", 5, "menu")]
	[InlineData("finalCutscene", 10, "menu")]
	public void Job18_CutscenesPlayThenMoveOn(string scene, int seconds, string next) {
		// At 20 frames per second, a 5-second scene has loaded nothing after 98 frames, and the
		// next scene loads within 4 more.
		Assert.DoesNotContain("scene", Play.Start(scene, "frames " + (seconds * 20 - 2)));
		Assert.Contains("scene " + next, Play.Run("frames 4"));
	}

	[Theory]
	[InlineData("basicIntro")]
	[InlineData("basicEnding")]
	public void IntroAndEndingReturnToMenuWithoutSplash(string scene) {
		string menu = Play.Start(scene, "frames 102", "screen");
		Assert.Contains("scene menu", menu);
		Assert.Contains("texture buttonTex1", menu);
		Assert.DoesNotContain("introMovie", menu);
		// noSplash is back to 0 once the menu has skipped its splash.
		Assert.Equal(0, PlayerPrefs.GetInt("noSplash"));
	}

	[Fact]
	public void FinalCutsceneShowsStatsThenMenuAndMarksGameFinished() {
		Play.Start("finalCutscene");
		xmlWriter.instance.SetBestTime(90, 95);
		xmlWriter.instance.SetHighScore(90, 5000);
		xmlWriter.instance.SetHighScore(81, 700);
		PlayerPrefs.SetString("finalLevelTime", "1:40");
		PlayerPrefs.SetString("finalLevelScore", "4200");
		string stats = Play.Run("frames 2", "screen");
		// The labels show the current run from finalLevelTime and finalLevelScore, the best time
		// for level 90 (95 seconds drawn as 1:35), its score of 5000, and the 700 stored for level
		// 81.
		foreach (string label in new[] { "The Warehouse - 10", "Current:", "1:40", "4200", "Best:", "1:35", "5000", "700" }) Assert.Contains("label \"" + label + "\"", stats);
		Assert.Equal(1, PlayerPrefs.GetInt("finishedGame"));
		// After the final cutscene's 10 seconds it returns to the menu, and finishedGame makes
		// Options offer Watch Ending.
		Play.Run("frames 200", "press Escape", "frames 2", OptionsBut, "frames 40");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Contains("button \"Watch Ending\"", Play.Run("screen"));
	}

	[Fact]
	public void Job19_PromoClickLoadsMenu() {
		// The promo waits for a click instead of moving on by time.
		Assert.DoesNotContain("scene", Play.Start("promo", "frames 20"));
		Assert.Contains("scene menu", Play.Run("click 500 300", "frames 1"));
	}

	[Fact]
	public void Job20_LoadingLabelWhileLevelLoads() {
		Play.Start("menu");
		Assert.DoesNotContain("Loading", Play.Run("press Escape", "frames 2", "screen"));
		string loading = Play.Run(PlayBut, "frames 2", "screen");
		// The label covers the whole 1024 x 640 screen, and the LoadScreen object has moved off
		// (0, 100, 0) and is rotating.
		Assert.Contains("label \"Loading\" (0, 0, 1024, 640)", loading);
		Assert.NotEqual("(0.0, 100.0, 0.0)", Play.Get("LoadScreen", "Transform", "position"));
		Assert.True(float.Parse(Play.Get("LoadScreen", "LoadScreenRotate", "xRot"), System.Globalization.CultureInfo.InvariantCulture) > 0);
		// Play.Start left playedCutscene unset, so this Play loads Cutscene.
		Assert.Contains("scene Cutscene", Play.Run("frames 2"));
	}

	[Theory]
	[InlineData(true, 7)]
	[InlineData(false, 0)]
	public void Job21_PrefArraysFollowPlayerPrefs(bool autoRefresh, int seen) {
		Play.Start("menu");
		// Set before the first frame, so the first read already gives jumps_stats = 3 at index 1.
		PlayerPrefs.SetInt("jumps_stats", 3);
		playerPrefManager ppm = (playerPrefManager)Object.FindObjectOfType(typeof(playerPrefManager));
		ppm.autoRefreshArrays = autoRefresh;
		Assert.Contains("deaths_stats=0", Play.Run("frames 1", "prefs"));
		Assert.Equal(3, ppm.prefList[0].prefs[1].Int);
		PlayerPrefs.SetInt("deaths_stats", 7);
		// A change made after that read does not show within 90 frames; by 105 frames it shows
		// only when autoRefreshArrays is on.
		Play.Run("frames 90");
		Assert.Equal(0, ppm.prefList[0].prefs[0].Int);
		Play.Run("frames 15");
		Assert.Equal(seen, ppm.prefList[0].prefs[0].Int);
	}

	// Issue 4: each scene family here loads and runs its frames without an error.
	[Theory]
	[InlineData("menu")]
	[InlineData("Cutscene")]
	[InlineData("basicIntro")]
	[InlineData("basicEnding")]
	[InlineData("finalCutscene")]
	[InlineData("promo")]
	public void SceneRunsWithoutError(string scene) {
		// The same input goes to every scene: wait, Escape, then a click in the middle of the
		// screen.
		string shown = Play.Start(scene, "frames 60", "press Escape", "frames 5", "click 500 300", "frames 5");
		Assert.DoesNotContain("error:", shown);
		Assert.Empty(Engine.Errors);
	}
}
