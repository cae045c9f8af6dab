/*
 * At Awake, sets the volume of an attached AudioSource from the stored soundVolume preference,
 * divided by damping.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioSourceVolumeAdjust : MonoBehaviour
{
	public AudioSourceVolumeAdjust()
	{
		this.damping = 1f;
	}

	public virtual void Awake()
	{
		AudioSource audioSource = (AudioSource)GetComponent(typeof(AudioSource));
		if (audioSource)
		{
			// The preference defaults to 0.8 when it is unset. With damping 2, a stored 0.8 gives
			// a volume of 0.4.
			audioSource.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f) / this.damping;
		}
	}

	public float damping;
}
