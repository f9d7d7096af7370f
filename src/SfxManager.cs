/*
 * Plays configured sound effects through the shared pool of audio sources. Each SfxSound or
 * RandomSfxSound entry on the single persistent SfxManager checks the SFX setting, takes the next
 * pooled source, sets its volume, pitch and clip and starts it. Because the pool hands sources out
 * in rotation, a new sound can take over a source that is still playing an older one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SfxManager.
/// Create nice sounds.
/// </summary>
[System.Serializable]
public class SfxManager : MonoBehaviour
{
	
    [System.Serializable]
    public class SfxSound
    {
        public AudioClip Clip;
        public bool RandomizePitch;
        public bool RandomizeVolume;
        public float Volume = 1f;
        public float Pitch = 1f;
        public float MinVolume = 0.9f;
        public float MaxVolume = 1.1f;
        public float MinPitch = 0.9f;
        public float MaxPitch = 1.1f;
        public float Delay;
        public string Description;

        public void Play()
        {
            if (!SettingsManager.Instance.SFX)
                return;

            var sound = AudioSourcePoolManager.Instance.Next();
            // With randomizing on, Volume is ignored and a value between MinVolume and MaxVolume
            // is drawn on each play; pitch below works the same way.
            sound.volume = RandomizeVolume ? UnityEngine.Random.Range(MinVolume, MaxVolume) : Volume;
            sound.pitch = RandomizePitch ? UnityEngine.Random.Range(MinPitch, MaxPitch) : Pitch;
            sound.clip = Clip;
            sound.PlayDelayed(Delay);
        }
    }

    [Serializable]
    public class RandomSfxSound
    {
        [Serializable]
        public class WeightedClip
        {
            public AudioClip Clip;
            public float Weight = 1f;
        }

        public List<WeightedClip> clips = new List<WeightedClip>();

        public float MinVolume = 0.9f;
        public float MaxVolume = 1.1f;
        public float MinPitch = 0.9f;
        public float MaxPitch = 1.1f;

        public float PlayTreshold = 0.5f;
        public string Description;
        public RandomSfxSound()
        {
            
        }

        public void Play()
        {
            if (!SettingsManager.Instance.SFX)
                return;

            // Random.value lies between 0 and 1, so the default threshold of 0.5 lets about half
            // of the calls make a sound.
            if (UnityEngine.Random.value > PlayTreshold)
                return;

            var sound = AudioSourcePoolManager.Instance.Next();
            sound.volume = UnityEngine.Random.Range(MinVolume, MaxVolume);
            sound.pitch = UnityEngine.Random.Range(MinPitch, MaxPitch);

            sound.clip = RandomClip();
            sound.Play();
        }

        AudioClip RandomClip()
        {
            if (clips.Count <= 0)
                return null;

            // Weighted pick: with weights 1 and 3 the total is 4; r below 1 returns the first clip
            // and r from 1 upward returns the second, so the second plays about three times as
            // often.
            float weights = 0;
            clips.ForEach(c => { weights += c.Weight; });
            float r = UnityEngine.Random.Range(0f, weights);

            weights = 0f;
            foreach (var wc in clips)
            {
                weights += wc.Weight;
                if (weights > r)
                    return wc.Clip;
            }

            return null;
        }
    }

    /// <summary>
    /// Instance.
    /// </summary>
    public static SfxManager Instance {
		get;
		private set;
	}

    /// <summary>
    /// Called when awaking.
    /// </summary>
    void Awake ()
	{
		// A later copy destroys its own object, leaving Instance on the first.
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
		}

		DontDestroyOnLoad(gameObject);

	}

    public SfxSound BoxButtonTouch;
    public RandomSfxSound MergeSound;
    public SfxSound NewItemSound;
    public SfxSound NewRankSound;
    public SfxSound BoxDrop;
    public SfxSound OpenBox;
    public SfxSound ItemScroll;
    public SfxSound GUITouch;
    public SfxSound GUIWrong;
    public SfxSound IAPSuccess;
    public SfxSound IAPFailure;
    public SfxSound Milestone1;
    public SfxSound Milestone2;
    public SfxSound Milestone3;
}
