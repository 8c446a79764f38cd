/*
 * On Start, sizes every overlay button to a fifth of the shorter screen side and each pulse to a
 * fixed fraction of that. Each pulse's anchored position is scaled by the same factor as its size.
 * The scaler's reference resolution is set to the current screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayScale : MonoBehaviour
{
    CanvasScaler canvasScaler;
    public RectTransform[] overlayButtons;
    public RectTransform[] pulses;
    private float pulseRatio = 0.64166665f;

    void Start()
    {
        canvasScaler = GetComponent<CanvasScaler>();
        scaleObject();
    }

    private void scaleObject()
    {
        canvasScaler.referenceResolution = new Vector2(Screen.width, Screen.height);
        float newSize;
        // Portrait matches the scaler to width and landscape to height. For example, on a
        // 1080×1920 screen newSize is 216 and each pulse becomes about 138.6.
        if (Screen.width < Screen.height)
        {
            canvasScaler.matchWidthOrHeight = 0;
            newSize = .2f * Screen.width;
        }
        else
        {
            newSize = .2f * Screen.height;
            canvasScaler.matchWidthOrHeight = 1;
        }
        float ratio = newSize/overlayButtons[0].sizeDelta.x;
        for (int i = 0; i < overlayButtons.Length; i++)
        {
            overlayButtons[i].sizeDelta = new Vector2(newSize, newSize);
        }
        for (int i = 0; i < pulses.Length; i++)
        {
            float presize = pulses[i].sizeDelta.x;
            pulses[i].sizeDelta = new Vector2(newSize * pulseRatio, newSize * pulseRatio);
            // A pulse that was 100 wide and grows to 138.6 gets ratio1 1.386, so its position (10,
            // 20) moves to about (13.9, 27.7) and keeps its offset proportional to its size.
            float ratio1 = (newSize * pulseRatio)/presize;
            pulses[i].anchoredPosition = new Vector2((ratio1 * pulses[i].anchoredPosition.x), (ratio1 * pulses[i].anchoredPosition.y));
        }
    }
}
