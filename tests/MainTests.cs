/*
 * Opens the main scene with Play and checks the intro, patient arrival, the door, seating,
 * bedding, scrolling, music and saving. Start, Seated and Bedded build on one another, each
 * calling the one before and adding the taps and waits that reach its state; BuildingTests reuses
 * them. Camera height tells the floor: 10 units per floor, 40 on the roof.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main building: start screen, patient arrival, door, bed, scrolling and the home
/// buttons, music, save and load.
/// </summary>
public class MainTests {
	/// <summary>Opens main, lets the intro end and taps Play; the camera reaches the hall in 2 s.</summary>
	internal static void Start(bool keepFolder = false) {
		Play.Open("main", keepFolder);
		// The 12 s wait lets the intro end; the intro test shows Play does nothing before then.
		Play.Run("wait 12", "tap playbutton");
	}

	internal static patientScript[] Patients() {
		return (patientScript[])Object.FindObjectsOfType(typeof(patientScript));
	}

	/// <summary>Play, the first patient arrives (3 s), the door seats it.</summary>
	internal static patientScript Seated() {
		Start();
		// Four seconds bring the first patient; the door tap seats it and 2 s let it settle.
		Play.Run("wait 4", "tap hall/door", "wait 2");
		// Throws unless exactly one patient sits on seat 0.
		return Patients().Single(p => p.sitId == 0);
	}

	/// <summary>Then a tap on it takes it to a bed; the camera is on that floor.</summary>
	internal static patientScript Bedded() {
		patientScript p = Seated();
		Play.Run("tap " + p.name, "wait 1.5");
		// wardId -1 means no bed, so the one patient with wardId 0 or more is the bedded one.
		return Patients().Single(b => b.wardId >= 0);
	}

	/// <summary>A drag up the screen: the camera goes one floor up.</summary>
	internal static void ScrollUp() {
		// The press starts low on the screen and ends high; the 1.5 s wait lets the camera arrive.
		Play.Run("press 300 650", "move 300 50 0.5", "release", "wait 1.5");
	}

	internal static float CameraY() { return Camera.main.transform.position.y; }

	[Fact]
	public void IntroPlaysThenPlayButtonStartsTheGame() {
		Play.Open("main");
		GameObject building = Play.Find("building"), play = Play.Find("playbutton");
		Play.Run("wait 1", "tap playbutton");
		// A tap during the intro leaves the building's game and scroll scripts off.
		Assert.False(building.GetComponent<MainGameScript>().enabled || building.GetComponent<BuildingScrollBehaviour>().enabled);
		Assert.True(Play.Find("startanimation").animation.IsPlaying("intro"));
		Play.Run("wait 11");
		Assert.True(Play.Printed("[sound] helicopter airscrew"));
		Assert.Equal("stop", Play.Anim("helicopter/rotor").name);
		Play.Run("tap playbutton");
		Assert.True(Play.Printed("start game"));
		Assert.True(Play.Find("startanimation").audio.isPlaying);
		Assert.True(building.GetComponent<MainGameScript>().enabled && building.GetComponent<BuildingScrollBehaviour>().enabled);
		Assert.Null(Camera.main.transform.parent);
		Assert.False(play.collider.enabled);
		Play.Run("wait 2.5");
		Assert.False(Play.Find("startanimation").audio.isPlaying);
		// 2.5 s after Play the camera is at the hall, height 0.
		Assert.Equal(0, CameraY(), 2);
	}

	[Fact]
	public void PatientArrivesOnTheElevatorOneAtATime() {
		Start();
		Play.Run("wait 3.5");
		patientScript first = Patients().Single();
		Assert.Equal("platform", first.transform.parent.name);
		Assert.True(Play.Printed("[sound] doorBellSound door bell"));
		Assert.True(Play.Find("elevator").animation.IsPlaying("elevatorGoDownAnimation"));
		// The elevator light shows frame 1 while the car comes down and frame 0 after it stops.
		Assert.Equal(1, Play.Anim("elevator/light").GetCurPosition());
		Play.Run("wait 6");
		Assert.Equal(0, Play.Anim("elevator/light").GetCurPosition());
		Assert.Single(Patients());
		Play.Run("tap hall/door", "wait 6");
		patientScript second = Patients().Single(p => p != first);
		// The second patient differs from the first in both animal and treatment.
		Assert.NotEqual(first.animalType, second.animalType);
		Assert.NotEqual(first.gameType, second.gameType);
		// No patient is ever given miniGame5.
		Assert.DoesNotContain(Patients(), p => p.gameType == patientScript.GameType.miniGame5);
	}

	[Fact]
	public void DoorSeatsTheWaitingPatient() {
		Start();
		Play.Run("wait 4", "tap hall/door");
		PackedSprite door = Play.Find("hall/door").GetComponent<PackedSprite>();
		Assert.Equal("open", door.GetCurAnim().name);
		Play.Run("wait 1");
		patientScript p = Patients().Single();
		Assert.Equal(0, p.sitId);
		Assert.Equal(Play.Find("hall/sit0").transform.position, p.transform.position);
		Assert.True(Play.Printed("[sound] sitSound sit") && Play.Printed("[sound] animalVoice " + p.animalType + " moaning"));
		Assert.True(Play.Find("elevator").animation.IsPlaying("elevatorGoUpAnimation"));
		Play.Run("wait 0.5");
		Assert.Equal("close", door.GetCurAnim().name);
	}

	[Fact]
	public void SeatedPatientGoesToAFreeBedIfAny() {
		patientScript p = Seated();
		wardScript[] wards = (wardScript[])Object.FindObjectsOfType(typeof(wardScript));
		// With every ward marked occupied, the tap must leave the patient on seat 0 with no bed.
		foreach (wardScript w in wards) w.hasAnimal = true;
		Play.Run("tap " + p.name, "wait 1.5");
		Assert.True(p != null && p.sitId == 0 && p.wardId == -1);
		foreach (wardScript w in wards) w.hasAnimal = false;
		Play.Run("tap " + p.name, "wait 1.5");
		patientScript bed = Patients().Single(b => b.wardId >= 0);
		// The bedded patient's object is named after its animal.
		Assert.Equal("Ward" + bed.animalType + "(Clone)", bed.name);
		wardScript ward = bed.transform.parent.GetComponent<wardScript>();
		Assert.True(ward.hasAnimal && ward.wardId == bed.wardId);
		// The patient's bottom marker is placed on the ward's bed marker.
		Assert.Equal(ward.transform.Find("bedMarker").position, bed.transform.Find("bottomMarker").position);
		Assert.Equal(ward.floor * 10, CameraY(), 2);
		Assert.True(Play.Printed("[sound] animalVoice " + bed.animalType + " satisfied"));
	}

	[Fact]
	public void DragScrollsBetweenFloorsAndHomeButtonsGoToTheRoof() {
		Start();
		// A tap on an empty spot must not move the camera.
		Play.Run("wait 3", "tap 300 300", "wait 1.5");
		Assert.Equal(0, CameraY(), 2);
		for (int floor = 1; floor <= 3; floor++) {
			ScrollUp();
			Assert.Equal(floor * 10, CameraY(), 2);
		}
		// A fourth drag up leaves the camera at 30: floor 3 is the highest one.
		ScrollUp();
		Assert.Equal(30, CameraY(), 2);
		BuildingScrollBehaviour bsb = Play.Find("building").GetComponent<BuildingScrollBehaviour>();
		Play.Run("tap HomeButton", "wait 1.5");
		// The roof is at 40, and scrolling is off until BackHome returns to floor 3.
		Assert.Equal(40, CameraY(), 2);
		Assert.False(bsb.enabled);
		Play.Run("tap BackHome", "wait 1.5");
		Assert.Equal(30, CameraY(), 2);
		Assert.True(bsb.enabled);
	}

	[Fact]
	public void MainMusicStartsAndChangesFade() {
		Start();
		Play.Run("wait 1");
		MusicScript music = (MusicScript)Object.FindObjectOfType(typeof(MusicScript));
		AudioSource main = music.GetComponent<AudioSource>();
		Assert.True(Play.Printed("[sound] MusicPrefab(Clone) main music") && main.isPlaying);
		// Main music plays at volume 0.25.
		Assert.Equal(0.25f, main.volume);
		music.playMiniMusic();
		Play.Run("wait 0.1");
		AudioSource mini = music.GetComponents<AudioSource>()[1];
		// 0.1 s into the change, the mini music is rising and the main music falling, both below
		// 0.25.
		Assert.True(mini.volume > 0 && mini.volume < 0.25f && main.volume < 0.25f);
		Play.Run("wait 0.5");
		// After 0.5 s more only the mini game source remains on the object.
		Assert.Same(mini, music.GetComponents<AudioSource>().Single());
		Assert.StartsWith("mini game music", mini.clip.name);
	}

	[Fact]
	public void SavedPatientsComeBackOnTheNextStart() {
		Start();
		// Two door cycles seat two patients; a third waits on the elevator, which gives the saved
		// seats 1 and -1.
		Play.Run("wait 4", "tap hall/door", "wait 6", "tap hall/door", "wait 6");
		patientScript a = Patients().Single(p => p.sitId == 0);
		Play.Run("tap " + a.name, "wait 1.5");
		int floor = Patients().Single(p => p.wardId >= 0).transform.parent.GetComponent<wardScript>().floor;
		string xml = File.ReadAllText(Play.DataFile);
		Assert.Contains("type=\"" + a.animalType + "\" wardId=", xml);
		Assert.Contains("sitId=\"1\"", xml);
		Assert.Contains("sitId=\"-1\"", xml);
		// The save records the floor of the bed the patient was taken to.
		Assert.Contains("<lastFloorIndex floor=\"" + floor + "\"", xml);

		// The first entry's move to the hall replaces LoadData's move to the saved floor.
		Start(true);
		Play.Run("wait 2.5");
		Assert.Equal(0, CameraY(), 2);
		Assert.Equal(0, Play.Find("building").GetComponent<BuildingScrollBehaviour>().story);
		ScrollUp();
		Assert.Equal(10, CameraY(), 2);
		patientScript[] back = Patients();
		// All three patients come back: one bedded with the same animal, one on seat 1, one still
		// on the elevator platform.
		Assert.Equal(3, back.Length);
		Assert.Equal(a.animalType, back.Single(p => p.wardId >= 0).animalType);
		Assert.True(Object.FindObjectsOfType(typeof(sitScript)).Cast<sitScript>().Single(s => s.sitId == 1).hasAnimalOn);
		Assert.Equal("platform", back.Single(p => p.sitId < 0).transform.parent.name);
	}
}
