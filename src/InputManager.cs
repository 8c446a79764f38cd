/*
 * Turns mouse drags, arrow keys, Enter and mouse releases into per-frame yes/no queries for menu
 * code. These are reached through static methods on a single scene instance that Awake registers.
 * A drag is measured from the press position that MouseSwipe stores on the button-down frame,
 * either on release (Left, Right, Up, Down, which also answer to arrow keys) or while still held
 * (the NoRelease variants, which reuse that stored start point). Double taps are tracked in two
 * independent slots, each holding the times of the last two releases. Both UpdateDoubleTap and
 * DoubleTap record releases, guarded so one release is counted once per frame.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	
	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
	
	/// <summary>
	/// Minimum travel in pixels on the main axis, and the maximum allowed on the cross axis, for a
	/// drag to count; Start overwrites the Inspector value with a tenth of the screen width.
	/// </summary>
	public float swipeThreshold;

    private float tapTimer;
    private float tapCount;


    public enum MOUSE_INPUT
    {
        NONE,
        LEFT_CLICK,
        RIGHT_CLICK,
        SWIPE_LEFT,
        SWIPE_RIGHT,
        SWIPE_UP,
        SWIPE_DOWN,
    }

	/// <summary>
	/// Every static method dereferences _Instance, so an InputManager must exist and have woken
	/// before any caller asks for input.
	/// </summary>
	void Awake()
	{
		_Instance = this;
	}

    // Use this for initialization
    void Start()
    {

        // Sets both tap slots 100 seconds apart so the under-0.3-second test in DoubleTap cannot
        // pass until two real releases have been recorded.
        for (int index = 0; index < doubleTaps.Length; index++)
        {
            doubleTaps[index] = new DoubleTapInfo();

            doubleTaps[index].mouseTaps[0] = 0f;
            doubleTaps[index].mouseTaps[1] = 100f;
        }

		// For example a 1920-pixel-wide screen gives 192: a drag of (250, 50) counts as
		// horizontal, while (250, 250) fails the cross-axis limit and matches no direction.
		swipeThreshold = Screen.width * 0.1f;
	}
	private static InputManager _Instance;


    float doubleTapThreshold = 0.5f;

    /// <summary>
    /// Per-slot state: mouseTaps holds the two most recent release times, firstTap chooses which
    /// element the next release overwrites, and lastRelease keeps the frame time already recorded
    /// so a second caller in the same frame does not store it again.
    /// </summary>
    private class DoubleTapInfo
    {
        public bool doubleTapCompleted = false;

        public float[] mouseTaps = new float[2];

        public bool firstTap = true;

        public float lastRelease = -1f;
    }

    /// <summary>
    /// Two slots, so tapQueueIndex must be 0 or 1; Start replaces both null entries.
    /// </summary>
    DoubleTapInfo[] doubleTaps = new DoubleTapInfo[2];


    public static InputManager Instance()
    {
        return _Instance;
    }

    /// <summary>
    /// Reports the drag direction while the left button is still down, measured from firstPressPos;
    /// only MouseSwipe writes that start point, on the press frame, so a release-based query must
    /// run on that frame for this result to start from the right place.
    /// </summary>
    bool MouseSwipeNoRelease(MOUSE_INPUT eInput)
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 diff = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - _Instance.firstPressPos;

            // Each test needs the main axis past the threshold and the cross axis strictly inside
            // it, so at most one of the four checks can match and an undecided drag stays NONE.
            MOUSE_INPUT eRet = MOUSE_INPUT.NONE;

            // diff based swipe
            if (diff.y > swipeThreshold && diff.x > -swipeThreshold && diff.x < swipeThreshold) //up
            {
                eRet = MOUSE_INPUT.SWIPE_UP;
            }
            if (diff.y < -swipeThreshold && diff.x > -swipeThreshold && diff.x < swipeThreshold) //down
            {
                eRet = MOUSE_INPUT.SWIPE_DOWN;

            }
            // A drag toward negative x is labeled SWIPE_RIGHT and one toward positive x
            // SWIPE_LEFT; Left and Right ask for these labels crosswise, so Left answers to a
            // leftward drag.
            if (diff.x < -swipeThreshold && diff.y > -swipeThreshold && diff.y < swipeThreshold) //right
            {
                eRet = MOUSE_INPUT.SWIPE_RIGHT;

            }
            if (diff.x > swipeThreshold && diff.y > -swipeThreshold && diff.y < swipeThreshold) //left
            {
                eRet = MOUSE_INPUT.SWIPE_LEFT;

            }

            return (eInput == eRet);
        }

        return false;
    }

    /// <summary>
    /// The press frame stores the start point, and only the frame where the button comes up
    /// compares the end point against it, so one gesture yields true on a single frame.
    /// </summary>
    bool MouseSwipe(MOUSE_INPUT eInput)
	{
        

		// Did the user begine interaction with touch or mouse input
		if (Input.GetMouseButtonDown(0))
		{
			_Instance.firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		
		// When did the phone tap end or the mouse input finished
		if (Input.GetMouseButtonUp(0))
		{
			_Instance.secondPressPos  = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			// End point minus start point: press at (100, 500) and release at (400, 520) gives
			// (300, 20), a SWIPE_LEFT whenever the threshold lies between 20 and 300.
			_Instance.currentSwipe = new Vector2(_Instance.secondPressPos.x - _Instance.firstPressPos.x, _Instance.secondPressPos.y - _Instance.firstPressPos.y);

            MOUSE_INPUT eRet = MOUSE_INPUT.NONE;

			// diff based swipe
			if (_Instance.currentSwipe.y > swipeThreshold && _Instance.currentSwipe.x > -swipeThreshold && _Instance.currentSwipe.x < swipeThreshold) //up
			{
				eRet = MOUSE_INPUT.SWIPE_UP;
            }
			if (_Instance.currentSwipe.y < -swipeThreshold  && _Instance.currentSwipe.x > -swipeThreshold && _Instance.currentSwipe.x < swipeThreshold) //down
			{
                eRet = MOUSE_INPUT.SWIPE_DOWN;

            }
			if (_Instance.currentSwipe.x < -swipeThreshold && _Instance.currentSwipe.y > -swipeThreshold && _Instance.currentSwipe.y < swipeThreshold) //right
			{
                eRet = MOUSE_INPUT.SWIPE_RIGHT;

            }
			if (_Instance.currentSwipe.x > swipeThreshold  && _Instance.currentSwipe.y > -swipeThreshold && _Instance.currentSwipe.y < swipeThreshold) //left
			{
                eRet = MOUSE_INPUT.SWIPE_LEFT;

            }

            return (eInput == eRet);
        }

        return false;

    }

    public static bool Confirm()
    {
        return Input.GetKeyDown(KeyCode.Return);
    }

    public static bool Left()
	{
        // The drag is checked first and the arrow key only when it fails; both report true on a
        // single frame per gesture or key press.
        if (_Instance.MouseSwipe(MOUSE_INPUT.SWIPE_RIGHT))
        {
            return true;
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            return true;
        }

        return false;
    }

    public static bool LeftNoRelease()
    {
        return _Instance.MouseSwipeNoRelease(MOUSE_INPUT.SWIPE_RIGHT);
    }

    public static bool Right()
	{
        if (_Instance.MouseSwipe(MOUSE_INPUT.SWIPE_LEFT))
        {
            return true;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            return true;
        }

        return false;
    }

    public static bool RightNoRelease()
    {
        return _Instance.MouseSwipeNoRelease(MOUSE_INPUT.SWIPE_LEFT);
    }

    public static bool Up()
	{
        if (_Instance.MouseSwipe(MOUSE_INPUT.SWIPE_UP))
        {
            return true;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            return true;
        }
        return false;
    }

    public static bool UpNoRelease()
    {
        return _Instance.MouseSwipeNoRelease(MOUSE_INPUT.SWIPE_UP);
    }

    public static bool Down()
	{
        if (_Instance.MouseSwipe(MOUSE_INPUT.SWIPE_DOWN))
        {
            return true;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            return true;
        }
        return false;
    }

    public static bool DownNoRelease()
    {
        return _Instance.MouseSwipeNoRelease(MOUSE_INPUT.SWIPE_DOWN);
    }

    /// <summary>
    /// Reset the double tap information.
    /// </summary>
    /// <param name="tapQueueIndex">The id of the double tap info to reset </param>
    public static void ResetDoubleTap(int tapQueueIndex)
    {
        // lastRelease is kept, so a release already recorded this frame is still not counted again
        // after the reset.
        _Instance.doubleTaps[tapQueueIndex].firstTap = true;
        _Instance.doubleTaps[tapQueueIndex].doubleTapCompleted = false;

        _Instance.doubleTaps[tapQueueIndex].mouseTaps[0] = 0f;
        _Instance.doubleTaps[tapQueueIndex].mouseTaps[1] = 100f;
    }

    /// <summary>
    /// Is a double tap complete?
    /// </summary>
    /// <param name="tapQueueIndex">The id of the double tap info to check</param>
    /// <returns>True if the double tap has been made, false otherwise</returns>
    public static bool DoubleTap(int tapQueueIndex)
    {
        // The lastRelease check means calling both this and UpdateDoubleTap in one frame stores
        // that frame's release only once.
        if (Input.GetMouseButtonUp(0) && _Instance.doubleTaps[tapQueueIndex].lastRelease != Time.time)
        {
            _Instance.doubleTaps[tapQueueIndex].lastRelease = Time.time;
            int tapIndex = (_Instance.doubleTaps[tapQueueIndex].firstTap) ? 0 : 1;
            _Instance.doubleTaps[tapQueueIndex].mouseTaps[tapIndex] = Time.time;

            _Instance.doubleTaps[tapQueueIndex].firstTap = !_Instance.doubleTaps[tapQueueIndex].firstTap;
        }

        // Clearing the earlier result first means a detected double tap is reported true by one
        // call only.
        if (_Instance.doubleTaps[tapQueueIndex].doubleTapCompleted)
        {
            _Instance.doubleTaps[tapQueueIndex].doubleTapCompleted = false;
        }

        // Taps alternate between the two slots, so after two releases the pair is the latest two
        // in either order: releases at 1.00 and 1.20 give 0.2, under 0.3, and complete the double
        // tap.
        float diff = _Instance.doubleTaps[tapQueueIndex].mouseTaps[0] - _Instance.doubleTaps[tapQueueIndex].mouseTaps[1];

        if (!_Instance.doubleTaps[tapQueueIndex].doubleTapCompleted && Mathf.Abs(diff) < 0.3f)
        {
            _Instance.doubleTaps[tapQueueIndex].doubleTapCompleted = true;

            // Restoring the 0 and 100 second values keeps the same pair from completing again on
            // the next call.
            _Instance.doubleTaps[tapQueueIndex].mouseTaps[0] = 0f;
            _Instance.doubleTaps[tapQueueIndex].mouseTaps[1] = 100f;
        }

        return _Instance.doubleTaps[tapQueueIndex].doubleTapCompleted;
    }

    /// <summary>
    /// Update the double tap information.
    /// CALL THIS FUNCTION IN EVERY FRAME!!!!
    /// </summary>
    /// <param name="tapQueueIndex">The id of the double tap info to update</param>
    public static void UpdateDoubleTap(int tapQueueIndex)
    {
        // Only records releases and never reports completion; callers that query DoubleTap only at
        // certain moments call this every frame so releases in between are not lost.
        if (Input.GetMouseButtonUp(0) && _Instance.doubleTaps[tapQueueIndex].lastRelease != Time.time)
        {
            _Instance.doubleTaps[tapQueueIndex].lastRelease = Time.time;
            int tapIndex = (_Instance.doubleTaps[tapQueueIndex].firstTap) ? 0 : 1;
            _Instance.doubleTaps[tapQueueIndex].mouseTaps[tapIndex] = Time.time;

            _Instance.doubleTaps[tapQueueIndex].firstTap = !_Instance.doubleTaps[tapQueueIndex].firstTap;
        }
    }

}
