/*
 * Plays Level and Tutorial scenes through Play using the driver's own commands. It checks printed
 * lines, values read with get, Time.timeScale and the saved XML. Shown and Last fail a test on any
 * printed "error:" line, and Saved, Num and Y parse what Play.Saves and Play.Get return. Tests
 * that call Play.Level and then Play.Run or Play.Get act on one scene across calls, so each step
 * sees what the step before left. Expected names and coordinates follow the layout Scenes builds.
 */
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// Jobs 11, 12, 13, 15, 16, 17, 22 and the rules they rest on, played in the levels and tutorials.
public class LevelTests {
	// A level played with ';'-separated commands after the player stands on Ground; returns what they printed.
	static string Shown(string scene, string commands) {
		// An empty commands string splits into one blank command, which Commands.Run answers with
		// nothing.
		string shown = Play.Level(scene, commands.Split(';'));
		// Every engine error that Commands prints starts with "error:", so any one of them fails
		// the test.
		Assert.DoesNotContain("error:", shown);
		return shown.TrimEnd();
	}

	// The last line those commands printed (a `get` at the end, or the scene loaded).
	static string Last(string scene, string commands) {
		string shown = Shown(scene, commands);
		// With a single line, LastIndexOf gives -1 and the whole string is returned.
		return shown.Substring(shown.LastIndexOf('\n') + 1);
	}

	static string Saved(string section, string item) {
		// Saved("times", "level3") reads the text of the level3 element under the times element of
		// the saves root.
		return XElement.Parse(Play.Saves).Element(section).Element(item).Value;
	}

	static float Num(string obj, string component, string member) {
		return float.Parse(Play.Get(obj, component, member), CultureInfo.InvariantCulture);
	}

	static float Y(string obj) {
		// "(24.0, 0.8, 0.0)" loses its parentheses and is split on commas; float.Parse accepts the
		// leading space in " 0.8".
		return float.Parse(Play.Get(obj, "Transform", "position").Trim('(', ')').Split(',')[1], CultureInfo.InvariantCulture);
	}

	// The player touches the first orbs, all in one frame.
	static void SetOrbs(int orbs) {
		for (int i = 1; i <= orbs; i++) Play.Run("touch Player orb" + i);
		Assert.DoesNotContain("error:", Play.Run("frames 1"));
	}

	[Fact]
	public void Job11_GateFloatsPlayerUpThenVictoryTableAndSaves() {
		Play.Level("Level3");
		SetOrbs(2);
		// Fifteen frames after touching the gate, the player must stand above 0.6, up from the 0.5
		// where Scenes places it.
		Assert.DoesNotContain("error:", Play.Run("touch Player gate", "frames 15"));
		Assert.True(Y("Player") > 0.6f);
		// 45 more frames, 60 in all since the gate, must bring the victory state.
		Assert.DoesNotContain("error:", Play.Run("frames 45"));
		Assert.Equal("victory", Play.Get("HUD", "HUD", "gameState"));
		string screen = Play.Run("screen");
		Assert.Contains("texture victorySlab", screen);
		Assert.Contains("label \"The Field - 3\"", screen);
		// Rects are matched only by their start, so the label's size may change; "0:05" matches
		// the 5 saved under times.
		Assert.Contains("label \"0:05\" (608, 276.5", screen);
		Assert.Equal("5", Saved("times", "level3"));
		Assert.Equal("2", Saved("coins", "level3"));
		Assert.Equal(Play.Get("pointSystem", "pointSystem", "totalPoints"), Saved("points", "level3"));
		Assert.Contains("label \"" + Saved("points", "level3") + "\" (729.6, 276.5", screen);
	}

	/// <summary>
	/// The gate kind follows Scenes.Level: Level5 is stage 1's piece level, Level10 a tenth level
	/// that loads a tutorial, and Level90 the final gate, whose cutscene must load within 60
	/// frames.
	/// </summary>
	[Theory]
	[InlineData("Level5", "touch Player gate;frames 2;get shiftposes animationManager insertingPiece", "True")]
	[InlineData("Level10", "touch Player gate;frames 2;get shiftposes animationManager fillingGravityWell", "True")]
	[InlineData("Level90", "touch Player gate;frames 60", "scene finalCutscene")]
	public void GateKind_EndsTheLevelItsWay(string scene, string commands, string expected) {
		Assert.Equal(expected, Last(scene, commands));
	}

