/*
 * Removes the vibration entry from its screen's button list. removeVibration copies every other
 * button into an array one shorter, hides the removed button and lays the rest out again 200 units
 * apart. For example, four buttons with vibrationSettingsIndex 1 become buttons 0, 2 and 3 at x 0,
 * 200 and 400, each keeping its y.
 */
using UnityEngine;

public class VibrationSettings : MonoBehaviour {

    MenuScreen screen;
    /// <summary>
    /// Must be a valid index into screen.buttons, which must not be empty.
    /// </summary>
    public int vibrationSettingsIndex;
	// Use this for initialization
	void Start () {
        screen = GetComponent<MenuScreen>();
	}

    void removeVibration()
    {
        GameObject[] elementsTemp = new GameObject[screen.buttons.Length - 1];
        for (int i = 0; i < vibrationSettingsIndex; i++)
        {
            elementsTemp[i] = screen.buttons[i];
        }
        for (int i = vibrationSettingsIndex; i < elementsTemp.Length; i++)
        {
            elementsTemp[i] = screen.buttons[i + 1];
        }
        screen.buttons[vibrationSettingsIndex].SetActive(false);
        screen.buttons = elementsTemp;

        for (int i = 0; i < elementsTemp.Length; i++)
        {
            RectTransform rt = elementsTemp[i].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector3(i * 200, rt.anchoredPosition.y);
        }
    }
}
