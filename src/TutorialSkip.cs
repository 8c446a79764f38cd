/*
 * Skips the tutorial after five left clicks in quick succession, each released within 0.3 seconds
 * of the one before. The clicks must land away from the overlay and outside the outer 5% of the
 * screen on every side. The count resets when the timer runs out, and after the skip the component
 * disables itself.
 */
using UnityEngine;

public class TutorialSkip : MonoBehaviour
{
    private ISkipper skipper;
    private float numClick;
    private float timerReset = 0.3f;
    private float timer;
    private float numClickThreshold = 5;
    private Vector3 previousMousePosition;
    // Use this for initialization
    void Start ()
    {
        skipper = GetComponent<ISkipper>();	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (timer > 0)
            timer -= Time.deltaTime;

        if (timer <= 0)
            numClick = 0;

        if (Input.GetMouseButton(0))
        {
            // On the release frame the button no longer reads as held, so the check below uses the
            // position from the last held frame.
            previousMousePosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0) && !GlobalOverlay._Instance.IsOverOverlay()
            && !((previousMousePosition.x / Screen.width) > .95f)
            && !((previousMousePosition.x / Screen.width) < .05f)
            && !((previousMousePosition.y / Screen.height) > .95f)
            && !((previousMousePosition.y / Screen.height) < .05f))
        {
            timer = timerReset;
            numClick++;
            if (numClick >= numClickThreshold)
            {
                skipper.QuitTutorial();
                this.enabled = false;
            }
        }
	}
}
