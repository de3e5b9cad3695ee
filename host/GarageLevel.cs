// The additive level "Garage" that GarageObject loads: its content is tagged "GarageContent".
using UnityEngine;

static partial class GarageLevel
{
	public static void Build()
	{
	}
}
