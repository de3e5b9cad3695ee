/*
 * Switches the tagged ConeHandler's boundary checking on or off when anything enters this trigger,
 * choosing by the activates flag.
 */
using UnityEngine;
using System;

[Serializable]
public class ConeTrigger : MonoBehaviour
{
    private ConeHandler coneHandler;
    public bool activates;

    public virtual void Awake()
    {
        coneHandler = (ConeHandler)GameObject.FindWithTag("ConeHandler").GetComponent(typeof(ConeHandler));
    }

    public virtual void OnTriggerEnter()
    {
        if (coneHandler != null)
        {
            if (activates)
                coneHandler.ActivateCones();
            else
                coneHandler.DeactivateCones();
        }
    }
    public virtual void Main() { }
}
