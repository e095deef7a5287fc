using UnityEngine;
using System.Collections.Generic;


// -------------------------------------------------------------------
/// Atmo sound player is placed in each scene and provides a background ambiant noise
/// and occasional random "spooky" sounds.
/// See atmoSoundPlayer prefab. Can be tweaked/extended.
// -------------------------------------------------------------------
public class AtmoSoundPlayer : MonoBehaviour
{
	// default ATMO background sound
	public AudioClip defaultAtmo;
	public float defaultAtmoVolume = 1f;

	// fading between atmo tracks
	public float FadeTime = 1f;
	public float GlobalAreaVolume = 1f;

	// defines areas in the game where the ATMO sounds change (e.g. forest)
	// all places where atmo sound is not defined, default atmo will be played
	public List<AtmoSoundArea> soundAreas = new List<AtmoSoundArea>();

	//
	// random spooky sounds
	//
	// list of sounds - one  will be picked randomly and played at a random time in the range
	// [RandomSoundIntervalMin, RandomSoundIntervalMax]. tweak by hand - check if the are plays at the right time.
	// one possible cause is that AtmoSoundPlayer.SetActive(true) is called at a random time during the first seconds
	// of the level.
	public List<AudioClip> randomSounds = new List<AudioClip>();
	public float RandomSoundIntervalMin = 5f;
	public float RandomSoundIntervalMax = 10f;
	public float RandomSoundVolume = 1f;
	// tweak this if the player should be able to move around in the level freely.
	// in that case the ATMO areas should be connected so that fading is smooth.
	public Vector2 TestPointOffset = Vector2.zero;

	// data for fading between atmo tracks
	// first atmo = 0, second atmo = 1
	GameObject[] atmoObject = new GameObject[2];
	/// <summary>
	/// Target volume of each track. Fading multiplies it by GlobalAreaVolume.
	/// </summary>
	float[] atmoVolume = new float[2];
	/// <summary>
	/// -1 means stopped. Update then skips both area checks and fading.
	/// </summary>
	int activeAtmo = -1;

	// current atmo area
	int currAtmoArea = -1;

	/// <summary>
	/// Seconds until the next random sound. Zero or below means none is scheduled, so
	/// SetActive(false) uses -1 to stop them.
	/// </summary>
	float nextRandomSound = 0f;
	float fadeTimeLeft = 0f;

	/// <summary>
	/// Set at the end of Start. SetActive refuses to run before the two audio sources exist.
	/// </summary>
	bool init = false;

	/// <summary>
	/// Toggles every AtmoSoundPlayer in the scene. Each must have run Start first, or it only logs
	/// an error.
	/// </summary>
	public static void SetEnabled(bool enabled)
	{
		foreach (var item in GameObject.FindObjectsOfType(typeof(AtmoSoundPlayer)))
		{
			((AtmoSoundPlayer)item).SetActive(enabled);
		}
	}


	// init atmo objects
	void Start()
	{
		atmoObject[0] = new GameObject("_AtmoSound0");
		atmoObject[0].transform.parent = transform;
		atmoObject[0].AddComponent<AudioSource>();
		atmoObject[0].audio.loop = true;

		atmoObject[1] = new GameObject("_AtmoSound1");
		atmoObject[1].transform.parent = transform;
		atmoObject[1].AddComponent<AudioSource>();
		atmoObject[1].audio.loop = true;
		
		init = true;
	}
	
	// start/stop playing atmo sounds
	public void SetActive(bool active)
	{
		if(!init)
		{
			Debug.LogError("AtmoSoundPlayer: calling SetActive before Start - sounds cannot be activated");
			return;
		}
		
		if(active)
		{
			nextRandomSound = GetNextRandomSoundInterval();
			
			atmoVolume[0] = defaultAtmoVolume;
			atmoObject[0].audio.clip = defaultAtmo;
			atmoObject[0].audio.volume = atmoVolume[0];
			atmoObject[0].audio.Play();
			activeAtmo = 0;
			// -1 makes the next UpdateAtmoAreas fade only if the camera is already inside an area.
			currAtmoArea = -1;
		}
		else
		{
			nextRandomSound = -1;
			atmoObject[0].audio.Stop();
			atmoObject[1].audio.Stop();
			activeAtmo = -1;
			currAtmoArea = -1;
		}
	}
	
	// Update often the player is in other atmo areas
	void Update()
	{
		// play next random sound
		if(nextRandomSound > 0)
		{
			nextRandomSound -= Time.deltaTime;
			if(nextRandomSound <= 0)
				PlayRandomSound();
		}
		
		// atmo areas
		if(activeAtmo != -1)
		{
			// Area checks pause while a fade runs, so a new area entered mid-fade is picked up
			// only after the fade ends.
			if(fadeTimeLeft > 0)
				UpdateAtmoAreaFading();
			else
				UpdateAtmoAreas();
		}
	}
	
