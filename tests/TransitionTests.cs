/*
 * Drives the main hub and its treatment scenes through typed input run by Play, and checks the
 * results in three places: the scene and sound lines in Play.Lines, the live objects found by
 * name, and the XML save at Play.DataFile. OpenMain writes a save and then plays through the
 * intro, Ward builds the patient entries spliced into that save, and IntoTreatment chains both
 * with a drag up one story and a tap on the patient. Each test then follows a path into a
 * treatment or the sticker book and back to main.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Into a treatment and back: loading screen, back button, recovery animation, cure saved,
/// sticker book in add and view mode.
/// </summary>
public class TransitionTests {
	/// <summary>The injection played to the end with typed input (what the player does in miniGame1).</summary>
	static readonly string[] Cure = { "wait 1", "tap Syringe", "press Syringe", "wait 0.1", "move liquidSplash(Clone)",
		"release", "tap pushbutton", "wait 3.5", "press band", "wait 0.1", "move pimple(Clone)", "release", "wait 3.5" };

	/// <summary>Main with this save; the intro, then Play, the camera snaps to the hall.</summary>
	static void OpenMain(string onWard, string stickers = "") {
		Play.Open("main");
		// The save is written after main is opened and before any input runs, and both arguments
		// are spliced in as raw XML, so callers must pass ready-made elements.
		File.WriteAllText(Play.DataFile, "<GameData><UserStatistics/><Stickers>" + stickers + "</Stickers><onFloor/><onWard>"
			+ onWard + "</onWard><lastFloorIndex floor=\"0\"/><trash/></GameData>");
		Play.Run("wait 11", "tap playbutton", "wait 2");
	}

	static string Ward(string animal, int ward) {
		// patientId always equals wardId, and sitId is fixed at -1; Ward("Bear", 0) gives <A
		// type="Bear" wardId="0" patientId="0" sitId="-1" gameType="miniGame1"/>.
		return "<A type=\"" + animal + "\" wardId=\"" + ward + "\" patientId=\"" + ward + "\" sitId=\"-1\" gameType=\"miniGame1\"/>";
	}

	/// <summary>A drag of the building one story up.</summary>
	static void Up() {
		// The drag runs in screen pixels from y 600 to y 300 over half a second, and the 1.5
		// second wait follows the release.
		Play.Run("press 512 600", "move 512 300 0.5", "release", "wait 1.5");
	}

	static int Count(string line) {
		// Only whole-line matches are counted, unlike the StartsWith checks used elsewhere.
		return Play.Lines.Count(l => l == line);
	}

	/// <summary>Main with a Bear in bed on story 1; tap it and wait for the treatment.</summary>
	static void IntoTreatment() {
		OpenMain(Ward("Bear", 0));
		Up();
		Play.Run("tap WardBear(Clone)", "tap WardBear(Clone)", "wait 3.5");
	}

	[Fact]
	public void BedPatientGoesIntoTreatmentThroughLoading() {
		IntoTreatment();
		Assert.Equal(MiniGameAnimal.Bear, DataStore.GetInstance().AnimalType);
		string[] order = { "[scene] loading", "[sound] loading loading", "[sound] MusicPrefab(Clone) mini game music",
			"[scene] empty", "[scene] miniGame1", "[scene] recoveredanimation", "[scene] backbutton", "[sound] loading close loading" };
		int at = 0;
		// Each search starts one past the previous match, so the lines must appear in this order;
		// FindIndex gives -1 when nothing is found, which fails the check and reports the missing
		// line.
		foreach (string line in order) Assert.True((at = Play.Lines.FindIndex(at + 1, l => l.StartsWith(line))) > 0, line);
		Assert.Equal(1, Count("[scene] loading"));
		// By now the loading object has gone again, while the treatment's Syringe is live.
		Assert.Null(Play.Find("loading"));
		Assert.NotNull(Play.Find("Syringe"));
	}

	[Fact]
	public void BackButtonReturnsToMainWithThePatientInBed() {
		IntoTreatment();
		Play.Run("tap backbutton", "wait 3");
		// The last scene line in the log names the scene that is now showing.
		Assert.Equal("[scene] main", Play.Lines.Last(l => l.StartsWith("[scene]")));
		Assert.Equal("ward0", Play.Find("WardBear(Clone)").transform.parent.name);
		Assert.Contains("type=\"Bear\" wardId=\"0\"", File.ReadAllText(Play.DataFile));
	}

	[Fact]
	public void RecoveryShowsTheAnimalThenMainAtTheClipsEnd() {
		Play.Open("miniGame1");
		Play.Run(Cure);
		Camera[] on = ((Camera[])Object.FindObjectsOfType(typeof(Camera))).Where(c => c.enabled).ToArray();
		Assert.Equal("recoveryCamera", on.Single().name);
		// The input detector has to use the same camera, or taps in the recovery scene would be
		// mapped through a disabled one.
		Assert.Same(on[0], UnityInputDetectorBehaviour.getCamera());
		Assert.Equal("animalMarker", Play.Find("Bear-recovered(Clone)").transform.parent.name);
		Assert.True(Play.Printed("[sound] sequence cheer") && Play.Printed("[sound] sequence recovery start"));
		Play.Run("wait 1.5");
		Assert.True(Play.Printed("[sound] sequence stamp"));
		// At 1.5 seconds into the recovery there is still no loading screen; it comes before the 4
		// second wait ends.
		Assert.False(Play.Printed("[scene] loading"));
		Play.Run("wait 4");
		Assert.Equal("[scene] main", Play.Lines.Last(l => l.StartsWith("[scene]")));
		Assert.Equal(1, Count("[scene] loading"));
	}

	[Fact]
	public void CureIsSavedAndThePatientIsGoneFromTheBuilding() {
		IntoTreatment();
		Play.Run(Cure);
		// The Bear is already gone from the save right after the cure, before the recovery scene
		// is left.
		Assert.DoesNotContain("Bear", File.ReadAllText(Play.DataFile));
		Play.Run("wait 1.9", "tap recoveredanimation", "wait 3");
		Assert.True(Play.Printed("abort"));
		Assert.Equal("[scene] main", Play.Lines.Last(l => l.StartsWith("[scene]")));
		Assert.Null(Play.Find("WardBear(Clone)"));
	}

	[Fact]
	public void ThirdCureOpensTheBookToPlaceASticker() {
		// Three patients in wards 0 to 2; after two cures the Dog is tapped only after a second
		// drag up.
		OpenMain(Ward("Bear", 0) + Ward("Cat", 1) + Ward("Dog", 2));
		Up();
		Play.Run("tap WardBear(Clone)", "wait 3.5");
		Play.Run(Cure);
		Play.Run("wait 7", "tap WardCat(Clone)", "wait 3.5");
		Play.Run(Cure);
		Play.Run("wait 7");
		Up();
		Play.Run("tap WardDog(Clone)", "wait 3.5");
		Play.Run(Cure);
		Play.Run("wait 2");
		int[] frames = Enumerable.Range(1, 4).Select(i => Play.Anim("reward" + i).GetCurPosition()).ToArray();
		// All four offered stickers must show different frames.
		Assert.Equal(4, frames.Distinct().Count());
		// A drop at the screen centre leaves reward1 on the console, and so does reward3 on area2,
		// while reward2 placed on area1 plays its sticker sound and is the one saved.
		Play.Run("press reward1", "move 512 384 0.3", "release");
		Assert.Equal("console", Play.Find("reward1").transform.parent.name);
		Play.Run("press reward2", "move area1 0.3", "release", "press reward3", "move area2 0.3", "release");
		Assert.True(Play.Printed("[sound] reward2 sticker sound 2"));
		Assert.Equal("console", Play.Find("reward3").transform.parent.name);
		Play.Run("tap backButton", "wait 3.5");
		Assert.Equal("[scene] main", Play.Lines.Last(l => l.StartsWith("[scene]")));
		Assert.Contains("<sticker0 frame=\"" + frames[1] + "\"", File.ReadAllText(Play.DataFile));
	}

	[Fact]
	public void BillboardBookMovesAndDeletesSavedStickers() {
		OpenMain("", "<s frame=\"3\" x=\"997\" y=\"0.5\" z=\"-2\"/><s frame=\"5\" x=\"1002\" y=\"-1\" z=\"-2\"/>");
		Play.Run("tap hall/billboard", "wait 1.5", "press 512 600", "move 512 300 0.5", "release");
		// In the book a vertical drag leaves the camera at y 0 and does not scroll the building.
		Assert.Equal(0, Camera.main.transform.position.y);
		// The sticker removed here is the frame-3 one, since only frame 5 is left in the save
		// afterwards.
		Play.Run("press BookRewardPrefab(Clone)", "move BookPrefab(Clone)/trashbin 0.3", "release", "wait 0.1");
		Assert.True(Play.Printed("[sound] BookPrefab(Clone) remove"));
		Play.Run("press BookRewardPrefab(Clone)", "move area1 0.3", "release");
		Play.Run("tap backButton", "wait 1.5");
		Assert.Null(Play.Find("BookPrefab(Clone)"));
		// The book opens and closes inside main without a loading scene.
		Assert.False(Play.Printed("[scene] loading"));
		string saved = File.ReadAllText(Play.DataFile);
		Assert.Contains("<sticker0 frame=\"5\" x=\"997\"", saved);
		Assert.DoesNotContain("sticker1", saved);
	}
}
