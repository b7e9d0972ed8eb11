/*
 * Opens each face treatment with Play.OpenTreatment, which saves the treated patient, drives it
 * with typed pointer commands and checks sprite animations, spawned clones and printed voice
 * lines, ending with Play.AssertCured. Smear and CureAllBumps work on whichever bump clone the
 * name lookup finds, so repeated calls treat one bump until it is gone, then the next.
 */
using UnityEngine;
using Xunit;

/// <summary>Treatments 1-3 (injection, ear scope and bacteria, cream on bumps), the face preview and the heads.</summary>
public class FaceGameTests {

	/// <summary>Cream over the first bump left: a press, then moves of 0.06 to each side, one blob each.</summary>
	static void Smear(int blobs) {
		// Coordinates are cut to integers so the typed commands hold whole pixels.
		Vector3 p = Host.ScreenPointOf(Play.Find("bump(Clone)")).Value;
		Play.Run("press " + (int)p.x + " " + (int)p.y);
		// Moves alternate 6 pixels right and left of the press point; Smear(3) presses at x, moves
		// to x + 6, then to x - 6.
		for (int i = 1; i < blobs; i++) Play.Run("move " + ((int)p.x + (i % 2 == 1 ? 6 : -6)) + " " + (int)p.y);
		Play.Run("release");
	}

	static void CureAllBumps() {
		// Capped at ten smears of 8 blobs; the loop stops early once no bump is left.
		for (int i = 0; i < 10 && Play.Find("bump(Clone)") != null; i++) Smear(8);
	}

	[Fact]
	public void Injection() {
		Play.OpenTreatment("miniGame1");
		// The syringe is dragged onto the splash clone, which must make the patient show the
		// "ouch" sprite.
		Play.Run("wait 1", "tap Syringe", "press Syringe", "wait 0.1", "move liquidSplash(Clone)", "release");
		Assert.Equal("ouch", Play.Anim("ass").name);
		Play.Run("tap pushbutton", "wait 2.5");
		Assert.True(Play.Printed("playing sounds/voice/Bear hurt"));
		Assert.NotNull(Play.Find("pimple(Clone)"));
		// The plaster is dragged onto the pimple clone that appeared after the injection.
		Play.Run("wait 1", "press band", "wait 0.1", "move pimple(Clone)", "release");
		Assert.NotNull(Play.Find("smile(Clone)"));
		Assert.True(Play.Printed("[sound] bandaidSound bandaid"));
		Play.Run("wait 3.5");
		Play.AssertCured();
	}

	[Fact]
	public void EarScopeThenBacteria() {
		Play.OpenTreatment("miniGame2");
		// The ear scope goes onto the ear marker; 1.6 s later the face scene object is gone and
		// the bacteria game is in place.
		Play.Run("wait 1.5", "press faceScope", "move earMarker", "release");
		Assert.Equal("earMarker", Play.Find("pointMark(Clone)").transform.parent.name);
		Play.Run("wait 1.6");
		Assert.Null(Play.Find("faceGame"));
		Play.Run("press gameScope");
		foreach (BacteriaScript b in Object.FindObjectsOfType(typeof(BacteriaScript))) {
			// The scope visits each bacterium in turn; 0.7 s over it must make that one blast.
			Play.Run("move " + b.name, "wait 0.7");
			Assert.Equal("blast", b.GetComponent<PackedSprite>().GetCurAnim().name);
		}
		Play.Run("release", "wait 2.1");
		Assert.False(Play.Find("scopemodel").renderer.enabled);
		Play.AssertCured();
	}

	[Fact]
	public void CreamOnBumps() {
		Play.OpenTreatment("miniGame3");
		Play.Run("wait 1.5", "tap ointment");
		GameObject bump = Play.Find("bump(Clone)");
		// A bump goes to frame 1 after 2 blobs, to frame 2 after 3 more, and is gone after 3 more:
		// 8 in all, as CureAllBumps uses.
		Smear(2);
		Assert.Equal(1, bump.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition());
		Smear(3);
		Assert.Equal(2, bump.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition());
		Smear(3);
		Assert.True(bump == null);
		Assert.Equal("right", Play.Anim("Mouth").name);
		Assert.True(Play.Printed("playing sounds/voice/Bear satisfied"));
		// The cured bump's cream now lies far from every bump: the wrong face and a curious voice.
		Play.Run("wait 6.5");
		Assert.Equal("wrong", Play.Anim("Mouth").name);
		Assert.True(Play.Printed("playing sounds/voice/Bear curious"));
		CureAllBumps();
		Play.Run("wait 0.1");
		Assert.Equal("recovered", Play.Anim("Mouth").name);
		Assert.True(Play.Printed("playing sounds/voice/Bear happy"));
		Play.Run("wait 3.1");
		Play.AssertCured();
	}

	[Fact]
	public void FacePreview() {
		// The preview steps the face every 4 s: normal, then right, wrong and recovered.
		Play.Open("animationtest");
		Play.Run("wait 0.5");
		Assert.Equal("normal", Play.Anim("EyeLeft").name);
		Play.Run("wait 4");
		Assert.Equal("right", Play.Anim("eyeAnimationLeft").name);
		Assert.Equal("right", Play.Anim("Mouth").name);
		Play.Run("wait 4");
		Assert.Equal("wrong", Play.Anim("eyeAnimationLeft").name);
		Assert.Equal("wrong", Play.Anim("Mouth").name);
		Play.Run("wait 4");
		Assert.Equal("recovered", Play.Anim("eyeAnimationLeft").name);
		Assert.Equal("recovered", Play.Anim("Mouth").name);
		Assert.Equal("recovered", Play.Anim("Eyes").name);
		Assert.False(Play.Printed("[error]"));
	}

	/// <summary>Every head has the parts its animal's branches look up: miniGame2 builds it (default
	/// face, ear marker), miniGame3 plays all its faces to the recovered one.</summary>
	[Fact]
	public void EveryAnimalsHead() {
		// Each animal gets a fresh scene and save folder from Play.Open, so no state from the last
		// animal remains.
		foreach (MiniGameAnimal a in System.Enum.GetValues(typeof(MiniGameAnimal))) {
			Play.Open("empty");
			DataStore.GetInstance().AnimalType = a;
			// miniGame2 is opened before miniGame3 without Play.Open between them, so the animal
			// set in DataStore carries over to both.
			Commands.Open("miniGame2");
			Play.Run("wait 0.2");
			Commands.Open("miniGame3");
			Play.Run("wait 1.5", "tap ointment");
			CureAllBumps();
			Play.Run("wait 0.1");
			Assert.Equal("recovered", Play.Anim("eyeAnimationLeft").name);
			Assert.True(Play.Printed("playing sounds/voice/" + a + " happy"));
			// On failure the message holds the animal and every printed line.
			Assert.False(Play.Printed("[error]"), a + ": " + string.Join("\n", Play.Lines));
		}
	}
}
