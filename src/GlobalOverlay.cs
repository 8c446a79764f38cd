using UnityEngine;

public class GlobalOverlay : MonoBehaviour
{
    public static GlobalOverlay _Instance;

    public AudioSource audioSource, dingSource;
    public AudioSource[] sources;
    public AudioClip edgeBounce, overlay_click_return, overlay_click_info, overlay_click_vis, overlay_click_settings;
    /// <summary>
    /// One slot per corner, indexed by an OverlayNum cast; a slot stays true from a first click
    /// until a second click or until doubleClickThreshold passes.
    /// </summary>
    protected bool[] hasClicked = new bool[4];
    protected float[] clickTimer = new float[4];
    public float doubleClickThreshold = 0.5f;
    protected Vector2 bounceDistTick, lastBounceMousePos;
    protected bool mouseBorderFlag;

    private Element[] elements;
    private OverlayAnimation overlayAnimation;

    public static GlobalOverlay Instance()
    {
        return _Instance;
    }

    // The singleton is made in Start, which TutorialOverlay replaces with its own.
    void Start()
    {
        // An overlay that arrives with a later scene destroys itself and is disabled at once, so
        // its Update never runs before the deferred destroy takes effect.
        if (_Instance != null && _Instance != this)
        {
            Destroy(gameObject);
            enabled = false;
            return;
        }
        _Instance = this;
        DontDestroyOnLoad(gameObject);

        dingSource.clip = edgeBounce;
        // Child order decides which Element each OverlayNum index reaches, both in the static
        // helpers and in OnDoubleClick.
        elements = GetComponentsInChildren<Element>();
        overlayAnimation = GetComponent<OverlayAnimation>();
    }

    void Update()
    {
        // The timer grows before it is compared, so a slot clears on the first frame after it
        // exceeds the threshold, making the window run about one frame past it.
        for (int i = 0; i < hasClicked.Length; i++)
        {
            if (hasClicked[i])
            {
                if (clickTimer[i] > doubleClickThreshold)
                    hasClicked[i] = false;
                else
                    clickTimer[i] += Time.deltaTime;
            }
        }

        if (SettingsManager.settings.borderSoundOn)
            DetectMouseEdgeCollision();

        // Keys skip the first-click step and go straight to OnDoubleClick, which still refuses a
        // corner whose Button is disabled.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
            OnDoubleClick((int)OverlayNum.Return);
        if (Input.GetKeyDown(KeyCode.S))
            OnDoubleClick((int)OverlayNum.Settings);
        if (Input.GetKeyDown(KeyCode.V))
            OnDoubleClick((int)OverlayNum.Vis);
        if (Input.GetKeyDown(KeyCode.I))
            OnDoubleClick((int)OverlayNum.Info);

        // Source i drives OverlayType i, so the sources array must follow that enum's order.
        for (int i = 0; i < sources.Length; i++)
        {
            overlayAnimation.SetActive((OverlayType)i, sources[i].isPlaying);
        }
    }

    public static void EnableGlobalOverlay()
    {
        foreach (Element element in _Instance.elements)
            element.Enable();
    }

    public static void DisableGlobalOverlay()
    {
        foreach (Element element in _Instance.elements)
            element.Disable();
    }

    public static void EnableInfo()
    {
        _Instance.elements[(int)OverlayNum.Info].Enable();
    }

    public static void DisableInfo()
    {
        _Instance.elements[(int)OverlayNum.Info].Disable();
    }

    public static void EnableBackButton()
    {
        _Instance.elements[(int)OverlayNum.Return].Enable();
    }

    public static void DisableBackButton()
    {
        _Instance.elements[(int)OverlayNum.Return].Disable();
    }

    public static void EnableSettingsButton()
    {
        _Instance.elements[(int)OverlayNum.Settings].Enable();
    }

    public static void DisableSettingsButton()
    {
        _Instance.elements[(int)OverlayNum.Settings].Disable();
    }

