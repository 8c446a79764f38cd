/*
 * Turns pointer presses on one player's on-screen area into per-frame input states on the ISamurai
 * component of the object tagged GameManager. The pointer callbacks only set flags and move that
 * player's audio object to the touched spot. Update turns the flags into Pressed or Up for a
 * single frame, then writes Null on later frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SamuraiClick : MonoBehaviour,IPointerDownHandler, IPointerUpHandler {

	//Samurai 1,2,3,4
	public Players thisPlayer;
	public ISamurai manager;

	private bool isDown;
	private bool isUp;

	public bool isDojo;

	void Start(){
		// Requires an object tagged GameManager with an ISamurai component when Start runs.
		manager = GameObject.FindWithTag ("GameManager").GetComponent<ISamurai> ();
		Input.multiTouchEnabled = true;	
	}

	void Update () {

		// If down and up both arrive before one Update, OnPointerUp has already cleared isDown, so
		// only Up is reported.
		if (isDown) {
			switch (thisPlayer){
				case Players.One:
					manager.playerOne = PlayerInput.Pressed;
				break;
				case Players.Two:
					manager.playerTwo = PlayerInput.Pressed;
				break;
				case Players.Three:
					manager.playerThree = PlayerInput.Pressed;
				break;
				case Players.Four:
			manager.playerFour = PlayerInput.Pressed;
				break;
			}
			isDown = false;
		}
		
		else if (isUp) {
			switch (thisPlayer) {
				case Players.One:
				manager.playerOne = PlayerInput.Up;
				break;
				case Players.Two:
				manager.playerTwo = PlayerInput.Up;
				break;
				case Players.Three:
				manager.playerThree = PlayerInput.Up;
				break;
				case Players.Four:
				manager.playerFour = PlayerInput.Up;
				break;
			}
			isUp = false;
		}
		

		else {
			switch (thisPlayer) {
				case Players.One:
				manager.playerOne = PlayerInput.Null;
				break;
				case Players.Two:
				manager.playerTwo = PlayerInput.Null;
				break;
				case Players.Three:
				manager.playerThree = PlayerInput.Null;
				break;
				case Players.Four:
				manager.playerFour = PlayerInput.Null;
				break;
			}
		}
	}	




	public void OnPointerDown(PointerEventData eventData)
	{
		isDown = true;
		isUp = false;

		// Maps the pointer's screen fraction onto a 17.8 by 10 area centred on the camera. For
		// example, a touch at half the screen width gives Lerp 0, so x equals the camera's x.
		float xPosition = Camera.main.transform.position.x + Mathf.Lerp (-8.9f, 8.9f, eventData.position.x/Screen.width);
		float yPosition = Camera.main.transform.position.y + Mathf.Lerp (-5f, 5f, eventData.position.y/Screen.height);
		Vector3 clickPos = new Vector3 (xPosition, yPosition, -8f);

		manager.playerAudios [(int)thisPlayer].transform.position = clickPos;
	}

	public void OnPointerUp(PointerEventData eventData){
		isUp = true;
		isDown = false;
	}
}
