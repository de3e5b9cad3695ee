/*
 * Times from Start until the first collision with a "RoadCollision" collider, logs that air time,
 * and shows the "KryptonFly" achievement if it is at least 2 seconds.
 */
using UnityEngine;

[System.Serializable]
public class KryptonAchievement : MonoBehaviour
{
	private bool hit;
	private float startTime;
	
	
	public virtual void Start()
	{
		startTime = Time.time;
	}
	
	
	public virtual void OnCollisionEnter(Collision other)
	{
		if(!hit)
		{
			if(!other.collider.CompareTag("RoadCollision")) return;
			
			print("Krypton air time: " + (Time.time - startTime));
			
			// Set before the time check, so only the first road contact counts.
			hit = true;
			
			if(Time.time - startTime < 2) return;
			
			var achievementUI  = (AchievementUI) GameObject.FindWithTag("AchievementUI").GetComponent(typeof(AchievementUI));
			achievementUI.ShowAchievement("KryptonFly");
		}
	}
}
