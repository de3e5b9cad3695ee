/*
 * Reacts to trigger contacts by sending named messages to objects found by tag, then makes the
 * collider solid for a moment. OnTriggerEnter records the hit time and raises disableCollision.
 * Update keeps isTrigger off until half a second has passed, then restores it.
 */
using UnityEngine;
using System;

[Serializable]
public class CollisionDetection : MonoBehaviour
{
    public String[] objectsToSendMessageTag;
    public String[] tagMessages;
    public bool broadcastMessage;
    public bool destroyOnCollision;
    public bool disableCollision;
    public float disableTime;
    public bool checkForSpecificTag;
    public String colliderTag;
    private float collisionHitTime;
    private GameObject currentGameObject;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (checkForSpecificTag)
        {
            // Only respond if the other objects tag matches the colliderTag
            if (other.gameObject.tag != colliderTag)
                return;
        }

        collisionHitTime = Time.time;
        disableCollision = true;

        // The two arrays are paired by index. A length mismatch skips all messages and the
        // destroy, but the collider still goes solid.
        if (objectsToSendMessageTag == null || tagMessages == null || objectsToSendMessageTag.Length != tagMessages.Length)
            return;

        for (int i = 0; i < objectsToSendMessageTag.Length; i++)
        {
            currentGameObject = GameObject.FindWithTag(objectsToSendMessageTag[i]);

            if (broadcastMessage)
                currentGameObject.BroadcastMessage(tagMessages[i], 0.0f, SendMessageOptions.DontRequireReceiver);
            else
                currentGameObject.SendMessage(tagMessages[i], 0.0f, SendMessageOptions.DontRequireReceiver);
        }

        if (destroyOnCollision)
            Destroy(gameObject);

    }

    public virtual void Update()
    {
        if (disableCollision)
        {
            this.collider.isTrigger = false;

            // Each new hit refreshes collisionHitTime, so the collider stays solid until 0.5
            // seconds after the latest contact.
            if (Time.time - collisionHitTime > 0.5f)
            {
                this.collider.isTrigger = true;
                disableCollision = false;
            }
        }
    }
    public virtual void Main() { }
}
