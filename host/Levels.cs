// The game's levels as the Unity player loaded them: 0 the loader, 1 the main menu, 2 the ride, and the
// additive "Garage". Each is built in code with only the objects and inspector values the jobs need.
using UnityEngine;

static partial class Levels
{
	public static void Register()
	{
		Engine.RegisterLevel("0", Loader);
		Engine.RegisterLevel("1", MainMenu.Build);
		Engine.RegisterLevel("2", Ride.Build);
		Engine.RegisterLevel("Garage", GarageLevel.Build);
		Bikes.Register();
	}

	// Level 0: the loader (store, Game Center, then level 1).
	static void Loader()
	{
		Build.Obj("Loader", null, Vector3.zero, typeof(Loader));
	}
}
