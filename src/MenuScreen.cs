/*
 * Drives a horizontally scrolled menu of Element buttons: arrow keys here and the public swipe
 * entry points move currentButtonIndex, mark buttons red, retarget the MenuPanel and queue spoken
 * and effect audio. On settings entries, up and down input toggles boolean settings or steps
 * volumes in tenths. Awake builds two arrays, with and without the continue entry at index 0, and
 * each OnEnable picks one from save data through CheckContinue and ShowContinue. Coroutines and
 * MenuPanel targets move the panel vertically, and some of them deactivate the object afterwards.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System;
using System.Collections;

public class MenuScreen : IScreen {

	/// <summary>
	/// Indexes into SFX; MAX_COUNT is the count of effect slots, five.
	/// </summary>
	private enum MENU_SFX{
		HORIZONTAL_SWIPE,
		HORIZONTAL_SWIPE_FAIL_LEFT,
		HORIZONTAL_SWIPE_FAIL_RIGHT,
		SWIPE_LEFT,
		SWIPE_RIGHT,
		MAX_COUNT
	}

	/// <summary>
	/// The buttons minus the index-0 continue entry, so index i here is index i+1 in the full
	/// array.
	/// </summary>
	private GameObject[] hiddenContinueButtons;

	private GameObject[] nonHiddenContinueButtons;

	public AudioClip[] soundEffects;

	public RectTransform panel;

	public MenuPanel menuPanel;

	public bool isMainMenu;

	private int nextButtonIndex;

	public AudioSource beepSource;

	private MenuAnimationController ringController;

	public bool isBlocksMenu;

	private bool waitingForRelase;

	private bool directionToMove;



	void Awake(){
		DontDestroyOnLoad(gameObject);

		// Length - 1 sizes the copy, so buttons must hold at least one entry.
		hiddenContinueButtons = new GameObject[buttons.Length - 1];

		for (int i = 0; i < hiddenContinueButtons.Length; i++){
			hiddenContinueButtons[i] = buttons[i + 1];
		}

		nonHiddenContinueButtons = buttons;

	    // Passes MAX_COUNT so there is one slot per MENU_SFX effect.
	    InitializeScreen((int)MENU_SFX.MAX_COUNT);

		ringController = GetComponent<MenuAnimationController>();
	}

	/// <summary>
	/// Runs on every activation after Awake has built both arrays, so the continue entry is
	/// re-checked each time the menu reappears.
	/// </summary>
	void OnEnable() {
		CheckContinue();
	}

	void Start(){

		for (int i = 0; i < buttons.Length; i++){
			if (i != 0){
				buttons[i].GetComponent<Button>().enabled = false;
			}
		}

		// The main menu slides in from y -350 to 0 over half a second.
		if (isMainMenu){
			StartCoroutine(moveUp());
		}
		
	}


	void Update() {
		// Arrow keys mirror swipes: the target is marked red before ScrollButtons moves the index.
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			UpdateColorOfNextButton(-1);
			ScrollButtons(false);
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)){
			UpdateColorOfNextButton(1);
			ScrollButtons(true);
		}

		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			HandleSettingsButtonInput(true);
		}
		if (Input.GetKeyDown(KeyCode.DownArrow)) {
			HandleSettingsButtonInput(false);
		}

		// Enter or space clears queued menu speech and runs the current element, like a double
		// tap.
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown("space")) {
			MenuAudioManager.WipeQueue();
			ExecuteElement();
		}

		if (Input.GetKeyDown(KeyCode.U)){
			SaveLoadManager.PostHighScore();
		}
	

	}

	public bool isMoving()
    {
		// The panel counts as moving when its anchored y is 10 or more from 0, e.g. y 9.5 counts
		// as settled.
		return panel.anchoredPosition.y >= 10 || panel.anchoredPosition.y <= -10;
    }

	public void ExecuteElement(){
		buttons[currentButtonIndex].GetComponent<Element>().ForceExecute();
	}

	public void PlayElementSound(){
		buttons[currentButtonIndex].GetComponent<Element>().PlayAudioClip(0, true);
	}

	/// <summary>
	/// Speaks a settings entry's value. For border sound, index 1 of the two-clip array means on.
	/// For vibration, index 1 means isVibrationOff is false. Volume entries speak a number clip.
	/// </summary>
	public void EnqueueSettings(Element element, float pan){
		if (element.type == ELEMENT_TYPE.BOOL_SETTING) {
			if (buttons[currentButtonIndex].GetComponent<Element>().itemToExecute == "Vibration") {
				if (SettingsManager.settings.isVibrationOff) {
					MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.vibrationSound[0], pan);
				}
				else {
					MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.vibrationSound[1], pan);
				}
			}
			else {
				if (SettingsManager.settings.borderSoundOn) {
					MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.borderSound[1], pan);
				}
				else {
					MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.borderSound[0], pan);
				}
			}
		} else if (element.type == ELEMENT_TYPE.NUMBER_SETTING){
			// Volume 0..1 becomes tenths, e.g. 0.7 gives numbers[7]. The button index is cast to
			// VolumeType, so entry order must match that enum.
			int num = Mathf.RoundToInt(SettingsManager.settings.getVolume((SettingsManager.VolumeType)currentButtonIndex) * 10);
			MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.numbers[num], pan);
		}
	}

	/// <summary>
	/// Up raises and down lowers the current setting. When it can't move, the fail effect plays
	/// instead: FAIL_RIGHT for up, FAIL_LEFT for down.
	/// </summary>
	public void HandleSettingsButtonInput(bool upSwipe) {
		int swipeIndex = upSwipe ? (int)MENU_SFX.HORIZONTAL_SWIPE_FAIL_RIGHT : (int)MENU_SFX.HORIZONTAL_SWIPE_FAIL_LEFT;

		if (buttons[currentButtonIndex].GetComponent<Element>().Type() == ELEMENT_TYPE.BOOL_SETTING) {
			if (buttons[currentButtonIndex].GetComponent<Element>().itemToExecute == "Vibration") { // Vibration
				MenuAudioManager.WipeQueue();
				// isVibrationOff is inverted: an up swipe clears it to turn vibration on.
				if(upSwipe){
					if (SettingsManager.settings.isVibrationOff) {
						SettingsManager.settings.isVibrationOff = false;
						MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.vibrationSound[1], CurrentPan());
					} else {
						AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[swipeIndex], false);
					}
				} else {
					if (SettingsManager.settings.isVibrationOff) {
						AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[swipeIndex], false);
					} else {
						SettingsManager.settings.isVibrationOff = true;
						MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.vibrationSound[0], CurrentPan());
					}
				}
			}
			else { // Border Sound
				MenuAudioManager.WipeQueue();
				if (upSwipe) { // Up Swipe: turn on if off, else failed swipe.
					if (SettingsManager.settings.borderSoundOn) {
						AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[swipeIndex], false);
					} else {
						SettingsManager.settings.borderSoundOn = true;
						MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.borderSound[1], CurrentPan());
					}
				} else { // Down Swipe: turn off if on, else failed swipe.
					if (SettingsManager.settings.borderSoundOn) {
						SettingsManager.settings.borderSoundOn = false;
						MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.borderSound[0], CurrentPan());
					} else {
						AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[swipeIndex], false);
					}
				}
			}
		}
		else if (buttons[currentButtonIndex].GetComponent<Element>().Type() == ELEMENT_TYPE.NUMBER_SETTING) { // Int
			// Steps one tenth and clamps to 0..10, e.g. 0.3 up gives 4, saved as 0.4.
			int num = Mathf.RoundToInt(SettingsManager.settings.getVolume((SettingsManager.VolumeType)currentButtonIndex) * 10);

			if (upSwipe) {
				num++;
				num = num > 10 ? 10 : num;
			} else {
				num--;
				num = num < 0 ? 0 : num;
			}

			// Entry 0 can't drop below 0.1. Because of this, a down swipe at 0.1 gives num 1,
			// which is not min 0, so no fail effect plays.
			if (currentButtonIndex == 0 && num == 0) {
				num = 1;
			}

			SettingsManager.settings.SetVolume(num * 0.1f, (SettingsManager.VolumeType)currentButtonIndex);

			// Entry 1 previews its new level with one of two effect clips. Entry 4 plays the beep
			// at the new LOCATION volume.
			if (currentButtonIndex == 1) {
				AudioManager.WipeQueue(SOURCE_QUEUE.EFFECTS);
				if (upSwipe) {
					AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, soundEffects[0], false);
				} else {
					AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, soundEffects[1], false);
				}
			} else if (currentButtonIndex == 4) {
				beepSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.LOCATION);
				beepSource.Play();
			}

			MenuAudioManager.WipeQueue();
			MenuAudioManager.EnqueueAudio(MenuAudioManager._instance.numbers[num], CurrentPan());
			// The fail effect follows the spoken number whenever the result sits at the limit,
			// including the step that reaches it, e.g. 9 up to 10.
			int min = upSwipe ? 10 : 0;
			if (num == min) {
				AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[swipeIndex], false); // So user knows it's at the limit
			}
			
		}
	}


	/// <summary>
	/// Marks the button at currentButtonIndex+offset red during a drag and clears the neighbour
	/// being left. nextButtonIndex stores the last target, so repeated drag frames with the same
	/// offset return early. Offset 0 re-reds the current button and clears both neighbours. A
	/// target outside the array is still stored, but nothing is recoloured.
	/// </summary>
	public void UpdateColorOfNextButton(int offset){
		waitingForRelase = true;
		int newIndex = currentButtonIndex + offset;

		if(newIndex == nextButtonIndex) {
			return;
		}

		nextButtonIndex = newIndex;

		if (newIndex >= 0 && newIndex <= buttons.Length - 1){
			buttons[newIndex].GetComponent<Element>().SetIsRed(true);

			if (offset == 1){
				if(currentButtonIndex - 1 >= 0){
					buttons[currentButtonIndex-1].GetComponent<Element>().SetIsRed(false);
				}

				buttons[currentButtonIndex].GetComponent<Element>().SetIsRed(false);
			}
			else if(offset == -1){
				if (currentButtonIndex + 1 < buttons.Length){
					buttons[currentButtonIndex+1].GetComponent<Element>().SetIsRed(false);
				}

				buttons[currentButtonIndex].GetComponent<Element>().SetIsRed(false);
			}
			else{
				buttons[currentButtonIndex].GetComponent<Element>().SetIsRed(true);
				if (currentButtonIndex - 1 >= 0){
					buttons[currentButtonIndex-1].GetComponent<Element>().SetIsRed(false);
				}
				if (currentButtonIndex + 1 < buttons.Length){
					buttons[currentButtonIndex+1].GetComponent<Element>().SetIsRed(false);
				}
			}
		}
	}

	public void SetAnimationState(bool newState)
    {
		ringController.SetActive(currentButtonIndex, newState);
    }

	public void SetAllAnimationState(bool newState) {
		ringController.SetAllButtons(newState);
	}

	/// <summary>
	/// Moves the selection one step. At either end it plays only the matching fail effect and
	/// changes nothing else. Otherwise it deselects and stops the ring on the old button, then
	/// gives red and isSelected to the new one and retargets menuPanel. Last it speaks the new
	/// element, plus its value on settings screens, and queues a swipe effect that is directional
	/// on the blocks menu.
	/// </summary>
	public void ScrollButtons(bool scrollRight){
		waitingForRelase = false;

		// Pending effects are wiped first, so a burst of swipes plays only the latest effect.
		AudioManager.WipeQueue(SOURCE_QUEUE.EFFECTS);
		if (!scrollRight && currentButtonIndex == 0){
			AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[(int)MENU_SFX.HORIZONTAL_SWIPE_FAIL_LEFT], false, CurrentPan());
			return;
		}
		else if (scrollRight && currentButtonIndex == buttons.Length-1){
			AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[(int)MENU_SFX.HORIZONTAL_SWIPE_FAIL_RIGHT], false, CurrentPan());
			return;
		}

		//This Button
		buttons[currentButtonIndex].GetComponent<Element>().isSelected = false;
        ringController.SetActive(currentButtonIndex, false);

		//New Button
		if (scrollRight){
			buttons[currentButtonIndex + 1].GetComponent<Element>().isSelected = true;
		} else {
			buttons[currentButtonIndex - 1].GetComponent<Element>().isSelected = true;
		}

		//Set Index and button behind me color
		buttons[currentButtonIndex].GetComponent<Element>().SetIsRed(false);
		// The index changes only after the old button's red is cleared, otherwise the wrong button
		// would keep its mark.
		currentButtonIndex = scrollRight ? currentButtonIndex+1 : currentButtonIndex-1;

		buttons[currentButtonIndex].GetComponent<Element>().SetIsRed(true);

		//Move Image
		menuPanel.SetTargetIndex(currentButtonIndex);

		//Play SFX
		MenuAudioManager.WipeQueue();
		buttons[currentButtonIndex].GetComponent<Element>().PlayAudioClip(0, false);
		if (SettingsManager.settings.isSettingsScreen){
			EnqueueSettings(buttons[currentButtonIndex].GetComponent<Element>(), CurrentPan());
		}

		if (isBlocksMenu){
			if (scrollRight){
				AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[(int)MENU_SFX.SWIPE_RIGHT], false, CurrentPan());
			} else {
				AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[(int)MENU_SFX.SWIPE_LEFT], false, CurrentPan());
			}
		} else {
			AudioManager.EnqueueAudioClip(SOURCE_QUEUE.EFFECTS, SFX[(int)MENU_SFX.HORIZONTAL_SWIPE], false, CurrentPan());
		}
	}

	public override void ReadName(){
		MenuAudioManager.EnqueueAudio(onTransitionToAudio, CurrentPan());
	}

	/// <summary>
	/// Tells each element whether it is current, then matches the overlay back and settings buttons
	/// to this screen's flags.
	/// </summary>
	public override void OnTransitionTo() {
		for (int i = 0; i < buttons.Length; i++) {
			bool isCurrent = i == currentButtonIndex ? true : false;
			buttons[i].GetComponent<Element>().OnTransitionTo(isCurrent);
		}

		if (globalOverlayBackEnabled) {
			GlobalOverlay.EnableBackButton();
		} else {
			GlobalOverlay.DisableBackButton();
		}

		if (globalOverlaySettingsEnabled) {
			GlobalOverlay.EnableSettingsButton();
		} else {
			GlobalOverlay.DisableSettingsButton();
		}
	}

	public void ScrollTo(){
		ScrollTo(currentButtonIndex);
	}

	/// <summary>
	/// Jumps straight to index with no sound and no range check, so callers must pass a valid
	/// position in buttons. If the current button isn't red, the red mark was left on a neighbour
	/// by a drag, so both neighbours are cleared.
	/// </summary>
	public void ScrollTo(int index){
		if (!buttons[currentButtonIndex].GetComponent<Element>().GetIsRed()){
			if (currentButtonIndex > 0) buttons[currentButtonIndex-1].GetComponent<Element>().SetIsRed(false);
			if (currentButtonIndex < buttons.Length-1) buttons[currentButtonIndex+1].GetComponent<Element>().SetIsRed(false);
		}
		else{
			buttons[currentButtonIndex].GetComponent<Element>().SetIsRed(false);
		}

		buttons[currentButtonIndex].GetComponent<Element>().isSelected = false;
        ringController.SetActive(currentButtonIndex, false);

		currentButtonIndex = index;

		menuPanel.SetTargetIndex(currentButtonIndex);

		buttons[currentButtonIndex].GetComponent<Element>().SetIsRed(true);
		buttons[currentButtonIndex].GetComponent<Element>().isSelected = true;
	}

	/// <summary>
	/// Swaps buttons between the full and reduced arrays and lays them out 200 apart on x, e.g.
	/// index 3 at x 600. The Button component is turned off on the old selection and on for the
	/// final one.
	/// </summary>
	private void ShowContinue(bool hasToShow){
		buttons[currentButtonIndex].GetComponent<UnityEngine.UI.Button>().enabled = false;

		if(hasToShow){
			buttons = nonHiddenContinueButtons;
			buttons[0].SetActive(true);
		}
		else {
			buttons = hiddenContinueButtons;
			// The reduced array is one shorter, so a selection past its end is clamped, e.g. index
			// 4 of 5 becomes 3 of 4.
			if (currentButtonIndex > buttons.Length - 1) currentButtonIndex = buttons.Length - 1;
			nonHiddenContinueButtons[0].SetActive(false);
		}

		for (int i = 0; i < buttons.Length; i++){
			buttons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i*200, 0);
		}

		// With continue shown, the main-menu state selects it and the new-game state selects the
		// next entry; other states keep the current index. With continue hidden, every state
		// except high score goes to entry 0.
		if(hasToShow){
			if (SettingsManager.settings.state == SettingsManager.GameState.MAIN_MENU){
				ScrollTo(0);
			}
			else if (SettingsManager.settings.state == SettingsManager.GameState.NEW_GAME){
				ScrollTo(1);
			}
		}
		else{
			if (SettingsManager.settings.state != SettingsManager.GameState.HIGH_SCORE){
				ScrollTo(0);
			}
		}

		buttons[currentButtonIndex].GetComponent<UnityEngine.UI.Button>().enabled = true;
	}

	/// <summary>
	/// Reads the save data's continue flag by the screen's XML name. The two duel/tracker menus
	/// offer it only with one player. Unlisted names leave buttons unchanged.
	/// </summary>
	private void CheckContinue(){
		switch (XML){
			case "ArcheryMenu":
				ShowContinue(SaveLoadManager._instance.hasContinue[(int)GAMETYPE.ARCHERY]);
				break;

			case "HuntMenu":
				ShowContinue(SaveLoadManager._instance.hasContinue[(int)GAMETYPE.HUNT]);
				break;

			case "LabyrinthMenu":
				ShowContinue(SaveLoadManager._instance.hasContinue[(int)GAMETYPE.LABYRINTH]);
				break;

			case "MemoryMenu":
				ShowContinue(SaveLoadManager._instance.hasContinue[(int)GAMETYPE.MEMORY]);
				break;
				
			case "SDMenu2":
				if (SettingsManager.settings.numPlayer == 1){
					ShowContinue(SaveLoadManager._instance.hasContinue[(int)GAMETYPE.SOUND_DUEL]);
				} else {
					ShowContinue(false);
				}
				break;

			case "SlotMachineMenu":
				ShowContinue(SaveLoadManager._instance.hasContinue[(int)GAMETYPE.SLOT_MACHINE]);
				break;

			case "STMenu2":
				if (SettingsManager.settings.numPlayer == 1){
					ShowContinue(SaveLoadManager._instance.hasContinue[(int)GAMETYPE.SOUND_TRACKER]);
				}
				else{
					ShowContinue(false);
				}
				break;
		}
	}

	/// <summary>
	/// Sends the panel's eased target to y -600, then starts disableMenu.
	/// </summary>
	public void DropDown(){
		menuPanel.SetYTargetLow();
		StartCoroutine(disableMenu());
	}

	/// <summary>
	/// Snaps the panel to y -600, then eases it up to 0. MoveDown does the same from +600.
	/// </summary>
	public void MoveUp(){
		menuPanel.SetYLow();
		menuPanel.SetYTargetMid();
	}

	public void MoveDown() {
		menuPanel.SetYHigh();
		menuPanel.SetYTargetMid();
	}

	public void MoveTop(){
		menuPanel.SetYTargetHigh();
		StartCoroutine(disableMenu());
	}

	private IEnumerator disableMenu() {
		while (panel.anchoredPosition.y > -350 && panel.anchoredPosition.y < -350) {
			yield return new WaitForEndOfFrame();
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Linear from 0 to -350 over 0.25 s. Mathf.Lerp clamps the final t above 1, so y ends exactly
	/// at -350 before deactivation.
	/// </summary>
	private IEnumerator drop(){
		float dropTime = 0.25f; // Sec

		float targetY = -350;

		float timer = 0f;

		while (timer < dropTime){
			timer += Time.deltaTime;
			float yValue = Mathf.Lerp(0, targetY, timer/dropTime);
			panel.anchoredPosition = new Vector2(0, yValue);
			yield return new WaitForEndOfFrame();
		}

		gameObject.SetActive(false);
	}

	private IEnumerator moveTop(){
		float dropTime = 0.25f; // Sec

		float initialY = 0;

		float timer = 0f;

		while (timer < dropTime){
			timer += Time.deltaTime;
			float yValue = Mathf.Lerp(initialY, 400, timer/dropTime);
			panel.anchoredPosition = new Vector2(0, yValue);
			yield return new WaitForEndOfFrame();
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Same clamped interpolation, from -350 to 0 over 0.5 s. The object stays active.
	/// </summary>
	private IEnumerator moveUp(){
		float dropTime = 0.5f; // Sec

		float initialY = -350;

		float timer = 0f;

		while (timer < dropTime){
			timer += Time.deltaTime;
			float yValue = Mathf.Lerp(initialY, 0, timer/dropTime);
			panel.anchoredPosition = new Vector2(0, yValue);
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator moveDown() {
		float dropTime = 0.5f; // Sec

		float initialY = 350;

		float timer = 0f;

		while (timer < dropTime) {
			timer += Time.deltaTime;
			float yValue = Mathf.Lerp(initialY, 0, timer / dropTime);
			panel.anchoredPosition = new Vector2(0, yValue);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Replaces the clip that ReadName speaks.
	/// </summary>
	public void UpdateTransitionAudio(AudioClip newClip) {
		onTransitionToAudio = newClip;
	}
}
