/*
 * Sizes and places this object's GUI texture as fractions of the screen when autoPosition is set;
 * otherwise it applies the serialized values as they are.
 */
using UnityEngine;

[System.Serializable]
public class LaneSplitterIpadLogo : MonoBehaviour
{

	public float textureWidth;
	public float textureHeight;
	public float regestrationWidth;
	public float regestrationHeight;
	public bool autoPosition = true;
	virtual public void Start ()
	{
		if (autoPosition)
		{
		// The divisions are integer divisions done before the float multiply. For a 1024x768
		// screen this gives width 938.4, height 265.2, x -171.2 and y -60.
		textureWidth = (Screen.width/10)*9.2F;
		textureHeight = (Screen.height/15)*5.2F;
		regestrationWidth = (textureWidth - Screen.width)*2;
		regestrationHeight = (Screen.height/120)*-10;
		}
		this.guiTexture.pixelInset = new Rect(regestrationWidth,regestrationHeight,textureWidth,textureHeight);
	}
}
