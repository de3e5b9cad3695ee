// Level 2, the ride: everything hangs under the GlobalState object (its Awake destroys other roots but "AppStore").
using UnityEngine;

static partial class Ride
{
	public static void Build()
	{
	}
}
