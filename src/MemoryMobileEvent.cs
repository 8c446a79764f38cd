/*
 * Does nothing when attached: its only method, Awake, has an empty body.
 */
using UnityEngine;

public class MemoryMobileEvent : MonoBehaviour {

	void Awake () {
	
	}
}
