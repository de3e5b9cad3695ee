/*
 * Keeps a shadow plane at a fixed world height beneath its parent object. Awake caches the
 * transforms and renderers and records the starting height and local offset. Each Update reapplies
 * that offset, turns the plane to follow the parent's yaw, pins the height and can fade the plane
 * by the parent's pitch.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShadowPlane : MonoBehaviour
{
    private Vector3 localPos;
	
    // fixed y shadow plane position
	private float ypos;
	
	// cached transform
    private Transform _transform;
	
	// cached renderer
    private Renderer _renderer;
	
    // cached parent transform
    private Transform parentTransform;
    
    // cached parent renderer
    private Renderer parentRenderer;
	
	public bool setAlpha;
    public float alpha = 1;
    public float alphaWithPitchFactor;
    public bool recenterZ;
    
    public virtual void Awake() {
        _transform = this.transform;
        _renderer = this.renderer;
        parentTransform = _transform.parent;
        parentRenderer = parentTransform.renderer;

        // The height is read before any recentering, so later frames pin the plane back to this
        // starting y.
        ypos = _transform.position.y;
        
        // Recentering moves all three axes to the parent's bounds center, and the next statement
        // puts y back.
        if (recenterZ)
            _transform.position = parentTransform.renderer.bounds.center;
        
        _transform.position = new Vector3(
            _transform.position.x,
            ypos,
            _transform.position.z);
        
        // The offset is saved after the adjustments above, and Update reapplies it every frame.
        localPos = _transform.localPosition;
        
        if (setAlpha)
        {
            Color c = _renderer.material.color;
            c.a = alpha;
            _renderer.material.color = c;
        }
    }
    
	// Update is called once per frame
	public virtual void Update () {
        _transform.localPosition = localPos;
        
        if (recenterZ)
        {
            Vector3 pos = _transform.position;
            pos.z = parentTransform.renderer.bounds.center.z;
            _transform.position = pos;
        }
        
        _transform.eulerAngles = new Vector3(270, parentTransform.eulerAngles.y, 0);        

        _transform.position = new Vector3(
                                        _transform.position.x,
                                        ypos,
                                        _transform.position.z);
        
        if (setAlpha)
        {
            Color c = _renderer.material.color;
            // DeltaAngle gives a signed pitch: pitch 350 gives -10, divided by 90 is about -0.11,
            // and with factor 0.9 an alpha of 1 drops to 0.9.
            c.a = alpha + Mathf.DeltaAngle(0, parentTransform.eulerAngles.x) / 90 * alphaWithPitchFactor;
            _renderer.material.color = c;
        }
	}
}
