using UnityEngine;
using UnityEngine.UI;

// The tutorial's row of three buttons: left, centre, right.
public class TutorialButtonHolder : MonoBehaviour
{
    public Image[] buttons;      // left, centre, right
    public AudioClip swipeSound;

    private Color normalColor = Color.white;
    private Color redColor = new Color(1f, 0f, 0f);

    // The way the last drag went: 0 left, 2 right (the button it marked red); with no drag, 1 when released
    // on the centre button; else -1.
    public int CheckSwipe()
    {
        if (!gameObject.activeInHierarchy)
        {
            return -1;
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].color == redColor)
            {
                return i;
            }
        }

        Vector2 mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        RectTransform rect = buttons[1].GetComponent<RectTransform>();
        Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f) + rect.anchoredPosition;
        if (Mathf.Abs(mouse.x - centre.x) <= rect.sizeDelta.x * 0.5f && Mathf.Abs(mouse.y - centre.y) <= rect.sizeDelta.y * 0.5f)
        {
            return 1;
        }
        return -1;
    }

    // Moves the row one step so that the button at direction (-1 left, 1 right) comes to the centre.
    public void Swipe(int direction)
    {
        float step = buttons[1].GetComponent<RectTransform>().anchoredPosition.x - buttons[0].GetComponent<RectTransform>().anchoredPosition.x;
        for (int i = 0; i < buttons.Length; i++)
        {
            RectTransform rect = buttons[i].GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - direction * step, rect.anchoredPosition.y);
            buttons[i].color = normalColor;
        }

        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = swipeSound;
        audioSource.Play();
    }

    // Marks red the button a drag points at (-1 left, 1 right); the others go back to normal.
    public void SetRed(int direction)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].color = (i == direction + 1) ? redColor : normalColor;
        }
    }
}
