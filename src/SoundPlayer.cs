using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using System.Linq;


/// <summary>
/// Maps each ESound to one or more clips. When several entries share a name, one is picked at
/// random on each play.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	[System.Serializable]
	public class Sound
	{
		public ESound name;
		public AudioClip clip;
		public float volume = 1f;
	}

	public enum ESound
	{
		ButtonClick = 0,
		Hint = 1,
		InventoryDrag = 2,
		InventoryDrop = 3,
		InventoryDropBad = 4,
		EmptyTrash = 5,
		Feed = 6,
		Water = 7,
		Clean = 8,
		DoorOpen = 9,
		DoorClose = 10,
		NewClient = 11,
		StableFeed = 12,
		StableWater = 13,
		StableClean = 14,
		NewQuest = 15,
		NpcMatchingSuccess = 16,
		NpcMatchingFail = 17,
		Invalid = 18,
		SplatSound = 19,
		ItemDrag3D = 20,
		popup_open = 21,
		popup_open_quest = 22,
		mb_feedPompejicat = 23,
		Feed_Kid = 24,
		Drink_Kid = 25,
		Clean_Kids = 26,
		/// <summary>
		/// COUNT must stay last; it sizes the lookup array in Start. Unity stores enum fields as
		/// numbers, so renumbering changes which sound inspector entries refer to.
		/// </summary>
		COUNT = 27,
	}

	/// <summary>
	/// List of sounds to be mapped with the enum
	/// </summary>
	public List<Sound> sounds;

	/// <summary>
	/// list of sounds that is used for mapping with the enum
	/// </summary>
	private List<AudioClipEx>[] clips;

	private class AudioClipEx
	{
		public AudioClip clip;
		public float volume;
		
		public AudioClipEx(AudioClip clip, float volume)
		{
			this.clip = clip;
			this.volume = volume;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// One list per enum value. Values with no entry stay null, and Play treats them as silent.
		clips = new List<AudioClipEx>[(int)ESound.COUNT];

		foreach(Sound mSound in sounds)
		{
			int nIndex = (int)mSound.name;
			if (clips[nIndex] == null)
				clips[ nIndex] = new List<AudioClipEx>();
			clips[nIndex].Add(new AudioClipEx(mSound.clip, mSound.volume));
		}
	}

	/// <summary>
	/// Play sound either called from UI or from other caller in X,Y 2D space that is cast to X,Y,Z 3D space
	/// </summary>
	/// <param name="sound">ESound enum to be called to indicate which sound to play</param>
	public void Play(ESound sound)
	{
		int idx = (int)sound;
		// Plays at this object's position.
		Play(clips[idx], transform.position);
	}

	public void Play(ESound sound, Vector3 position)
	{
		int idx = (int)sound;
		Play(clips[idx], position);
	}

	private void Play(List<AudioClipEx> clipList, Vector3 position)
	{
		if (clipList != null && clipList.Count > 0)
		{
			// The int overload of Random.Range excludes the maximum, so every index can be picked.
			int rndIdx = clipList.Count > 1 ? UnityEngine.Random.Range(0, clipList.Count) : 0;
			AudioClipEx clipEx = clipList[rndIdx];
			if (clipEx != null && clipEx.clip != null)
			{
				AudioSource.PlayClipAtPoint(clipEx.clip, position, clipEx.volume);
			}
		}
	}

	private static SoundPlayer instance;
	/// <summary>
	/// Found once by scene search and cached afterwards.
	/// </summary>
	public static SoundPlayer Instance
	{
		get
		{
			if( null == instance )
				instance = (SoundPlayer) FindObjectOfType( typeof( SoundPlayer ) );
			return instance;
		}
	}

	/// <summary>
	/// sound playing coroutine to gradual increasing/decreasing volume - result will be on/off respectively
	/// </summary>
	/// <param name="audioSource">AudioSource in scene as as reference before applying volume changes</param>
	/// <param name="fadeDir">1 for increasing and -1 to decreasing</param>
	/// <param name="volume">sound max volume level</param>
	public void FadeSound(AudioSource audioSource, float fadeDir, float volume)
	{
		StartCoroutine(FadeSoundRoutine(audioSource, fadeDir, volume));
	}

	static IEnumerator FadeSoundRoutine(AudioSource audioSource, float fadeDir, float volume)
	{
		// Real time is used, so fades keep running while Time.timeScale is 0.
		float fAccTime = Time.realtimeSinceStartup;
		if (fadeDir > 0f) // fade in
		{
			if (!audioSource.isPlaying)
			{
				audioSource.volume = 0f;
				audioSource.Play();
			}
			
			while (audioSource.volume < volume)
			{
				// Volume changes by fadeDir per second. With fadeDir 1, going from 0 to 0.5 takes
				// half a second.
				audioSource.volume += (fadeDir * (Time.realtimeSinceStartup - fAccTime));
				fAccTime = Time.realtimeSinceStartup;
				yield return null;
			}
			
			// clamp
			audioSource.volume = volume;
		}
		else // fade out
		{
			
			while (audioSource.volume > 0f)
			{
				audioSource.volume += (fadeDir * (Time.realtimeSinceStartup - fAccTime));
				fAccTime = Time.realtimeSinceStartup;
				yield return null;
			}
			
			// Clamps any overshoot below zero before stopping.
			audioSource.volume = 0f;
			audioSource.Stop();
		}
	}
}
