/*
 * Flashes a warning image and text on and off while the component is enabled, and drives a
 * tire-warning sound through FlatTireAudio. Enabling starts the warning and resets the flash
 * clock, and disabling ends it and hides both visuals.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class NailWarning : MonoBehaviour
{
	public float flashSpeed = 6;
	[HideInInspector]
	public GameObject _gameObject;
	public GameObject warningText;
	public FlatTireAudio fltTireAudio;
	
	private float startTime;
	private int audioCount;
	private bool wasOn;

	public virtual void Awake()
	{
		_gameObject = this.gameObject;
	}
	
	public virtual void Start()
	{
		_gameObject.active = false;
		warningText.active = false;
	}
	
	public virtual void Update()
	{
		// The phase flips every 1/flashSpeed seconds after enabling. At flashSpeed 6, 0.1 s rounds
		// 0.6 to 1 (on), and 0.3 s rounds 1.8 to 2 (off).
		int flashPhase = Mathf.RoundToInt((Time.time-startTime)*flashSpeed)%2;
		if(flashPhase != 0)
		{
			guiTexture.enabled = true;
			warningText.active = true;
			if(!wasOn)
			{
				audioCount++;
				if(audioCount == 2)
					audioCount = 0;
				if(audioCount == 1)
					fltTireAudio.PlayWarningSound();
			}
		}
		else
		{
			guiTexture.enabled = false;
			warningText.active = false;
		}
		
		wasOn = (flashPhase == 1);
	}
	
	public virtual void OnEnable()
	{
		fltTireAudio.StartWarning();
		startTime = Time.time;
		guiTexture.enabled = false;
		_gameObject.active = true;
		warningText.active = false;
		audioCount = 0;
	}
	
	public virtual void OnDisable()
	{
		fltTireAudio.EndWarning();
		_gameObject.active = false;
		warningText.active = false;
	}

	public virtual void Main()
	{
	}
}
