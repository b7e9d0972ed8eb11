using UnityEngine;

/// <summary>
/// miniGame7, the magnet: after the x-ray, turning the wheel lowers the magnet,
/// which pulls the swallowed objects and brings them up into the exit at the top.
/// </summary>
public static class MiniGame7Scene {
	public static void Register() {
		Host.RegisterScene("miniGame7", Make);
	}

	static void Make() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -20), 7.5f, 0);
		GameObject root = Build.Obj("miniGame7", (Transform)null, 0, 0, 0);
		// The x-ray before MiniGame7Script, so that its Start runs first.
		Rigs.XRay("xray", root.transform, new Vector3(0, 0, 2));

		// The exit: a trigger above the magnet's travel (y 2.5 to 5.5).
		GameObject game = Build.Obj("magnetGame", root, -2, 0, 0);
		BoxCollider exit = Build.Box(game, 3, 3, 2);
		exit.center = new Vector3(0, 4, 0);
		exit.isTrigger = true;
		Build.Audio(game);
		MagnetGameScript mg = game.AddComponent<MagnetGameScript>();
		mg.obstructionDestructionParticles = Build.Obj("sparks", root, 0, 0, 0);
		mg.obstructionDestructionParticles.AddComponent<ParticleEmitter>();
		mg.obstructionDestructionSound = Build.Sound("pop", 0.5f);
		Build.Effect("effect", game.transform, 2, 0, -2, "stars");

		GameObject wheel = Build.Obj("wheel", game, 7, -4, 0);
		Build.Art(wheel, 3, 3);
		Build.Touch(wheel, 3, 3);
		Build.Audio(wheel, "crank", 0.5f);
		WheelScript ws = wheel.AddComponent<WheelScript>();
		ws.gearSmall = Build.Obj("gearSmall", root, 7, -1.5f, 0);
		ws.gearBig = Build.Obj("gearBig", root, 3, -1.5f, 0);
		Build.Art(ws.gearSmall, 1.5f, 1.5f);
		Build.Art(ws.gearBig, 3, 3);

		// The magnet hangs at y 3.5; its collider runs 6 up from its head: two turns lower it 6.
		GameObject magnet = Build.Obj("magnet", root, -2, 3.5f, 0);
		Build.Art(magnet, 1, 1);
		Build.Box(magnet, 1, 6, 1).center = new Vector3(0, 2.5f, 0);
		Rigidbody mb = magnet.AddComponent<Rigidbody>();
		mb.useGravity = false;
		mb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		Build.Audio(magnet, "clank", 0.5f);
		magnet.AddComponent<MagnetScript>();

		// The swallowed objects, below the magnet and out of the exit.
		for (int i = 0; i < 2; i++) {
			GameObject o = Build.Obj("swallowed" + (i + 1), root, -2, 1 - 2.5f * i, 0);
			Build.Sprite(o, 1, 1, Build.Anim("things", 3));
			Build.Box(o, 1, 1, 1);
			o.AddComponent<Rigidbody>().useGravity = false;
			Build.Animation(o, Build.Clip("shake", 0.5f, false));
			Build.Audio(o, "rattle", 0.5f);
			o.AddComponent<ObstructionScript>();
		}

		Build.Obj("animalSounds", (Transform)null, 0, 0, 0).AddComponent<AnimalSounds>();
		root.AddComponent<MiniGame7Script>();
	}
}
