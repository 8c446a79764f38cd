/*
 * When the settings' isPC flag is set and the menu has at least three buttons, hides the last
 * button and shortens the MenuScreen's buttons array by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Samurai_PlayerOption : MonoBehaviour {
	public Element[] childElements;
	private int numChild;
	MenuScreen screen;

	void Start() {
		screen = GetComponent<MenuScreen> ();
		disableLastElement ();
	}

	void disableLastElement() {
		int length = screen.buttons.Length;

		// With fewer than three buttons, or when not on PC, the array stays as it is.
		if (SettingsManager.settings.isPC && length >= 3) {
			screen.buttons [length - 1].SetActive (false);
			GameObject[] newButtons = new GameObject[length - 1];
			for(int i = 0; i < newButtons.Length; i++) {
				newButtons [i] = screen.buttons [i];
			}
			screen.buttons = newButtons;
		}
		numChild =  screen.buttons.Length;
	}
}
