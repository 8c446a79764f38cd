using UnityEngine;

public class ThreeDCeption : MonoBehaviour
{
    public static ThreeDCeption _instance;
    public AudioSource borderSource;
    public AudioSource[] CornerSources;
}
