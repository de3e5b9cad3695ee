/*
 * While the bus is at z 5 or less and the player is alive, each new player pose starts the
 * particle effect and the happy sound once. Every such frame also asks the player to check its
 * pose score.
 */
using UnityEngine;

[System.Serializable]
public class TourBus : MonoBehaviour {

    public ParticleEmitter effect;
    public AudioClip happyAudio;
    public playerScript player; 
    private bool showingPose;
    
    public void Start() {
        effect = transform.Find("LoveParticles").GetComponent<ParticleEmitter>();
        player = GameObject.FindWithTag("Player").GetComponent<playerScript>();
    }
    
    public void Restart() {
        showingPose = false;
    }

    public void Update () {
        if ( transform.position.z > 5 || !player.isAlive ) return;
        
        if ( !showingPose ) {
            if ( player.inPose ) {
                ShowOffPose();
                
                showingPose = true;
            }
        }
        else if ( showingPose && !player.inPose ) showingPose = false;
        
        player.CheckPoseScore();
    }

    public void ShowOffPose() {
        if ( effect != null && happyAudio != null ) {
            effect.emit = true;
    
            audio.clip = happyAudio;
            audio.loop = false;
            audio.Play();
        }
    }
}
