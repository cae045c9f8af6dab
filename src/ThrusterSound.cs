/*
 * Sets the audio source's volume from the soundVolume preference each time the object is enabled.
 * After one second it lowers the volume by 0.1 per second while it is above zero, so 0.8 fades out
 * about eight seconds later.
 */
using UnityEngine;

[System.SerializableAttribute()]
public class ThrusterSound : MonoBehaviour
{
	private float volume;
	private AudioSource audioSource;
	float startDampingTime = 1.0f;
	float dampingFactor = 0.1f;
	float startTime;
	
	public virtual void OnEnable()
	{
		this.audioSource=(AudioSource)this.GetComponent(typeof(AudioSource));
		this.volume=UnityEngine.PlayerPrefs.GetFloat("soundVolume",0.8f);
		if(audioSource)
			audioSource.volume = volume;
		// Resetting on enable restarts the one-second delay before fading each time the object is
		// switched on.
		startTime = 0;
	}
	
	public virtual void Update()
	{
		startTime = startTime+UnityEngine.Time.deltaTime;
		if(startTime >= startDampingTime)
		{
			if(audioSource && audioSource.volume > 0)
				audioSource.volume = audioSource.volume - dampingFactor*UnityEngine.Time.deltaTime;
		}
	}
}
