/*
 * Builds, as code, every scene and prefab the driver can load. Register gives the engine one
 * builder per scene name and per prefab. Start resets the engine and Commands, puts a fresh copy
 * of saves.xml in a new temp folder set as Application.dataPath, and loads the first scene.
 * Builders make objects with Obj and components with Add, which fills empty public script fields
 * the way Unity's loader would, and then wire the objects together. Level serves all 99 Level and
 * Tutorial scenes with one layout, and it must build the gate before Player looks up gate/piece.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The scene list and what each scene holds, built as Unity would load it: objects with their components and
// inspector values; textures, clips, materials and skins are blank placeholders named after their field.
public static class Scenes {
	/// <summary>
	/// Makes Register idempotent; a second call would otherwise add every scene and prefab again.
	/// </summary>
	static bool registered;
	/// <summary>
	/// The folder made by the last Start, deleted at the next one.
	/// </summary>
	static string saveFolder;

	public static readonly string[] stageNames = { "The Field", "The Mountains", "The Desert", "The Savanna", "The Jungle", "The Aquatic", "The Arctic", "The Subterrane", "The Warehouse" };
	public static readonly string[] pieceNames = { "field", "mountains", "desert", "savanna", "jungle", "aquatic", "arctic", "subterrane" };
	/// <summary>
	/// pieceNames and pieceLevels run in step, one entry per stage 1..8. pieceLevels[s-1] is the
	/// level within stage s that holds the piece: stage 1 has it on Level5, stage 3 on Level28
	/// ((3-1)*10+8).
	/// </summary>
	public static readonly int[] pieceLevels = { 5, 5, 8, 3, 8, 1, 9, 4 };

	public static void Register() {
		if (registered) return;
		registered = true;
		Engine.AddScene("menu", Menu);
		for (int i = 1; i <= 90; i++) {
			// The loop variable is copied because a C# for variable is one variable shared by
			// every iteration; lambdas capturing i would all see 91.
			int n = i;
			Engine.AddScene("Level" + n, () => Level(n, 0));
		}
		for (int i = 1; i <= 9; i++) {
			int t = i;
			// Tutorials go through Level with n 0, and t picks the tutorial.
			Engine.AddScene("Tutorial" + t, () => Level(0, t));
		}
		Engine.AddScene("Cutscene", () => { Camera(); Add<cutscene>(Obj("cutscene")).movieLenght = 5; });
		Engine.AddScene("basicIntro", () => { Camera(); Add<basicCutscene>(Obj("basicCutscene")).movieLenght = 5; });
		Engine.AddScene("basicEnding", () => { Camera(); Add<basicCutscene>(Obj("basicCutscene")).movieLenght = 5; });
		Engine.AddScene("finalCutscene", () => {
			Camera();
			finalCutscene f = Add<finalCutscene>(Obj("finalCutscene"));
			f.length = 10;
			f.statsLength = 5;
		});
		Engine.AddScene("promo", () => { Camera(); Add<Promo>(Obj("Promo")); });

		Engine.AddPrefab("cornerShiftBlocker", () => {
			GameObject go = Obj("cornerShiftBlocker");
			go.tag = "noUpShift";
			Add<noShiftTrigger>(go);
			Trigger<BoxCollider>(go).size = new Vector3(0.1f, 0.1f, 0.1f);
			return go;
		});
		Engine.AddPrefab("PointText", () => {
			GameObject go = Obj("PointText");
			Add<pointText>(go);
			return go;
		});
		Engine.AddPrefab("pieceAnim", () => {
			GameObject go = Obj("pieceAnim");
			Add<Animation>(go);
			Add<SkinnedMeshRenderer>(Obj("pieceMesh", go, 0, 0));
			return go;
		});
		Engine.AddPrefab("NoShiftFX", () => {
			GameObject go = Obj("NoShiftFX");
			Add<Animation>(go);
			Add<MeshRenderer>(Obj("noShiftRing", go, 0, 0));
			Add<MeshRenderer>(Obj("noShiftCross", go, 0, 0));
			return go;
		});
		Engine.AddPrefab("DefeatGround", () => Obj("DefeatGround"));
		Engine.AddPrefab("MoverClimbTriggers", () => {
			GameObject go = Obj("MoverClimbTriggers");
			ClimbTriggers(go);
			return go;
		});
	}

	// A fresh start: no prefs, no input, the shipped saves.xml in a new folder, then the scene.
	public static void Start(string scene) {
		// The engine is reset and the Commands error and quit counters are cleared before the new
		// scene loads, so the run's output starts from nothing.
		Engine.Reset();
		Commands.Restart();
		if (saveFolder != null && Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
		saveFolder = Directory.CreateTempSubdirectory("example").FullName;
		// The saves.xml shipped in the build output folder is copied, so each run starts from the
		// same saves.
		File.Copy(Path.Combine(AppContext.BaseDirectory, "saves.xml"), Path.Combine(saveFolder, "saves.xml"));
		// Game code that builds paths on Application.dataPath now finds this copy.
		Application.dataPath = saveFolder;
		Engine.Load(scene);
	}

	// ---- scenes ----

	static void Menu() {
		Camera();
		GameObject mm = Obj("MainMenu");
		Add<AudioSource>(mm);
		MainMenu menu = Add<MainMenu>(mm);
		// These are copies, so a script writing into the arrays cannot change the static tables
		// that level builders and tests read.
		menu.levelStrings = (string[])stageNames.Clone();
		// There are nine slots for the nine stages but only eight piece names, so the ninth slot
		// stays null.
		menu.pieceNames = new string[9];
		Array.Copy(pieceNames, menu.pieceNames, 8);
		menu.pieceLevels = (int[])pieceLevels.Clone();
		menu.graphicsLevelNames = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful" };
		menu.slabSpeed = 5;
		menu.min = -0.1f;
		menu.max = 0.7f;
		menu.phoneScreenGT.width = 1024;
		menu.phoneScreenGT.height = 640;
		Manager();
		AudioSource music = Add<AudioSource>(Obj("backgroundMusic"));
		// A named placeholder clip, so "get backgroundMusic AudioSource clip" shows menuMusic.
		music.clip = new AudioClip();
		music.clip.name = "menuMusic";
		music.loop = true;
		LoadScreen(0, 100);
		playerPrefManager ppm = Add<playerPrefManager>(Obj("playerPrefManager"));
		ppm.autoRefreshArrays = true;
		prefArray stats = new prefArray();
		stats.name = "stats";
		stats.valueType = prefArray.valueTypes.integer;
		stats.prefs = new pref[] { Pref("deaths"), Pref("jumps") };
		ppm.prefList = new prefArray[] { stats };
	}

	// LevelN (n 1..90) or TutorialT (t 1..9): the level's objects first, the player last.
	static void Level(int n, int t) {
		// Level1..Level10 give stage 1, Level11 gives 2, Level90 gives 9; tutorials give 0.
		int stage = t > 0 ? 0 : (n - 1) / 10 + 1;
		// This is true only on a stage's piece level: Level5 (stage 1, pieceLevels[0] 5) is one,
		// Level6 is not. t == 0 is tested first, so a tutorial with stage 0 never reads
		// pieceLevels[-1], and stage <= 8 keeps stage 9 inside the eight-entry array.
		bool pieceLevel = t == 0 && stage <= 8 && n == (stage - 1) * 10 + pieceLevels[stage - 1];

		// The ground row lies at y 0 from x 0 to 1, with a wall block up at (3, 1).
		Block("Ground", 0, 0);
		Block("Ground2", 1, 0);
		Block("Wall", 3, 1);

		// The gate stands at x 6; its child piece is what Player later finds as gate/piece.
		GameObject g = Obj("gate", 6, 0.5f);
		gate theGate = Add<gate>(g);
		Trigger<BoxCollider>(g);
		Add<ParticleEmitter>(g);
		Add<GateEffect>(g);
		Obj("gateLookPos", g, 0, 0.5f);
		GameObject piece = Obj("piece", g, 0, 0);
		Add<Animation>(piece);

		worldManager world = Add<worldManager>(Obj("worldManager"));
		GameObject hudObject = Obj("HUD");
		HUD hud = Add<HUD>(hudObject);
		// Tutorial t leads to the first level of stage t: Tutorial1 to Level1, Tutorial3 to
		// Level21.
		if (t > 0) {
			theGate.normalGate = true;
			world.stageName = "Tutorial";
			world.levelNumber = t;
			world.levelIsTutorial = true;
			hud.loadOtherLevel = true;
			hud.levelToLoad = "Level" + ((t - 1) * 10 + 1);
		} else {
			world.stageName = stageNames[stage - 1];
			// This is the number within the stage: Level15 gives 5, Level10 gives 10.
			world.levelNumber = (n - 1) % 10 + 1;
			// Level90 is tested before n % 10 == 0, which it also meets. Other tenth levels load
			// the next tutorial, so Level80 leads to Tutorial9. After those come the piece levels
			// with a computer gate, and the rest get a normal gate.
			if (n == 90) {
				theGate.finalGate = true;
			} else if (n % 10 == 0) {
				world.loadTutorial = true;
				hud.levelToLoad = "Tutorial" + (n / 10 + 1);
			} else if (pieceLevel) {
				theGate.computerGate = true;
			} else {
				theGate.normalGate = true;
			}
		}

		Add<pointSystem>(Obj("pointSystem"));
		Manager();
		GameObject music = Obj("backgroundMusic");
		musicController mc = Add<musicController>(music);
		Add<AudioSource>(music);
		mc.clips.background.length = 120;
		Add<AudioSource>(Obj("miscSfx"));

		GameObject camObject = Obj("Cam", 0, 0.5f, -6);
		Cam cam = Add<Cam>(camObject);
		GameObject mainCamera = Camera();
		// Main Camera is built at (0, 0, -10), then parented to Cam and put at its origin, so it
		// sits at (0, 0.5, -6) and moves with the rig.
		mainCamera.transform.parent = camObject.transform;
		mainCamera.transform.localPosition = Vector3.zero;
		Vignetting vig = Add<Vignetting>(mainCamera);
		Add<DepthOfField>(mainCamera);
		Add<BloomAndFlares>(mainCamera);
		cam.cam = mainCamera.transform;
		cam.spinnerFX = Obj("spinnerFX", camObject, 0, 0).transform;
		cam.zoomPos = new Vector3(0, 0, -20);
		hud.compassNeedle = Obj("compassNeedle", camObject, 0, 0);

		// The name Spine 1 in this bone chain holds a space, which the touch and part commands
		// allow for.
		GameObject faded = Obj("fadedPlayer", 0, -5);
		Add<fadedPlayer>(faded);
		Add<Animation>(faded);
		Chain(faded, "BodyCtrl", "HipCtrl", "Spine 1", "Spine 2");
		Obj("lose_BG", Obj("win", 0, -5), 0, 0);

		GameObject spinBlock = Block("SpinBlock", 10, 0);
		GameObject spinner = Obj("spinner", spinBlock, 0, 0.75f);
		Add<isCollidingTrigger>(spinner).enterMessage = "spinnerfy";
		Trigger<BoxCollider>(spinner);

		// LevelObjects takes the camera's Vignetting so mountainLightning can hold it.
		LevelObjects(vig);
		for (int i = 1; i <= 3; i++) {
			// Orbs stand at x 45, 47 and 49, y 0.5.
			GameObject orb = Obj("orb" + i, 43 + i * 2, 0.5f);
			Add<coin>(orb);
			Trigger<SphereCollider>(orb);
		}
		if (pieceLevel) {
			GameObject cp = Obj("computerPiece", 51, 0.5f);
			// The piece takes its stage's name: Level5 gets field, Level28 desert.
			Add<computerPiece>(cp).stage = pieceNames[stage - 1];
			Trigger<BoxCollider>(cp);
		}
		if (t > 0) {
			TutorialTalk talk = Add<TutorialTalk>(Obj("TutorialTalk"));
			talk.texts = new talkString[] { Talk("Welcome home, son.", 4, TriggerObject("talkTrigger", null, 2, 0.5f)) };
			talk.instructions = new talkString[] { Talk("Press Jump to jump", 3, TriggerObject("instructionTrigger", null, 4, 0.5f)) };
		}

		PlayerController player = Player();
		// cam.target is set here, once the player exists.
		cam.target = player;
	}

	// One of each level object of job 16 and effect of job 22, each far from the start under its own name.
	static void LevelObjects(Vignetting vig) {
		GameObject faderBlock = Block("FaderBlock", 12, 0);
		GameObject fader = Obj("Fader", faderBlock, 0, 0);
		Add<MeshRenderer>(fader);
		Add<BoxCollider>(fader);
		Fader f = Add<Fader>(fader);
		Add<hideUntilShown>(fader);
		f.bolt1 = Add<ParticleRenderer>(Obj("bolt1", fader, 0, 0));
		f.bolt2 = Add<ParticleRenderer>(Obj("bolt2", fader, 0, 0));
		// Collects the four corner climbTriggers that Block already gave FaderBlock.
		f.attatchedNodes = faderBlock.GetComponentsInChildren<climbTrigger>();

		GameObject killer = Obj("Killer", 15, 0.5f);
		Killer k = Add<Killer>(killer);
		Trigger<SphereCollider>(killer).radius = 0.012f;
		Add<AudioSource>(killer);
		k.anim = Add<Animation>(killer);
		Add<SkinnedMeshRenderer>(Obj("Killer", killer, 0, 0));
		k.trig = TriggerObject("killerTrig", killer, 0, 0);

		// NegaterBlock/negaterBase/negaterPlat/Negater: the Negater tags its parent, the plate the player stands on.
		GameObject negaterBlock = Block("NegaterBlock", 18, 0);
		GameObject negaterBase = Obj("negaterBase", negaterBlock, 0, 0.5f);
		GameObject negaterPlat = Obj("negaterPlat", negaterBase, 0, 0);
		Add<BoxCollider>(negaterPlat);
		Add<MeshRenderer>(negaterPlat);
		GameObject negaterObject = Obj("Negater", negaterPlat, 0, 0.1f);
		Negater negater = Add<Negater>(negaterObject);
		Trigger<BoxCollider>(negaterObject);
		negater.trig = TriggerObject("negaterTrig", negaterObject, 0, 0);
		negater.cord = Add<Animation>(Obj("cord", negaterObject, 0, 0));
		negater.lights = Add<Animation>(Obj("lights", negaterObject, 0, 0));

		GameObject negaterSwitch = Obj("NegaterSwitch", 21, 0.5f);
		Add<NegaterSwitch>(negaterSwitch);
		Trigger<BoxCollider>(negaterSwitch);

		// The box starts at x 24 with its end point 3 above at (24, 3). Its Switch sits 0.6 above
		// the base, and the trigger pair stands at x -0.1 and 0.1 on top.
		GameObject mover = Obj("movingBox", 24, 0);
		Add<AudioSource>(mover);
		movingBox box = Add<movingBox>(mover);
		box.endPoint = Obj("endPoint", 24, 3).transform;
		box.Switch = Obj("Switch", mover, 0, 0.6f);
		GameObject moverPlat = Obj("moverPlat", mover, 0, 0);
		moverPlat.tag = "movingPlat";
		Add<BoxCollider>(moverPlat);
		box.moverPlats = new GameObject[] { moverPlat };
		box.trig1 = TriggerObject("trig1", mover, -0.1f, 0.6f);
		box.trig2 = TriggerObject("trig2", mover, 0.1f, 0.6f);

		GameObject appear = Obj("appearBox", 27, 0);
		Add<BoxCollider>(appear);
		ClimbTriggers(appear);
		appearBox ab = Add<appearBox>(appear);
		ab.anim = Add<Animation>(appear);
		ab.spawner = TriggerObject("spawner", appear, 0, 0.6f);

		GameObject teleporter = Obj("Teleporter", 30, 0);
		Teleporter tp = Add<Teleporter>(teleporter);
		tp.teleporter1 = TriggerObject("teleporter1", teleporter, 0, 0.5f);
		// The two pads stand at x 30 and 32, both with direction 1.
		tp.teleporter2 = TriggerObject("teleporter2", teleporter, 2, 0.5f);
		tp.teleporter1Direction = 1;
		tp.teleporter2Direction = 1;

		GameObject fog = Obj("FogOfWar", 36, 0.5f);
		Add<FogOfWar>(fog);
		Trigger<SphereCollider>(fog);

		GameObject plat = Obj("physPlat", 39, 0);
		Add<BoxCollider>(plat);
		Add<physPlat>(plat);
		GameObject alpha = Obj("alphaAnim", plat, 0, 0);
		Add<alphaAnim>(alpha);
		Add<Animation>(alpha);

		Add<backgroundMovement>(Obj("backgroundMovement", 42, 0, 5));

		// Effect objects stand in a row at y 5, from x 12 to 24, two apart, clear of the ground
		// row.
		GameObject animateAlpha = Obj("AnimateAlpha", 12, 5);
		Add<MeshRenderer>(animateAlpha);
		Add<AnimateAlpha>(animateAlpha).mat = null;	// manuallySetMat is off: it takes its renderer's material
		GameObject glow = Obj("Glow", 14, 5);
		Add<MeshRenderer>(glow);
		Add<Glow>(glow).autoSelectMat = true;
		GameObject hidden = Obj("hideUntilShown", 16, 5);
		Add<MeshRenderer>(hidden);
		Add<hideUntilShown>(hidden);
		Add<mountainLightning>(Obj("mountainLightning", 18, 5)).vig = vig;
		GameObject queuer = Obj("renderQueuer", 20, 5);
		Add<MeshRenderer>(queuer);
		Add<renderQueuer>(queuer);
		GameObject skinned = Obj("skinnedRenderQueuer", 22, 5);
		Add<SkinnedMeshRenderer>(skinned);
		Add<skinnedRenderQueuer>(skinned);
		LoadScreen(24, 5);
	}

	// The player rig: colliders and triggers, and the bone path the scripts walk down to the hair.
	static PlayerController Player() {
		// The player starts at (0, 0.5), above Ground at the origin.
		GameObject go = Obj("Player", 0, 0.5f);
		go.tag = "Player";
		PlayerController pc = Add<PlayerController>(go);
		Add<Rigidbody>(go);
		Add<ConstantForce>(go);
		Add<BoxCollider>(go).size = new Vector3(0.2f, 0.5f, 0.2f);
		Add<AudioSource>(go);
		// gTrig sits at the feet, half of the 0.5 box height below the centre.
		GameObject g = Obj("gTrig", go, 0, -0.25f);
		pc.gTrig = Add<groundingTrigger>(g);
		Trigger<BoxCollider>(g).size = new Vector3(0.1f, 0.05f, 0.1f);
		// The side triggers sit 0.12 left and right of centre, just outside the 0.2-wide box.
		pc.lTrig = TriggerObject("lTrig", go, -0.12f, 0);
		pc.rTrig = TriggerObject("rTrig", go, 0.12f, 0);
		GameObject effects = Obj("effectManager", go, 0, -0.25f);
		Add<effectManager>(effects);
		Add<ParticleEmitter>(effects);
		// Chain builds movementOffset/rotationOffset/shiftposes and returns shiftposes, which
		// holds the animation manager.
		GameObject poses = Chain(go, "movementOffset", "rotationOffset", "shiftposes");
		pc.graphics = go.transform.FindChild("movementOffset");
		animationManager am = Add<animationManager>(poses);
		Add<Animation>(poses);
		Add<AudioSource>(poses);
		// The gate must be built first: if gate/piece is missing, Find returns null and calling
		// GetComponent on it throws.
		am.piece = GameObject.Find("gate/piece").GetComponent<Animation>();
		Chain(poses, "BodyCtrl", "HipCtrl", "Spine 1", "Spine 2", "Neck", "Head", "Hair");
		return pc;
	}

	// ---- pieces ----

	// A unit block with its collider and the four corner climb triggers.
	static GameObject Block(string name, float x, float y) {
		GameObject go = Obj(name, x, y);
		Add<BoxCollider>(go);
		ClimbTriggers(go);
		return go;
	}

	// TopLeftCT, TopRightCT, BottomRightCT, BottomLeftCT stand at the block's centre, turned about z by 90, 0, 270 and 180,
	// each holding node1 at (0.24, 0.7) and node2 at (0.7, 0.24) in its turned frame, as the scripts that move nodes put them.
	static void ClimbTriggers(GameObject block) {
		// Worked case: TopRightCT is not turned, so node1 at (0.24, 0.7) is above the top face
		// with South and node2 at (0.7, 0.24) is right of the right face with West. TopLeftCT
		// turned 90 puts node1 at (-0.7, 0.24), left of the block, with East. Each orientation
		// points toward the block.
		Corner(block, "TopLeftCT", 90, CTNode.orientations.East, CTNode.orientations.South);
		Corner(block, "TopRightCT", 0, CTNode.orientations.South, CTNode.orientations.West);
		Corner(block, "BottomRightCT", 270, CTNode.orientations.West, CTNode.orientations.North);
		Corner(block, "BottomLeftCT", 180, CTNode.orientations.North, CTNode.orientations.East);
	}

	/// <summary>
	/// Each corner sits at the block's centre, turned, and is tagged climbTrigger.
	/// </summary>
	static void Corner(GameObject block, string name, float turn, CTNode.orientations o1, CTNode.orientations o2) {
		GameObject ct = Obj(name, block, 0, 0);
		ct.transform.localEulerAngles = new Vector3(0, 0, turn);
		ct.tag = "climbTrigger";
		climbTrigger trigger = Add<climbTrigger>(ct);
		trigger.node1 = Node(ct, "node1", o1, 0.24f, 0.7f);
		trigger.node2 = Node(ct, "node2", o2, 0.7f, 0.24f);
	}

	// A node stands by a face of the block; its orientation is the gravity there.
	static CTNode Node(GameObject ct, string name, CTNode.orientations o, float x, float y) {
		GameObject go = Obj(name, ct, x, y);
		CTNode node = Add<CTNode>(go);
		node.orientation = o;
		Trigger<SphereCollider>(go).radius = 0.1f;
		return node;
	}

	static GameObject Camera() {
		GameObject go = Obj("Main Camera", 0, 0, -10);
		Add<Camera>(go);
		Add<AudioSource>(go);
		return go;
	}

	static void Manager() {
		GameManager gm = Add<GameManager>(Obj("GameManager"));
		gm.stages = new Stage[9];
		// Stage i covers levels i*10+1 to i*10+10, so stage 0 is 1..10 and stage 8 is 81..90; the
		// tutorial stage covers 91..99.
		for (int i = 0; i < 9; i++) gm.stages[i] = NewStage(stageNames[i], new Vector2(i * 10 + 1, i * 10 + 10));
		gm.tutorial = NewStage("Tutorial", new Vector2(91, 99));
	}

	static Stage NewStage(string name, Vector2 range) {
		Stage s = new Stage();
		s.name = name;
		// The range is inclusive: 10 - 1 + 1 gives 10 levels, and 99 - 91 + 1 gives 9 tutorials.
		s.levels = (int)(range.y - range.x) + 1;
		s.levelRange = range;
		return s;
	}

	static void LoadScreen(float x, float y) {
		LoadScreenRotate l = Add<LoadScreenRotate>(Obj("LoadScreen", x, y));
		l.rotateSpeed = 90;
		l.stopTime = 0.5f;
	}

	static pref Pref(string name) {
		pref p = new pref();
		p.name = name;
		return p;
	}

	static talkString Talk(string text, float time, isCollidingTrigger trigger) {
		talkString s = new talkString();
		s.text = text;
		s.displayTime = time;
		s.trig = new isCollidingTrigger[] { trigger };
		return s;
	}

	// An object with an isCollidingTrigger and a trigger collider.
	static isCollidingTrigger TriggerObject(string name, GameObject parent, float x, float y) {
		GameObject go = Obj(name, parent, x, y);
		Trigger<BoxCollider>(go).size = new Vector3(0.2f, 0.2f, 0.2f);
		return Add<isCollidingTrigger>(go);
	}

	static T Trigger<T>(GameObject go) where T : Collider {
		T c = Add<T>(go);
		c.isTrigger = true;
		return c;
	}

	// Children one under the other; returns the last.
	static GameObject Chain(GameObject parent, params string[] names) {
		// Each name becomes a child of the one before: Chain(p, "A", "B") makes p/A/B and returns
		// B.
		foreach (string name in names) parent = Obj(name, parent, 0, 0);
		return parent;
	}

	static GameObject Obj(string name) { return Obj(name, 0, 0, 0); }
	static GameObject Obj(string name, float x, float y) { return Obj(name, x, y, 0); }
	static GameObject Obj(string name, float x, float y, float z) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}
	static GameObject Obj(string name, GameObject parent, float x, float y) {
		// A null parent falls back to a world position at z 0, which the tutorial talk triggers
		// use.
		if (parent == null) return Obj(name, x, y, 0);
		GameObject go = new GameObject(name);
		// The parent is set first so that the position is local to it.
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// AddComponent, then what Unity's loader gives a script's fields that the scene leaves empty.
	static T Add<T>(GameObject go) where T : Component {
		T c = go.AddComponent<T>();
		// Only scripts are filled; built-in components such as BoxCollider keep what AddComponent
		// gave them.
		if (c is MonoBehaviour) Fill(c, 0);
		return c;
	}

	/// <summary>
	/// These are matched with IsAssignableFrom, so a Texture2D field counts as a Texture.
	/// </summary>
	static readonly Type[] assetTypes = { typeof(Texture), typeof(AudioClip), typeof(AnimationClip), typeof(Material), typeof(Font), typeof(GUISkin), typeof(PhysicMaterial) };

	// Every empty public field: an asset becomes a blank placeholder named after the field; as Unity's serializer
	// does, a string becomes "", an array an empty one and a [Serializable] class a new instance (filled the same way).
	static void Fill(object target, int depth) {
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			// Readonly fields and fields already holding a value are skipped, so field
			// initializers survive; value-type fields are never null and so are never touched.
			if (f.IsInitOnly || f.GetValue(target) != null) continue;
			Type type = f.FieldType;
			if (Array.Exists(assetTypes, a => a.IsAssignableFrom(type))) {
				// Activator needs a public parameterless constructor on the asset type.
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
				asset.name = f.Name;
				f.SetValue(target, asset);
			} else if (type == typeof(string)) {
				f.SetValue(target, "");
			} else if (type.IsArray) {
				f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
			} else if (depth < 4 && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null) {
				object value = Activator.CreateInstance(type);
				Fill(value, depth + 1);
				f.SetValue(target, value);
			}
		}
	}
}
