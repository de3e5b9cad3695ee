/*
 * Serializable description of a purchasable bike: identity, class, pictures, price, prefab name
 * and UI sound, plus hidden runtime state for ownership, button position and UI object.
 */
using UnityEngine;

[System.Serializable]
public class BikePrefab
{
    public string id;
    public BikeClass bikeClass;
    public Material bikePicture;
    public string bikeJpegName;
    public string name;
    public int price = 0;
    public string description;
    public string prefabName;
    public AudioClip uiSelectSound;
    [HideInInspector]
    public bool isBought;
    [HideInInspector]
    public float buttonPositionX;
    [HideInInspector]
    public GameObject uiObject;
}
