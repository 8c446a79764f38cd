using UnityEngine;

public class Hunt : MonoBehaviour {

	//The beep that tells where the target is
	public AudioSource locationBeep;

	//1 normal, 2 on the head-shot target
	public void locationBeepChange(int level){
		locationBeep.pitch = level;
	}
}
