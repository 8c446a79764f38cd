/*
 * Runs a narrated, step-by-step tutorial as a state machine. Start sets up audio and settings and
 * enters INTRO, and each Update reads input, updates an idle timer, then reacts to that input for
 * the current state. Narration coroutines queue clips on the shared NumberReader and call
 * changeState after a timed wait. In the waiting states, input moves the flow on: a calibration
 * double tap or Space, a left or right swipe, a select double tap, then the return button.
 * changeState runs each state's entry actions, and the closing narration ends in QuitTutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class CalibrationManager : MonoBehaviour, ISkipper {
	private enum PlayerInput {
		Null,
		SwipeUp,
		SwipeDown,
		SwipeLeft,
		SwipeRight,
		Click,
		DoubleClick,
		Space,
		Return, 
		Info, 
		VisualAids, 
		Settings,
		DragLeft,
		DragRight
	}

	private enum TutorialState {
		INTRO,
		CALIBRATION,
		INTRO_2,
		SWIPE_MENU,
		INTRO_3,
		SELECT_MENU,
		INTRO_4,
		RETURN_BUTTON,
		OUTRO,
		TUTORIAL_FINISH
	}

	/// <summary>
	/// The outro lights entries 0 to 3, so this array and its pulse twin need at least four
	/// elements.
	/// </summary>
	public GameObject[] globalOverlay;
	public GameObject[] globalOverlayPulse;
	private float clickTimer;
	private GoogleAnalyticsV3 googleAnalytics;

	public TutorialOverlay overlayManager;

	private Vector2 startPosition;
	private Vector2 dragStartPosition;
	private float clickTime;
	private NumberReader reader;

	/// <summary>
	/// getPlayerInput resets this to Null at the start of every frame, so each value lasts one
	/// frame, and later checks in the same frame overwrite earlier ones.
	/// </summary>
	private PlayerInput currentInput;
	private TutorialState currentState;
	private bool hasClicked;
	private float idleTimer;

	/// <summary>
	/// Largest angle, in degrees, between a gesture and an axis for it to count as a move along
	/// that axis. The comparisons are strict, so with 45 a perfect diagonal matches no direction.
	/// </summary>
	public float angleRange = 45f;
	/// <summary>
	/// Start overwrites this with 10% of the screen width, e.g. 108 pixels on a 1080-pixel-wide
	/// screen.
	/// </summary>
	public float minSwipeDist = 100f;
	private Vector2 xAxis = new Vector2(1f, 0f);
	private Vector2 yAxis = new Vector2(0f, 1f);

	/// <summary>
	/// Seconds allowed between the two taps of a double tap.
	/// </summary>
	private float doubleClickThreshold = 0.3f;
	/// <summary>
	/// Seconds without input in a waiting state before the current instruction is replayed.
	/// </summary>
	private float idleThreshold = 25f;

	public GameObject theBlindChecker;
	public Text smilyFace, thanksText;

	private bool isPC;
	private TutorialSounds sounds;
	public GameObject continueButton;

	private bool isAtCorner = false;
	private Vector3 previousMousePosition;
	
	private bool checkIdle = false;
	/// <summary>
	/// startCalibration sets this after its waits. Until then a double tap in CALIBRATION is
	/// ignored, though Space still advances, and nothing clears it again.
	/// </summary>
	private bool calibration_flag = false;

	public AudioClip doubleClickSound, swipeLeftSound, swipeRightSound;
	public GameObject wrongCorner;
	public AudioClip errorSound;

	private AudioSource audioSource;
	/// <summary>
	/// Start reads this before changeState(INTRO) clears firstTimePlaying, so the very first run
	/// stays unskippable.
	/// </summary>
	private bool skippable;
	public AudioClip pressRepeatButton, swipeRepeatButton;
	public Text pleaseListen;
	public TutorialButtonHolder buttonHolder;
	public Animator animatedRing;
	public Text swipeText;
	/// <summary>
	/// Kept so that CALIBRATION and SightedClick can stop the sight check before its 5-second
	/// timeout.
	/// </summary>
	private Coroutine spawnButtonRoutine;

	private void Start() {
		googleAnalytics = GameObject.FindWithTag("GAv3").GetComponent<GoogleAnalyticsV3>();

		minSwipeDist = Screen.width * 0.1f;
		reader = GameObject.FindWithTag("NumberReader").GetComponent<NumberReader>();
		sounds = GameObject.FindWithTag("SoundManager").GetComponent<TutorialSounds>();
		// This must be created before applySettings, which sets its volume. applySettings also
		// sets isPC, which the INTRO narration started below reads.
		audioSource = gameObject.AddComponent<AudioSource>();

		skippable = !SettingsManager.settings.firstTimePlaying;
		applySettings();

		// Hidden for the whole tutorial; QuitTutorial shows it again.
		if(GlobalOverlay.Instance() != null) {
			GlobalOverlay.Instance().gameObject.SetActive(false);
		}

		changeState(TutorialState.INTRO);
		if(!isPC) {
			swipeText.text = "SWIPE\nLEFT OR RIGHT";
		}
	}

	private void Update() {
		// Order matters here: manageIdle sees only the keyboard input from getPlayerInput, because
		// the tap and swipe checks that also write currentInput run later inside manageState.
		getPlayerInput();
		manageIdle();
		manageState();
	}

	private void manageState() {
		switch(currentState) {
			case TutorialState.CALIBRATION:
				// Check for double click
				manageDoubleClick();
				if(currentInput == PlayerInput.Space) {
					Debug.Log("Pressed Space");
					changeState(TutorialState.INTRO_2);
				}

				if(currentInput == PlayerInput.DoubleClick && calibration_flag) {
					changeState(TutorialState.INTRO_2);
				}
			break;

			// Check swipe up/down/left/right
			case TutorialState.SWIPE_MENU:
				// checkSwipeMenu sets currentInput from this frame's pointer and arrow-key input
				// before the checks below read it.
				checkSwipeMenu();
				// If swipe left, move to intro
				if(currentInput == PlayerInput.SwipeLeft) {
					buttonHolder.Swipe(-1);
					changeState(TutorialState.INTRO_3);
				}

				// If swipe right, move to next
				else if(currentInput == PlayerInput.SwipeRight) {
					buttonHolder.Swipe(1);
					changeState(TutorialState.INTRO_3);
				}

				// If swiping the wrong way, play sound as feedback
				if(currentInput == PlayerInput.SwipeUp || currentInput == PlayerInput.SwipeDown) {
					audioSource.clip = errorSound;
					audioSource.Play();
				}

				// Drags can fire several times while the pointer is held, highlighting one side
				// before a swipe commits.
				if(currentInput == PlayerInput.DragLeft) {
					buttonHolder.SetRed(-1);
				}

				if(currentInput == PlayerInput.DragRight) {
					buttonHolder.SetRed(1);
				}

				// A Click, meaning a short tap that buttonHolder.CheckSwipe reports as 1, stops
				// the narration, triggers the ring animation and replays the platform's hint.
				if(currentInput == PlayerInput.Click) {
					reader.stopReading();
					animatedRing.SetTrigger("activate");
					if(isPC) {
						reader.addToQueue(pressRepeatButton);
					} else {
						reader.addToQueue(swipeRepeatButton);
					}
					reader.startReading();
				}
				
			break;

			case TutorialState.SELECT_MENU:
				manageDoubleClick();

				if(currentInput == PlayerInput.DoubleClick || currentInput == PlayerInput.Space) {
					changeState(TutorialState.INTRO_4);
				}
			break;

			case TutorialState.RETURN_BUTTON:
				// Do nothing
			break;

			case TutorialState.OUTRO:

			break;
		}
	}

	private void fadeOutPleaseListen(float timeToWait) {
		StartCoroutine(fadeOutText(timeToWait));
	}

	/// <summary>
	/// Waits, then fades the prompt's alpha from 1 to 0 over 0.5 s (alpha is 0.5 at 0.25 s). It
	/// then hides the prompt and shows the button holder between a ScreenFade fade-in and fade-out,
	/// waiting fadeTime in between.
	/// </summary>
	private IEnumerator fadeOutText(float timeToWait) {
		yield return new WaitForSeconds(timeToWait);
		float fadeTime = 0.5f;
		float fadeTimer = 0f;
		float alpha = 1f;
		while(fadeTimer < fadeTime) {
			yield return new WaitForEndOfFrame();
			fadeTimer += Time.deltaTime;
			alpha = Mathf.Lerp(1f, 0f, fadeTimer/fadeTime);
			pleaseListen.color = new Color(1f, 1f, 1f, alpha);
		}

		pleaseListen.color = new Color(0f, 0f, 0f, 0f);
		ScreenFade.FadeIn();
		yield return new WaitForSeconds(ScreenFade._instance.fadeTime);
		buttonHolder.gameObject.SetActive(true);
		ScreenFade.FadeOut();
	}

	/// <summary>
	/// Does nothing unless skippable. Each case stops all coroutines first, so a narration
	/// coroutine's pending changeState cannot fire after the jump. This also stops any running
	/// sight check, fade or thanks coroutine.
	/// </summary>
	private void skipToNext() {
		if(!skippable) {
			return;
		}

		switch(currentState) {
			case TutorialState.INTRO:
				StopAllCoroutines();
				changeState(TutorialState.INTRO_2);
			break;
			case TutorialState.INTRO_2:
				StopAllCoroutines();
				changeState(TutorialState.INTRO_3);
			break;

			case TutorialState.INTRO_3:
				StopAllCoroutines();
				changeState(TutorialState.INTRO_4);
			break;

			case TutorialState.INTRO_4:
				StopAllCoroutines();
				changeState(TutorialState.OUTRO);
			break;

			case TutorialState.CALIBRATION:
				StopAllCoroutines();
				changeState(TutorialState.INTRO_2);
			break;

			case TutorialState.OUTRO:

			break;

			case TutorialState.SELECT_MENU:
				StopAllCoroutines();
				changeState(TutorialState.INTRO_4);
			break;

			case TutorialState.SWIPE_MENU:
				StopAllCoroutines();
				changeState(TutorialState.INTRO_4);
			break;

			case TutorialState.TUTORIAL_FINISH:
			break;
		}
	}

	/// <summary>
	/// currentState is set before the entry actions, so coroutines started here see the new state.
	/// checkIdle is off while narration plays and on in the states that wait for input, where
	/// idleTimer is also cleared.
	/// </summary>
	private void changeState(TutorialState nextState) {
		currentState = nextState;
		switch(nextState) {
			case TutorialState.INTRO:
				checkIdle = false;
				StartCoroutine(startCalibration());
				// Runs only while firstTimePlaying is set. Clearing and saving the flag keeps
				// later runs from showing the sight check.
				if(SettingsManager.settings.firstTimePlaying) {
					SettingsManager.settings.firstTimePlaying = false;
					spawnButtonRoutine = StartCoroutine(SpawnButton());
					SettingsManager.SaveSettings();
				}
				
			break;

			case TutorialState.CALIBRATION:
				// Stopping the sight check early also skips its own hiding and "Not Sighted"
				// logging, so the checker is hidden here.
				if(spawnButtonRoutine != null) {
					StopCoroutine(spawnButtonRoutine);
				}
				theBlindChecker.SetActive(false);

				checkIdle = true;
			break;

			case TutorialState.INTRO_2:
				StartCoroutine(swipeInstruction());
				checkIdle = false;
			break;

			case TutorialState.SWIPE_MENU:
				checkIdle = true;
				idleTimer = 0f;
			break;

			case TutorialState.INTRO_3:
				continueButton.SetActive(true);
				StartCoroutine(menuInstruction());
				checkIdle = false;
			break;

			case TutorialState.SELECT_MENU:
				checkIdle = true;
				idleTimer = 0;
			break;

			case TutorialState.INTRO_4:
				StartCoroutine(returnInstruction());
				checkIdle = false;
			break;

			case TutorialState.RETURN_BUTTON:
				ScreenFade.FadeOut();
				continueButton.SetActive(false);
				// Lights overlay 0 with its pulse and shows wrongCorner; ClickedReturn moves on
				// from this state.
				globalOverlay[0].SetActive(true);
				globalOverlayPulse[0].SetActive(true);
				wrongCorner.SetActive(true);
				checkIdle = true;
				idleTimer = 0;
			break;

			case TutorialState.OUTRO:
				wrongCorner.SetActive(false);
				checkIdle = false;
				StartCoroutine(outro());
			break;

			case TutorialState.TUTORIAL_FINISH:
			
			break;
		}
	}

	/// <summary>
	/// Ignored outside RETURN_BUTTON. A repeated press therefore finds OUTRO and does not restart
	/// the outro.
	/// </summary>
	public void ClickedReturn() {
		
		if(currentState == TutorialState.RETURN_BUTTON) {
			changeState(TutorialState.OUTRO);
		}
	}

	/// <summary>
	/// When a GlobalOverlay exists, this shows it again (Start hid it) and goes back through
	/// ScreenManager; otherwise it fades and loads the "Main" scene.
	/// </summary>
	public void QuitTutorial() {
		if(GlobalOverlay.Instance() != null) {
			GlobalOverlay.Instance().gameObject.SetActive(true);
			ScreenManager.Back();
		} else {
			ScreenFade.FadeOut();
			SceneManager.LoadScene("Main");
		}
	}

	/// <summary>
	/// Stops the current narration, queues the PC or touch prompt for the current state and
	/// restarts reading. States without a case queue nothing, but reading still restarts.
	/// </summary>
	private void repeatInstruction() {
		reader.stopReading();
		switch(currentState) {
			case TutorialState.CALIBRATION:
				if(isPC) {
					reader.addToQueue(sounds.Tutorial_Calibration_2_PC);
				} else {
					reader.addToQueue(sounds.Tutorial_Calibration_2);
				}
			break;

			case TutorialState.SWIPE_MENU:
				if(isPC) {
					reader.addToQueue(sounds.Tutorial_Swiping_Instructions_PC);
				} else {
					reader.addToQueue(sounds.Tutorial_Swiping_Instructions);
				}
			break;

			case TutorialState.SELECT_MENU:
				if(isPC) {
					reader.addToQueue(sounds.Tutorial_Activating_Instructions_PC);
				} else {
					reader.addToQueue(sounds.Tutorial_Activating_Instructions);
				}
			break;

			case TutorialState.RETURN_BUTTON:
				if(isPC) {
					reader.addToQueue(sounds.Tutorial_Return_Button_Instructions_a_PC);
				} else {
					reader.addToQueue(sounds.Tutorial_Return_Button_Instructions_a);
				}
			break;

			case TutorialState.OUTRO:

			break;
		}

		reader.startReading();
	}

	/// <summary>
	/// Counts only frames with Null input. With idleThreshold 25, 25 s of Null input replays the
	/// instruction and restarts the count.
	/// </summary>
	private void manageIdle() {
		if(!checkIdle) {
			return;
		}

		if(currentInput == PlayerInput.Null) {
			idleTimer += Time.deltaTime;
		} else {
			idleTimer = 0f;
		}
		if(idleTimer > idleThreshold) {
			repeatInstruction();
			idleTimer = 0f;
		}
	}

	/// <summary>
	/// Plays the closing narration while lighting overlay 0, then 2, 3 and 1, each with its pulse.
	/// Waits come from reader.getTime(): if it reports 10 s after the first batch, overlay 2
	/// appears at 5 s and part b starts at 10.5 s. It ends by entering TUTORIAL_FINISH and calling
	/// QuitTutorial.
	/// </summary>
	private IEnumerator outro() {
		globalOverlay[0].SetActive(true);
		globalOverlayPulse[0].SetActive(true);

		reader.stopReading();
		reader.addToQueue(sounds.Tutorial_Well_Done);
		reader.addPause(0.5f);
		reader.addToQueue(sounds.Tutorial_Step_3_Other_Buttons);
		reader.addPause(0.5f);
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Other_Buttons_a_PC);
		} else {
			reader.addToQueue(sounds.Tutorial_Other_Buttons_a);
		}
		
		reader.startReading();
		float waitTime = reader.getTime();
		yield return new WaitForSeconds(waitTime * 0.5f);
		globalOverlay[2].SetActive(true);
		globalOverlayPulse[2].SetActive(true);

		yield return new WaitForSeconds(waitTime * 0.5f + 0.5f);
		reader.stopReading();
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Other_Buttons_b_PC);
		} else {
			reader.addToQueue(sounds.Tutorial_Other_Buttons_b);
		}
		globalOverlay[3].SetActive(true);
		globalOverlayPulse[3].SetActive(true);

		reader.startReading();
		yield return new WaitForSeconds(reader.getTime() + 0.5f);

		reader.stopReading();
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Other_Buttons_c_PC);
		} else {
			reader.addToQueue(sounds.Tutorial_Other_Buttons_c);
		}
		globalOverlay[1].SetActive(true);
		globalOverlayPulse[1].SetActive(true);

		reader.startReading();
		yield return new WaitForSeconds(reader.getTime());
		changeState(TutorialState.TUTORIAL_FINISH);
		QuitTutorial();
	}

	/// <summary>
	/// The wait is reader.getTime() minus the 0.5 s pause and minus the last clip's length. For
	/// example, 12 - 0.5 - 3 = 8.5 s before RETURN_BUTTON.
	/// </summary>
	private IEnumerator returnInstruction() {
		reader.stopReading();
		reader.addToQueue(doubleClickSound);
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Well_Done_All_Menu_Buttons_PC);
		} else {
			reader.addToQueue(sounds.Tutorial_Well_Done_All_Menu_Buttons);
		}
		
		reader.addPause(0.5f);
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Return_Button_Instructions_a_PC);
		} else {
			reader.addToQueue(sounds.Tutorial_Return_Button_Instructions_a);
		}
		
		reader.addPause(0.5f);
		reader.addToQueue(sounds.Tutorial_Return_Button_Instructions_b);

		reader.startReading();
		yield return new WaitForSeconds(reader.getTime() - 0.5f - sounds.Tutorial_Return_Button_Instructions_b.length);
		changeState(TutorialState.RETURN_BUTTON);
	}

	private IEnumerator menuInstruction() {
		reader.stopReading();
		// This part runs inside changeState in the same frame as the swipe. currentInput therefore
		// still holds the swipe direction and picks the matching sound.
		if(currentInput == PlayerInput.SwipeLeft) {
			reader.addToQueue(swipeLeftSound);
		} else {
			reader.addToQueue(swipeRightSound);
		}
		reader.addToQueue(sounds.Tutorial_Well_Done);
		reader.addPause(0.5f);
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Activating_Instructions_PC);
		} else {
			reader.addToQueue(sounds.Tutorial_Activating_Instructions);
		}
		reader.addPause(0.5f);
		
		reader.addToQueue(sounds.Tutorial_Calibration_1b);

		reader.startReading();
		// For example, a getTime of 15 s and a 4 s last clip give 15 - 2.5 - 4 = 8.5 s before
		// SELECT_MENU.
		yield return new WaitForSeconds(reader.getTime() - 2.5f - sounds.Tutorial_Calibration_1b.length);
		changeState(TutorialState.SELECT_MENU);
	}

	private IEnumerator swipeInstruction() {
		reader.stopReading();
		reader.addToQueue(doubleClickSound);
		
		reader.addToQueue(sounds.Tutorial_Introduction);
		reader.addPause(0.5f);
		
		reader.addToQueue(sounds.Tutorial_Step_1_Selecting_Options);
		reader.addPause(0.5f);
		
		
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Swiping_Instructions_PC);
			// The fade delay is reader.getTime() minus the last clip's length, read after queuing
			// and before reading starts.
			fadeOutPleaseListen(reader.getTime() - sounds.Tutorial_Swiping_Instructions_PC.length);
		} else {
			reader.addToQueue(sounds.Tutorial_Swiping_Instructions);
			fadeOutPleaseListen(reader.getTime() - sounds.Tutorial_Swiping_Instructions.length);
		}
		
		reader.startReading();

		// Enters SWIPE_MENU 4 s earlier than the time reader.getTime() reports.
		yield return new WaitForSeconds(reader.getTime() - 4f);
		changeState(TutorialState.SWIPE_MENU);
	}

	


	/// <summary>
	/// On PC the state changes after a fixed 8 s, and the double tap stays locked for a further
	/// reader.getTime() - 3 s. On touch devices the change comes after reader.getTime() - 3 s and
	/// the double tap unlocks at once.
	/// </summary>
	private IEnumerator startCalibration() {
		reader.stopReading();
		if(isPC) {
			reader.addToQueue(sounds.Tutorial_Calibration_1a_PC);
		} else {
			reader.addToQueue(sounds.Tutorial_Calibration_1a);
		}

		reader.startReading();

		if(isPC) {
			yield return new WaitForSeconds(8f);
		} else {
			yield return new WaitForSeconds(reader.getTime() - 3f);
		}
		
		changeState(TutorialState.CALIBRATION);
		if(isPC) {
			yield return new WaitForSeconds(reader.getTime() - 3f);
		}

		calibration_flag = true;
	}

	/// <summary>
	/// Turns two close, quick pointer releases into a DoubleClick. The first release stores its
	/// position in settings.firstTapPosition and starts clickTimer. A second release within
	/// minTapRadius before the timer passes 0.3 s is a double tap; one farther away becomes the new
	/// first tap without restarting the timer.
	/// </summary>
	private void manageDoubleClick() {
		previousMousePosition = Input.mousePosition;
 
		// If the mouse was clicked
		if(Input.GetMouseButtonUp(0)) {
			if(!SettingsManager.settings.isPC) {
				// On touch devices, releases in the outer 5% band are ignored; e.g. x = 1040 on a
				// 1080-wide screen gives 0.963. These early returns also skip the timer update for
				// that frame.
				if(previousMousePosition.x / Screen.width > 0.95f ||
				previousMousePosition.x / Screen.width < 0.05f || 
				previousMousePosition.y / Screen.height > 0.95f ||
				previousMousePosition.y / Screen.height < 0.05f) {
					return;
				}
			}

			if(!hasClicked) {
				// Register click
				hasClicked = true;
				clickTimer = 0.0f;
				SettingsManager.settings.firstTapPosition = Input.mousePosition;
			} else {
				// Check if second click is near
				if(Vector2.Distance(SettingsManager.settings.firstTapPosition, Input.mousePosition) > SettingsManager.minTapRadius) {
					// Input too far, register as new first tap
					SettingsManager.settings.firstTapPosition = Input.mousePosition;
					return;
				} else {
					// Input not too far, is valid as double click
					hasClicked = false;
					currentInput = PlayerInput.DoubleClick;
				}
			}
		}

		// Timer            
		if(hasClicked) {
			if(clickTimer > doubleClickThreshold) {
				hasClicked = false;
			} else {
				clickTimer += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// While the pointer is held, each further minSwipeDist of horizontal movement yields a
	/// DragLeft or DragRight, because dragStartPosition moves up after each one. For example, (120,
	/// 30) with minSwipeDist 108 is about 14° from the x axis, so it gives DragRight. On release,
	/// up and down come from the angle, but left, right and click come from
	/// buttonHolder.CheckSwipe.
	/// </summary>
	private void checkSwipeMenu() {
		// Check for inputs
		if(Input.GetMouseButtonDown(0)) {
			startPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			dragStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}

		if(Input.GetMouseButton(0)) {
			Vector2 endPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Vector2 dragDirection = endPosition - dragStartPosition;
			if(dragDirection.magnitude > minSwipeDist) {
				dragDirection.Normalize();
				float angle = Vector2.Dot(dragDirection, xAxis);
				angle = Mathf.Acos(angle) * 180 / Mathf.PI;
				if(angle < angleRange) {
					// Drag right
					currentInput = PlayerInput.DragRight;
					dragStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				}

				else if(180 - angle < angleRange) {
					// Drag left
					currentInput = PlayerInput.DragLeft;
					dragStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				}
			}
		}

		if(Input.GetMouseButtonUp(0)) {
			Vector2 endPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Vector2 swipeDirection = endPosition - startPosition;
			if(swipeDirection.magnitude > minSwipeDist) {
				swipeDirection.Normalize();
				float angle = Vector2.Dot(swipeDirection, xAxis);
				angle = Mathf.Acos(angle) * 180 / Mathf.PI;
				if(angle < angleRange) {
					// Right Swipe
				}

				else if(180 - angle < angleRange) {
					// Left Swipe
				} 

				else {
					angle = Vector2.Dot(swipeDirection, yAxis);
					angle = Mathf.Acos(angle) * 180 / Mathf.PI;
					if(angle < angleRange) {
						// Up Swipe
						currentInput = PlayerInput.SwipeUp;
					} else if(180 - angle < angleRange) {
						// Down Swipe
						currentInput = PlayerInput.SwipeDown;
					}
				}
			}

			// A result of -1 keeps any up or down set above. A result of 1 is a Click only if the
			// pointer moved less than minSwipeDist since the press.
			switch(buttonHolder.CheckSwipe()) {
				case -1:
				break;
				case 0:
					// Left Swipe
					currentInput = PlayerInput.SwipeLeft;
				break;
				case 1:
					// Click if hasn't moved
					if((endPosition - startPosition).magnitude < minSwipeDist) {
						currentInput = PlayerInput.Click;
					}
				break;
				case 2:
					// Right Swipe
					currentInput = PlayerInput.SwipeRight;
				break;
			}
		}

		// Arrow keys give a drag when pressed and a swipe when released.
		if(Input.GetKeyDown(KeyCode.LeftArrow)) {
			currentInput = PlayerInput.DragLeft;
		}

		if(Input.GetKeyDown(KeyCode.RightArrow)) {
			currentInput = PlayerInput.DragRight;
		}

		if(Input.GetKeyUp(KeyCode.LeftArrow)) {
			currentInput = PlayerInput.SwipeLeft;
		}

		if(Input.GetKeyUp(KeyCode.RightArrow)) {
			currentInput = PlayerInput.SwipeRight;
		}
	}

	/// <summary>
	/// Classifies one release on its own: movement of at most minSwipeDist is a Click, otherwise it
	/// takes the axis within angleRange. A 45° diagonal matches neither axis and gives no input.
	/// </summary>
	private void checkSwipe() {
		// Check for inputs
		if(Input.GetMouseButtonDown(0)) {
			startPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}

		if(Input.GetMouseButtonUp(0)) {
			Vector2 endPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Vector2 swipeDirection = endPosition - startPosition;
			if(swipeDirection.magnitude > minSwipeDist) {
				swipeDirection.Normalize();
				float angle = Vector2.Dot(swipeDirection, xAxis);
				angle = Mathf.Acos(angle) * 180 / Mathf.PI;
				if(angle < angleRange) {
					// Right Swipe
					currentInput = PlayerInput.SwipeRight;
				}

				else if(180 - angle < angleRange) {
					// Left Swipe
					currentInput = PlayerInput.SwipeLeft;
				} 

				else {
					angle = Vector2.Dot(swipeDirection, yAxis);
					angle = Mathf.Acos(angle) * 180 / Mathf.PI;
					if(angle < angleRange) {
						// Up Swipe
						currentInput = PlayerInput.SwipeUp;
					} else if(180 - angle < angleRange) {
						// Down Swipe
						currentInput = PlayerInput.SwipeDown;
					}
				}
			} else {
				// Click if hasn't moved
				currentInput = PlayerInput.Click;
			}
		}

		if(Input.GetKeyUp(KeyCode.LeftArrow)) {
			currentInput = PlayerInput.SwipeLeft;
		}

		if(Input.GetKeyUp(KeyCode.RightArrow)) {
			currentInput = PlayerInput.SwipeRight;
		}
	}

	/// <summary>
	/// On touch devices, frames with more than one touch are dropped. Later checks overwrite
	/// earlier ones, so Space and S pressed together give Settings.
	/// </summary>
	private void getPlayerInput() {
		currentInput = PlayerInput.Null;
		if(!isPC) {
			if(Input.touchCount > 1) {
				return;
			}
		}
		if(Input.GetKeyDown(KeyCode.UpArrow)) {
			currentInput = PlayerInput.SwipeUp;
		}
		if(Input.GetKeyDown(KeyCode.DownArrow)) {
			currentInput = PlayerInput.SwipeDown;
		}
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
			currentInput = PlayerInput.Space;
		}
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) {
			currentInput = PlayerInput.Return;
		}
		if(Input.GetKeyDown(KeyCode.S)) {
			currentInput = PlayerInput.Settings;
		}
		if(Input.GetKeyDown(KeyCode.V)) {
			currentInput = PlayerInput.VisualAids;
		}
		if(Input.GetKeyDown(KeyCode.I)) {
			currentInput = PlayerInput.Info;
		}

	}

	/// <summary>
	/// Voice volume goes to the reader and to one ThreeDCeption corner source per globalOverlay
	/// entry, so CornerSources needs at least that many. SFX volume goes to the overlay manager and
	/// this object's source.
	/// </summary>
	void applySettings() {
		isPC = SettingsManager.settings.isPC;

		reader.GetComponent<AudioSource>().volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);
		for(int i = 0; i < globalOverlay.Length; i++) {
			ThreeDCeption._instance.CornerSources[i].volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);
		}

		overlayManager.GetComponent<AudioSource>().volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
		audioSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
	}

	IEnumerator SpawnButton() {
		theBlindChecker.SetActive(true);
		float xPosition, yPosition;

		// if landscape
		if(Screen.width > Screen.height) {
			xPosition = Random.Range(-200.0f, 200.0f);
			yPosition = Random.Range(-150.0f, 150.0f);
		} else {
			xPosition = Random.Range(-120.0f, 120.0f);
			yPosition = Random.Range(-120.0f, 120.0f);
		}
		// For example, on a 1920x1080 screen the y bound is -216, below the ±150 range, so x is
		// kept.
		if(xPosition < Screen.width * 0.2f && yPosition < -Screen.height * 0.2f) {
			xPosition = 0;
		}

		theBlindChecker.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPosition, yPosition, 0.0f);
		// If nothing stops this coroutine within 5 s, the player is recorded as not sighted and
		// the event is logged.
		yield return new WaitForSeconds(5f);

		theBlindChecker.SetActive(false);
		SettingsManager.settings.isSighted = false;
		googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Sight Check")
			.SetEventAction("Not Sighted"));

	}

	/// <summary>
	/// Stopping spawnButtonRoutine keeps its timeout from later overwriting isSighted with false.
	/// </summary>
	public void SightedClick() {
		googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Sight Check")
			.SetEventAction("Sighted"));
		SettingsManager.settings.isSighted = true;
		SettingsManager.SaveSettings();
		if(spawnButtonRoutine != null) {
			StopCoroutine(spawnButtonRoutine);
		}
		StartCoroutine(Thanks());
	}

	public void SightedEnter() {
		if(!isPC) {
			SightedClick();
		}
	}

	/// <summary>
	/// Shows "Thanks!" where the checker was, with the smiley 25 units below, and clears both after
	/// 2 s.
	/// </summary>
	IEnumerator Thanks() {
		theBlindChecker.SetActive(false);
		float xPosition = theBlindChecker.GetComponent<RectTransform>().anchoredPosition.x;
		float yPosition = theBlindChecker.GetComponent<RectTransform>().anchoredPosition.y;
		thanksText.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPosition, yPosition, 0.0f);
		smilyFace.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPosition, yPosition - 25f, 0.0f);
		thanksText.text = "Thanks!";
		smilyFace.text = ":)";

		yield return new WaitForSeconds(2f);
		thanksText.text = string.Empty;
		smilyFace.text = string.Empty;
		yield break;
	}

	/// <summary>
	/// The int is cast to CalibrationWrongCorner.CornerType. Only lower-left, lower-right and
	/// upper-right queue a hint; other values queue nothing, though reading still restarts.
	/// </summary>
	public void WrongCorner(int whichCorner) {
		reader.stopReading();
		switch((CalibrationWrongCorner.CornerType)whichCorner) {
			case CalibrationWrongCorner.CornerType.LowerLeft:
				reader.addToQueue(sounds.Tutorial_Corner_hint_LL);
			break;
			case CalibrationWrongCorner.CornerType.LowerRight:
				reader.addToQueue(sounds.Tutorial_Corner_hint_LR);
			break;
			case CalibrationWrongCorner.CornerType.UpperRight:
				reader.addToQueue(sounds.Tutorial_Corner_hint_UR);
			break;
		}

		reader.startReading();
	}
}