	[Theory]
	[InlineData(true, "1")]
	[InlineData(false, "0")]
	public void ComputerGate_SavesThePieceOnlyWhenGrabbed(bool grabbed, string saved) {
		// Level5's piece is field, pieceNames[0]; it is saved as 1 only when the piece is touched
		// and 40 frames run before the gate.
		Shown("Level5", (grabbed ? "touch Player computerPiece;frames 40;" : "") + "touch Player gate;frames 60");
		Assert.Equal(saved, Saved("pieces", "field"));
	}

	/// <summary>
	/// Level1 moves on to Level2. Level80 leads to Tutorial9 (80 / 10 + 1) only once all eight
	/// pieces are saved; otherwise the locked message shows.
	/// </summary>
	[Theory]
	[InlineData("Level1", false, "scene Level2")]
	[InlineData("Level80", false, "You need to collect all of the pieces")]
	[InlineData("Level80", true, "scene Tutorial9")]
	public void VictoryNextButton_GrayWhenLockedLoadsWhenUnlocked(string scene, bool allPieces, string expected) {
		Play.Level(scene);
		if (allPieces) foreach (string piece in Scenes.pieceNames) xmlWriter.instance.setPiece(piece, true);
		string shown = Play.Run("touch Player gate", "frames 60", "click 470 530", "frames 6", "screen");
		Assert.DoesNotContain("error:", shown);
		Assert.Contains(expected, shown);
		// When locked, the click loads nothing and the scene stays Level80.
		if (!allPieces && scene == "Level80") Assert.Equal("Level80", Application.loadedLevelName);
	}

