using UnityEngine;
using System;

[Serializable]
public class DrivingCharacter : MonoBehaviour
{

    public GameObject[] characters;
    private int charSelect;
    private GameObject[] instantiatedChars;

    /// <summary>
    /// Creates one instance of every prefab up front, at the local origin with identity rotation
    /// and unit scale. Switching characters later is then only an activation toggle. An empty
    /// characters array gives an empty instantiatedChars.
    /// </summary>
    public virtual void Awake()
    {

        instantiatedChars = new GameObject[characters.Length];
        for (int i = 0; i < characters.Length; i++)
        {
            GameObject character = (GameObject)Instantiate(characters[i], Vector3.zero, Quaternion.identity);
            character.transform.parent = transform;
            character.transform.localRotation = Quaternion.Euler(0, 0, 0);
            character.transform.localPosition = new Vector3(0, 0, 0);
            character.transform.localScale = new Vector3(1, 1, 1);
            instantiatedChars[i] = character;
        }

    }

    // Called whenever the object's active state is set to true
    public virtual void OnEnable()
    {
        // Choose a random character from the instantiated characters
        charSelect = UnityEngine.Random.Range(0, instantiatedChars.Length);

        // Disable all of the other characters in the character array
        for (int i = 0; i < instantiatedChars.Length; i++)
        {
            // The int overload of Random.Range never returns its upper bound, so charSelect is
            // always a valid index. Exactly one character is active after each enable.
            if (i != charSelect)
            {
                instantiatedChars[i].SetActiveRecursively(false);
            }
            else
                instantiatedChars[i].SetActiveRecursively(true);
        }

    }
    public virtual void Main() { }
}
