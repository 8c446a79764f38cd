using UnityEngine;

public class GlobalOverlay : MonoBehaviour
{
    public static GlobalOverlay _Instance;

    public AudioSource audioSource, dingSource;
    public AudioSource[] sources;
    public AudioClip edgeBounce, overlay_click_return, overlay_click_info, overlay_click_vis, overlay_click_settings;
    protected bool[] hasClicked = new bool[4];
    protected float[] clickTimer = new float[4];
    public float doubleClickThreshold = 0.5f;
    protected Vector2 bounceDistTick, lastBounceMousePos;
    protected bool mouseBorderFlag;

    public static GlobalOverlay Instance() { return _Instance; }
    public static void EnableGlobalOverlay() { }
    public static void DisableGlobalOverlay() { }
    public static void EnableInfo() { }
    public static void DisableInfo() { }
    public static void EnableBackButton() { }
    public static void DisableBackButton() { }
    public static void EnableSettingsButton() { }
    public static void DisableSettingsButton() { }
    public bool IsOverOverlay() { return false; }
    protected virtual void DetectMouseEdgeCollision() { }

    // A click on an overlay corner (OverlayNum); a second one within doubleClickThreshold is a double click.
    public void OnClick(int whichOverlay)
    {
        if (hasClicked[whichOverlay])
            OnDoubleClick(whichOverlay);
        else
        {
            hasClicked[whichOverlay] = true;
            clickTimer[whichOverlay] = 0;
        }
    }
    public virtual void OnDoubleClick(int whichOverlay) { }
}
