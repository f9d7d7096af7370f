using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of audio sources.
/// </summary>
[ExecuteInEditMode()]
public class AudioSourcePoolManager : MonoBehaviour
{
    /// <summary>
    /// At most 25 sounds can play at once; a 26th request reuses the oldest source and cuts it off.
    /// </summary>
    private const int AudioSourceAmount = 25;

    private int _currentAudioSource;
    public AudioSource[] _audioSources = new AudioSource[AudioSourceAmount];

    /// <summary>
    /// Singleton accessor.
    /// </summary>
    public static AudioSourcePoolManager Instance { get; private set; }

    /// <summary>
    /// Checks if we are null, if not,
    /// destroy the game object and mark it so it isnt,
    /// destroyed on scene changes
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            if (Application.isPlaying)
                DontDestroyOnLoad(gameObject);
        }

        // Runs in edit mode too, rebuilding the children each time the object wakes.
        StartPool();
    }

    /// <summary>
    /// In here we setup our pool by giving children to the game object,
    /// also we store all the children in a temporary list then,
    /// erase them from memory
    /// </summary>
    void StartPool()
    {
        List<GameObject> children = new List<GameObject>(); // temporary list

        foreach (Transform child in transform)
        {
            children.Add(child.gameObject); // adding child into the temporary list
        }

        // DestroyImmediate is needed outside play mode, where Destroy is not allowed.
        if (Application.isPlaying)
        {
            children.ForEach(child => { Destroy(child); });
        }
        else
            children.ForEach(child => { DestroyImmediate(child); });

        for (int i = 0; i < AudioSourceAmount; i++)
        {
            GameObject child = new GameObject("audio pool " + i);
            child.transform.SetParent(transform);

            _audioSources[i] = child.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Method which returns the next object in the pool, just count if it
    /// falls outside of the array side, start back at the start of the array
    /// </summary>
    public AudioSource Next()
    {
        // Increments before reading, so the first call returns source 1 and source 0 is used only
        // after the index wraps.
        _currentAudioSource++; // adding 1 to index

        if (_currentAudioSource >= AudioSourceAmount)
        {
            _currentAudioSource = 0;
        }

        return _audioSources[_currentAudioSource];
    }
}
