/*
 * Holds the music and sound-effect toggles as properties whose setters raise a static event, so
 * listeners such as the music player react to every assignment, even one that sets the same value.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {
    public static SettingsManager Instance;

    public delegate void MusicValueChanged();
    public static event MusicValueChanged OnMusicValueChanged;

    private bool _music;
    public bool Music
    {
        get
        {
            return _music;
        }
        set
        {
            _music = value;
            if (OnMusicValueChanged != null)
                OnMusicValueChanged.Invoke();
        }
    }

    public delegate void SFXValueChanged();
    public static event SFXValueChanged OnSFXValueChanged;

    private bool _sfx;
    public bool SFX
    {
        get
        {
            return _sfx;
        }
        set
        {
            _sfx = value;
            if (OnSFXValueChanged != null)
                OnSFXValueChanged.Invoke();
        }
    }

    void Awake()
    {
        Instance = this;

        SetupSetting();
    }

    // Use this for initialization
    void SetupSetting()
    {
        // With no "global" key both toggles are switched on, raising both events; otherwise they
        // keep their default of false.
        if(!PlayerPrefs.HasKey("global"))
        {
            Music = true;
            SFX = true;
        }	
	}
}