    /// <summary>
    /// Is the mouse on one of the four corners?
    /// </summary>
    public bool IsOverOverlay()
    {
        foreach (Element element in elements)
        {
            RectTransform corner = element.GetComponent<RectTransform>();
            // anchoredPosition is measured from the screen centre, so adding half the screen gives
            // the corner's centre in pixels; a hit is any point within half of sizeDelta of it on
            // both axes.
            float x = Screen.width / 2f + corner.anchoredPosition.x;
            float y = Screen.height / 2f + corner.anchoredPosition.y;
            if (Mathf.Abs(Input.mousePosition.x - x) <= corner.sizeDelta.x / 2f
                && Mathf.Abs(Input.mousePosition.y - y) <= corner.sizeDelta.y / 2f)
                return true;
        }
        return false;
    }

    /// <summary>
    /// A click on a corner (wired on its Button): two within doubleClickThreshold execute it.
    /// </summary>
    public void OnClick(int whichOverlay)
    {
        // Each corner tracks its own first click, so clicking two different corners never forms a
        // double click.
        if (hasClicked[whichOverlay])
            OnDoubleClick(whichOverlay);
        else
        {
            hasClicked[whichOverlay] = true;
            clickTimer[whichOverlay] = 0;
        }
    }

    protected virtual void DetectMouseEdgeCollision()
    {
        float distLeftEdge = Input.mousePosition.x;
        float distRightEdge = Screen.width - Input.mousePosition.x;
        float distTopEdge = Screen.height - Input.mousePosition.y;
        float distBotEdge = Input.mousePosition.y;

        int centerBufferRadiusPixels = 20;
        // Example: on a 1280-wide screen, a pointer at x 1265 is 15 px from the right edge, under
        // the 20 px buffer, so it counts as touching.
        if (Mathf.Abs(distLeftEdge) < centerBufferRadiusPixels ||
            Mathf.Abs(distRightEdge) < centerBufferRadiusPixels ||
            Mathf.Abs(distTopEdge) < centerBufferRadiusPixels ||
            Mathf.Abs(distBotEdge) < centerBufferRadiusPixels)
        {
            float xPan = Input.mousePosition.x / Screen.width;
            float yPitch = Input.mousePosition.y / Screen.height;
            // xPan maps 0..width to -1..1 for stereo pan; yPitch maps bottom..top to a pitch of
            // 1..2, so mid-height gives 1.5.
            xPan = xPan * 2 - 1;
            yPitch += 1;
            dingSource.panStereo = xPan;

            // The ding plays once per touch of a border; pan keeps following the pointer while it
            // stays there, and moving away clears the flag.
            if (!mouseBorderFlag)
            {
                dingSource.pitch = yPitch;
                dingSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
                dingSource.Play();
                BorderAnimation.Play(xPan, yPitch);
            }
            mouseBorderFlag = true;
            lastBounceMousePos = new Vector2(distLeftEdge, distBotEdge);
        }
        else
        {
            mouseBorderFlag = false;
        }
    }

    public virtual void OnDoubleClick(int whichOverlay)
    {
        // Cleared first, so even a refused double click leaves no pending first click behind.
        hasClicked[whichOverlay] = false;

        Element element = elements[whichOverlay];
        // A corner whose Button is disabled neither sounds nor runs.
        if (!element.GetComponent<UnityEngine.UI.Button>().enabled)
            return;

        switch ((OverlayNum)whichOverlay)
        {
            case OverlayNum.Return:
                sources[whichOverlay].clip = overlay_click_return;
                break;
            case OverlayNum.Info:
                sources[whichOverlay].clip = overlay_click_info;
                break;
            case OverlayNum.Vis:
                sources[whichOverlay].clip = overlay_click_vis;
                break;
            case OverlayNum.Settings:
                sources[whichOverlay].clip = overlay_click_settings;
                break;
        }
        // Volume is read at each play, so a changed SFX setting applies at once.
        sources[whichOverlay].volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
        sources[whichOverlay].Play();

        element.ForceExecute();
    }
}
