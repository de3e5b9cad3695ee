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
		SetPercent((float)0, true);
		fadeDir = 1;
		alpha = (float)0;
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
			if (percent != _percent || force)
			{
				percent = _percent;
				float num = MathS.LerpUnclamped(initialScale, targetScale, percent);
				Vector3 vector = _transform.localScale;
				float num2;
				vector.y = num2 = num;
				Vector3 vector2;
				_transform.localScale = vector2 = vector;
				_renderer.material.color = Color.Lerp(startColor, endColor, percent);
				fadeDir = 1;
				fadeOutTime = Time.time + (float)1;
			}
		}
	}

	public virtual void Alert()
	{
		if ((!(alpha >= (float)1) && fadeDir == -1) || (!(alpha > (float)0) && fadeDir == 0))
		{
			fadeDir = 1;
			fadeOutTime = Time.time + (float)2;
		}
	}

	public virtual System.Collections.IEnumerator SpringUp()
	{
		if (springingUp)
		{
			yield break;
		}
		springingUp = true;
		alpha = (float)1;
		fadeDir = 0;
		fadeOutTime = Time.time + (float)2;
		StartCoroutine(GarletecUtils.Wiggle(_transform));
		_renderer.material.color = Color.green;
		for (float count = 1f; count >= (float)0; count -= Time.deltaTime * (float)4)
		{
			float num = MathS.LerpUnclamped(initialScale, targetScale, count);
			Vector3 vector = _transform.localScale;
			float num2;
			vector.y = num2 = num;
			_transform.localScale = vector;
			yield return null;
		}
		for (float count2 = (float)0; count2 < 1f; count2 += Time.deltaTime)
		{
			Vector3 vector2 = _transform.localScale;
			float num3;
			vector2.y = num3 = initialScale;
			_transform.localScale = vector2;
			yield return null;
		}
		float num4;
		float num5 = num4 = 1f;
		Vector3 vector3;
		Vector3 vector4 = vector3 = _transform.localScale;
		float num6;
		vector4.y = num6 = num5;
		Vector3 vector5;
		_transform.localScale = vector5 = vector4;
		_renderer.material.color = Color.white;
		springingUp = false;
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
			alpha -= Time.deltaTime * (1 / fadeOutDuration);
			if (!(alpha >= (float)0))
			{
				fadeDir = 0;
				alpha = (float)0;
			}
			float num;
			float num2 = num = alpha;
			Color color;
			Color color2 = color = _renderer.material.color;
			float num3;
			color2.a = num3 = num2;
			Color color3;
			_renderer.material.color = color3 = color2;
		}
		else if (fadeDir == 1)
		{
			alpha += Time.deltaTime * (1 / fadeInDuration);
			if (!(alpha <= (float)1))
			{
				fadeDir = 0;
				alpha = (float)1;
			}
			float num4;
			float num5 = num4 = alpha;
			Color color4;
			Color color5 = color4 = _renderer.material.color;
			float num6;
			color5.a = num6 = num5;
			Color color6;
			_renderer.material.color = color6 = color5;
		}
		_transform.forward = -mainCameraTransform.forward;
	}

	public virtual void Main()
	{
	}
}
