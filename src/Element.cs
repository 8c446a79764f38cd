/*
 * A menu item that plays its own spoken clips and, when executed, acts according to its type. It
 * loads a screen or a game, sets the number of players, opens credits or settings, goes back,
 * quits, plays info, toggles visibility, or hands a setting to the current screen. Selection
 * through OnTransitionTo recolours it and enables its button. While it is disabled, both audio and
 * execution are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class Element : MonoBehaviour
{
    public ELEMENT_TYPE type;
    public string itemToExecute;
    public bool isSelected;

    // GAME: the state the game starts in. PLAYERS: the number of players it sets.
    public SettingsManager.GameState gameState;
    /// <summary>
    /// Applies only to PLAYERS elements; it defaults to one player.
    /// </summary>
    public int numPlayer = 1;

    /// <summary>
    /// Empty until InitializeAudio runs; PlayAudioClip indexes into it.
    /// </summary>
    private AudioClip[] audioClips;
    private bool isRed;
    private bool isEnabled = true;
    private Button button;
    private Image image;

    void Awake()
    {
        button = GetComponent<Button>();
        image = GetComponent<Image>();
    }

    public ELEMENT_TYPE Type()
    {
        return type;
    }

    public void InitializeAudio(string[] files)
    {
        audioClips = new AudioClip[files.Length];
        for (int i = 0; i < files.Length; i++)
        {
            // The names are relative to Resources/Audio/Menus.
            audioClips[i] = (AudioClip)Resources.Load("Audio/Menus/" + files[i]);
        }
    }

    public void PlayAudioClip(int index, bool onlyIfNotPlaying)
    {
        if (!isEnabled)
            return;
        // When set, the clip is dropped rather than queued while the menu source is playing.
        if (onlyIfNotPlaying && MenuAudioManager._instance.GetComponent<AudioSource>().isPlaying)
            return;

        MenuScreen screen = ScreenManager.GetScreen();
        // With a single button there is nothing to place, so the sound plays centred.
        float pan = screen.buttons.Length > 1 ? screen.CurrentPan() : 0f;
        MenuAudioManager.EnqueueAudio(audioClips[index], pan);
    }

    public void SetIsRed(bool newIsRed)
    {
        isRed = newIsRed;
        // The colour is evaluated at 1 when the element is red and at 0 otherwise.
        if (image != null)
            image.color = ScreenManager.Instance().elementColor.Evaluate(isRed ? 1f : 0f);
    }

    public bool GetIsRed()
    {
        return isRed;
    }

    public void OnTransitionTo(bool isCurrent)
    {
        isSelected = isCurrent;
        SetIsRed(isCurrent);
        // Only the current element keeps its button enabled.
        if (button != null)
            button.enabled = isCurrent;
    }

    public void Enable()
    {
        isEnabled = true;
        if (button != null)
            button.enabled = true;
    }

    public void Disable()
    {
        isEnabled = false;
        if (button != null)
            button.enabled = false;
    }

    public void ForceExecute()
    {
        if (!isEnabled)
            return;

        switch (type)
        {
            case ELEMENT_TYPE.SCREEN:
                ScreenManager.LoadScreen(itemToExecute, true);
                break;

            case ELEMENT_TYPE.GAME:
                // The state is set before loading, so the game starts in it.
                SettingsManager.settings.state = gameState;
                // An empty itemToExecute starts the screen manager's gameToStart instead.
                if (string.IsNullOrEmpty(itemToExecute))
                    ScreenManager.LoadGame(ScreenManager.Instance().gameToStart);
                else
                    ScreenManager.LoadGame(itemToExecute);
                break;

            case ELEMENT_TYPE.PLAYERS:
                SettingsManager.settings.numPlayer = numPlayer;
                ScreenManager.LoadScreen(itemToExecute, true);
                break;

            case ELEMENT_TYPE.CREDITS:
                GlobalOverlay.EnableBackButton();
                GlobalOverlay.DisableSettingsButton();
                ScreenManager.LoadCredits();
                break;

            case ELEMENT_TYPE.QUIT:
                ScreenManager.InitiateQuitGame();
                break;

            case ELEMENT_TYPE.BACK:
                // Volumes and settings are saved before the screen changes back.
                if (SettingsManager.settings.isSettingsScreen)
                    LeaveSettings();
                ScreenManager.Back();
                break;

            case ELEMENT_TYPE.INFO:
                InfoManager._instance.PlayInfo(itemToExecute);
                break;

            case ELEMENT_TYPE.VISIBILITY:
                SettingsManager.settings.visible = !SettingsManager.settings.visible;
                SettingsManager.SaveSettings();
                break;

            case ELEMENT_TYPE.SETTINGS:
                // In a game, the settings button toggles the pause menu instead of loading the
                // settings screen.
                if (ScreenManager.Instance().inGame)
                    PauseManager.TogglePause();
                else
                {
                    SettingsManager.settings.isSettingsScreen = true;
                    ScreenManager.LoadScreen("SettingsMenu", true);
                }
                break;

            case ELEMENT_TYPE.BOOL_SETTING:
            case ELEMENT_TYPE.NUMBER_SETTING:
                // The current screen handles the setting, with the pan of the current element.
                ScreenManager.GetScreen().EnqueueSettings(this, ScreenManager.GetScreen().CurrentPan());
                break;
        }
    }

    // Leaving the settings screen: the volumes apply and every setting is saved for the next start.
    private void LeaveSettings()
    {
        AudioManager.UpdateVolume();
        SettingsManager.SaveSettings();
        // During a game the flag stays set, since settings there belong to the pause menu.
        if (!ScreenManager.Instance().inGame)
            SettingsManager.settings.isSettingsScreen = false;
    }
}
