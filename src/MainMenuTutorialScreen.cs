/*
 * Drives a menu tutorial as a state machine that steps from calibration through swipe, select and
 * return-button prompts to an outro, narrating each step with language-specific clips read from
 * menuXml. Awake loads per-state clip queues and comment clips. TransitionToState plays each
 * step's clips through AudioManager's MENU queue and schedules one to repeat, while Update polls
 * InputManager for the gesture that advances the current state. On the first play it also shows a
 * button at a random spot for ten seconds and records in the settings whether it was clicked.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainMenuTutorialScreen : IScreen
{
	enum TUTORIAL_STATE
	{
		CALIBRATION,
		SWIPE_MENU,
		SELECT_MENU,
        RETURN_BUTTON,
        OUTRO,
		MAX_COUNT,
		NONE
	}

	enum TUTORIAL_SFX
	{
		PROGRESS_FORWARD,
		MAX_COUNT
	}

    enum TUTORIAL_COMMENTS
    {
        TRY_IT_NOW_TO_CONT,
        MAX_COUNT
    }

	private float lifeTime;
	private TUTORIAL_STATE currentState = TUTORIAL_STATE.NONE;
	/// <summary>
	/// One clip queue per state, indexed in TUTORIAL_STATE order; TransitionToState reads entries 0
	/// to 4, so the XML State elements must appear in that order and number at most five.
	/// </summary>
	private Queue[] stateAudioClips = new Queue[(int)TUTORIAL_STATE.MAX_COUNT];
	private AudioClip[] commentAudioClips = new AudioClip[(int)TUTORIAL_STATE.MAX_COUNT];
	private Element[] globalOverlayElements;
	public GameObject theBlindChecker;
    public Text ThanksText;
    public Text smilyFace;

    private bool tablet = true;

	private AudioClip clipToRepeat;

	/// <summary>
	/// RepeatClip plays clipToRepeat only while currentState still equals this, which silences a
	/// repeat scheduled by an earlier state.
	/// </summary>
	private TUTORIAL_STATE stateToRepeatFor;

	private Coroutine spawnButtonRoutine;

	void Awake ()
	{
        DontDestroyOnLoad( this.gameObject );
        InitializeScreen(1);

        // Load comment clips from xml
        XmlNodeList comments = menuXml.GetElementsByTagName("Comment");
		// For each Comment element the first child holds language groups, and a file node whose
		// tag equals the current language is loaded from Resources under Audio/Tutorials; the
		// counter advances per comment even when nothing matched, keeping indices aligned with
		// TUTORIAL_COMMENTS.
		int counter = 0;
		foreach (XmlNode comment in comments) {
			XmlNodeList langs = comment.FirstChild.ChildNodes;
			foreach(XmlNode lang in langs){
				XmlNodeList files = lang.ChildNodes;
				foreach(XmlNode file in files){
					if(file.Name == ScreenManager.Language()){
						commentAudioClips[counter] = (AudioClip)Resources.Load("Audio/Tutorials/" + file.InnerXml);
					}
				}
			}
			counter++;
		}

		// Load audio in dependence on state from xml
		XmlNodeList states = menuXml.GetElementsByTagName ("State");
		int id = 0;
		foreach (XmlNode s in states) {
			stateAudioClips [id] = new Queue ();
			XmlNodeList langs = s.FirstChild.ChildNodes;
			foreach (XmlNode l in langs) {
				XmlNodeList files = l.ChildNodes;
				foreach (XmlNode file in files) {
					if (file.Name == ScreenManager.Language ()) {
						string temp = file.InnerXml;
						// With tablet set, the name is cut at the first "_PC", dropping that
						// marker and everything after it before loading.
						if(temp.Contains ("_PC") && tablet){
							temp = temp.Substring(0, temp.IndexOf("_PC"));
						}
						// Clips are queued in document order, and PlayQueuedTutorialClip later
						// cycles through them.
						stateAudioClips [id].Enqueue ((AudioClip)Resources.Load ("Audio/Tutorials/" + temp));
					}
				}
			}
			id++;
		}
	}


	void Update ()
	{
		switch(currentState)
		{
		case TUTORIAL_STATE.CALIBRATION:
			{
				// Input is ignored for the first two seconds of calibration; after that a double
				// tap on slot 1 advances.
				if(lifeTime < 2.0f)
				{
					lifeTime += Time.deltaTime;
					return;
				}

				if(InputManager.DoubleTap(1))
				{
					TransitionToState(TUTORIAL_STATE.SWIPE_MENU);
				}
			}
			break;

		case TUTORIAL_STATE.SWIPE_MENU:
			{
                // Either horizontal drag or arrow key advances.
                if (InputManager.Left() || InputManager.Right()) {

                    TransitionToState(TUTORIAL_STATE.SELECT_MENU);
                }
			}
			break;

		case TUTORIAL_STATE.SELECT_MENU:
			{
                // Only records releases here; ContinueButtonClicked checks slot 1 for completion
                // when the button is clicked and relies on the earlier tap of the pair stored by
                // this call.
                InputManager.UpdateDoubleTap(1);
			}
			break;

        case TUTORIAL_STATE.RETURN_BUTTON:
            break;

		case TUTORIAL_STATE.OUTRO:
			{
                // Overlay elements 2, 3 and 1 are enabled once the outro passes 7, 11 and 18
                // seconds; Enable is called again on every later frame.
                outroTime += Time.deltaTime;

                if(outroTime > 7)
                {
                    globalOverlayElements[2].Enable();
                }

                if(outroTime > 11)
                {
                    globalOverlayElements[3].Enable();
                }

                if(outroTime > 18)
                {
                    globalOverlayElements[1].Enable();
                }

			}
			break;
        }
    }

    public void ContinueButtonClicked()
    {
        // Clicks outside SELECT_MENU are ignored; inside it the click's release counts as a tap,
        // and only one within 0.3 seconds of the previous tap disables the button and moves on.
        if(currentState == TUTORIAL_STATE.SELECT_MENU)
        {
            if (InputManager.DoubleTap(1))
            {
                buttons[0].GetComponent<Element>().Disable();
                TransitionToState(TUTORIAL_STATE.RETURN_BUTTON);
            }
        }
    }

	void OnDisable()
	{
		// Stops the repeating narration scheduled by SetUpRepeatClip.
		CancelInvoke ();
	}

	private float outroTime;

	private void RepeatClip()
	{
		// The state check matters for OUTRO, which schedules no repeat of its own, so the
		// return-button repeat keeps firing there but plays nothing.
		if(currentState == stateToRepeatFor)
		{
			AudioManager.EnqueueAudioClip (SOURCE_QUEUE.MENU, clipToRepeat, true);
		}
	}

	private void SetUpRepeatClip(AudioClip clip, TUTORIAL_STATE inState, float invokeTime)
	{
		clipToRepeat = clip;
		stateToRepeatFor = inState;

        // Cancelling first keeps a single repeating clip; InvokeRepeating then plays it after
        // invokeTime seconds and every invokeTime after that, e.g. at 30, 60 and 90 seconds for
        // the swipe step.
        CancelInvoke();
        InvokeRepeating("RepeatClip", invokeTime, invokeTime);
    }

	void TransitionToState(TUTORIAL_STATE newState)
	{
		currentState = newState;
		switch (currentState) {

		case TUTORIAL_STATE.CALIBRATION:
			{
				lifeTime = 0.0f;

				AudioClip clipToRepeat = PlayQueuedTutorialClip(stateAudioClips [0]);

				SetUpRepeatClip(clipToRepeat, currentState, 50f);

				// The sighted-check button appears only on the first play, since the flag is
				// cleared at once.
				if(SettingsManager.settings.firstTimePlaying)
				{
					spawnButtonRoutine = StartCoroutine(SpawnButton());
					SettingsManager.settings.firstTimePlaying = false;
				}
			}
			break;

		case TUTORIAL_STATE.SWIPE_MENU: 
			{
                AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[(int)TUTORIAL_SFX.PROGRESS_FORWARD], false);

				// Wiping the MENU queue stops the previous step's narration before the new clips
				// are queued.
				AudioManager.WipeQueue (SOURCE_QUEUE.MENU);

				// Three rotating calls queue three consecutive clips, wrapping to the start if the
				// queue holds fewer; the last one queued is the one repeated.
				PlayQueuedTutorialClip (stateAudioClips [1]);

				PlayQueuedTutorialClip (stateAudioClips [1]);

				AudioClip clipToRepeat = PlayQueuedTutorialClip (stateAudioClips [1]);

				SetUpRepeatClip (clipToRepeat, currentState, 30f);
			}
			break;

		case TUTORIAL_STATE.SELECT_MENU:
			{
				AudioManager.EnqueueAudioClip (SOURCE_QUEUE.EFFECTS, SFX [(int)TUTORIAL_SFX.PROGRESS_FORWARD], false);

                AudioManager.WipeQueue (SOURCE_QUEUE.MENU);

				AudioClip clipToRepeat = PlayQueuedTutorialClip (stateAudioClips [2]);

                // The continue button becomes usable only from this step; OnTransitionTo disables
                // it.
                buttons[0].GetComponent<Element>().Enable();

				SetUpRepeatClip (clipToRepeat, currentState, 15f);
			}
			break;


        case TUTORIAL_STATE.RETURN_BUTTON:
            {
				AudioManager.EnqueueAudioClip (SOURCE_QUEUE.EFFECTS, SFX [(int)TUTORIAL_SFX.PROGRESS_FORWARD], false);
				AudioManager.WipeQueue (SOURCE_QUEUE.MENU);

				AudioClip clipToRepeat = PlayQueuedTutorialClip (stateAudioClips [3]);

				SetUpRepeatClip (clipToRepeat, currentState, 20f);

                // Outside tablet mode the try-it-now comment follows the narration in the MENU
                // queue.
                if(!tablet)
                    AudioManager.EnqueueAudioClip (SOURCE_QUEUE.MENU, commentAudioClips [(int)TUTORIAL_COMMENTS.TRY_IT_NOW_TO_CONT], false);
            }
            break;

		case TUTORIAL_STATE.OUTRO:
			{
				outroTime = 0.0f;
                lifeTime = 0.0f;

                AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[(int)TUTORIAL_SFX.PROGRESS_FORWARD], false);

                AudioManager.WipeQueue(SOURCE_QUEUE.MENU);

                // Five rotating calls queue the outro clips, and no repeat is set up for this
                // state.
                PlayQueuedTutorialClip(stateAudioClips[4]);
                PlayQueuedTutorialClip(stateAudioClips[4]);
                PlayQueuedTutorialClip(stateAudioClips[4]);
                PlayQueuedTutorialClip(stateAudioClips[4]);
                PlayQueuedTutorialClip(stateAudioClips[4]);
            }
			break;
		}
	}

	void OnEnable()
	{
		theBlindChecker.SetActive(false);
	}

	IEnumerator SpawnButton()
	{
		theBlindChecker.SetActive(true);

		// x never exceeds 160, so every y above 60 moves the button to x = 280, e.g. (-100, 120)
		// becomes (280, 120).
		float xPosition = UnityEngine.Random.Range(-400f, 160f);
		float yPosition = UnityEngine.Random.Range(-180f, 180f);

		if(xPosition < (280f) && yPosition > (60f))
		{
			xPosition = 280f;
		}

        theBlindChecker.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPosition, yPosition);

        // If SightedClick has not stopped this routine within ten seconds, the button hides and
        // the player is recorded as not sighted.
        yield return new WaitForSeconds(10f);

        theBlindChecker.SetActive(false);

        SettingsManager.settings.isSighted = false;
    }

	public void SightedClick()
	{
		SettingsManager.settings.isSighted = true;

		// Stopping the spawn routine keeps its ten-second timeout from overwriting isSighted with
		// false.
		if (spawnButtonRoutine != null)
		{
			StopCoroutine(spawnButtonRoutine);
			spawnButtonRoutine = null;
		}

		StartCoroutine(Thanks());
	}

	IEnumerator Thanks()
	{
		theBlindChecker.SetActive(false);
		// The button's position is still readable after deactivation, so the thanks text appears
		// where the button was, with the smiley 25 units below.
		float xPosition = theBlindChecker.GetComponent<RectTransform>().anchoredPosition.x;
		float yPosition = theBlindChecker.GetComponent<RectTransform>().anchoredPosition.y;

		ThanksText.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPosition, yPosition);
		smilyFace.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPosition, yPosition - 25f);
        
		ThanksText.text = "Thanks!";
		smilyFace.text = ":)";

		yield return new WaitForSeconds(2f);

		ThanksText.text = string.Empty;
		smilyFace.text = string.Empty;

        // A click during calibration skips the double-tap step and advances to the swipe step
        // after the two-second message.
        if (currentState == TUTORIAL_STATE.CALIBRATION)
            TransitionToState(TUTORIAL_STATE.SWIPE_MENU);
    }

	/// <summary>
	/// Plays the next unplayed clip in the queue and returns it.
	/// </summary>
	/// <returns>The audio clip.</returns>
	/// <param name="clipQueue">Clip queue.</param>
	private AudioClip PlayQueuedTutorialClip(Queue clipQueue)
	{
		// Rotating the queue makes successive calls walk through the state's clips and then start
		// over; Dequeue on an empty queue throws InvalidOperationException.
		AudioClip clip = clipQueue.Dequeue () as AudioClip;
		AudioManager.EnqueueAudioClip (SOURCE_QUEUE.MENU, clip, false);
		clipQueue.Enqueue (clip);
		return clip;
	}

    public override void OnTransitionTo()
    {
        for (int i = 0; i < buttons.Length; ++i)
        {
            bool activeElement = (i == currentButtonIndex) ? true : false;

            buttons[i].GetComponent<Element>().OnTransitionTo(activeElement);
        }

        // Needs at least four Element components under GlobalOverlay, since indices 0 to 3 are
        // used here and in Update.
        globalOverlayElements = GameObject.Find("GlobalOverlay").GetComponentsInChildren<Element>();

        globalOverlayElements[0].Enable();
        globalOverlayElements[1].Disable();
        globalOverlayElements[2].Disable();
        globalOverlayElements[3].Disable();

        buttons[0].GetComponent<Element>().Disable();
        // Each visit to this screen restarts the tutorial at calibration.
        TransitionToState(TUTORIAL_STATE.CALIBRATION);
    }

    public override void ReadName() {
    }

}
