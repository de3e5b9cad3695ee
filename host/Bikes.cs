// The bikes' settings prefabs, registered under "Prefabs/Bikes/<name>" where BikeSettings.GetBikeSettings loads
// them: the six riders the code names (ResetLocalScores.cs), with placeholder models and sounds.
using UnityEngine;

static class Bikes
{
	public static readonly string[] names = { "default", "FriscoChopper", "Dirtbike", "Scooter", "PocketBike", "CafeRacer" };

	public static void Register()
	{
		foreach (var name in names)
		{
			var go = Build.Prefab(new GameObject(name));
			Build.Add<BikeSettings>(go);
			Engine.RegisterResource("Prefabs/Bikes/" + name, go);
		}
	}
}
