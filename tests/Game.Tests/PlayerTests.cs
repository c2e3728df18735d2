/*
 * Plays Level1 through Play commands to test running, gravity shifts, climbing, fall deaths, the
 * camera and the ground and contact triggers. Contacts are started and ended by hand with "touch A
 * B" and "part A B", and "move" places the player, so each test stages its own ground contact;
 * Play.Level leaves the player standing on Ground. State is read back as strings through "get"
 * ("True", "West", "(0.0, 0.0, 270.0)") or straight from PlayerController. The points start at
 * 3000 and drop by 50 for each shift or climb, so 2950 or 2900 shows how many happened. From
 * Ground, ShiftRight gives direction 2 and East gravity, and ShiftLeft gives 4 and West.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// Jobs 7-10 and 14: the player running, shifting, climbing and dying, and the camera following him.
public class PlayerTests {
	/// <summary>
	/// Looked up anew on each use, because tests load scenes again and the old object no longer
	/// counts.
	/// </summary>
	static PlayerController Player { get { return (PlayerController)Object.FindObjectOfType(typeof(PlayerController)); } }
	static string Doing(string state) { return Play.Get("Player", "PlayerController", "doing." + state); }
	static string Direction { get { return Play.Get("Player", "PlayerController", "shiftDirection"); } }
	static string Points { get { return Play.Get("pointSystem", "pointSystem", "directnessPoints"); } }

	// What physics would do: the player carried by (dx, dy) from where he is.
	static string MoveBy(float dx, float dy) {
		Vector3 p = Player.transform.position;
		// InvariantCulture keeps a dot as the decimal separator for the command parser. From
		// (1.25, 0.75), MoveBy(0, -1.6f) sends "move Player 1.25 -0.85".
		return Play.Run(string.Format(CultureInfo.InvariantCulture, "move Player {0} {1}", p.x + dx, p.y + dy));
	}

	[Fact]
	public void Job07_RunJumpTurnRoundAndStates() {
		string shown = Play.Level("Level1");
		float start = Player.transform.position.x;
		shown += Play.Run("axis Horizontal 1", "frames 5");
		float right = Player.transform.position.x;
		Assert.True(right > start + 0.1f, "ran right: " + start + " -> " + right);
		Assert.Equal("True", Doing("running"));
		// Running right leaves the pose unflipped; running left flips it and turns it 180 degrees
		// about y.
		Assert.Equal("False", Play.Get("shiftposes", "animationManager", "flipped"));

		shown += Play.Run("axis Horizontal -1", "frames 5");
		Assert.True(Player.transform.position.x < right, "ran back left");
		Assert.Equal("True", Play.Get("shiftposes", "animationManager", "flipped"));
		Assert.Equal("(0.0, 180.0, 0.0)", Play.Get("shiftposes", "Transform", "localEulerAngles"));

		shown += Play.Run("axis Horizontal 0", "frames 5");
		Assert.Equal("True", Doing("standingStill"));
		Assert.Equal("False", Doing("running"));

		shown += Play.Run("press Jump", "frames 3");
		Assert.Equal("True", Doing("jumping"));
		// Three frames after Jump, the vertical speed is 2.4 and nothing else.
		Assert.Equal("(0.0, 2.4, 0.0)", Play.Get("Player", "Rigidbody", "velocity"));
		// Lifting the feet off Ground is what turns the jump into inAir.
		shown += Play.Run("part gTrig Ground", "frames 2");
		Assert.Equal("True", Doing("inAir"));
		Assert.Equal("False", Doing("standingStill"));
		Assert.DoesNotContain("error:", shown);
	}

	[Fact]
	public void Job08_ShiftGravityOntoWallAndUp() {
		// Running right into a wall while rTrig touches it turns gravity onto the wall: direction
		// 2, one shift paid.
		string shown = Play.Level("Level1", "touch rTrig Wall", "axis Horizontal 1", "frames 15");
		Assert.Equal("2", Direction);
		Assert.Equal("2950", Points);

		// ShiftUp from the wall is a second shift: direction 4, 2900 points, and after 30 frames
		// gravity is West and the body is rotated 270 degrees about z.
		shown += Play.Run("part rTrig Wall", "axis Horizontal 0", "frames 20", "press ShiftUp", "frames 1");
		Assert.Equal("True", Play.Get("shiftposes", "animationManager", "shiftingUp"));
		Assert.Equal("4", Direction);
		Assert.Equal("2900", Points);
		shown += Play.Run("frames 30");
		Assert.Equal("West", Play.Get("Player", "PlayerController", "currentGD"));
		Assert.Equal("(0.0, 0.0, 270.0)", Play.Get("Player", "Transform", "eulerAngles"));
		Assert.DoesNotContain("error:", shown);
	}

	// ShiftLeft/ShiftRight turn gravity to that side; facing it the shift goes forward, else backward.
	[Theory]
	[InlineData(false, "ShiftRight", "shiftingForward", "2")]
	[InlineData(false, "ShiftLeft", "shiftingBackwards", "4")]
	[InlineData(true, "ShiftLeft", "shiftingForward", "4")]
	[InlineData(true, "ShiftRight", "shiftingBackwards", "2")]
	public void SideShiftTurnsGravityToItsSide(bool facingLeft, string button, string shifting, string direction) {
		Play.Level("Level1");
		// A short run left and a stop leave the player facing left, which swaps which side shift
		// counts as forward.
		if (facingLeft) Play.Run("axis Horizontal -1", "frames 2", "axis Horizontal 0", "frames 2");
		Play.Run("press " + button, "frames 1");
		Assert.Equal("True", Play.Get("shiftposes", "animationManager", shifting));
		Assert.Equal(direction, Direction);
		Assert.Equal("2950", Points);
	}

	[Theory]
	[InlineData("ShiftUp")]
	[InlineData("ShiftLeft")]
	[InlineData("ShiftRight")]
	public void ShiftOnNegaterIsRefused(string button) {
		// Places the player on the negater plate at x 18, with the feet touching it.
		Play.Level("Level1", "part gTrig Ground", "move Player 18 1", "touch gTrig NegaterBlock/negaterBase/negaterPlat", "frames 20");
		Assert.Equal("True", Play.Get("Player", "PlayerController", "onNegater"));
		Play.Run("press " + button, "frames 1");
		// Every shift is refused there: direction stays 1, no points are spent and the player is
		// not stopped.
		Assert.Equal("1", Direction);
		Assert.Equal("3000", Points);
		Assert.Equal("False", Play.Get("Player", "PlayerController", "stopped"));
	}

	// Along gravity a fall dies beyond 1.8, across it beyond 1.8 + 0.9, in every gravity direction.
	[Theory]
	[InlineData("", "South", 0, -1.7f, false)]
	[InlineData("", "South", 0, -1.9f, true)]
	[InlineData("", "South", 2.6f, 0, false)]
	[InlineData("", "South", -2.8f, 0, true)]
	[InlineData("ShiftUp", "North", 0, 1.9f, true)]
	[InlineData("ShiftUp", "North", 2.6f, 0, false)]
	[InlineData("ShiftRight", "East", 1.7f, 0, false)]
	[InlineData("ShiftRight", "East", 1.9f, 0, true)]
	[InlineData("ShiftRight", "East", 0, 2.6f, false)]
	[InlineData("ShiftLeft", "West", -1.9f, 0, true)]
	[InlineData("ShiftLeft", "West", 0, -2.8f, true)]
	public void FallDiesBeyondDeathDistance(string shift, string gravity, float dx, float dy, bool dies) {
		Play.Level("Level1");
		if (shift != "") Play.Run("press " + shift, "frames 40");
		Assert.Equal(gravity, Play.Get("Player", "PlayerController", "currentGD"));
		Play.Run("part gTrig Ground", "frames 1");
		// The feet leave the ground first, so the move counts as a fall; one frame later dieOnLand
		// is decided. Along gravity 1.7 survives and 1.9 dies; across it 2.6 survives and 2.8
		// dies.
		MoveBy(dx, dy);
		Play.Run("frames 1");
		Assert.Equal(dies, Player.dieOnLand);
	}

	// A side shift counts the fall to the far end of the block it leaves, in East gravity as in South: 1 + (1 - (across + .5)).
	[Fact]
	public void ShiftForwardFromEastGravityCountsDeathDistanceToBlockEnd() {
		Play.Level("Level1", "press ShiftRight", "frames 40");
		// The player's offset from Ground's centre across the new gravity, read before the second
		// shift.
		float across = Player.transform.position.y - GameObject.Find("Ground").transform.position.y;
		Play.Run("press ShiftRight", "frames 1");
		Assert.Equal("True", Play.Get("shiftposes", "animationManager", "shiftingForward"));
		// If across is 0.25, the death distance is 1 + (1 - 0.75) = 1.25.
		Assert.Equal(1 + (1 - (across + .5f)), Player.deathDistance, 3);
	}

	[Fact]
	public void Job09_ClimbRoundCornerAtUsableTrigger() {
		// Touching node1 and then leaving Ground starts the climb; the player lands on node2 at
		// (1.7, 0.24), and one climb costs 50.
		string shown = Play.Level("Level1", "move Player 1.25 0.75", "touch Player Ground2/TopRightCT/node1", "frames 2", "part gTrig Ground", "frames 1");
		Assert.Equal("True", Doing("climbing"));
		Assert.Equal("4", Direction);
		Assert.Equal("(1.7, 0.24, 0.0)", Play.Get("Player", "Transform", "position"));
		Assert.Equal("2950", Points);

		// Landing on Ground2 ends the climb, with gravity West.
		shown += Play.Run("part Player Ground2/TopRightCT/node1", "touch gTrig Ground2", "frames 40");
		Assert.Equal("False", Doing("climbing"));
		Assert.Equal("West", Play.Get("Player", "PlayerController", "currentGD"));
		Assert.Equal("(0.0, 0.0, 270.0)", Play.Get("Player", "Transform", "eulerAngles"));
		Assert.DoesNotContain("error:", shown);
	}

	// A climb that goes the other way round (off a top-left corner leftwards, up a right face onto the top) turns gravity up by one.
	[Theory]
	[InlineData("move Player -0.26 0.7;touch Player Ground/TopLeftCT/node2;frames 2;part gTrig Ground;frames 1", "Ground", "East")]
	[InlineData("move Player 1.25 0.75;touch Player Ground2/TopRightCT/node1;frames 2;part gTrig Ground;frames 1;part Player Ground2/TopRightCT/node1;touch gTrig Ground2;frames 40;touch Player Ground2/TopRightCT/node2;frames 2;part gTrig Ground2;frames 1", "Ground2", "South")]
	public void ClimbTurnsGravityTowardsTheNodeReached(string commands, string block, string gravity) {
		// Each case is one string of commands separated by ';', sent one command at a time.
		string shown = Play.Level("Level1", commands.Split(';'));
		Assert.Equal("True", Doing("climbing"));
		shown += Play.Run("touch gTrig " + block, "frames 40");
		Assert.Equal(gravity, Play.Get("Player", "PlayerController", "currentGD"));
		Assert.DoesNotContain("error:", shown);
	}

	// No climb off the negater plate (it costs nothing), nor when a jump leaves the ground by a node.
	[Theory]
	[InlineData("part gTrig Ground;touch gTrig negaterPlat;frames 10;move Player 18.25 0.75;touch Player NegaterBlock/TopRightCT/node1;frames 2;part gTrig negaterPlat")]
	[InlineData("move Player 1.25 0.75;touch Player Ground2/TopRightCT/node1;frames 2;press Jump;frames 1;part gTrig Ground")]
	public void NoClimbOffNegaterOrOnJump(string commands) {
		Play.Level("Level1", commands.Split(';'));
		Play.Run("frames 1");
		Assert.Equal("False", Doing("climbing"));
		// 3000 points means no climb was paid for.
		Assert.Equal("3000", Points);
	}

	// Leaving the ground at one node climbs to the other; not at an unusable trigger, nor touching both nodes.
	[Theory]
	[InlineData("node1", true, "node2")]
	[InlineData("node2", true, "node1")]
	[InlineData("node1", false, null)]
	[InlineData("node1 node2", true, null)]
	public void ClimbGoesToOtherNodeOfUsableTrigger(string touched, bool canUse, string to) {
		Play.Level("Level1", "move Player 1.25 0.75");
		// canUse is set on the component directly, overriding the scene's value.
		GameObject.Find("Ground2/TopRightCT").GetComponent<climbTrigger>().canUse = canUse;
		foreach (string node in touched.Split(' ')) Play.Run("touch Player Ground2/TopRightCT/" + node);
		Play.Run("frames 2", "part gTrig Ground", "frames 1");
		Assert.Equal(to != null ? "True" : "False", Doing("climbing"));
		// With no climb, the player stays where the test put him.
		Vector3 expected = to != null ? GameObject.Find("Ground2/TopRightCT/" + to).transform.position : new Vector3(1.25f, 0.75f, 0);
		Assert.Equal(expected.ToString(), Player.transform.position.ToString());
	}

	// A shift-up at a corner's blocker (cornerShiftBlocker, tagged noUpShift) starts a quarter block inwards.
	[Theory]
	[InlineData(null, 0)]
	[InlineData("Ground2/TopRightCT/node1", -0.25f)]
	[InlineData("Ground2/TopLeftCT/node2", 0.25f)]
	public void CornerBlockerMovesShiftUpAwayFromCorner(string node, float dx) {
		Play.Level("Level1", "move Player 1.25 0.5", "frames 1");
		if (node != null) {
			// The blocker is a clone placed under the node, and its tag is what the shift checks.
			Assert.Equal("noUpShift", Play.Get(node + "/cornerShiftBlocker(Clone)", "noShiftTrigger", "tag"));
			Play.Run("touch Player " + node + "/cornerShiftBlocker(Clone)", "frames 1");
		}
		Vector3 before = Player.transform.position;
		Play.Run("press ShiftUp", "frames 1");
		Assert.Equal("3", Direction);
		// ShiftUp always lifts the player by 0.5; only touching a blocker also moves x a quarter
		// block inwards.
		Assert.Equal(before.x + dx, Player.transform.position.x, 3);
		Assert.Equal(before.y + 0.5f, Player.transform.position.y, 3);
	}

	[Fact]
	public void Job10_DieByFallOrKillerThenDefeatScreen() {
		string shown = Play.Level("Level1", "part gTrig Ground", "frames 1", "move Player 0 -1.6", "frames 1");
		// Falling too far only marks dieOnLand; the player is not dead until the feet touch Ground
		// again.
		Assert.Equal("True", Play.Get("Player", "PlayerController", "dieOnLand"));
		Assert.Equal("False", Doing("dead"));
		shown += Play.Run("touch gTrig Ground", "frames 1");
		Assert.Equal("True", Doing("dead"));
		shown += Play.Run("frames 40", "screen");
		Assert.Equal("defeat", Play.Get("HUD", "HUD", "gameState"));
		// The defeat screen draws four icons, at x -5, 70, 480 and 555.
		foreach (string icon in new[] { "IconReplaySmall (-5, ", "IconNextSmall (70, ", "IconHomeSmall (480, ", "IconExitSmall (555, " })
			Assert.Contains("texture " + icon, shown);
		// 20 40 is Replay; it reloads Level1 and clears the dead state.
		string replay = Play.Run("click 20 40", "frames 5");
		Assert.Contains("scene Level1", replay);
		Assert.Equal("play", Play.Get("HUD", "HUD", "gameState"));
		Assert.Equal("False", Doing("dead"));

		// The reloaded level needs its 60 frames and ground contact before the Killer touch
		// counts.
		shown += Play.Run("frames 60", "touch gTrig Ground", "frames 10", "touch Player Killer", "frames 1");
		Assert.Equal("True", Play.Get("Player", "PlayerController", "isDead"));
		Assert.Equal("True", Play.Get("shiftposes", "animationManager", "killerDead"));
		// 500 40 is Home on the defeat screen.
		string home = Play.Run("frames 40", "click 500 40", "frames 5");
		Assert.Contains("scene menu", home);
		Assert.DoesNotContain("error:", shown + replay + home);
	}

	[Fact]
	public void Job14_CameraFollowsTurnsZoomsAndSpins() {
		string shown = Play.Level("Level1", "move Player 2 0.5", "frames 60");
		// After 60 frames the camera's x is within 0.1 of the player's 2.
		Assert.InRange(GameObject.Find("Cam").transform.position.x, 1.9f, 2.1f);
		shown += Play.Run("press ShiftUp", "frames 60");
		// After a ShiftUp, the camera turns to about 180 degrees.
		Assert.InRange(GameObject.Find("Cam").transform.eulerAngles.z, 175f, 185f);

		shown += Play.Run("press Escape", "frames 2");
		Assert.Equal("True", Play.Get("Cam", "Cam", "zoomOut"));
		// Escape zooms out to a fixed, unrotated view at z -20; a second Escape zooms back in.
		Assert.Equal("(0.0, 0.0, -20.0)", Play.Get("Cam", "Transform", "position"));
		Assert.Equal("(0.0, 0.0, 0.0)", Play.Get("Cam", "Transform", "eulerAngles"));
		shown += Play.Run("press Escape", "frames 2");
		Assert.Equal("False", Play.Get("Cam", "Cam", "zoomOut"));

		shown += Play.Run("touch Player SpinBlock/spinner", "frames 2");
		Assert.Equal("True", Play.Get("Cam", "Cam", "spinnered"));
		float offset = GameObject.Find("Cam").GetComponent<Cam>().rotationOffset;
		shown += Play.Run("frames 3");
		// Once spinnered, rotationOffset is already positive and keeps growing frame by frame.
		Assert.True(GameObject.Find("Cam").GetComponent<Cam>().rotationOffset > offset && offset > 0, "camera spins");
		Assert.DoesNotContain("error:", shown);
	}

	// Records the feet's state and ground as PlayerController's Update sees them, before LateUpdate moves them on.
	public class GroundProbe : MonoBehaviour {
		public List<string> seen = new List<string>();
		void Update() {
			// Reads the feet trigger each Update, so the states are seen before they move on
			// within the same frame.
			groundingTrigger g = ((PlayerController)FindObjectOfType(typeof(PlayerController))).gTrig;
			seen.Add(g.state + " " + (g.collidingWith == null ? "null" : g.collidingWith.name));
		}
	}

	[Fact]
	public void GroundingStatesGoEnterStayExitExitStay() {
		Play.Start("Level1", "frames 60");
		GroundProbe probe = new GameObject("probe").AddComponent<GroundProbe>();
		Play.Run("frames 1");
		// One frame runs first, then the list is cleared so it holds only the contacts made below.
		probe.seen.Clear();
		Play.Run("touch gTrig Ground", "frames 2", "part gTrig Ground", "frames 2");
		// A contact reads Enter, then Stay; a part reads Exit, then ExitStay with collidingWith
		// cleared to null.
		Assert.Equal(new[] { "Enter Ground", "Stay Ground", "Exit Ground", "ExitStay null" }, probe.seen);
	}

	// Triggers (a climb node) and the player's own collider are not ground.
	[Theory]
	[InlineData("Ground2", "True")]
	[InlineData("Ground2/TopRightCT/node1", "False")]
	[InlineData("Player", "False")]
	public void OnlySolidOtherCollidersAreGround(string other, string grounded) {
		Play.Start("Level1", "frames 60", "touch gTrig " + other, "frames 1");
		Assert.Equal(grounded, Play.Get("gTrig", "groundingTrigger", "isGrounded"));
	}

	// A trigger notes what touches it (sending its enter message only for the player) and forgets it on exit.
	[Theory]
	[InlineData("Player", "True")]
	[InlineData("Ground2", "False")]
	public void CollidingTriggerNotesContactUntilExit(string other, string spins) {
		Play.Level("Level1", "touch " + other + " SpinBlock/spinner", "frames 1");
		Assert.Equal("True", Play.Get("SpinBlock/spinner", "isCollidingTrigger", "isColliding"));
		// Any collider is noted, but only the Player's contact reaches the camera and sets
		// spinnered.
		Assert.Equal(other, Play.Get("SpinBlock/spinner", "isCollidingTrigger", "collidingWith"));
		Assert.Equal(spins, Play.Get("Cam", "Cam", "spinnered"));
		Play.Run("part " + other + " SpinBlock/spinner", "frames 1");
		Assert.Equal("False", Play.Get("SpinBlock/spinner", "isCollidingTrigger", "isColliding"));
		Assert.Equal("null", Play.Get("SpinBlock/spinner", "isCollidingTrigger", "collidingWith"));
	}
}
