/*
 * Exposes five Color fields, A through E, that are set in the Unity inspector.
 */
using UnityEngine;

public class SM_ColorSetting : MonoBehaviour {

	public Color A;
	public Color B;
	public Color C;
	public Color D;
	public Color E;

}
