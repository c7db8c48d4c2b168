/*
 * Crossfades two AudioSources toward per-track targets scaled by masterVolume, stepping each by
 * its musicVolumeDelta per second of the controller's realtimeDelta. A track fades up only while
 * the other is not playing, so a fade-in waits until the other has faded to zero and stopped.
 */
using UnityEngine;


public class MusicControl : MonoBehaviour {
	public AudioClip[] musicTracks;    
	public AudioSource[]  musicPlayerTracks;
	public float[] musicVolumeDelta;
	public float masterVolume;
	private float[] targetVolumes = new float[2];
	private int nextTrack;  
	
	private int newIndex;
	public GameObject gameControl;
	private GameControllerScript gameControllerScript;
	
	// Use this for initialization
	void Start () {
	
		gameControllerScript = gameControl.GetComponent<GameControllerScript>();
		
		
	}
	// Update is called once per frame
	void Update () {
		for (int i = 0; i <2;i++) { 
			float targetVolume = targetVolumes[i]*masterVolume;
			
			if (musicPlayerTracks[i].volume < targetVolume && !musicPlayerTracks[(i+1)%2].isPlaying) {
				
				musicPlayerTracks[i].volume += gameControllerScript.realtimeDelta * musicVolumeDelta[i];
				if (musicPlayerTracks[i].volume > targetVolume) {
					musicPlayerTracks[i].volume = targetVolume;
				}
			}
			if (musicPlayerTracks[i].volume > targetVolume) {
				musicPlayerTracks[i].volume -= gameControllerScript.realtimeDelta * musicVolumeDelta[i];
				if (musicPlayerTracks[i].volume < targetVolume) {
					 musicPlayerTracks[i].volume = targetVolume;
				}
			}
			// A track at zero volume is stopped; any other is kept playing.
			if (musicPlayerTracks[i].volume == 0) {
				musicPlayerTracks[i].Stop();
			} else if (!musicPlayerTracks[i].isPlaying) {
				musicPlayerTracks[i].Play();	
			}
		}
		
		
		
	}
	
	public void restartTrack( int index ) {
		musicPlayerTracks[index].time =0;
	}
	/// <summary>
	/// fadeFactor is the per-second volume step; 0.2 takes five seconds from 0 to 1.
	/// </summary>
	public void setTrackTargetVolume(int index, float volume, float fadeFactor = 0.2f) {
		targetVolumes[index]= volume;
		musicVolumeDelta[index] = fadeFactor;
		
	}
	public void setMasterVolume(float volume) {  
		
		masterVolume = volume;  
	}
	
	public void setTrackVolume (int index, float volume) {
	
		targetVolumes[index] = volume;
		// Zeroing the live volume makes the track fade up from silence.
		musicPlayerTracks[index].volume = 0;
	}
	
} //end class
