/*
 * Plays a set of configured sounds through persistent child AudioSources and switches AudioMixer
 * snapshots when the active scene changes. Awake keeps a single surviving instance, stores it in
 * Instance and subscribes to scene changes; OnDestroy unsubscribes. Start builds the sources,
 * starts every sound together and applies the first snapshot.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Inspector settings for one sound, copied onto an AudioSource by SetAudioSource; Play works only
/// after that call has set Source.
/// </summary>
[System.Serializable]
public class Sound 
{
    AudioSource Source;

    public AudioMixerGroup Group;
    public AudioMixerSnapshot Snapshot;

    public string ClipName;
    public AudioClip Clip;

    public float Volume;
    public float Pitch;
    public bool Loop;
    public bool PlayOnAwake;

    public void SetAudioSource(AudioSource _Source)
    {
        Source = _Source;
        Source.clip = Clip;
        Source.pitch = Pitch;
        Source.volume = Volume;
        Source.playOnAwake = PlayOnAwake;
        Source.loop = Loop;
        Source.outputAudioMixerGroup = Group;
    }

    public void Play()
    {
        Source.Play();
    }
}

public class DynamicAudio : MonoBehaviour
{
    public static DynamicAudio Instance;

    [SerializeField]
    Sound[] Sounds;

    public bool firstInstance;

    /// <summary>
    /// Passed to TransitionTo as the snapshot blend time in seconds.
    /// </summary>
    [Range(0, 1)]
    public float Speed;

    void Awake()
    {
        var objs = FindObjectsOfType<DynamicAudio>();
        if (objs.Length > 1 && firstInstance == false)
        {
            Destroy(gameObject);
        }

        firstInstance = true;
        DontDestroyOnLoad(gameObject);

        // Instance is set only by the first manager to wake; a later one that gets here destroys
        // itself.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        SceneManager.activeSceneChanged += ChangedActiveScene;
    }

    void OnDestroy()
    {
        SceneManager.activeSceneChanged -= ChangedActiveScene;
    }

    void Start()
    {
        for (int i = 0; i < Sounds.Length; i++)
        {
            // Each sound gets its own child GameObject, so parenting it to this persistent object
            // keeps it alive across scenes.
            GameObject _GO = new GameObject("Sound_" + i + "_" + Sounds[i].ClipName);
            Sounds[i].SetAudioSource(_GO.AddComponent<AudioSource>());
            _GO.transform.SetParent(this.transform);
        }
        PlaySound();
        ChangeSnapshot(0);
    }

    /// <summary>
    /// Intro uses snapshot 0, Results 1 and Game 2, so Sounds needs at least three entries for a
    /// Game scene change to find its snapshot.
    /// </summary>
    private void ChangedActiveScene(Scene current, Scene next)
    {
        if (next.name == "Intro")
        {
            ChangeSnapshot(0);
        }

        if (next.name == "Game")
        {
            ChangeSnapshot(2);
        }

        if (next.name == "Results")
        {
            ChangeSnapshot(1);
        }
    }

    /// <summary>
    /// The snapshot is read from the Sound at that index, so Choice must be a valid index into
    /// Sounds.
    /// </summary>
    public void ChangeSnapshot(int Choice)
    {
        Sounds[Choice].Snapshot.TransitionTo(Speed);
    }

    public void PlaySound()
    {
        for (int i = 0; i < Sounds.Length; i++)
        {
            Sounds[i].Play();
        }
    }
}
