/*
 * Shows a helmet offer for onTime seconds after it is enabled, then fades the button and its text
 * out over fadeTime and deactivates itself. Tapping it applies the helmet at once. While it is
 * shown, the touch handler's touchRegionFactor is 3; the fade ending, a tap or the player's death
 * each set it back to 8.
 */
using UnityEngine;

[System.Serializable]
public class HelmetButton : MonoBehaviour
{
	public float onTime;
	public float fadeTime = 2f;
	
	public playerScript player;
	public mouseDown mD;
	
	public Renderer textRend;
	
	private float timeStamp;
	private Renderer _renderer;
	private float startTime;
	private bool fade;
	private float percent;
	
	
	
	public virtual void Update()
	{
		if(Time.time > timeStamp + onTime)
		{
			if(!fade)
			{
				fade = true;
				startTime = Time.time;
			}
		
			// Example with fadeTime 2: one second into the fade, percent is 0.5. Clamp01 keeps the
			// alpha between 0 and 1.
			percent = Mathf.Clamp01( 1-((Time.time - startTime) / fadeTime) );
			Color buttonColor = _renderer.material.color;
			buttonColor.a = percent;
			_renderer.material.color = buttonColor;
			Color textColor = textRend.material.color;
			textColor.a = percent;
			textRend.material.color = textColor;
			
			if(percent <= 0) 
			{
				fade = false;				
				gameObject.SetActiveRecursively(false);
				
				mD.touchRegionFactor = 8;
			}
		}
		
		if(!player.isAlive) { gameObject.SetActiveRecursively(false); mD.touchRegionFactor = 8; }
	}
	
	
	public virtual void OnEnable()
	{
		Color buttonColor = _renderer.material.color;
		buttonColor.a = 1;
		_renderer.material.color = buttonColor;
		Color textColor = textRend.material.color;
		textColor.a = 1;
		textRend.material.color = textColor;
		fade = false;
		timeStamp = Time.time;
		
		mD.touchRegionFactor = 3;
	}
	
	
	public virtual void Awake()
	{
		_renderer = renderer;
	}
	
	
	public virtual void OnFingerUp()
	{
		player.ApplyHelmet();
		fade = false;
		gameObject.SetActiveRecursively(false);
		
		mD.touchRegionFactor = 8;
	}
}
