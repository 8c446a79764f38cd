/*
 * Holds an inspector-set BG_Blocks array and has no behaviour of its own.
 */
using UnityEngine;

public class BG_Lines : MonoBehaviour {

	public BG_Blocks[] blocks;
}
