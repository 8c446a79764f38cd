using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour
{
    /// <summary>
    /// Instance to declare singleton interface
    /// </summary>
    public static PauseManager _instance;
    // check if game is paused or not
    public bool isPaused;
    public Image blackImage;
    /// <summary>
    /// Turn PauseManager into singleton
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
        else if (_instance != this)
        {
            // Any later copy removes itself, so TogglePause always acts on the first instance.
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// If game state is suitiable, toggles pause screen on/off
    /// </summary>
    public static void TogglePause()
    {
        if (ScreenManager.Instance().inGame)
        {
            if (GameObject.FindWithTag("NumberReader") != null)
            {
                GameObject.FindWithTag("NumberReader").GetComponent<NumberReader>().stopReading();
            }
            AudioManager.WipeQueue(SOURCE_QUEUE.MENU);
            AudioManager.WipeQueue(SOURCE_QUEUE.EFFECTS);
            // Cancels any fade still running. Its isPaused flip has not happened yet, so two quick
            // toggles change the pause state only once.
            _instance.StopAllCoroutines();
            _instance.StartCoroutine(_instance.screenFade());
        }
    }

    /// <summary>
    /// Fades the screen out for the fade time and either pauses or unpauses the game
    /// </summary>
    IEnumerator screenFade()
    {
        ScreenFade.FadeIn();
        yield return new WaitForSeconds(ScreenFade._instance.fadeTime);
        // The state flips only after the fade-in wait, so the menu swap follows the fade.
        _instance.isPaused = !_instance.isPaused;
        if (_instance.isPaused)
        {
            _instance.blackImage.color = Color.black;
            ScreenManager.LoadSettingsMenu(true);
        }
        else
        {
            // Alpha zero makes the backdrop fully transparent.
            _instance.blackImage.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            ScreenManager.LoadSettingsMenu(false);
        }
        ScreenFade.FadeOut();
    }
}
