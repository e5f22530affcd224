/*
 * Keeps background music going: a random clip starts in Awake, and every half second a stopped
 * source gets another random clip, which may repeat. mBgSounds must hold at least one clip.
 */
using System;
using UnityEngine;

public class BgSound : MonoBehaviour
{	
	public AudioClip[] mBgSounds;
	private AudioSource mAudioSource;
	private float time;
	private void Awake()
	{
		mAudioSource = GetComponent<AudioSource>();
		if(mAudioSource == null)
		{
			mAudioSource = gameObject.AddComponent<AudioSource>();
		}
		PlayBgMusic();
	}
	
	private void Update()
	{
		time+=Time.deltaTime;
		if(time > 0.5f)
		{
			time = 0;
			if(!mAudioSource.isPlaying)
			{
				PlayBgMusic();
			}
		}
	}
	
	private void PlayBgMusic()
	{
		mAudioSource.clip = mBgSounds[UnityEngine.Random.Range(0,mBgSounds.Length)];
		mAudioSource.Play();
	}
}
