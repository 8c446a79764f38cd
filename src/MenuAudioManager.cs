/*
 * Plays queued voice clips one at a time through an AudioSource that Start adds, with a stereo pan
 * queued alongside each clip. A single instance survives scene loads, and any later duplicate
 * destroys itself. Static methods reach it through _instance. Update starts the next clip once the
 * source is silent and a short gap has counted down.
 */
using UnityEngine;
using System.Collections;

public class MenuAudioManager : MonoBehaviour 
{
    private bool isFading = false;
    private AudioSource audioSource;
    public static MenuAudioManager _instance = null;
    private float fadeDuration = 0.5f;
    private float lerpValue;

    private float waitTime;
    private float waitThreshold = 0.25f;

    public AudioClip[] numbers;
    public AudioClip[] borderSound;
    public AudioClip[] vibrationSound;
    /// <summary>
    /// Parallel queues: every enqueue, dequeue and clear touches both, so each clip keeps its own
    /// pan value.
    /// </summary>
    private Queue audioQueue = new Queue();
    private Queue panQueue = new Queue();

    void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            _instance = this;
        }
        else if(_instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start () 
    {
        // Static calls that use audioSource depend on this having run first.
        audioSource = gameObject.AddComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The gap counts down only while nothing plays, so with the 0.25-second threshold each
        // clip starts about a quarter second after the previous one ends.
        if (waitTime > 0f && !audioSource.isPlaying)
        {
            waitTime -= Time.deltaTime;
        }

        if (!audioSource.isPlaying && audioQueue.Count > 0 && waitTime <= 0)
        {
            audioSource.clip = audioQueue.Dequeue() as AudioClip;
            audioSource.panStereo = (float)panQueue.Dequeue();
            audioSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);
            audioSource.Play();
			ScreenManager.GetScreen ().SetAnimationState (true);
            waitTime = waitThreshold;
        }
    }

    public static void WipeQueue()
    {
        _instance.audioSource.Stop();
        _instance.audioQueue.Clear();
        _instance.panQueue.Clear();
    }

    public static void EnqueueAudio(AudioClip clip, float pan)
    {
        _instance.audioQueue.Enqueue(clip);
        _instance.panQueue.Enqueue(pan);
        // Restarting the gap makes a clip queued onto a silent source wait 0.25 seconds before
        // playing.
        _instance.waitTime = _instance.waitThreshold;
    }

    public static void FadeAudio (AudioClip clip, float pan)
    {
        // Replaces everything queued with one clip that starts after a shorter 0.15-second gap.
        _instance.audioSource.Stop();
        _instance.waitTime = 0.15f;
        _instance.audioQueue.Clear();
        _instance.panQueue.Clear();
        _instance.audioQueue.Enqueue(clip);
        _instance.panQueue.Enqueue(pan);
    }

    IEnumerator Fade()
    {
            float timer = 0f;

            // Each frame lowers lerpValue by deltaTime / 0.5, clamped at 0, and lerps volume from
            // the voice setting toward 0 by it; when lerpValue reaches 0 the volume equals the
            // voice setting and the next queued clip starts.
            while (timer < fadeDuration) {
                if (audioSource.volume > 0f) {
                    lerpValue -= Time.deltaTime / fadeDuration;
                    if (lerpValue < 0f) {
                        lerpValue = 0f;
                    }
                    audioSource.volume = Mathf.Lerp (SettingsManager.settings.getVolume (SettingsManager.VolumeType.VOICE), 0f, lerpValue);

                    if (lerpValue == 0f) {
                        isFading = false;
                        if (audioQueue.Count > 0) {
                            audioSource.volume = SettingsManager.settings.getVolume (SettingsManager.VolumeType.VOICE);
                            audioSource.clip = audioQueue.Dequeue () as AudioClip;
                            audioSource.panStereo = (float)panQueue.Dequeue ();
                            audioSource.Play ();
                        }
                    }
                }
                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }


    }
}
