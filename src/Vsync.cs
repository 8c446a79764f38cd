/*
 * Keeps this GameObject alive across scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public class Vsync : MonoBehaviour {

	void Awake () {
        DontDestroyOnLoad(gameObject);
	}
	

}
