/*
 * Moves one traffic car along negative z and plays its sounds. Restart turns the car back on with
 * a random color and sets the times for a pass-by sound and a possible horn. Update moves the car
 * each frame and switches it off once it passes z -200. It also plays each sound at most once
 * after its time has come.
 */
using UnityEngine;

[System.Serializable]
public class moveCar : MonoBehaviour {

	public bool random = true;
	
	public float startMoving;
	public bool bikeIsMoving;
	public int horn;
	
	public AudioClip honkhorn1;
	public AudioClip honkhorn2;
	public AudioClip honkhorn3;
	public AudioClip honkhorn4;
	
	public AudioClip carPassBy1;
	public AudioClip carPassBy2;
	public AudioClip carPassBy3;
	public AudioClip carPassBy4;
	
	public Color[] carColors = new Color[]{new Color(1,1,1,1),new Color(0.1f,0.1f,0.1f,1),new Color(1,0.2f,0.2f,1),new Color(0.2f,1,0.2f,1),new Color(0.2f,0.2f,1,1),new Color(1,1,0,1), new Color(0.5f,0.5f,0.5f,1)};

	// Time Stamps
	public float hornTime;
	public bool playedHorn;
	
	public float passByTime;
	public bool playedPassBy;
	
	public virtual void Restart () {
		gameObject.SetActiveRecursively(true);
		if( renderer ){
			renderer.material.color = carColors[Random.Range(0,carColors.Length)];
		}
		// The horn check starts between 0.1 and 1 second after restart, and the pass-by sound
		// check starts 0.5 seconds after restart.
		hornTime = Time.time+Random.Range(0.1f,1.0f);
		playedHorn = false;
		
		passByTime = Time.time+0.5f;
		playedPassBy = false;
	}
	
	public virtual void Update () {
		if (SystemInfo.deviceModel == "iPad") {
			Vector3 pos = transform.position;
			pos.z = pos.z - (0.664f);
			transform.position = pos;
		}
		else {
			Vector3 pos = transform.position;
			// Moves 40 units per second, scaled by frame time.
			pos.z = pos.z - (40 *Time.deltaTime);
			transform.position = pos;
		}
		
		// Switching off the car and its children ends its updates until Restart is called again.
		if(transform.position.z < -200)gameObject.SetActiveRecursively(false);
		
		if( Time.time >= passByTime && !playedPassBy ){
			int passRandom = Random.Range(0,5);
			if( passRandom == 1 ){
				audio.PlayOneShot(carPassBy1);
			} else if( passRandom == 2 ){
				audio.PlayOneShot(carPassBy2);
			} else if( passRandom == 3 ) {
				audio.PlayOneShot(carPassBy3);
			} else {
				audio.PlayOneShot(carPassBy4);
			}
			
			playedPassBy = true;
		}
		
		
		if( Time.time >= hornTime && !playedHorn ){
			int ranNum = Random.Range(0,10);
			// Random.Range with ints leaves out the maximum, so only 8 or 9 pass, which is a
			// 2-in-10 chance of a horn; on any other roll playedHorn is set with no sound.
			if( ranNum > 7 ){
				int honkRandom = Random.Range(0,5);
				if( honkRandom == 1 ){
					audio.clip = honkhorn1;
					audio.Play();
				}
				else if( honkRandom == 2 ){
					audio.clip = honkhorn2;
					audio.Play();
				}
				else if( honkRandom == 3 ){
					audio.clip = honkhorn3;
					audio.Play();
				}
				else if( honkRandom == 4 ){
					audio.clip = honkhorn4;
					audio.Play();
				}  else {
					// A honk roll of 0 leaves playedHorn false, so the whole horn roll is repeated
					// on the next frame.
					playedHorn = false;
					return;
				}

			}
			playedHorn = true;
		}

	}
	
}
