using UnityEngine;

public class InfoManager : MonoBehaviour
{
    public static InfoManager _instance;

    public bool isPlaying() { return false; }
}