	// returns random interval for next spooky sound
	float GetNextRandomSoundInterval()
	{
		return Random.Range(RandomSoundIntervalMin, RandomSoundIntervalMax);
	}
	
	// pick+play random spooky sound
	void PlayRandomSound()
	{
		if(randomSounds.Count == 0)
			return;
		int i = Random.Range(0, randomSounds.Count);
		AudioClip randomSound = randomSounds[i];
		AudioSource.PlayClipAtPoint(randomSound, Camera.main.transform.position, RandomSoundVolume);
		// The delay is counted from the clip's start, so its length is added. A 3 s clip and a 7 s
		// interval give the next sound 10 s later.
		nextRandomSound = randomSound.length + GetNextRandomSoundInterval();
	}
	
	// for debugging
	void OnDrawGizmosSelected()
	{
		foreach(var atmoArea in soundAreas)
		{
			foreach(Rect r in atmoArea.rects)
			{
				var pos = new Vector3(r.center.x, 0, r.center.y);
				var size = new Vector3(r.width, 10, r.height);
				Gizmos.DrawWireCube(pos, size);
			}
		}
		
		if(Camera.main != null)
		{
			Vector3 p = Camera.main.transform.position;
			p.x += TestPointOffset.x;
			p.y = 0;
			p.z += TestPointOffset.y;
			Gizmos.DrawLine(p, p + (Vector3.up * 10));
		}
	}
	
	//
	// Atmo area handling
	//
	// check atmo areas and play corresponding sounds if required
	void UpdateAtmoAreas()
	{
		Vector2 point = Vector2.zero;
		// The camera's x and z map to the area rect's x and y. Height is ignored.
		point.x = Camera.main.transform.position.x + TestPointOffset.x;
		point.y = Camera.main.transform.position.z + TestPointOffset.y;
		
		// find matching atmo area
		int matchingAtmoArea = -1;
		// When areas overlap, the first in list order wins.
		for(int i=0; i<soundAreas.Count; i++)
		{
			if(soundAreas[i].Contains(point))
			{
				matchingAtmoArea = i;
				break;
			}
		}
		
		// no change?
		if(currAtmoArea == matchingAtmoArea)
			return;
			
		// The idle slot of the two. The new clip starts there at volume 0 so the two tracks can
		// cross.
		int nextAtmo = activeAtmo == 0 ? 1 : 0;
		AudioClip nextClip;
		
		// start fading to new atmo sound or back to default
		// 1. determine sound
		// 2. set volume to 0 and start playing
		// 3. set fading flags - fading will be done in update
		if(matchingAtmoArea == -1)
		{
			nextClip = defaultAtmo;
			atmoVolume[nextAtmo] = defaultAtmoVolume;
		}
		else
		{
			nextClip = soundAreas[matchingAtmoArea].clip;
			atmoVolume[nextAtmo] = soundAreas[matchingAtmoArea].volume;
		}
		
		atmoObject[nextAtmo].audio.clip = nextClip;
		atmoObject[nextAtmo].audio.volume = 0f;
		atmoObject[nextAtmo].audio.Play();
		
		Debug.Log(string.Format("AtmoArea: {0} -> {1})", currAtmoArea, matchingAtmoArea));
		
		currAtmoArea = matchingAtmoArea;
		fadeTimeLeft = FadeTime;
	}
	
	// fading between different atmo tracks; fade value goes from 1 (=100% old track) to 0 (=new track)
	void UpdateAtmoAreaFading()
	{
		// fade out old, fade in new
		float fade = fadeTimeLeft/FadeTime;
		int nextAtmo = activeAtmo == 0 ? 1 : 0;
		
		// With FadeTime 1 and 0.25 s left, the old track plays at 25% and the new one at 75% of
		// their target volumes.
		atmoObject[activeAtmo].audio.volume = fade * GlobalAreaVolume * atmoVolume[activeAtmo];
		atmoObject[nextAtmo].audio.volume = (1-fade) * GlobalAreaVolume * atmoVolume[nextAtmo];
		
		fadeTimeLeft -= Time.deltaTime;
		// fadeTimeLeft overshoots below zero, so the volumes are set exactly here.
		if(fadeTimeLeft < 0)
		{
			// old atmo fully volume=0; stop atmo sound
			atmoObject[activeAtmo].audio.volume = 0f;
			atmoObject[activeAtmo].audio.Stop();
			
			// new atmo is always active atmo
			activeAtmo = activeAtmo == 0 ? 1 : 0;
			// The slots have swapped, so this is the track just faded in.
			atmoObject[activeAtmo].audio.volume = GlobalAreaVolume * atmoVolume[activeAtmo];
		}
	}
}
