/*
 * Removes one button from the MenuScreen's list by platform: Android hides the one at
 * thousandIndex, others hide the one at fourHundredIndex, then the rest are laid out 200 units
 * apart.
 */
using UnityEngine;

public class Donation : MonoBehaviour {
    private MenuScreen screen;
    public int fourHundredIndex;
    public int thousandIndex;

	// Use this for initialization
	void Start () {
        screen = GetComponent<MenuScreen>();

        if (Application.platform == RuntimePlatform.Android)
        {
            fourHundredDollars();
        }
        else
        {
            thousandDollars();
        }
	}

    private void thousandDollars()
    {  
        // Copies every button except the removed one; with four buttons and index 1, newArr holds
        // buttons 0, 2 and 3.
        GameObject[] newArr = new GameObject[screen.buttons.Length - 1];
        for (int i = 0; i < fourHundredIndex; ++i)
        {
            newArr[i] = screen.buttons[i];
        }
        for (int i = fourHundredIndex; i < newArr.Length; ++i)
        {
            newArr[i] = screen.buttons[i+1];
        }
        // Deactivated before the array is swapped, since afterwards that index names a different
        // button.
        screen.buttons[fourHundredIndex].SetActive(false);
        screen.buttons = newArr;

        for (int i = 0; i < newArr.Length; ++i)
        {
            RectTransform rect = newArr[i].GetComponent<RectTransform>();
            // Re-spaces from zero to close the gap: x becomes 0, 200, 400, keeping each y.
            rect.anchoredPosition = new Vector3(i*200, rect.anchoredPosition.y);
        }
    }

    void fourHundredDollars()
    {
        GameObject[] newArr = new GameObject[screen.buttons.Length - 1];
        for (int i = 0; i < thousandIndex; ++i)
        {
            newArr[i] = screen.buttons[i];
        }
        for (int i = thousandIndex; i < newArr.Length; ++i)
        {
            newArr[i] = screen.buttons[i + 1];
        }
        screen.buttons[thousandIndex].SetActive(false);
        screen.buttons = newArr;

        for (int i = 0; i < newArr.Length; ++i)
        {
            RectTransform rect = newArr[i].GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector3(i * 200, rect.anchoredPosition.y);
        }
    }
}
