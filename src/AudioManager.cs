/*
 * Plays sound through one AudioSource per SOURCE_QUEUE slot, each fed by three parallel queues
 * holding clip, stereo pan and pitch. The static enqueue methods push onto all three queues
 * together. Each frame, Update pops one entry from each queue for every idle source and plays it,
 * so the three queues must stay the same length. The first instance keeps itself across scene
 * loads and creates the queues in Awake, and Start binds the sources, so the static calls need
 * that instance to exist first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first manager created; any later one destroys itself in Awake.
    /// </summary>
    static AudioManager _Instance;
    private AudioSource[] audioSources = new AudioSource[(int) SOURCE_QUEUE.COUNT];
    /// <summary>
    /// Indexed by the integer value of SOURCE_QUEUE; the k-th entry of each of the three queues for
    /// a slot describes the same clip.
    /// </summary>
    static Queue[] audioClipQueues = new Queue[(int) SOURCE_QUEUE.COUNT];
    static Queue[] stereoPanQueue = new Queue[(int) SOURCE_QUEUE.COUNT];
    static Queue[] pitchQueue = new Queue[(int) SOURCE_QUEUE.COUNT];

    public GameObject fadeObject;


    public static AudioManager Instance()
    {
        return _Instance;
    }

    private void Awake()
    {
        if (_Instance != null && _Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _Instance = this;
            DontDestroyOnLoad(gameObject);
            for (int i = 0; i < (int) SOURCE_QUEUE.COUNT; i++)
            {
                audioClipQueues[i] = new Queue();
                stereoPanQueue[i] = new Queue();
                pitchQueue[i] = new Queue();
            }
        }
    }

    /// <summary>
    /// Defaults to centred pan 0 and unchanged pitch 1.
    /// </summary>
    public static void EnqueueAudioClip(SOURCE_QUEUE queue, AudioClip clip, bool onlyIfNotPlaying)
    {
        EnqueueAudioClip(queue, clip, onlyIfNotPlaying, 0, 1);
    }

    public static void EnqueueAudioClip(SOURCE_QUEUE queue, AudioClip clip, bool onlyIfNotPlaying, float stereoPan)
    {
        EnqueueAudioClip(queue, clip, onlyIfNotPlaying, stereoPan, 1);
    }

    public static void SetQueuePitch(SOURCE_QUEUE queue, float pitch)
    {
        // Changes the source directly; Update overwrites it with the queued pitch when the next
        // clip in that slot starts.
        _Instance.audioSources[(int) queue].pitch = pitch;
    }

    public static void SetQueuePan(SOURCE_QUEUE queue, float pan)
    {
        _Instance.audioSources[(int) queue].panStereo = pan;
    }

    public static void EnqueueAudioClip(SOURCE_QUEUE queue, AudioClip clip, bool onlyIfNotPlaying, float stereoPan,
        float pitch)
    {
        // A busy source makes the clip get dropped rather than queued; only the source is checked,
        // not clips already waiting.
        if (onlyIfNotPlaying && _Instance.audioSources[(int) queue].isPlaying) return;
        audioClipQueues[(int) queue].Enqueue(clip);
        stereoPanQueue[(int) queue].Enqueue(stereoPan);
        pitchQueue[(int) queue].Enqueue(pitch);
    }

    public static bool QueueIsPlaying(SOURCE_QUEUE queue)
    {
        return audioClipQueues[(int) queue].Count != 0 || _Instance.audioSources[(int) queue].isPlaying;
    }

    public static void StopPlaying(SOURCE_QUEUE queue)
    {
        // Leaves the queue intact, so Update starts the next waiting clip on the following frame.
        if (_Instance.audioSources[(int) queue].isPlaying)
        {
            _Instance.audioSources[(int) queue].Stop();
        }
    }

    public static void WipeQueue(SOURCE_QUEUE queue)
    {
        if (_Instance.audioSources[(int) queue] == null)
        {
            Debug.Log(queue.ToString());
        }
        if (_Instance.audioSources[(int) queue].isPlaying)
        {
            _Instance.audioSources[(int) queue].Stop();
        }

        // All three queues are cleared together so pan and pitch stay aligned with their clips.
        _Instance.audioSources[(int) queue].clip = null;

        audioClipQueues[(int) queue].Clear();
        stereoPanQueue[(int) queue].Clear();
        pitchQueue[(int) queue].Clear();
    }

    void Start()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            // The i-th AudioSource component on this object serves the i-th SOURCE_QUEUE value, so
            // the object needs at least COUNT of them.
            audioSources[i] = GetComponents<AudioSource>()[i];
        }
    }

    void Update()
    {
        for (int i = 0; i < (int) SOURCE_QUEUE.COUNT; i++)
        {
            // A source takes a new clip only once idle, so clips in one slot play back to back, at
            // most one started per frame.
            if (!audioSources[i].isPlaying)
            {
                if (audioClipQueues[i].Count > 0)
                {
                    audioSources[i].clip = audioClipQueues[i].Dequeue() as AudioClip;
                    // The queues hold objects, so the floats are unboxed here.
                    audioSources[i].panStereo = (float) stereoPanQueue[i].Dequeue();
                    audioSources[i].pitch = (float) pitchQueue[i].Dequeue();
                    audioSources[i].Play();
                }
            }
        }
    }

    public static void UpdateVolume()
    {
        // Only the voice and sound-effect sources follow the stored settings; other slots keep
        // their volume.
        _Instance.audioSources[(int) SOURCE_QUEUE.VOICE].volume =
            SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);

        _Instance.audioSources[(int) SOURCE_QUEUE.SOUND_EFFECTS].volume =
            SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
    }

    public static void UpdateVolume(SOURCE_QUEUE audioType, int newVolume)
    {
        if ((int) audioType < _Instance.audioSources.Length)
        {
            // Maps a 0–10 style setting to a fraction, for example 7 becomes 0.7; out-of-range
            // types are ignored.
            float volume = newVolume * .1f;
            _Instance.audioSources[(int) audioType].volume = volume;
        }
    }
}
