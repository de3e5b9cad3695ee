using UnityEngine;

[System.Serializable]
public class CharDescription : MonoBehaviour {
	
	/*
	 NOTE
	 The Character description can be applied to anything else wanted
	 which is why it's called CharDescription and not BikerDescription.
	 */

	public string bikeSettingsName = "default";
	public string characterName = "Jake";
	public string textDescription = "Jake Melton has made a lot of mistakes in his life\nbut missing his wedding won't be one of them.";
	public string abilityList = "Wheelie";
	public string jpgImageName = "RedSportBike.jpg";
		
	public AudioClip selectSound;
	
	public bool comingSoon;

}
