using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CreditsManager : MonoBehaviour
{
    public RectTransform textTransform;
    public ScrollRect scrollRect;
    public float minY;
    public float maxY;

    public float scrollDuration = 30f; // Time taken to scroll from minY to maxY (in seconds)
    public float returnThreshold = 2f; // Time before returning starts after input ends
    public float returnSpeed = 1f; // Speed of returning back to current position

    private float currentY; // Current Y position of the text
    private ScrollState currentState;
    private float targetY;
    private float scrollTimer; // Timer for controlling scrolling based on the real time duration
    private float returnTimer; // Timer for the return phase
    private float returnY;

    private float otherTimer = 0f;

    private enum ScrollState
    {
        Auto,
        Manual,
        Return
    }

    private void Awake()
    {
        // Portrait screens scroll over 90 seconds. This is still under the 130 second menu return,
        // so the credits can finish.
        if (Screen.width < Screen.height)
        {
            scrollDuration = 90f;
        }
        //Wait to return to menu screen after 130 seconds
        StartCoroutine(returnToMenu());
    }

    void Start()
    {
        currentY = minY;
    }

    void Update()
    {
        // Increment the scroll timer based on real-world time
        // Make sure scrollTimer doesn't exceed 1
        if(scrollTimer < 1)
            scrollTimer += Time.deltaTime / scrollDuration;

        // Holds progress at exactly 1 once the end is reached.
        if(scrollTimer > 1)
            scrollTimer = 1;

        // currentState starts as Auto, the enum's zero value.
        switch (currentState)
        {
            case ScrollState.Auto:
                // Automatic scroll phase
                if (Input.GetMouseButtonDown(0))
                {
                    // This script stops positioning the text while in Manual.
                    currentState = ScrollState.Manual;
                }
                currentY = textTransform.anchoredPosition.y;

                // Lerp the Y position based on the scroll timer (real-time progress)
                targetY = Mathf.Lerp(minY, maxY, scrollTimer);

                // Update the text's Y position
                textTransform.anchoredPosition = new Vector2(0, targetY);

                break;

            case ScrollState.Manual:
                // User controls scrolling with the touchpad
                if (Input.GetMouseButtonUp(0))
                {
                    currentState = ScrollState.Return;
                    returnTimer = 0f;
                }
                break;

            case ScrollState.Return:
                // Countdown to return to the current position
                if (returnTimer < returnThreshold)
                {
                    returnTimer += Time.deltaTime;
                    // During the wait, currentY keeps following wherever the user left the text,
                    // so the blend starts from there.
                    currentY = textTransform.anchoredPosition.y;
                }
                else
                {
                    // Lerp back to the current position
                    targetY = Mathf.Lerp(minY, maxY, scrollTimer); // Calculate the position at the same pace as the automatic scroll
                    // otherTimer runs from 0 to 1 at returnSpeed per second, so with returnSpeed 1
                    // the blend takes one second. targetY keeps moving meanwhile.
                    otherTimer += Time.deltaTime * (returnSpeed);
                    returnY = Mathf.Lerp(currentY, targetY, otherTimer);

                    // Update the text's Y position
                    textTransform.anchoredPosition = new Vector2(0, returnY);
                    // Check if it has returned to the auto position
                    if (otherTimer >= 1f)
                    {
                        currentState = ScrollState.Auto;
                        otherTimer = 0f; // Reset auto scroll timer to start moving down again
                    }
                }

                // Allow immediate input to resume manual scrolling
                if (Input.GetMouseButtonDown(0))
                {
                    currentState = ScrollState.Manual;
                    // Reset so a later return blends from the user's position again.
                    otherTimer = 0f;
                }
                break;
        }
    }

    IEnumerator returnToMenu()
    {
        yield return new WaitForSeconds(130f);
        ScreenManager.Back();
    }
}
