// The bikes' settings prefabs, registered under "Prefabs/Bikes/<name>" where BikeSettings.GetBikeSettings loads
// them: the six riders the code names (ResetLocalScores.cs), with placeholder models and sounds.
using UnityEngine;

static class Bikes
{
	public static readonly string[] names = { "default", "FriscoChopper", "Dirtbike", "Scooter", "PocketBike", "CafeRacer" };

	public static void Register()
	{
		BikeSettings.currentInstance = null; // a new run loads the rider's settings anew
		foreach (var name in names)
		{
			var go = Build.Prefab(new GameObject(name));
			var s = Ride.Add<BikeSettings>(go);
			s.charName = name;
			RideParts(s, name);
			GarageLevel.StoryMode(s.storyModeSettings);
			Ride.StoryParts(s, name);
			Engine.RegisterResource("Prefabs/Bikes/" + name, go);
		}
	}

	// What the ride takes from a bike: the bike model (named as the bike; its collider on the player's layer 10 is
	// the player's body), the animated rider with its clips and "Bip001", the ragdoll whose "Bip001" falls, sounds.
	static void RideParts(BikeSettings s, string name)
	{
		var bike = Build.Prefab(new GameObject(name) { layer = 10 });
		Build.Shape(bike, new Vector3(0.8f, 1.2f, 2.2f));
		var body = Build.Add<BoxCollider>(bike);
		body.size = new Vector3(0.8f, 1.2f, 2.2f);
		Engine.SetCenter(body, new Vector3(0, 0.6f, 0));
		s.bikeModel = bike;

		var rider = Build.Prefab(new GameObject(name + "Rider"));
		Build.Shape(rider, new Vector3(0.6f, 1, 0.6f));
		Build.Obj("Bip001", rider.transform, new Vector3(0, 1, 0));
		var clips = Build.Add<Animation>(rider);
		foreach (var clip in new[] { "Driving", "Throttle", "Busted" }) Engine.AddClip(clips, clip, 1, WrapMode.Loop);
		foreach (var clip in new[] { "ThrottleIntro", "LeanLeft", "LeanRight", "Jumping", "Landing" }) Engine.AddClip(clips, clip, 0.5f);
		Build.Prefab(rider);
		s.animatedCharacter = rider;

		var ragdoll = Build.Prefab(new GameObject(name + "Ragdoll"));
		Build.Shape(ragdoll, new Vector3(0.6f, 1, 0.6f));
		var bip = Build.Obj("Bip001", ragdoll.transform, new Vector3(0, 1, 0));
		Build.Prefab(ragdoll);
		var fall = Ride.Add<riderCollision>(bip);
		fall.impactSnd = new[] { Build.Clip("Impact", 0.5f) };
		Build.Audio(bip);
		Engine.SetRigidbody(Build.Add<Rigidbody>(bip), 10, true);
		Build.Add<BoxCollider>(bip).size = new Vector3(0.5f, 0.5f, 0.5f);
		s.ragdollCharacter = ragdoll;
		s.characterMaterial = new Material { name = name + "Skin" };

		s.wheelieStartSound = Build.Clip("WheelieStart", 0.5f);
		s.wheelieLoopSound = Build.Clip("WheelieLoop", 1);
		s.deaccelerateSound = Build.Clip("Deaccelerate", 1.5f);
		s.suspensionShockSound = Build.Clip("SuspensionShock", 0.3f);
		s.motorcycleLoopSound = Build.Clip("MotorcycleLoop", 2);
		s.motorcycleTakeoffSound = Build.Clip("MotorcycleTakeoff", 2);
		s.accellerateSound = Build.Clip("Accelerate", 1.5f);
		s.jumpSound = Build.Clip("Jump", 0.5f);
		s.landSound = Build.Clip("Land", 0.5f);
		s.storyModeSettings.hasHornCapability = true;
		s.storyModeSettings.hornHonkSound = Build.Clip("Horn", 0.3f);
	}
}
