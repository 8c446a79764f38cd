/*
 * Quits the tutorial through the ISkipper on the same object after five releases, each within 0.3
 * s of the last. Releases in the outer 5% of the screen don't count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalibrationSkip : MonoBehaviour {
	private ISkipper skipper;
	private float numClick = 0;
	private float timer;
	private float timerReset = 0.3f;
	private float numClickThreshold = 5;
	private Vector3 previousMousePosition;

	private void Start() {
		skipper = GetComponent<ISkipper>();
	}

	private void Update() {
		if(timer > 0) {
			timer -= Time.deltaTime;
		}

		if(timer <= 0) {
			numClick = 0;
		}

		if(Input.GetMouseButton(0)) {
			previousMousePosition = Input.mousePosition;
		}

		// Check if click ended
		if(Input.GetMouseButtonUp(0)) {
			// Uses the position from the last held frame, since the button no longer reads as held
			// on the release frame.
			if(previousMousePosition.x / Screen.width > 0.95f ||
				previousMousePosition.x / Screen.width < 0.05f || 
				previousMousePosition.y / Screen.height > 0.95f ||
				previousMousePosition.y / Screen.height < 0.05f) {
					return;
				}

			timer = timerReset;
			numClick++;
			if(numClick >= numClickThreshold) {
				skipper.QuitTutorial();
				enabled = false;
			}
		}

	}
}
