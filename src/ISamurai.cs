using UnityEngine;
using UnityEngine.UI;

public abstract class ISamurai : MonoBehaviour
{
    public PlayerInput playerOne, playerTwo, playerThree, playerFour;
    public AudioSource[] playerAudios;
    public Image graphic_4p_LL, graphic_4p_TL, graphic_4p_TR, graphic_4p_LR;

    public int numPlayer;
    public ST_State state;
    public bool isPC;
    public bool visibleBonus;
    public ColorState[] colorState = new ColorState[4];
    public Text timerText;
    public Text playerLL, playerLR, playerUL, playerUR;
    public GameObject clickArea, clickArea_2p;

    protected void resetColor(Players player) { }
    protected void changeColor(Players player) { }
    protected void resetAllColor() { }
    protected void CheckInput() { }
    protected void HighScoreInputCheck() { }

    protected abstract void playSkipSound();
    protected abstract void skipToNext();
    protected abstract void readHighScore();
}
