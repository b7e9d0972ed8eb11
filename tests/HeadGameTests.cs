/*
 * Runs treatments 9, 10 and 11 and the stethoscope game on patients saved by Play.OpenTreatment,
 * for every animal where the loop is used, driving them with typed pointer commands and checking
 * game fields, animation frames and printed voice lines. AssertCured adds the animal's happy voice
 * to the checks of Play.AssertCured.
 */
using UnityEngine;
using Xunit;

/// <summary>Treatments 9-11 (blood pressure, eye drops, teeth) and the stethoscope game (miniGame4).</summary>
public class HeadGameTests {

	static void AssertCured(MiniGameAnimal animal) {
		Assert.True(Play.Printed("playing sounds/voice/" + animal + " happy"));
		Play.AssertCured();
	}

	[Fact]
	public void BloodPressureEveryAnimal() {
		foreach (MiniGameAnimal a in System.Enum.GetValues(typeof(MiniGameAnimal))) {
			Play.OpenTreatment("miniGame9", a);
			// The cuff dropped on the face first: it can still be taken to the wrist.
			Play.Run("wait 1", "press onHandPump", "move 300 300 0.5", "release", "press onHandPump", "move WristInterface 1", "release");
			Assert.Null(Play.Find("point"));
			Assert.True(Play.Find("bandage").renderer.enabled);
			// A single 0.2 s pump stroke must leave the pump angle between -50 and -45.
			Play.Run("press pump", "wait 0.2", "release");
			Assert.InRange(Play.Find("pump").GetComponent<Game9Behaviour>().angle, -50, -45);
			// Up to 12 more strokes, stopping as soon as any happy voice has printed.
			for (int i = 0; i < 12 && !Play.Printed(" happy"); i++) Play.Run("press pump", "wait 0.2", "release");
			Assert.Equal(2, Play.Anim("bandage").GetCurPosition());
			Play.Run("wait 2.1");
			AssertCured(a);
		}
	}

	[Fact]
	public void EyeDropsEveryAnimal() {
		foreach (MiniGameAnimal a in System.Enum.GetValues(typeof(MiniGameAnimal))) {
			Play.OpenTreatment("miniGame10", a);
			// The tube held over the left eye for 0.5 s plus 1.6 s gives one drop; 3.2 s later
			// that eye is back to normal and its tear is gone.
			Play.Run("wait 1", "press tube", "move EyeLeft 0.5", "wait 1.6");
			Assert.Equal(1, Play.Find("EyeLeft").GetComponent<EyeBehaviour1>().eyedropsCount);
			Play.Run("wait 3.2");
			Assert.Equal("normal", Play.Anim("EyeLeft").name);
			Assert.Null(Play.Find("tearleft"));
			Play.Run("move EyeRight 0.5", "wait 4.8", "release", "wait 2.1");
			Assert.Null(Play.Find("tearright"));
			AssertCured(a);
		}
	}

	[Fact]
	public void Teeth() {
		Play.OpenTreatment("miniGame11", MiniGameAnimal.Cat);
		// The floss must still exist after crossing all four teeth; only the move onto the bound
		// and the release remove it.
		Play.Run("wait 1", "tap floss", "press tooth1", "move tooth2 0.3", "move tooth3 0.3", "move tooth4 0.3");
		Assert.NotNull(Play.Find("floss"));
		Play.Run("move bound 0.3", "release", "wait 1");
		Assert.Null(Play.Find("floss"));
		Assert.True(Play.Printed("[sound] miniGame11 burst"));
		// Brushing runs back from tooth 4 to tooth 2, 1 s per move, and the brush is gone once it
		// is released.
		Play.Run("wait 1", "tap toothBrush", "press tooth1", "move tooth4 1", "move tooth3 1", "move tooth2 1", "release");
		Assert.Null(Play.Find("toothBrush"));
		Assert.True(Play.Printed("[sound] sparkSound sparkle"));
		Play.Run("wait 1");
		Assert.NotNull(Play.Find("Spark(Clone)"));
		Play.Run("wait 2.5");
		AssertCured(MiniGameAnimal.Cat);
	}

	[Fact]
	public void StethoscopeAndHeartMonitor() {
		Play.OpenTreatment("miniGame4", MiniGameAnimal.Dog);
		Play.Run("wait 1", "tap stethoscope", "press heart", "move lung 0.5", "move stomach 0.5", "release");
		Assert.True(Play.Printed("[sound] miniGame4 stomach"));
		Assert.Equal("irregular", Play.Anim("heart").name);
		Play.Run("tap heart", "wait 0.1");
		Assert.Null(Play.Find("heart"));
		// Up to 80 flash taps 0.4 s apart (32 s at most), stopping once a happy voice has printed.
		for (int i = 0; i < 80 && !Play.Printed(" happy"); i++) Play.Run("tap flashButton", "wait 0.4");
		// Exactly four satisfied lines from the dog during the game.
		Assert.Equal(4, Play.Lines.FindAll(l => l.Contains("voice/Dog satisfied")).Count);
		Assert.Equal("happy", Play.Anim("animalChair").name);
		Play.Run("wait 3.1");
		AssertCured(MiniGameAnimal.Dog);
	}
}
