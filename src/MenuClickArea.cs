using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Turns pointer input into menu actions: a double tap runs the current element, a single tap plays
/// its sound, horizontal swipes scroll and vertical swipes change settings.
/// </summary>
public class MenuClickArea : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IDragHandler {

	private int tapCount = 0;
	private float tapTimer = 0f;
	private float doubleTapThreshold = 0.5f;

	// Swipe management 
	private Vector2 startPosition; 
	public float minSwipeDist;
	private Vector2 xAxis = new Vector2(1, 0);
	private Vector2 yAxis = new Vector2(0, 1);
	public float angleRange = 45;

	void Start () {
		// The swipe threshold is a tenth of the screen width, for example 108 px on a 1080 px wide
		// screen. It replaces any value set in the inspector.
		minSwipeDist = Screen.width * .1f;
	}

	void Update () {
		tapTimer += Time.deltaTime; // Keep track of timer
		// The tap count resets once more than 0.5 s have passed since the last counted tap, so two
		// slower taps count as two single taps.
		if (tapTimer > doubleTapThreshold){ // If time ran out, reset.
			tapCount = 0;
		}
	}

    public void OnPointerClick(PointerEventData eventData){
		
		// Multi-touch input is ignored so a second finger cannot add taps.
		if (Input.touchCount > 1) return;

		if (!eventData.dragging){
			tapTimer = 0;
			tapCount++;
		}

		if (tapCount == 1){ // If it's the first tap, set the position for the first tap.
			SettingsManager.settings.firstTapPosition = eventData.position;
		}
		else if (tapCount == 2 && Vector2.Distance(SettingsManager.settings.firstTapPosition, eventData.position) > SettingsManager.minTapRadius){ // If the second tap is outside the radius of the first, reset! Bring to one!
			tapCount = 1;
			SettingsManager.settings.firstTapPosition = eventData.position;
		}

		if (tapCount >= 2 && !eventData.dragging){ // If you've tapped twice and not dragging
			MenuAudioManager.WipeQueue();
			ScreenManager.GetScreen().ExecuteElement();
			tapCount = 0;
		}
		else if (tapCount == 1 && !eventData.dragging){ // Else, if you've only tapped once, and not dragging.
			ScreenManager.GetScreen().PlayElementSound();
		}
	}

	public void OnBeginDrag(PointerEventData eventData){
		if (Input.touchCount > 1) return;

		startPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	public void OnEndDrag(PointerEventData eventData){
		if (Input.touchCount > 1) return;

		Vector2 currentPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		Vector2 dragVector = currentPosition - startPosition;
		
		if (dragVector.magnitude > minSwipeDist){
			// Normalizing makes the dot product a cosine, which keeps the Acos input within -1..1.
			dragVector.Normalize();

			float dot = Vector2.Dot(dragVector, xAxis);
			// Acos of the dot with a unit axis gives the angle to that axis, 0..180 degrees.
			// Within angleRange of 0 means right or up, and within angleRange of 180 means left or
			// down.
			dot = Mathf.Acos(dot) * Mathf.Rad2Deg;
			if (dot < angleRange){
				ScreenManager.GetScreen().ScrollButtons(true);
			}
			else if (180 - dot < angleRange){
				ScreenManager.GetScreen().ScrollButtons(false);
			} else {
				dot = Vector2.Dot(dragVector, yAxis);
				dot = Mathf.Acos(dot) * Mathf.Rad2Deg;

				if (dot < angleRange){
					ScreenManager.GetScreen().HandleSettingsButtonInput(true);
				} else if (180 - dot < angleRange) {
					ScreenManager.GetScreen().HandleSettingsButtonInput(false);
				}
			}
		} else {
			// A drag shorter than minSwipeDist counts as a tap and follows the same double-tap
			// rules as OnPointerClick.
			tapTimer = 0;
			tapCount++;

			if (tapCount >= 2){ // If you've tapped twice and not dragging
				MenuAudioManager.WipeQueue();
				ScreenManager.GetScreen().ExecuteElement();
				tapCount = 0;
			}
			else if (tapCount == 1){ // Else, if you've only tapped once, and not dragging.
				ScreenManager.GetScreen().PlayElementSound();
			}
		}
	}

	public void OnDrag(PointerEventData eventData){
		// Set Red Border Here
		
		if (Input.touchCount > 1) return;

		if (Input.GetMouseButton(0)){
			Vector2 currentPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Vector2 dragVector = currentPosition - startPosition;

			if (dragVector.magnitude > minSwipeDist){
				dragVector.Normalize();

				float dot = Vector2.Dot(dragVector, xAxis);
				dot = Mathf.Acos(dot) * Mathf.Rad2Deg;

				if (dot < angleRange){
					ScreenManager.GetScreen().UpdateColorOfNextButton(1);
				} else if (180 - dot < angleRange) {
					ScreenManager.GetScreen().UpdateColorOfNextButton(-1);
				}
			}
			else {
				// A short drag returns the red highlight to the current button.
				ScreenManager.GetScreen().UpdateColorOfNextButton(0);
			}
		}
	}
}
