using UnityEngine;

public class AmbienceManager : MonoBehaviour
{
    public static void ChangeMusic(AudioClip clip) { }
    public static void ChangeAmbience(AudioClip clip) { }
    public static void UpdateAmbience(string screenName) { }
    public static void StopMusic() { }
}
