/*
 * Plays treatments 5 to 8 with typed drags in screen pixels. World positions are turned into
 * screen points with the main camera or Host.ScreenPointOf. Around then lays out points on a
 * circle, so that rotating parts can be dragged in steps. Each test checks the game's objects and
 * printed lines and ends with the loading screen or Play.AssertCured.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Treatments 5-8: the suitcase, the bones, the magnet and the flower against the bugs.</summary>
public class XRayGameTests {

	/// <summary>A typed move to screen pixels over s seconds.</summary>
	static string Move(Vector3 p, float s) {
		// Coordinates are truncated to whole pixels: (512.7, 300.2) over 1 second gives "move 512
		// 300 1".
		return "move " + (int)p.x + " " + (int)p.y + " " + s;
	}

	/// <summary>A point at r pixels and deg degrees around a screen point.</summary>
	static Vector3 Around(Vector3 c, float r, float deg) {
		// Angles are measured from the positive x axis toward positive y: Around((100, 100), 60,
		// 90) is about (100, 160).
		return c + new Vector3((float)System.Math.Cos(deg * System.Math.PI / 180), (float)System.Math.Sin(deg * System.Math.PI / 180), 0) * r;
	}

	[Fact]
	public void SuitcaseItemsDraggedToTheirPlaces() {
		Play.Open("miniGame5");
		var places = new System.Collections.Generic.Dictionary<string, Vector3> {
			{ "toothbrush", new Vector3(-6, 2, 0) }, { "teddy", new Vector3(-2, 2, 0) },
			{ "pyjamas", new Vector3(2, -1.5f, 0) }, { "storybook", new Vector3(-5, -2, 0) } };
		// Before the two second wait the teddy sits at (100, 100, 100).
		Assert.Equal(new Vector3(100, 100, 100), Play.Find("teddy").transform.position);
		Play.Run("wait 2");
		for (int i = 1; i <= 4; i++) {
			// The item to place is the one currently parented to the hand, so the order of the
			// four items is set by the game, not by the test.
			string item = places.Keys.First(k => Play.Find(k).transform.parent != null && Play.Find(k).transform.parent.name == "hand");
			// The drop is aimed one world unit right of and above the place, and the item still
			// ends exactly on it.
			Play.Run("press handRig/hand", Move(Camera.main.WorldToScreenPoint(places[item] + new Vector3(1, 1, 0)), 1), "release", "wait 2");
			Assert.Equal(i, Play.Lines.Count(l => l == "[sound] placeSound place"));
			// The fourth item's position is not checked, since by then items such as the teddy are
			// gone.
			if (i < 4) Assert.Equal(places[item], Play.Find(item).transform.position);
		}
		Assert.Null(Play.Find("teddy"));
		Assert.True(Play.Printed("[sound] suitcase suitcase packed"));
		Assert.Equal("packed", Play.Anim("background").name);
		Assert.Null(Play.Find("backbutton"));
		Play.Run("wait 1.1");
		Assert.True(Play.Printed("[scene] loading"));
		Assert.Equal(1, RecoveryAnimationScript.playedGames);
	}

	[Fact]
	public void BonesTurnedStraight() {
		Play.OpenTreatment("miniGame6");
		Play.Run("wait 3.5");
		GameBoneBehaviour[] bones = (GameBoneBehaviour[])Object.FindObjectsOfType(typeof(GameBoneBehaviour));
		// Exactly one bone starts out placed; the rest are tinted until they are turned straight.
		Assert.Equal(1, bones.Count(b => b.placed));
		foreach (GameBoneBehaviour bone in bones.Where(b => !b.placed)) {
			Assert.NotEqual(Color.white, bone.GetComponent<PackedSprite>().Color);
			// From the bone's middle down to -30 degrees around its pivot, then up to +30 in steps of 10.
			Vector3 pivot = Camera.main.WorldToScreenPoint(bone.transform.parent.position);
			Play.Run("press " + bone.name, Move(Around(pivot, 102, -30), 1));
			// With a radius of 102 pixels the drag visits -30, then -20, -10, 0, 10, 20 and 30
			// degrees, with each step taking 0.15 seconds.
			for (int deg = -20; deg <= 30; deg += 10) Play.Run(Move(Around(pivot, 102, deg), 0.15f));
			Play.Run("release");
			Assert.True(bone.placed);
			Assert.Equal(Color.white, bone.GetComponent<PackedSprite>().Color);
			// The bone's pivot ends at 0 degrees, to three decimal places.
			Assert.Equal(0, bone.transform.parent.rotation.eulerAngles.z, 3);
		}
		Assert.True(Play.Printed("playing sounds/voice/Bear happy"));
		Play.Run("wait 2.1");
		Play.AssertCured();
	}

	/// <summary>Turns the wheel clockwise by deg in steps of 15, holds it for a second, lets it go.</summary>
	static void TurnWheel(int deg) {
		Vector3 wheel = Host.ScreenPointOf(Play.Find("wheel")).Value;
		// The press starts 60 pixels straight above the centre, which is 90 degrees for Around,
		// and each step lowers the angle by 15, so the drag runs clockwise; TurnWheel(300) takes
		// 20 steps and ends at -210 degrees.
		Play.Run("press " + (int)wheel.x + " " + (int)(wheel.y + 60));
		for (int d = 15; d <= deg; d += 15) Play.Run(Move(Around(wheel, 60, 90 - d), 0.1f));
		Play.Run("wait 1", "release");
	}

	[Fact]
	public void MagnetBringsUpTheSwallowedThings() {
		Play.OpenTreatment("miniGame7");
		Play.Run("wait 3.5");
		TurnWheel(300);
		Assert.True(Play.Find("magnet").transform.position.y < 1.5f);
		Play.Run("wait 6");
		Assert.Null(Play.Find("swallowed1"));
		Assert.NotNull(Play.Find("swallowed2"));
		Assert.True(Play.Printed("[sound] magnetGame pop"));
		TurnWheel(600);
		// Waits in half-second steps, for at most 15 seconds, until the wheel is removed.
		for (int i = 0; i < 30 && Play.Find("wheel") != null; i++) Play.Run("wait 0.5");
		Play.Run("wait 2.6");
		Assert.Null(Play.Find("swallowed2"));
		Assert.Null(Play.Find("wheel"));
		Assert.True(Play.Printed("playing sounds/voice/Bear happy"));
		Play.AssertCured();
	}

	[Fact]
	public void MagnetBringsUpTwoThingsInOneStep() {
		Play.OpenTreatment("miniGame7");
		// The two things lie together, so they reach the exit in the same physics step.
		Play.Find("swallowed2").transform.position = Play.Find("swallowed1").transform.position;
		Play.Run("wait 3.5");
		TurnWheel(300);
		for (int i = 0; i < 30 && Play.Find("wheel") != null; i++) Play.Run("wait 0.5");
		Play.Run("wait 2.6");
		Assert.Null(Play.Find("swallowed1"));
		Assert.Null(Play.Find("swallowed2"));
		Play.AssertCured();
	}

	[Fact]
	public void FlowerPushedIntoEveryBug() {
		Play.OpenTreatment("miniGame8");
		Play.Run("wait 3.5");
		foreach (string bug in new[] { "bug1", "bug2", "bug3" }) {
			Play.Run("press " + bug);
			// The press is held until the bug disappears, again for at most 15 seconds.
			for (int i = 0; i < 30 && Play.Find(bug) != null; i++) Play.Run("wait 0.5");
			Play.Run("release");
			Assert.Null(Play.Find(bug));
		}
		Assert.Equal(3, Play.Lines.Count(l => l.EndsWith("bug pop")));
		Assert.True(Play.Printed("game done"));
		// Once all three bugs are gone, the flower's face is no longer animating.
		Assert.False(Play.Find("flower/face").GetComponent<PackedSprite>().IsAnimating());
		Play.Run("wait 2.1");
		Play.AssertCured();
	}
}
