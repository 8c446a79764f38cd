/*
 * Each time the object is enabled, passes the menu the transition clip for the configured player
 * count of 1, 2 or 4; any other count makes no call.
 */
using UnityEngine;

public class SamuraiPlayerClip : MonoBehaviour {

	public MenuScreen menu;

	public AudioClip onePlayer;
	public AudioClip twoPlayer;
	public AudioClip fourPlayer;

	void OnEnable()
	{
		UpdateAudio ();
	}

	void UpdateAudio()
	{
		switch (SettingsManager.settings.numPlayer) 
		{
		case 1:
			menu.UpdateTransitionAudio (onePlayer);
			break;
		case 2:
			menu.UpdateTransitionAudio (twoPlayer);
			break;
		case 4:
			menu.UpdateTransitionAudio (fourPlayer);
			break;
		}
	}
}
