/*
 * Keeps one MenuInputManager alive across scene loads, destroying later duplicates' objects.
 */
using UnityEngine;

public class MenuInputManager : MonoBehaviour {

	public static MenuInputManager _Instance;

	void Awake() {

		if (_Instance == null) {
			DontDestroyOnLoad(gameObject);
			_Instance = this;
        } else if (_Instance != this) {
			Destroy(gameObject);
		}
	}
}
