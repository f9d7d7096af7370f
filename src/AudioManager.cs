/*
 * Keeps one persistent music player: Awake claims the static instance, adds a looping AudioSource
 * and keeps the object across scene loads, Start assigns the theme clip and starts playback, and
 * the settings event keeps the volume in step with the music toggle.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager Instance;

    public AudioClip MainThemeMusic;

    [Range(0f, 2f)]
    public float MusicVolume;

    AudioSource _musicAudioSource;

	// Use this for initialization
	void Awake () {
		if(Instance == null)
        {
            Instance = this;
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        _musicAudioSource = gameObject.AddComponent<AudioSource>();
        _musicAudioSource.volume = MusicVolume;
        _musicAudioSource.loop = true;
        _musicAudioSource.Play();
    }

    void OnEnable()
    {
        SettingsManager.OnMusicValueChanged += SetMusicVolume;
    }
    void OnDisable()
    {
        SettingsManager.OnMusicValueChanged -= SetMusicVolume;
    }

    void SetMusicVolume()
    {
        // Muting only zeroes the volume; the source keeps playing, so turning music back on
        // carries on from wherever the loop has reached.
        _musicAudioSource.volume = SettingsManager.Instance.Music ? MusicVolume : 0f;
    }

    // Use this for initialization
    void Start () {

        _musicAudioSource.clip = MainThemeMusic;
        PlayMusic();

    }

    public void PlayMusic()
    {
        SetMusicVolume();

        if(!_musicAudioSource.isPlaying)
            _musicAudioSource.Play();
    }
}