	[Fact]
	public void Job12_HudTimePointsCompassAndEscapePause() {
		string screen = Shown("Level1", "screen");
		Assert.Contains("label \"0:03\" (18, -1.5", screen);
		Assert.Contains("label \"11962\" (135, -1.5", screen);
		float angle = Num("HUD", "HUD", "compassAngle");
		// Moving the player from its start to x 4 must turn the compass within two frames.
		Play.Run("move Player 4 0.5", "frames 2");
		Assert.NotEqual(angle, Num("HUD", "HUD", "compassAngle"));
		string paused = Play.Run("press Escape", "frames 2", "screen");
		Assert.DoesNotContain("error:", paused);
		Assert.Equal("escMenu", Play.Get("HUD", "HUD", "gameState"));
		Assert.Contains("texture HudBar", paused);
		Assert.Contains("label \"The Field - 1\" (175, 9", paused);
		// The escape menu stops time, so the next 10 frames must leave currentPoints unchanged.
		Assert.Equal(0f, Time.timeScale);
		string points = Play.Get("pointSystem", "pointSystem", "currentPoints");
		Play.Run("frames 10");
		Assert.Equal(points, Play.Get("pointSystem", "pointSystem", "currentPoints"));
		// A second Escape resumes play and restores timeScale 1.
		Play.Run("press Escape", "frames 1");
		Assert.Equal("play", Play.Get("HUD", "HUD", "gameState"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData(3, "11944", false)]
	[InlineData(4, "11840", true)]
	public void PauseCount_FourthCostsHundredForgetful(int pauses, string points, bool forgetful) {
		Play.Level("Level1");
		// Each pause is Escape, a frame, Escape, a frame; the Forgetful: -100 label comes only
		// with the fourth.
		for (int i = 0; i < pauses; i++) Play.Run("press Escape", "frames 1", "press Escape", "frames 1");
		string shown = Play.Run("frames 2", "screen");
		Assert.DoesNotContain("error:", shown);
		Assert.Equal(points, Play.Get("pointSystem", "pointSystem", "currentPoints"));
		Assert.Equal(forgetful, shown.Contains("label \"Forgetful: -100\""));
	}

	// A level loaded from the pause menu runs: its timer counts, the fade lifts, the player spawns.
	[Fact]
	public void PauseMenuReplay_LevelRuns() {
		// click 20 40 lands in the pause menu and must print "scene Level1" within four frames.
		Assert.Contains("scene Level1", Shown("Level1", "press Escape;frames 2;click 20 40;frames 4"));
		string screen = Play.Run("frames 80", "screen");
		Assert.Contains("label \"0:03\"", screen);
		Assert.Equal("0", Play.Get("HUD", "HUD", "fadeAlpha"));
		// 80 frames later, the reloaded level counts time, its fade is gone and the player has
		// finished spawning.
		Assert.Equal("False", Play.Get("shiftposes", "animationManager", "spawning"));
	}

	[Fact]
	public void Job13_PointsFallShiftCostsDirectnessBonusTexts() {
		Play.Level("Level1");
		float before = Num("pointSystem", "pointSystem", "currentPoints");
		Play.Run("frames 10");
		// Ten frames take 20 points off currentPoints.
		Assert.Equal(before - 20, Num("pointSystem", "pointSystem", "currentPoints"));
		Assert.DoesNotContain("error:", Play.Run("press ShiftUp", "frames 5"));
		Assert.Equal("2950", Play.Get("pointSystem", "pointSystem", "directnessPoints"));
		float atGate = Num("pointSystem", "pointSystem", "currentPoints");
		string shown = Play.Run("touch Player gate", "frames 2", "screen");
		Assert.DoesNotContain("error:", shown);
		// The directness bonus is added once to the total at the gate. Its text sits on the
		// PointText prefab instance, found as PointText(Clone).
		Assert.Equal(atGate + 2950, Num("pointSystem", "pointSystem", "totalPoints"));
		Assert.Equal("Directness Bonus: 2950", Play.Get("PointText(Clone)", "pointText", "text"));
		Assert.Contains("label \"Directness Bonus: 2950\"", shown);
	}

	/// <summary>
	/// Each scene gives its own starting points; the empty command only loads the scene.
	/// </summary>
	[Theory]
	[InlineData("Level15", "15500")]
	[InlineData("Tutorial3", "10300")]
	public void StartingPoints_ByLevelAndStage(string scene, string points) {
		Shown(scene, "");
		Assert.Equal(points, Play.Get("pointSystem", "pointSystem", "startingPoints"));
	}

	/// <summary>
	/// Each orb raises the total by 2991 or 2992, and the saved high score under points/level1 must
	/// equal it.
	/// </summary>
	[Theory]
	[InlineData(0, "14958")]
	[InlineData(1, "17950")]
	[InlineData(2, "20941")]
	[InlineData(3, "23933")]
	public void OrbMultiplier_TotalPointsAndSavedHighScore(int orbs, string total) {
		Play.Level("Level1");
		SetOrbs(orbs);
		Assert.DoesNotContain("error:", Play.Run("touch Player gate", "frames 2"));
		Assert.Equal(total, Play.Get("pointSystem", "pointSystem", "totalPoints"));
		Assert.Equal(total, Saved("points", "level1"));
	}

	/// <summary>
	/// Clip names are field names, because Scenes.Fill names each blank clip after the field it
	/// fills, such as clips.background.
	/// </summary>
	[Theory]
	[InlineData("frames 10", "background")]
	[InlineData("touch Player Killer;frames 10", "lose")]
	[InlineData("touch Player gate;frames 10", "win")]
	public void Job15_MusicBackgroundLoseWin(string commands, string clip) {
		Shown("Level1", commands);
		Assert.Equal(clip, Play.Get("backgroundMusic", "AudioSource", "clip"));
		Assert.Equal("True", Play.Get("backgroundMusic", "AudioSource", "isPlaying"));
	}

	/// <summary>
	/// Expected values come from Scenes. The box starts at x 24. Touching teleporter1 sends the
	/// player to teleporter2, 2 right of the Teleporter at x 30, so x 32. appearBox ends at its own
	/// (27, 0). A touched FogOfWar is gone, so get reports it unknown.
	/// </summary>
	[Theory]
	[InlineData("get Fader BoxCollider isTrigger", "True")]
	[InlineData("frames 60;get Fader Transform localPosition", "(0.0, 0.0, 0.0)")]
	[InlineData("touch Player negaterTrig;frames 2;get negaterPlat Transform gameObject.tag", "Untagged")]
	[InlineData("touch Player NegaterSwitch;frames 1;get NegaterSwitch NegaterSwitch switchable", "True")]
	[InlineData("touch Player trig1;touch Player trig2;frames 31;get movingBox Transform position", "(24.0, 0.8, 0.0)")]
	[InlineData("touch gTrig moverPlat;frames 2;get moverPlat BoxCollider material", "solid")]
	[InlineData("touch gTrig moverPlat;frames 2;part gTrig moverPlat;frames 2;get moverPlat BoxCollider material", "slippery")]
	[InlineData("touch Player spawner;frames 41;get appearBox Transform position", "(27.0, 0.0, 0.0)")]
	[InlineData("touch Player teleporter1;frames 30;get Player Transform position", "(32.0, 0.5, 0.0)")]
	[InlineData("touch Player FogOfWar;frames 1;get FogOfWar Transform position", "unknown: FogOfWar")]
	[InlineData("touch gTrig physPlat;frames 2;get alphaAnim alphaAnim playingFastAnim", "True")]
	[InlineData("touch gTrig physPlat;frames 2;part gTrig physPlat;frames 2;get alphaAnim Animation playing.name", "slow")]
	[InlineData("frames 20;get backgroundMovement Transform position", "(42.0, -0.638, 5.0)")]
	public void Job16_LevelObjects(string commands, string expected) {
		Assert.Equal(expected, Last("Level1", commands));
	}

	// An orb counts once and goes; the player plays coinGet on the ground, airCoinGrab in the air.
	[Fact]
	public void Job23_OrbsCountOnceAndPlayTheGrab() {
		// The player is grounded here, which selects coinGet; one frame later orb1 no longer
		// exists.
		Shown("Level1", "touch Player orb1;frames 1");
		Assert.True(GameObject.Find("shiftposes").GetComponent<Animation>()["coinGet"].enabled);
		Assert.Equal("unknown: orb1", Play.Get("orb1", "Transform", "position"));
		// Parting gTrig from Ground puts the player in the air before orb2, which selects
		// airCoinGrab.
		string screen = Play.Run("part gTrig Ground", "frames 1", "touch Player orb2", "frames 1", "screen");
		Assert.True(GameObject.Find("shiftposes").GetComponent<Animation>()["airCoinGrab"].enabled);
		Assert.Equal("2", Play.Get("worldManager", "worldManager", "collectedCoins"));
		Assert.Contains("texture coin2", screen);
	}

	[Fact]
	public void Job17_TutorialTalkAndInstructionThatClears() {
		string shown = Shown("Tutorial1", "touch Player talkTrigger;frames 2;screen");
		// Talk text is drawn with a "Dad: " prefix before the scene's line.
		Assert.Contains("label \"Dad: Welcome home, son.\"", shown);
		Assert.Contains("label \"Press Jump to jump\"", Play.Run("touch Player instructionTrigger", "frames 2", "screen"));
		shown = Play.Run("frames 60", "screen");
		Assert.DoesNotContain("error:", shown);
		Assert.DoesNotContain("Press Jump to jump", shown);
		// After 60 frames the instruction is gone, while an empty label is still drawn at that
		// spot.
		Assert.Contains("label \"\" (0, 480", shown);
	}

	/// <summary>
	/// The last two cases place the player at y -0.3 or y 0.2 in the air, then land gTrig on
	/// Ground; only the first leaves one particle in the landing emitter.
	/// </summary>
	[Theory]
	[InlineData("get AnimateAlpha MeshRenderer material.color", "RGBA(1, 1, 1, 0)")]
	[InlineData("get Glow MeshRenderer material.color", "RGBA(0, 0, 0, 0)")]
	[InlineData("get gate ParticleEmitter emit", "False")]
	[InlineData("touch Player gate;frames 1;get gate ParticleEmitter emit", "True")]
	[InlineData("get hideUntilShown Transform gameObject.layer", "8")]
	[InlineData("frames 200;get Main Camera Vignetting vignetteIntensity", "2.5")]
	[InlineData("get renderQueuer MeshRenderer material.renderQueue", "0")]
	[InlineData("get skinnedRenderQueuer SkinnedMeshRenderer material.renderQueue", "-1")]
	[InlineData("part gTrig Ground;frames 2;move Player 0 -0.3;frames 2;touch gTrig Ground;frames 3;get effectManager ParticleEmitter particleCount", "1")]
	[InlineData("part gTrig Ground;frames 2;move Player 0 0.2;frames 2;touch gTrig Ground;frames 3;get effectManager ParticleEmitter particleCount", "0")]
	public void Job22_Effects(string commands, string expected) {
		Assert.Equal(expected, Last("Level1", commands));
	}

	[Theory]
	[InlineData("Level1")]
	[InlineData("Level5")]
	[InlineData("Level10")]
	[InlineData("Level90")]
	[InlineData("Tutorial1")]
	[InlineData("Tutorial9")]
	public void SceneFamily_LevelsAndTutorialsRunWithoutError(string scene) {
		// Play.Start loads the scene fresh. 100 frames, a ground touch and 20 frames of walking
		// right must print no error and must not leave the scene.
		Assert.DoesNotContain("error:", Play.Start(scene, "frames 100", "touch gTrig Ground", "axis Horizontal 1", "frames 20"));
		Assert.Equal(scene, Application.loadedLevelName);
	}
}
