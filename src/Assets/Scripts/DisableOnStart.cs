/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;
using System;

[Serializable]
public class DisableOnStart : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {
        gameObject.active = false;
    }
    public virtual void Main() { }
}
