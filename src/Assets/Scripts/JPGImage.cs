using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class JPGImage : MonoBehaviour
{
	public bool loadOnStart;
	public string jpgTextAssetName;
	
	private Dictionary<string, Texture2D> texDict;
	
	public JPGImage()
	{
		texDict = new Dictionary<string, Texture2D>();
	}
	
	virtual public void Start()
	{
		if(loadOnStart && jpgTextAssetName != string.Empty)
		{	
			Load();
		}
	}
	
	virtual public void Load()
	{
		SetImage(jpgTextAssetName, true);
	}
	
	/// <summary>
	/// Lazily sets the image name for the texture.  Call with loadImmediately set to true
	/// to have the texture load from disk instantly.
	/// </summary>
	virtual public void SetImage(string jpgName, bool loadImmediately)
	{
		jpgTextAssetName = jpgName;
		
		if(texDict.ContainsKey(jpgName)) //this texture may have already been loaded
		{
			this.renderer.material.mainTexture = texDict[jpgName];
		}
		else if(loadImmediately) //the texture hasn't been loaded
		{
			Refresh();
		}
	}
	
	/// <summary>
	/// Returns the name of the image. (Usually when it has been loaded)
	/// </summary>
	virtual public string GetImageName()
	{
		return jpgTextAssetName;
	}
	
	private void Refresh()
	{
		Texture2D imageTexture = new Texture2D(4, 4);
			
		TextAsset jpg = Resources.Load("Images/"+jpgTextAssetName) as TextAsset;
	
		imageTexture.LoadImage(jpg.bytes);
	
		imageTexture.wrapMode = TextureWrapMode.Clamp;
	
		this.renderer.material.mainTexture = imageTexture;
		
		if(!texDict.ContainsKey(jpgTextAssetName))
			texDict.Add(jpgTextAssetName, imageTexture);
	}
}
