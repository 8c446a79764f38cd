/*
 * Slides a menu strip so the button at index sits centred. Each Update eases the local position
 * toward targetPosition, and the Set methods choose that target. The Target variants only retarget
 * so the strip animates, while SetYLow, SetYHigh and SetIndex also jump there at once.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour {
	public int index;
	public float sizeButton;

	public Vector3 targetPosition;

	private float lerpSpeed = 7.5f;

	private float lowY = -600;
	private float highY = 600;
	
	// Update is called once per frame
	void Update () {
		// Each frame closes deltaTime*7.5 of the remaining gap, e.g. 12.5% at 60 fps, so motion
		// slows near the target.
		transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime*lerpSpeed);
	}

	public void SetYTargetMid(){
		// x is -sizeButton*index, e.g. sizeButton 200 and index 3 give x -600.
		targetPosition = new Vector3(-sizeButton*index, 0, transform.localPosition.z);
	}

	public void SetYTargetLow(){
		targetPosition = new Vector3(-sizeButton*index, lowY, transform.localPosition.z);
	}

	public void SetYLow() {
		targetPosition = new Vector3(-sizeButton * index, lowY, transform.localPosition.z);
		transform.localPosition = new Vector3(-sizeButton * index, lowY, transform.localPosition.z);
	}

	public void SetYTargetHigh() {
		targetPosition = new Vector3(-sizeButton * index, highY, transform.localPosition.z);
	}

	public void SetYHigh() {
		targetPosition = new Vector3(-sizeButton * index, highY, transform.localPosition.z);
		transform.localPosition = new Vector3(-sizeButton * index, highY, transform.localPosition.z);
	}

	public void SetTargetIndex(int newIndex){
		index = newIndex;
		targetPosition = new Vector3(-sizeButton*newIndex, 0, transform.localPosition.z);
	}

	public void SetIndex(int newIndex){
		index = newIndex;
		targetPosition = new Vector3(-sizeButton*newIndex, 0, transform.localPosition.z);
		transform.localPosition = new Vector3(-sizeButton*newIndex, transform.localPosition.y, transform.localPosition.z);
	}
}
