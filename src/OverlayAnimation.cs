/*
 * Drives the "isSpeaking" bool on four overlay animators, caching the last value per OverlayType
 * so an animator is only set when its state changes.
 */
#pragma warning disable 0618
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverlayAnimation : MonoBehaviour
{

    public Animator back, info, visibility, settings;

    private bool[] isSpeaking = new bool[4];

    /// <summary>
    /// The cache has four entries, so the integer value of type must be 0 to 3; a type matching no
    /// case updates only the cache.
    /// </summary>
    public void SetActive(OverlayType type, bool newBool)
    {
        if (isSpeaking[(int) type] != newBool)
        {
            switch (type)
            {
                case (OverlayType.BACK):
                    back.SetBool("isSpeaking", newBool);
                    break;
                case (OverlayType.INFO):
                    info.SetBool("isSpeaking", newBool);
                    break;
                case (OverlayType.VISIBILITY):
                    visibility.SetBool("isSpeaking", newBool);
                    break;
                case (OverlayType.SETTINGS):
                    settings.SetBool("isSpeaking", newBool);
                    break;
            }
            isSpeaking[(int) type] = newBool;
        }
    }
}
