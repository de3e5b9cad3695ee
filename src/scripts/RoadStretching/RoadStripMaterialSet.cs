using System;
using UnityEngine;


[Serializable]
public class RoadStripMaterialSet {
    public int probability = 100; //Weighted probability of this set out of the total of this and the next set in the overall stripSet object.
    public RoadStripMaterial[] materials; //array of materials and their properties
}
