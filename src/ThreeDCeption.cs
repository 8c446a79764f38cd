using UnityEngine;

// The calibration scene's 3D sound: the border ding and one source at each overlay corner (OverlayNum order).
public class ThreeDCeption : MonoBehaviour
{
    public static ThreeDCeption _instance;
    public AudioSource borderSource;
    public AudioSource[] CornerSources;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }
}
