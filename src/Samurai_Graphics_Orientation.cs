/*
 * On portrait screens, turns the playfield image a quarter turn and moves the four text labels
 * into corner positions. It also reassigns the four corner images the game manager uses for the
 * four-player graphics.
 */
using UnityEngine;
using UnityEngine.UI;

public class Samurai_Graphics_Orientation : MonoBehaviour {

	public ISamurai gameManager;

	public float xValue;
	public float yValue;

	public Image[] corners;
	public RectTransform imageTransform;
	public RectTransform[] textsTransform;

	void Awake () {
		if (Screen.width < Screen.height) {
			imageTransform.rotation = Quaternion.Euler (0, 0, 90);
			// Labels 0 and 2 sit 14 units further left than 1 and 3 sit right; for example, xValue
			// 100 gives x of -114 and 100.
			textsTransform[0].anchoredPosition = new Vector3(-xValue - 14, yValue, 0);
			textsTransform[1].anchoredPosition = new Vector3(xValue, yValue, 0);
			textsTransform[2].anchoredPosition = new Vector3(-xValue - 14, -yValue, 0);
			textsTransform[3].anchoredPosition = new Vector3(xValue, -yValue, 0);

			rotatePlayerField ();
		}

	}

	void rotatePlayerField() {
		gameManager.graphic_4p_LL = corners [0];
		gameManager.graphic_4p_TL = corners [1];
		gameManager.graphic_4p_TR = corners [2];
		gameManager.graphic_4p_LR = corners [3];
	}
}
