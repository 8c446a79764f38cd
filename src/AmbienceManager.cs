/*
 * Plays the menu music and ambience on two sources and keeps their volumes equal to the settings
 * every frame. A single instance is stored statically, so the static calls act on it and need its
 * Awake to have run first. Start and UpdateAmbience restart the menu clips whenever another clip
 * is loaded or playback has stopped.
 */
using UnityEngine;

public class AmbienceManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake, used by every static method.
    /// </summary>
    static AmbienceManager _instance;

    public AudioSource musicSource;
    public AudioSource ambienceSource;
    public AudioClip menuMusic;
    public AudioClip menuAmbience;

    void Awake()
    {
        // A later instance does not replace the first.
        if (_instance == null)
            _instance = this;
    }

    void Start()
    {
        AudioManager.UpdateVolume();
        // The screen name is not read by UpdateAmbience.
        UpdateAmbience(string.Empty);
    }

    // The music and the ambience follow their volumes in the settings.
    void Update()
    {
        musicSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.MUSIC);
        ambienceSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.AMBIENCE);
    }

    /// <summary>
    /// A menu screen is shown: the menu music and ambience play again if a game changed or stopped them.
    /// </summary>
    public static void UpdateAmbience(string screenName)
    {
        // Restarts the clip only when it differs or has stopped, so returning to a menu does not
        // restart music that is already playing.
        if (_instance.musicSource.clip != _instance.menuMusic || !_instance.musicSource.isPlaying)
            ChangeMusic(_instance.menuMusic);
        if (_instance.ambienceSource.clip != _instance.menuAmbience || !_instance.ambienceSource.isPlaying)
            ChangeAmbience(_instance.menuAmbience);
    }

    public static void ChangeMusic(AudioClip clip)
    {
        // The volume is set before Play, so the clip starts at the settings' level.
        _instance.musicSource.clip = clip;
        _instance.musicSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.MUSIC);
        _instance.musicSource.Play();
    }

    public static void ChangeAmbience(AudioClip clip)
    {
        _instance.ambienceSource.clip = clip;
        _instance.ambienceSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.AMBIENCE);
        _instance.ambienceSource.Play();
    }

    public static void StopMusic()
    {
        _instance.musicSource.Stop();
    }
}
