/*
 * Holds one instruction music clip and an array of fight music clips.
 */
using UnityEngine;

public class ST_MusicManager : MonoBehaviour {
	public AudioClip instructionMusic;
	public AudioClip[] fightMusics;
}
