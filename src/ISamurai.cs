using UnityEngine;
using UnityEngine.UI;

// What the Samurai Dojo and the Samurai Tournament share: the players' inputs (written by SamuraiClick and by
// CheckInput), their images and colours, the high-score double click, and the tutorial skip.
public abstract class ISamurai : MonoBehaviour, ISkipper
{
    public PlayerInput playerOne, playerTwo, playerThree, playerFour;
    public AudioSource[] playerAudios;
    public Image graphic_4p_LL, graphic_4p_TL, graphic_4p_TR, graphic_4p_LR;

    public int numPlayer;
    public ST_State state;
    public bool isPC;
    public bool visibleBonus = true;
    public ColorState[] colorState = new ColorState[4];
    public Text timerText;
    public Text playerLL, playerLR, playerUL, playerUR;
    public GameObject clickArea, clickArea_2p;

    // On PC with two players: left and right.
    static readonly KeyCode[] twoPlayerKeys = { KeyCode.A, KeyCode.L };

    static readonly Color normalColor = Color.white;
    static readonly Color pressedColor = new Color(1f, 0.5f, 0.5f, 1f);

    bool hasClicked = false;
    float clickTimer = 0f;
    float doubleClickThreshold = 0.5f;

    void ISkipper.QuitTutorial()
    {
        if (state == ST_State.Welcome || state == ST_State.Tutorial)
        {
            playSkipSound();
            skipToNext();
        }
    }

    protected void resetColor(Players player)
    {
        setColor(player, ColorState.Normal, normalColor);
    }

    protected void changeColor(Players player)
    {
        setColor(player, ColorState.Pressed, pressedColor);
    }

    protected void resetAllColor()
    {
        for (int i = 0; i < colorState.Length; i++)
        {
            resetColor((Players)i);
        }
    }

    // A player out of the challenge keeps its colour; the alpha (fading in and out) is left as it is.
    void setColor(Players player, ColorState newState, Color color)
    {
        if (colorState[(int)player] == ColorState.Out)
            return;
        colorState[(int)player] = newState;
        foreach (Image image in playerImages(player))
        {
            image.color = new Color(color.r, color.g, color.b, image.color.a);
        }
    }

    // One player has the whole screen; two players a half each (left and right on PC, upper and lower
    // otherwise, as FadeIn/FadeOut show them); four players a corner each.
    Image[] playerImages(Players player)
    {
        switch (numPlayer)
        {
            case 1:
                if (player == Players.One)
                    return new Image[] { graphic_4p_LL, graphic_4p_TL, graphic_4p_TR, graphic_4p_LR };
                break;
            case 2:
                if (player == Players.One)
                    return isPC ? new Image[] { graphic_4p_LL, graphic_4p_TL } : new Image[] { graphic_4p_TL, graphic_4p_TR };
                if (player == Players.Two)
                    return isPC ? new Image[] { graphic_4p_TR, graphic_4p_LR } : new Image[] { graphic_4p_LL, graphic_4p_LR };
                break;
            case 4:
                switch (player)
                {
                    case Players.One: return new Image[] { graphic_4p_TL };
                    case Players.Two: return new Image[] { graphic_4p_TR };
                    case Players.Three: return new Image[] { graphic_4p_LL };
                    case Players.Four: return new Image[] { graphic_4p_LR };
                }
                break;
        }
        return new Image[0];
    }

    // One player: the mouse button and Space. On PC with two players: one key a player (the click
    // areas' SamuraiClick set them back to Null).
    protected void CheckInput()
    {
        if (numPlayer == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
                playerOne = PlayerInput.Pressed;
            else if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
                playerOne = PlayerInput.Up;
            else
                playerOne = PlayerInput.Null;
        }
        else if (isPC && numPlayer == 2)
        {
            KeyCode[] keys = twoPlayerKeys;
            for (int i = 0; i < keys.Length; i++)
            {
                if (colorState[i] == ColorState.Out)
                    continue;
                if (Input.GetKeyDown(keys[i]))
                    setInput((Players)i, PlayerInput.Pressed);
                else if (Input.GetKeyUp(keys[i]))
                    setInput((Players)i, PlayerInput.Up);
            }
        }
    }

    void setInput(Players player, PlayerInput input)
    {
        switch (player)
        {
            case Players.One:
                playerOne = input;
                break;
            case Players.Two:
                playerTwo = input;
                break;
            case Players.Three:
                playerThree = input;
                break;
            case Players.Four:
                playerFour = input;
                break;
        }
    }

    // The high score is read again on a double click, Return or Space.
    protected void HighScoreInputCheck()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            hasClicked = false;
            readHighScore();
            return;
        }

        if (Input.GetMouseButtonUp(0) && !GlobalOverlay._Instance.IsOverOverlay())
        {
            if (!hasClicked)
            {
                SettingsManager.settings.firstTapPosition = Input.mousePosition;
                hasClicked = true;
                clickTimer = 0f;
            }
            else if (Vector2.Distance(SettingsManager.settings.firstTapPosition, Input.mousePosition) > SettingsManager.minTapRadius)
            {
                SettingsManager.settings.firstTapPosition = Input.mousePosition;
                clickTimer = 0f;
            }
            else
            {
                hasClicked = false;
                readHighScore();
            }
        }
        else if (hasClicked)
        {
            clickTimer += Time.deltaTime;
            if (clickTimer > doubleClickThreshold)
                hasClicked = false;
        }
    }

    protected abstract void playSkipSound();
    protected abstract void skipToNext();
    protected abstract void readHighScore();
}
