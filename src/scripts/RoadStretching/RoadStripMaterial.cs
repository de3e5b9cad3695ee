using System;
using UnityEngine;


[Serializable]
public class RoadStripMaterial {
    public Material material; //the material itself
    public RoadStripMaterialDiffuse[] diffuse; //sets to select diffuse textures. Note that all details must have the same lengths of textures.
}
