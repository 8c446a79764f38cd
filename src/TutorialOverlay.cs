using UnityEngine;

public class TutorialOverlay : GlobalOverlay 
{

    public CalibrationManager manager;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        dingSource = ThreeDCeption._instance.borderSource;
        dingSource.clip = edgeBounce;
        sources = ThreeDCeption._instance.CornerSources;
    }

	void Update ()
    {
        // A pending click is dropped once its timer passes doubleClickThreshold; until then the
        // timer grows by the frame time.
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

        DetectMouseEdgeCollision();

        // Key presses call OnDoubleClick directly, without the double-click timing.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
            OnDoubleClick((int)OverlayNum.Return);
        if (Input.GetKeyDown(KeyCode.S))
            OnDoubleClick((int)OverlayNum.Settings);
        if (Input.GetKeyDown(KeyCode.V))
            OnDoubleClick((int)OverlayNum.Vis);
        if (Input.GetKeyDown(KeyCode.I))
            OnDoubleClick((int)OverlayNum.Info);
	}

    protected override void DetectMouseEdgeCollision()
    {
        float distLeftEdge = Input.mousePosition.x;
        float distRightEdge = Screen.width - Input.mousePosition.x;
        float distTopEdge = Screen.height - Input.mousePosition.y;
        float distBotEdge = Input.mousePosition.y;

        // Adds up how far the mouse has moved from the position of the last border hit, weighted
        // by frame time.
        bounceDistTick.x += Mathf.Abs(distLeftEdge - lastBounceMousePos.x)
            * Time.deltaTime;
        bounceDistTick.y += Mathf.Abs(distBotEdge - lastBounceMousePos.y)
            * Time.deltaTime;
        // Distances are in pixels, so a position within 20 pixels of any edge counts as a border
        // hit.
        int centerBufferRadiusPixels = 20;
        if (Mathf.Abs(distLeftEdge) < centerBufferRadiusPixels ||
            Mathf.Abs(distRightEdge) < centerBufferRadiusPixels ||
            Mathf.Abs(distTopEdge) < centerBufferRadiusPixels ||
            Mathf.Abs(distBotEdge) < centerBufferRadiusPixels)
        {
            // Pan maps x from 0..width to -1..1, and pitch maps y from 0..height to 1..2. At the
            // top-right corner pan is 1 and pitch is 2; at the middle of the left edge pan is -1
            // and pitch is 1.5.
            float xPan = Input.mousePosition.x / Screen.width;
            float yPitch = Input.mousePosition.y / Screen.height;
            xPan = xPan * 2 - 1;
            yPitch +=1;
            dingSource.panStereo = xPan;

            // The ding and the border animation play only on entering the edge band; while the
            // mouse stays there, only the pan is updated.
            if (!mouseBorderFlag)
            {
                // Places the sound around the camera, up to 8.9 units sideways and 5 units
                // vertically, at z -8.
                float xCoord = Camera.main.transform.position.x +
                Mathf.Lerp(-8.9f, 8.9f, Input.mousePosition.x / Screen.width);
                float yCoord = Camera.main.transform.position.y +
                Mathf.Lerp(-5, 5, Input.mousePosition.y / Screen.height);
                Vector3 position = new Vector3(xCoord, yCoord, -8);
                dingSource.transform.position = position;
                dingSource.pitch = yPitch;
                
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

    public override void OnDoubleClick(int whichOverlay)
    {
        OverlayNum overlay = (OverlayNum)whichOverlay;

        // Does nothing while the corner source's object is inactive. The value indexes both
        // sources and hasClicked, so it must be a valid OverlayNum.
        if (!sources[whichOverlay].gameObject.activeSelf)
            return;

        switch (overlay)
        {
            case OverlayNum.Return:
                sources[(int)overlay].clip = overlay_click_return;
                sources[(int)overlay].Play();
                manager.ClickedReturn();
                break;

            case OverlayNum.Info:
                sources[(int)overlay].clip = overlay_click_info;
                sources[(int)overlay].Play();
                break;

            case OverlayNum.Vis:
                sources[(int)overlay].clip = overlay_click_vis;
                sources[(int)overlay].Play();

                break;

            case OverlayNum.Settings:
                sources[(int)overlay].clip = overlay_click_settings;
                sources[(int)overlay].Play();

                break;
        }
        // Clears the pending click, so the next click starts a new double-click.
        hasClicked[whichOverlay] = false;
    }


}
