/*
 * Drives the main building through Play: each test reaches a state with the MainTests helpers,
 * sends typed press, move, release, tap and wait commands, then checks sprite frames, object
 * visibility and printed sound lines. Count and Printed both search Play.Lines, which Play.Open
 * clears, so a cheer count taken before a step is compared with one taken after it. Pieces and
 * EmptyBin share one rule: a trash piece belongs to a story when its height is within 1 unit of
 * that story's trash area.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main building's toys: wards, radio, window, flowers, fan, the doctor, the
/// helicopter, trash bins and the debug level buttons.
/// </summary>
public class BuildingTests {
	/// <summary>
	/// Counts matching lines, not occurrences: a line that holds the text twice adds one.
	/// </summary>
	static int Count(string text) {
		return Play.Lines.Count(l => l.Contains(text));
	}

	/// <summary>
	/// Assumes an object of that name exists; the lookup result is used without a check.
	/// </summary>
	static PackedSprite Sprite(string name) {
		return Play.Find(name).GetComponent<PackedSprite>();
	}

	[Fact]
	public void WardTapChangesBedShowsSmokeAndCheers() {
		patientScript bed = MainTests.Bedded();
		GameObject ward = bed.transform.parent.gameObject;
		string cheer = "[sound] animalVoice " + bed.animalType + " satisfied";
		Vector3 at = Host.ScreenPointOf(ward).Value;
		// Press on the ward, drag 300 pixels to the right of its screen point and release there,
		// so the gesture does not end on the ward.
		Play.Run("wait 1", "press " + ward.name, "move " + (at.x + 300) + " " + at.y, "release");
		Assert.False(Play.Printed("[sound] " + ward.name + " ward"));	// released off the ward
		Play.Run("tap " + ward.name);
		Assert.True(Play.Printed("[sound] " + ward.name + " ward"));
		Assert.Equal(1, ward.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition());
		Assert.True(Sprite(ward.name + "/smoke").IsAnimating() && Play.Find(ward.name + "/smoke").renderer.enabled);
		Assert.NotNull(Play.Find("WardStarParticles(Clone)"));
		Assert.True(Sprite(ward.name + "/button").IsAnimating());
		// Two lines: one printed when the patient was bedded, one for this tap.
		Assert.Equal(2, Count(cheer));
		Play.Run("wait 1");
		Assert.Null(Play.Find("WardStarParticles(Clone)"));
		Assert.False(Play.Find(ward.name + "/smoke").renderer.enabled);
		// One second later the bed sprite is on frame 7; after 2.5 s more it is back on frame 0.
		Assert.Equal(7, bed.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition());
		Play.Run("wait 2.5");
		Assert.Equal(0, bed.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition());
		// After three taps in all, the ward sprite is back on frame 0.
		Play.Run("tap " + ward.name, "tap " + ward.name);
		Assert.Equal(0, ward.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition());
	}

	[Fact]
	public void RadioWindowFlowersAndFanPlayAndCheer() {
		patientScript bed = MainTests.Bedded();
		string story = "story" + bed.transform.parent.GetComponent<wardScript>().floor;
		string cheer = "[sound] animalVoice " + bed.animalType + " satisfied";
		int cheers = Count(cheer);
		Play.Run("tap " + story + "/radio");
		Assert.True(Play.Printed("[sound] radio radio") && Sprite(story + "/radio").IsAnimating());
		Play.Run("tap " + story + "/windows/glass", "wait 0.5", "tap " + story + "/windows/glass");
		Assert.True(Play.Printed("[sound] glass window open") && Play.Printed("[sound] glass window close"));
		Play.Run("tap " + story + "/flowerSet");
		Assert.True(Play.Find(story + "/flowerSet").animation.isPlaying);
		Play.Run("wait 3");
		Assert.True(Play.Printed("[sound] spray spray"));
		Assert.Equal(1, Sprite(story + "/flowerSet/flower").GetCurAnim().GetCurPosition());
		Play.Run("tap " + story + "/fan");
		Assert.True(Play.Printed("[sound] fan fan") && Sprite(story + "/fan").GetCurAnim().name == "run");
		Play.Run("tap " + story + "/fan");
		Assert.True(Play.Printed("[sound] fan fan stop") && Sprite(story + "/fan").GetCurAnim().name == "stop");
		// Seven more cheers than before the radio tap, summed step by step as 1 + 2 + 1 + 2 + 1.
		Assert.Equal(cheers + 1 + 2 + 1 + 2 + 1, Count(cheer));
	}

	[Fact]
	public void DoctorPlaysAClipEveryFiveSecondsAndNodsOnTap() {
		MainTests.Start();
		// The tap comes 3 s after Play; the doctor must then be nodding.
		Play.Run("wait 3", "tap drPanda");
		PackedSprite panda = Sprite("drPanda");
		Assert.True(panda.IsAnimating() && panda.GetCurAnim().name == "Nod");
		// 4.5 s after the tap no clip plays, and 0.6 s later one has started again.
		Play.Run("wait 4.5");
		Assert.False(panda.IsAnimating());
		Play.Run("wait 0.6");
		Assert.True(panda.IsAnimating());
	}

	[Fact]
	public void HelicopterFliesAwayAndComesBack() {
		MainTests.Start();
		Play.Run("wait 2");
		// Three drags up bring the camera to the top floor (height 30), where HomeButton leads to
		// the roof.
		for (int i = 0; i < 3; i++) MainTests.ScrollUp();
		Play.Run("tap HomeButton", "wait 1.5", "tap helicopter");
		Animation heli = Play.Find("helicopter").animation;
		Assert.True(heli.IsPlaying("helicopterFlyAwayAnimation"));
		// Right after the tap, the audio volume must be 1 again.
		Assert.Equal(1, heli.audio.volume);	// the fade at the end of the fly-in is undone
		Play.Run("wait 4.1");
		Assert.True(Play.Printed("[sound] helicopter helicopter fly away"));
		Assert.False(heli.isPlaying || Play.Find("helicopter/shadow").renderer.enabled);
		// After the fly-away, 7.5 s more pass with nothing playing; within the next second the
		// fly-back starts and ends 4 s later.
		Play.Run("wait 7.5");
		Assert.False(heli.isPlaying);
		Play.Run("wait 1");
		Assert.True(heli.IsPlaying("helicopterFlyBackAnimation"));
		Play.Run("wait 4");
		Assert.False(heli.isPlaying);
		// Once back, the shadow shows and the rotor stops, and a new tap sends it away again.
		Assert.True(Play.Find("helicopter/shadow").renderer.enabled && Sprite("helicopter/rotor").GetCurAnim().name == "stop");
		Play.Run("tap helicopter");
		Assert.True(heli.IsPlaying("helicopterFlyAwayAnimation"));
	}

	/// <summary>
	/// Floors are 10 units apart, as CameraY shows, so a 1-unit band around the trash area's height
	/// holds only that story's pieces.
	/// </summary>
	static TrashPieceScript[] Pieces(int floor) {
		float y = Play.Find("story" + floor + "/trash").transform.position.y;
		return ((TrashPieceScript[])Object.FindObjectsOfType(typeof(TrashPieceScript)))
			.Where(t => Mathf.Abs(t.transform.position.y - y) < 1).ToArray();
	}

	/// <summary>Drags the four pieces of this story into its bin, one after another.</summary>
	static void EmptyBin(int floor) {
		// Each round takes whichever piece is first in the current list, since the list shrinks as
		// pieces are eaten.
		for (int i = 0; i < 4; i++) {
			Vector3 at = Host.ScreenPointOf(Pieces(floor)[0].gameObject).Value;
			// Still pressed over the bin after 0.3 s, one piece fewer must remain and the bin must
			// show frame 1; the release and 1 s wait come before the next piece.
			Play.Run("press " + at.x + " " + at.y, "move story" + floor + "/trash 0.5", "wait 0.3");
			Assert.Equal(3 - i, Pieces(floor).Length);
			Assert.Equal(1, Sprite("story" + floor + "/trash/trashbin").GetCurAnim().GetCurPosition());
			Play.Run("release", "wait 1");
		}
	}

	[Fact]
	public void TrashDraggedIntoTheBinIsEatenAndEveryEmptyBinRefills() {
		patientScript bed = MainTests.Bedded();
		int floor = bed.transform.parent.GetComponent<wardScript>().floor;
		TrashAreaScript area = Play.Find("story" + floor + "/trash").GetComponent<TrashAreaScript>();
		// binIndex 0 means the frog bin, any other value the duck bin.
		string bin = area.binIndex == 0 ? "frog" : "duck", cheer = "[sound] animalVoice " + bed.animalType + " satisfied";
		int cheers = Count(cheer);
		Assert.Equal(4, Pieces(floor).Length);
		EmptyBin(floor);
		// Emptying the bin leaves the camera on the patient's floor.
		Assert.Equal(floor * 10, MainTests.CameraY(), 2);
		// The burp line also contains "[sound] trash " + bin, so four lines means three eaten
		// pieces plus the burp.
		Assert.Equal(4, Count("[sound] trash " + bin));	// 3 eaten, then the burp
		Assert.True(Play.Printed("[sound] trash " + bin + " burp"));
		Assert.Equal(cheers + 1, Count(cheer));
		// A second bin emptied before the first refills: both refill when the shared timer runs out.
		int other = floor < 3 ? floor + 1 : floor - 1;
		// Drags up (650 to 50, as in ScrollUp) to reach the floor above, or down (50 to 650) to
		// reach the one below.
		Play.Run("press 300 " + (floor < 3 ? 650 : 50), "move 300 " + (floor < 3 ? 50 : 650) + " 0.5", "release", "wait 1.5");
		EmptyBin(other);
		// After 20 s both emptied stories again hold four pieces.
		Play.Run("wait 20");
		Assert.Equal(4, Pieces(floor).Length);
		Assert.Equal(4, Pieces(other).Length);
	}

	[Fact]
	public void DebugButtonChoosesTheNextTreatment() {
		patientScript bed = MainTests.Bedded();
		// Chooses a level other than the patient's own: 11 if the patient already needs miniGame9,
		// else 9.
		int level = bed.gameType == patientScript.GameType.miniGame9 ? 11 : 9;
		Play.Run("tap DebugButtons/" + level, "tap " + bed.name);
		Assert.Equal("miniGame" + level, LoadingScreenScript.nextScene);
		// The debug button changes both the next scene and the saved game type.
		Assert.Equal("miniGame" + level, DataStore.GetInstance().GameType.ToString());
	}
}
