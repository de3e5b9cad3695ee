/*
 * Turns a speedometer needle and fades the dial and needle in or out. SetSpeedoNeedle divides the
 * speed by the value stored through SetMaxSpeed and turns the needle to match. The fade methods
 * set a direction flag and a start time, and Update uses them to ramp the alpha of both materials
 * over one second. Restart clears both flags.
 */
using UnityEngine;

[System.Serializable]
public class SpeedoNeedle : MonoBehaviour {
    public GameObject speedo;
    [HideInInspector]
    public float maxSpeed;
    private float percent = 0;
    private bool fadeUp, fadeDown;
    private float timeStamp;
    private float curNeedlePercent;

    public virtual void Restart()
    {
        fadeUp = false;
        fadeDown = false;
    }

    public virtual void SetSpeedoNeedle(float playerSpeed)
    {
        curNeedlePercent = playerSpeed/maxSpeed;
        // Maps 0 to 1 of max speed onto -140 to 140 degrees: 60 out of 120 gives 0.5, and
        // 280*0.5-140 = 0, which is straight up.
        float newAngle = 280*curNeedlePercent - 140;   //just happens to work out that playerspeed/maxSpeed gets you as a percentage from -140 to 140
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, newAngle);
    }
    
    public virtual void SetMaxSpeed(float curMaxSpeed)
    {
        maxSpeed = curMaxSpeed;
    }
    
    public virtual void FadeUpSpeedo()
    {
        fadeUp = true;
        fadeDown = false;
        timeStamp = Time.time;
    }

    public virtual void FadeDownSpeedo()
    {
        fadeDown = true;
        fadeUp = false;
        timeStamp = Time.time;
    }   
    
    public virtual void Update()
    {
        if(fadeUp && percent < 1.0f)
        {
            // Alpha rises with the seconds since FadeUpSpeedo and caps at 1; once it reaches 1,
            // the flag clears on the next frame.
            percent = Mathf.Min((Time.time - timeStamp) / 1, 1.0f);
            
            speedo.renderer.material.color = new Color(speedo.renderer.material.color.r, speedo.renderer.material.color.g, speedo.renderer.material.color.b, percent);
            this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, percent);
        }
        else if(fadeUp)
            fadeUp = false;
        
        if(fadeDown && percent > 0.0f)
        {
            // Counts down from full opacity from the fade's start time, whatever alpha an
            // unfinished fade up had reached.
            percent = 1 - Mathf.Min((Time.time - timeStamp) / 1, 1.0f);
            
            speedo.renderer.material.color = new Color(speedo.renderer.material.color.r, speedo.renderer.material.color.g, speedo.renderer.material.color.b, percent);
            this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, percent);
        }
        else if(fadeDown)
            fadeDown = false;
    }
}
