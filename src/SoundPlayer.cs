using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Plays sounds by name from Resources/Sounds, either as one-shots or as loops on the default
/// source or per-postfix objects.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;

	public AudioSource oneShotSoundsSource;
	public AudioSource loopSoundSource;


	public AudioSource[] sources;

	private Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

	//Delayed Loop sound
	private bool isSoundMuted;
	private float delayedLoopPlay;
	private float delayedPlay;
	private AudioClip delayedLoopClip;
	private AudioClip delayedClip;
	private bool canStop;
	SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();
    #region Setup

    void Awake()
    {
        Instance = this;

        // Filled in Awake so clips are known before other scripts' Start calls.
        GetAllSounds();
    }

    void Start()
    {
    }
	#endregion

	#region Update
	void Update()
	{
		// Delayed loop sound:
		if (delayedLoopPlay > 0 && canStop)
		{
			delayedLoopPlay -= Time.deltaTime;
			if (delayedLoopPlay <= 0)
			{
				delayedLoopPlay = 0;
				PlayLoopSound(delayedLoopClip);
			}
		}
	}

#endregion

#region MethodsPlay
	// Load all sounds from Sounds folder in game for get sound versions.
	void GetAllSounds()
	{
		Object[] objs = Resources.LoadAll("Sounds");
		if (objs.Length > 0)
		{
			foreach (Object o in objs)
			{
				// Every asset under Sounds must be an AudioClip, and names must be unique, or the
				// cast or Add throws.
				AudioClip clip = (AudioClip)o;
				sounds.Add(clip.name, clip);
			}
		}
		else
			Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
	}

	// Play sound
	public void PlaySound(AudioClip clip)
	{
		if (clip)
		{
			// Only clips whose name was loaded from Resources/Sounds are played.
			if (sounds.ContainsKey(clip.name))
			{
				CreateOneShotObject(clip, clip.name);
			}
			else
				Debug.LogWarning("Can't find audioclip with name : " + clip.name);
		}
		else
			Debug.LogWarning("Audioclip not attached to script");
	}

	// Create audiosourceObject and destroy when sound ends
	void CreateOneShotObject(AudioClip clip, string postfix)
	{
        GameObject g = new GameObject();
        g.transform.parent = transform;
        AudioSource s = g.AddComponent<AudioSource>();
        g.name = "OneShotObject_" + postfix;
		s.PlayOneShot(clip);
		// The temporary object is removed once the clip length has passed.
		Destroy(g, clip.length);
	}
#endregion

#region MethodsLoop
	// Play loop sound. If delay == 0, play without delay.
	// Postfix parameter needs for add more one loop sounds, or work only with one loop sound. If string empty - sound will manage by default.
	public void PlayLoopSound(AudioClip clip, float delay = 0, string postfix = "")
	{
		if (clip)
		{
			if (sounds.ContainsKey(clip.name))
			{
				if (delay == 0)
				{
					if (postfix == string.Empty)
					{
						// A running default loop is kept, so another clip needs StopLoopSound
						// first.
						if(!loopSoundSource.isPlaying)
						{
							loopSoundSource.clip = sounds[clip.name];
							loopSoundSource.loop = true;
							loopSoundSource.Play();
						}
					}
					else
						CreateLoopObject(clip, postfix);
				}
				else
				{
					// Only one delayed loop can be pending; a later call replaces it. The postfix
					// is ignored and it plays on the default source.
					delayedLoopPlay = delay;
					delayedLoopClip = clip;
					canStop = true;
				}
			}
			else
				Debug.LogWarning("Can't find audioclip with name : " + clip.name);
		}
		else
			Debug.LogWarning("Audioclip not attached to script");
	}

	// Create audiosourceObject and play this sound looped
	void CreateLoopObject(AudioClip clip, string postfix)
	{
		// One object per postfix; a repeat call is ignored even with a different clip.
		if (loopObjectsList.ContainsKey(postfix))
			return;
        GameObject g = new GameObject();
        g.transform.parent = transform;
        AudioSource s = g.AddComponent<AudioSource>();
        g.name = "LoopSoundObject_" + postfix;
		s.clip = sounds[clip.name];
		s.loop = true;
		s.Play();
		loopObjectsList.Add(postfix,g);
	}

	// Stop loop sound. Param "postfix" says which loop sound we need to stop. If string.Empty, stop the default loop sound.
	// For loop sounds with postfix param.
	public void StopLoopSound(string postfix = "")
	{
		if (postfix == string.Empty)
		{
			loopSoundSource.Stop();
			loopSoundSource.loop = false;
			loopSoundSource.clip = null;
			StopDelayedSound();
		}
		else
		{
            if(loopObjectsList.ContainsKey(postfix))
			{
				Destroy(loopObjectsList[postfix].gameObject);
				loopObjectsList.Remove(postfix);
			}
		}
	}

	// Stop delayed loop sound.
	void StopDelayedSound()
	{
		if (canStop)
		{
			canStop = false;
			delayedLoopPlay = 0;
			delayedLoopClip = null;
		}
	}
	#endregion
	// Mute all sounds
	public void MuteSounds(bool flag)
	{
		// Only the sources array is muted, not objects created at runtime.
		foreach (AudioSource a in sources)
		{
			a.mute = flag;
		}
	}

	public void SetLoopPitch(float value)
	{
		loopSoundSource.pitch = value;
	}

	public void SetLoopVolume(float value)
	{
		loopSoundSource.volume = value;
		// Only loop objects that exist now get this volume; later ones keep the AudioSource
		// default.
		if(loopObjectsList.Count>0)
		{
			foreach(var obj in loopObjectsList.Values)
			{
				obj.GetComponent<AudioSource>().volume = value;
			}
		}
	}
}
