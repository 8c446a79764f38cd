using UnityEngine;

public class InfoManager : MonoBehaviour
{
    public static InfoManager _instance;

    public AudioSource audioSource;

    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    /// <summary>
    /// Speaks the info: in a game the game's own clip (Audio/Menus/<game>_Info<suffix>), in the menus the item given.
    /// </summary>
    public void PlayInfo(string item)
    {
        if (ScreenManager.Instance().inGame)
            item = ScreenManager.Instance().currentGame + "_Info" + ScreenManager.Suffix();

        audioSource.Stop();
        audioSource.clip = (AudioClip)Resources.Load("Audio/Menus/" + item);
        audioSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);
        audioSource.Play();
    }

    public bool isPlaying()
    {
        return audioSource.isPlaying;
    }
}
