/*
 * Queues the welcome clip with pan 0 when the object wakes.
 */
using UnityEngine;

public class MenuWelcome : MonoBehaviour {
	public AudioClip welcome; 

	void Awake(){
		MenuAudioManager.EnqueueAudio(welcome, 0);
	}
}
