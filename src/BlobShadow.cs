/*
 * Keeps a flat shadow object beneath a renderer. Awake spawns the shadow from a prefab as a child;
 * each Update resizes it to the renderer's horizontal footprint, places it at a fixed height under
 * the renderer or under an offset transform, and fades it as the height above it grows. The
 * prefab's own alpha is stored once and used as the ceiling for the per-frame alpha.
 */
using UnityEngine;

[System.Serializable]
public class BlobShadow : MonoBehaviour
{
	private Transform _transform;
	private Renderer _renderer;
	
	public GameObject shadowPrefab;
	public Vector2 shadowSize = Vector2.one;
	public float shadowStrength = 1;
	public float attenuationScale = 1;
	public Transform keyOffTransform;
	public Vector3 keyOffset = Vector3.zero;
	public bool shadowFollowsParentObject = true;

	private Vector3 initialScale;
	public bool scaleXAxis = true;
	public bool scaleYAxis = true;
	
	public bool setEulerToZero = false;
	
	private GameObject shadowObject;
	private Renderer shadowObjectRenderer;
	private Transform shadowObjectTransform;
	private float shadowAlpha = 1;
	
	private bool didStart;
	
	public void OnEnable ()
	{
	}

	public void Awake ()
	{
		if(shadowObject == null)
			SetupShadowObject();
		didStart = true;	
	}
	
	public void OnDisable()
	{
	}

	public void SetupShadowObject ()
	{
		_transform = transform;
		_renderer = renderer;
		// The -90 rotation about X lays the flat prefab on the ground; setEulerToZero undoes this
		// below.
		shadowObject = Instantiate (shadowPrefab, transform.position, Quaternion.Euler (-90, 0, 0)) as GameObject;
		shadowObject.transform.parent = transform;
		shadowObjectRenderer = shadowObject.renderer;
		shadowObjectTransform = shadowObject.transform;

		// The prefab alpha is kept as the maximum, and the live alpha starts at zero until the
		// first Update sets it.
		shadowAlpha = shadowObjectRenderer.material.color.a;

		// The shadow is rotated, so its local X takes the bounds width and its local Y takes the
		// bounds depth (z).
		initialScale = new Vector3(
			_renderer.bounds.size.x * shadowSize.x,
			_renderer.bounds.size.z * shadowSize.y,
			0.001f);

		shadowObjectRenderer.material.color = new Color (shadowObjectRenderer.material.color.r, shadowObjectRenderer.material.color.g, shadowObjectRenderer.material.color.b, 0);

		if(setEulerToZero)
			shadowObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
	}

	public void Update ()
	{
		if (shadowObjectTransform == null)
			return;
		 // An axis that is not scaled keeps the size computed in SetupShadowObject.
		 var x = scaleXAxis ? _renderer.bounds.size.x * shadowSize.x : initialScale.x;
		 var y = scaleYAxis ? _renderer.bounds.size.z * shadowSize.y : initialScale.y;
		shadowObjectTransform.localScale = new Vector3(x, y, 0.001f);
		
		// The height at which the shadow fades out fully: the larger horizontal extent times
		// attenuationScale.
		var maxSize = Mathf.Max(_renderer.bounds.size.x, _renderer.bounds.size.z) * attenuationScale;

		float eleation;

		if (keyOffTransform)
		{
			eleation = Mathf.Max(keyOffTransform.position.y + keyOffset.y - shadowObjectTransform.position.y, 0.00001f);
			// The shadow always sits at world height 0.1, offset by keyOffset when keyOffTransform
			// is set.
			shadowObjectTransform.position = new Vector3(keyOffTransform.position.x + keyOffset.x, 0.1f, keyOffTransform.position.z + keyOffset.z);
		}
		else
		{
			eleation = Mathf.Max(_renderer.bounds.min.y - shadowObjectTransform.position.y, 0.00001f);
			shadowObjectTransform.position = new Vector3(_renderer.bounds.center.x, 0.1f, _renderer.bounds.center.z);
		}

		// For example, with maxSize 2, elevation 0.5 and strength 1, alpha is 0.75; with a stored
		// prefab alpha of 0.8, the final alpha is 0.6.
		float alpha = Mathf.Clamp((1 - eleation / maxSize) * shadowStrength, 0, 1);

		float alphaBuffer = alpha * shadowAlpha;

		shadowObjectRenderer.material.color = new Color (shadowObjectRenderer.material.color.r, shadowObjectRenderer.material.color.g, shadowObjectRenderer.material.color.b, alphaBuffer);
		
		if(shadowFollowsParentObject)
			shadowObjectTransform.eulerAngles = new Vector3(270, _transform.eulerAngles.y, 0);
	}
}
