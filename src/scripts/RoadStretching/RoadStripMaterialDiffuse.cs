using System;
using UnityEngine;


[Serializable]
public class RoadStripMaterialDiffuse {
    public Texture2D texture;
    public bool doColorTint; //should we tint the active set?
    public Color colorTint = Color.white; //the tint to use
}
