/*
 * Adds no runtime behavior, because both of its methods have empty bodies.
 */
using UnityEngine;
using System;

[Serializable]
public class DisableOnOldDevices : MonoBehaviour
{
    public virtual void Start()
    {
    }
    public virtual void Main() { }
}
