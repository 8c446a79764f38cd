/*
 * Asks the object tagged GameManager, if one exists, to repeat its instruction through its
 * IRepeater component.
 */
using UnityEngine;

public class SettingsRepeatInstruction : MonoBehaviour {

	public void RepeatInstruction() {
		GameObject gameManager = GameObject.FindWithTag ("GameManager");
		if (gameManager != null) {
			gameManager.GetComponent<IRepeater> ().RepeatInstruction ();
		}
	}
}
