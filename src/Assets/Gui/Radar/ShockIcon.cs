/*
 * Drives an icon facing the camera: percent, from 0 to 1, sets its vertical scale and colour,
 * while alpha fades in and out. SetPercent lerps the scale from initialScale to targetScale and
 * the colour from startColor to endColor, starts a fade-in and schedules a fade-out one second
 * later. Update moves alpha according to fadeDir and turns the icon. SpringUp plays a green
 * stretch-and-hold animation. SetPercent calls made during it are parked, and the latest one is
 * replayed at the end.
 */
using System;
using UnityEngine;

[Serializable]
public class ShockIcon : MonoBehaviour
{
	public Color startColor;

	public Color endColor;

	public float initialScale;

	public float targetScale;

	private Transform _transform;

	private Renderer _renderer;

	[HideInInspector]
	public float percent;

	public float fadeInDuration;

	public float fadeOutDuration;

	/// <summary>
	/// 1 fades in, -1 fades out, 0 holds; Update forces -1 once Time.time reaches fadeOutTime.
	/// </summary>
	private int fadeDir;

	private float fadeOutTime;

	private float alpha;

	private Transform mainCameraTransform;

	private float futurePercent;

	private bool pendingPercent;

	private bool springingUp;

	public ShockIcon()
	{
		startColor = Color.white;
		endColor = Color.red;
		initialScale = 1f;
		targetScale = 0.5f;
		fadeInDuration = 0.5f;
		fadeOutDuration = 0.5f;
		fadeDir = 1;
	}

	public virtual void Awake()
	{
		_transform = transform;
		_renderer = GetComponentInChildren(typeof(Renderer)) as Renderer;
		mainCameraTransform = Camera.main.transform;
	}

	public virtual void Start()
	{
		Restart();
	}

	public virtual void Restart()
	{
		SetPercent(0f, true);
		fadeDir = 1;
		alpha = 0f;
		// Called directly so the first alpha step and the camera facing apply at once instead of
		// on the next frame.
		Update();
	}

	public virtual void SetPercent(float _percent, bool force)
	{
		if (springingUp)
		{
			pendingPercent = true;
			futurePercent = _percent;
		}
		else
		{
			_percent = MathS.Clamp01(_percent);
			// An unchanged value is skipped unless forced; e.g. percent 0.5 with the defaults
			// gives y scale 0.75.
			if (percent != _percent || force)
			{
				percent = _percent;
				float yScale = MathS.LerpUnclamped(initialScale, targetScale, percent);
				Vector3 scale = _transform.localScale;
				scale.y = yScale;
				_transform.localScale = scale;
				_renderer.material.color = Color.Lerp(startColor, endColor, percent);
				fadeDir = 1;
				fadeOutTime = Time.time + 1f;
			}
		}
	}

	public virtual void Alert()
	{
		// Restarts a fade-in only when the icon is fading out below full alpha, or idle and
		// invisible; fade-out is then delayed 2 s.
		if ((!(alpha >= 1f) && fadeDir == -1) || (!(alpha > 0f) && fadeDir == 0))
		{
			fadeDir = 1;
			fadeOutTime = Time.time + 2f;
		}
	}

	public virtual System.Collections.IEnumerator SpringUp()
	{
		if (springingUp)
		{
			yield break;
		}
		springingUp = true;
		alpha = 1f;
		fadeDir = 0;
		fadeOutTime = Time.time + 2f;
		StartCoroutine(GarletecUtils.Wiggle(_transform));
		_renderer.material.color = Color.green;
		// count falls from 1 at 4 per second, about 0.25 s, so the y scale moves from targetScale
		// to initialScale.
		for (float count = 1f; count >= 0f; count -= Time.deltaTime * 4f)
		{
			float yScale = MathS.LerpUnclamped(initialScale, targetScale, count);
			Vector3 scale = _transform.localScale;
			scale.y = yScale;
			_transform.localScale = scale;
			yield return null;
		}
		// Holds initialScale for one second while fadeOutTime keeps the icon visible.
		for (float elapsed = 0f; elapsed < 1f; elapsed += Time.deltaTime)
		{
			Vector3 scale = _transform.localScale;
			scale.y = initialScale;
			_transform.localScale = scale;
			yield return null;
		}
		Vector3 restoredScale = _transform.localScale;
		restoredScale.y = 1f;
		_transform.localScale = restoredScale;
		_renderer.material.color = Color.white;
		springingUp = false;
		// Only the last value parked during the animation is applied.
		if (pendingPercent)
		{
			pendingPercent = false;
			SetPercent(futurePercent, true);
		}
	}

	public virtual void Update()
	{
		if (!(Time.time < fadeOutTime))
		{
			fadeDir = -1;
		}
		if (fadeDir == -1)
		{
			// Rate is 1 / duration per second, e.g. 0.5 s gives 2 per second, so full alpha drains
			// in 0.5 s.
			alpha -= Time.deltaTime * (1 / fadeOutDuration);
			if (!(alpha >= 0f))
			{
				fadeDir = 0;
				alpha = 0f;
			}
			Color color = _renderer.material.color;
			color.a = alpha;
			_renderer.material.color = color;
		}
		else if (fadeDir == 1)
		{
			alpha += Time.deltaTime * (1 / fadeInDuration);
			if (!(alpha <= 1f))
			{
				fadeDir = 0;
				alpha = 1f;
			}
			Color color = _renderer.material.color;
			color.a = alpha;
			_renderer.material.color = color;
		}
		// Keeps the forward axis opposite the camera's view direction each frame.
		_transform.forward = -mainCameraTransform.forward;
	}

	public virtual void Main()
	{
	}
}
