/*
 * Keeps one persistent menu controller that creates each screen prefab once, shows one screen at a
 * time, and moves between menu screens, game scenes, the credits scene and the settings screen.
 * Forward moves and game or credits launches push the current screen name onto a stack. Back pops
 * that name, and the fade coroutines pop it after reloading the Main scene. The flags inGame,
 * isCredit, isFading and fromGame steer Back and LoadScreen. The static members act through
 * _Instance, which Awake sets, so nothing may call them before Awake has run.
 */
using Stores;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenManager : MonoBehaviour
{
    /// <summary>
    /// Set by InitiateQuitGame; Update quits the application once the menu audio queue has stopped
    /// playing.
    /// </summary>
    private bool gameQuitting = false;
    /// <summary>
    /// Holds the names of screens left by forward moves, game launches and credits, as strings that
    /// are cast back on pop.
    /// </summary>
    private Stack screenStack = new Stack();
    public GoogleAnalyticsV3 googleAnalytics;
    public String language;
    /// <summary>
    /// "_EN" when language is "English" and "_DE" for any other value; screens append it to item
    /// names.
    /// </summary>
    private string fileSuffix;
    public GameObject[] screenObjectPrefabs;
    /// <summary>
    /// Instances of the prefabs at matching indices. screenNames keeps the prefab names rather than
    /// the instance names, because Instantiate appends "(Clone)" to the instance name.
    /// </summary>
    private GameObject[] screenObjects;

    private string[] screenNames;
    private int currentScreenIndex;
    /// <summary>
    /// Remembers the screen that was showing when the settings menu opened, so hiding the menu can
    /// return there.
    /// </summary>
    private int tempScreenIndex;
    public bool inGame = false;
    /// <summary>
    /// Set when the menu is rebuilt after a game or credits. The next screen load then skips the
    /// outgoing screen's animation, since that screen's object was already hidden, and clears the
    /// flag.
    /// </summary>
    private bool fromGame = false;
    /// <summary>
    /// Guards Back and DelayedLoadMain so that a second fade coroutine is not started while one is
    /// running.
    /// </summary>
    private bool isFading = false;
    public bool isScrolling = false;
    public string currentGame;
    public string gameToStart;
    static ScreenManager _Instance;
    MenuScreen currentScreen;
    SettingsRepeatInstruction repeater;
    public bool isCredit = false;
    public Gradient elementColor;
    public Gradient elementScale;


    /// <summary>
    /// Fades the current scene out and waits fadeTime. It then reloads Main, re-enables menu input
    /// and restores the screen pushed when the game or credits started. In the NEW_GAME and
    /// TUTORIAL states the screen is restored through LoadToFirstElement, so it opens at its first
    /// element.
    /// </summary>
    IEnumerator fadeAndBack()
    {
        _Instance.isFading = true;
        ScreenFade.FadeIn();
        yield return new WaitForSeconds(ScreenFade._instance.fadeTime);
        _Instance.inGame = false;
        GlobalOverlay.EnableInfo();
        isFading = false;
        ScreenFade.FadeOut();
        // A single-mode LoadScene completes on the next frame, so the lines below run before the
        // new scene is in place.
        SceneManager.LoadScene("Main");
        MenuInputManager._Instance.gameObject.SetActive(true);
        googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Main Menu"));


        if (_Instance.screenStack.Count > 0)
        {
            // LoadToFirstElement and LoadScreen read this flag and clear it.
            fromGame = true;
            // hook the tutorial
            if ((SettingsManager.settings.state == SettingsManager.GameState.NEW_GAME) || (SettingsManager.settings.state == SettingsManager.GameState.TUTORIAL))
                LoadToFirstElement((string)_Instance.screenStack.Pop());
            else
                LoadScreen((string)_Instance.screenStack.Pop(), false);
        }

    }

    public static void BackFromTutorial()
    {
        // Starts the coroutine by name, so the string must match the backFromTutorial method.
        _Instance.StartCoroutine("backFromTutorial");
    }

    public static void BackTwice(float delay)
    {
        _Instance.StartCoroutine(_Instance.backTwice(delay));
    }

    /// <summary>
    /// Waits delay seconds and then runs Back twice. Outside a game and credits, each call pops one
    /// stack entry, and a call does nothing when the stack is empty.
    /// </summary>
    IEnumerator backTwice(float delay)
    {
        yield return new WaitForSeconds(delay);
        Back();
        Back();
    }

    /// <summary>
    /// Works like fadeAndBack, but it restores the pushed screen with LoadScreen and then moves
    /// forward to StartNewGame, with gameToStart set to the game just left. The forward load pushes
    /// the restored screen, so Back from StartNewGame returns to it.
    /// </summary>
    IEnumerator backFromTutorial()
    {
        _Instance.isFading = true;
        ScreenFade.FadeIn();

        yield return new WaitForSeconds(ScreenFade._instance.fadeTime);
        _Instance.inGame = false;
        GlobalOverlay.EnableInfo();
        isFading = false;

        ScreenFade.FadeOut();
        SceneManager.LoadScene("Main");
        MenuInputManager._Instance.gameObject.SetActive(true);
        googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Main Menu"));

        if (_Instance.screenStack.Count > 0)
        {
            fromGame = true;
            LoadScreen((string)_Instance.screenStack.Pop(), false);
        }

        // Cleared again here, because with an empty stack no LoadScreen call consumed the flag.
        fromGame = false;
        gameToStart = _Instance.currentGame;
        MenuAudioManager.WipeQueue();
        LoadScreen("StartNewGame", true);
    }

    public static MenuScreen GetScreen()
    {
        return _Instance.currentScreen;
    }

    //STATIC METHODS
    public static string Language()
    {
        return _Instance.language;
    }

    public static string Suffix()
    {
        return _Instance.fileSuffix;
    }

    public static ScreenManager Instance()
    {
        return _Instance;
    }

    void Awake()
    {
        // Keeps the first instance alive across scene loads and destroys the GameObject of any
        // later copy, so _Instance stays the first one.
        if (_Instance != null && _Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void Start()
    {
        googleAnalytics = GameObject.FindWithTag("GAv3").GetComponent<GoogleAnalyticsV3>();
        googleAnalytics.StartSession();

        if (language == "English")
            fileSuffix = "_EN";
        else
            fileSuffix = "_DE";

        // Needs at least one prefab: index 0 is the starting screen and is the only one left
        // active.
        screenObjects = new GameObject[screenObjectPrefabs.Length];
        screenNames = new string[screenObjectPrefabs.Length];
        for (int i = 0; i < screenObjectPrefabs.Length; i++)
        {
            screenObjects[i] = Instantiate(screenObjectPrefabs[i], Vector3.zero, Quaternion.identity) as GameObject;
            screenNames[i] = screenObjectPrefabs[i].name;
            screenObjects[i].SetActive(false);
        }
        screenObjects[0].SetActive(true);
        currentScreen = _Instance.screenObjects[0].GetComponent<MenuScreen>();
        _Instance.screenObjects[0].GetComponent<IScreen>().OnTransitionTo();
        currentScreenIndex = 0;

        repeater = GetComponent<SettingsRepeatInstruction>();
    }

    void Update()
    {
        // Checked every frame, so quitting waits for the exit clip that InitiateQuitGame enqueued.
        if (gameQuitting && !AudioManager.QueueIsPlaying(SOURCE_QUEUE.MENU))
            Application.Quit();
    }

    public static void InitiateQuitGame()
    {
        _Instance.gameQuitting = true;
        // Play exit sound and quit afterwards
        AudioManager.WipeQueue(SOURCE_QUEUE.MENU);
        AudioManager.EnqueueAudioClip(SOURCE_QUEUE.MENU, (AudioClip)Resources.Load("Audio/Menus/Exit_App"), false);
    }

    /// <summary>
    /// Load to menu, at the first element in the menu. Used when coming back from tutorial
    /// </summary>
    void LoadToFirstElement(String _screenName)
    {
        // Loads backward without pushing to the stack. The outgoing screen drops down unless
        // coming from a game, and the incoming one moves down and scrolls to element 0.
        // LoadScreen, by contrast, calls ScrollTo with no argument on backward moves.
        AmbienceManager.UpdateAmbience(_screenName);

        MenuAudioManager.WipeQueue();
        if (_Instance.currentScreen != null)
        {
            if (!_Instance.fromGame)
            {
                _Instance.currentScreen.DropDown();
            }
            else
                _Instance.fromGame = false;
        }
        else
        {
            // With no current MenuScreen, the old screen object is only hidden.
            _Instance.screenObjects[_Instance.currentScreenIndex].SetActive(false);
        }

        // Linear search: newIndex takes each index in turn and stops at the match. With the names
        // Main, Games and Options, "Games" gives 1, and a name not in the list leaves the last
        // index, 2.
        int newIndex = 0;
        for (int i = 0; i < _Instance.screenNames.Length; i++)
        {
            newIndex = i;
            if (_screenName == _Instance.screenNames[i])
                break;
        }

        _Instance.screenObjects[newIndex].SetActive(true);
        _Instance.screenObjects[newIndex].GetComponent<IScreen>().ReadName();
        _Instance.currentScreenIndex = newIndex;
        _Instance.currentScreen = _Instance.screenObjects[_Instance.currentScreenIndex].GetComponent<MenuScreen>();
        _Instance.currentScreen.MoveDown();
        _Instance.currentScreen.ScrollTo(0);

        _Instance.screenObjects[newIndex].GetComponent<IScreen>().OnTransitionTo();
    }

    /// <summary>
    /// Switches to the named screen. A forward move plays MoveTop on the old screen and then
    /// ScrollTo(0) and MoveUp on the new one. A backward move plays DropDown on the old screen and
    /// then MoveDown and ScrollTo() on the new one.
    /// </summary>
    public static void LoadScreen(String _screenName, bool forward)
    {
        AmbienceManager.UpdateAmbience(_screenName);

        MenuAudioManager.WipeQueue();
        if (forward)
            _Instance.screenStack.Push(_Instance.screenNames[_Instance.currentScreenIndex]);

        if (_Instance.currentScreen != null)
        {
            if (!_Instance.fromGame)
            {
                if (forward)
                    _Instance.currentScreen.MoveTop();
                else
                {
                    _Instance.currentScreen.DropDown();
                }
            }
            else
                _Instance.fromGame = false;
        }
        else
        {
            _Instance.screenObjects[_Instance.currentScreenIndex].SetActive(false);
        }

        int newIndex = 0;
        for (int i = 0; i < _Instance.screenNames.Length; i++)
        {
            newIndex = i;
            if (_screenName == _Instance.screenNames[i])
                break;
        }

        _Instance.screenObjects[newIndex].SetActive(true);
        // ReadName runs before the new screen becomes currentScreen and before its OnTransitionTo.
        _Instance.screenObjects[newIndex].GetComponent<IScreen>().ReadName();
        _Instance.currentScreenIndex = newIndex;
        _Instance.currentScreen = _Instance.screenObjects[_Instance.currentScreenIndex].GetComponent<MenuScreen>();
        if (forward)
        {
            _Instance.currentScreen.ScrollTo(0);
            _Instance.currentScreen.MoveUp();
        }
        else
        {
            _Instance.currentScreen.MoveDown();
            _Instance.currentScreen.ScrollTo();
        }

        _Instance.screenObjects[newIndex].GetComponent<IScreen>().OnTransitionTo();
        // A backward move onto StartNewGame passes through it, because Back pops one more entry.
        // For example, with the stack Main, Games, StartNewGame, a Back pops and loads
        // StartNewGame, and then Games is popped and shown.
        if (!forward && _Instance.screenNames[newIndex] == "StartNewGame")
        {
            MenuAudioManager.WipeQueue();
            Back();
        }
    }

    /// <summary>
    /// Checks run in this order. A pause is undone and the instruction is repeated. A running fade
    /// blocks the call. Then each game is handled: SlotMachine only has its GameManager check the
    /// high score and starts no fade here. Credits fade back to Main, and plain menus pop the
    /// stack.
    /// </summary>
    public static void Back()
    {
        // The menu queue is wiped on every Back, including calls that return early.
        AudioManager.WipeQueue(SOURCE_QUEUE.MENU);

        if (_Instance.inGame)
        {
            if (PauseManager._instance.isPaused)
            {
                PauseManager.TogglePause();
                _Instance.repeater.RepeatInstruction();
                return;
            }
            if (_Instance.isFading)
                return;
            if (_Instance.currentGame == "SlotMachine")
            {
                GameObject.FindWithTag("GameManager").GetComponent<SM_GameManager>().CheckHighScore();
            }
            else if (_Instance.currentGame == "Labyrinth")
            {
                GameObject.FindWithTag("GameManager").GetComponent<Labyrinth>().Back();
                _Instance.StartCoroutine(_Instance.fadeAndBack());
            }
            else
                _Instance.StartCoroutine(_Instance.fadeAndBack());
        }
        else if (_Instance.isCredit)
        {
            _Instance.isCredit = false;
            _Instance.StartCoroutine(_Instance.fadeAndBack());
        }
        else
        {
            // With an empty stack, Back does nothing here.
            if (_Instance.screenStack.Count > 0)
                LoadScreen((String)_Instance.screenStack.Pop(), false);
        }
    }

    public static void DelayedLoadMain()
    {
        if (_Instance.isFading)
            return;
        // Starts the fade back to Main unless a fade is already running.
        _Instance.StartCoroutine(_Instance.fadeAndBack());
    }

    public static void LoadCredits()
    {
        // Pushes the current screen and sets isCredit, so that Back fades to Main and restores
        // that screen. The screen object is hidden and menu input is switched off while the
        // Credits scene runs.
        MenuInputManager._Instance.gameObject.SetActive(false);

        _Instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Credits"));


        _Instance.screenStack.Push(_Instance.screenNames[_Instance.currentScreenIndex]);
        _Instance.isCredit = true;
        _Instance.screenObjects[_Instance.currentScreenIndex].SetActive(false);

        SceneManager.LoadScene("Credits");
    }

    public static void LoadGame(String gameName)
    {
        MenuInputManager._Instance.gameObject.SetActive(false);

        // The game name is also the name of the scene loaded. It is kept in currentGame for Back
        // and LoadSettingsMenu. Memory stops the ambience music first.
        _Instance.inGame = true;

        if (gameName == "Memory")
        {
            AmbienceManager.StopMusic();
        }

        _Instance.currentGame = gameName;
        _Instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName(gameName));

        _Instance.screenStack.Push(_Instance.screenNames[_Instance.currentScreenIndex]);
        _Instance.screenObjects[_Instance.currentScreenIndex].SetActive(false);
        SceneManager.LoadScene(gameName);
    }

    public static void LoadSettingsMenu(bool shouldShow)
    {
        // Shows or hides the settings screen over the current one without touching the stack.
        // Showing saves currentScreenIndex into tempScreenIndex, and hiding restores it. During a
        // Hunt game the HuntSettingsMenu screen is used instead. A hide without an earlier show
        // returns to index 0.
        string nextScreenName = "SettingsMenu";

        // Check for Hunt
        if (Instance().inGame && Instance().currentGame == "Hunt")
        {
            nextScreenName = "HuntSettingsMenu";
        }

        MenuAudioManager.WipeQueue();
        if (shouldShow)
        {
            GlobalOverlay.EnableInfo();
            // The previous screen's object stays active; only the settings object is switched on
            // and off.
            _Instance.tempScreenIndex = _Instance.currentScreenIndex;
            MenuInputManager._Instance.gameObject.SetActive(true);

            SettingsManager.settings.isSettingsScreen = true;

            int settingsIndex = 0;
            for (int i = 0; i < _Instance.screenNames.Length; i++)
            {
                settingsIndex = i;
                if (nextScreenName == _Instance.screenNames[i])
                    break;
            }
            _Instance.currentScreenIndex = settingsIndex;
            _Instance.screenObjects[settingsIndex].SetActive(true);
            _Instance.currentScreen = _Instance.screenObjects[_Instance.currentScreenIndex].GetComponent<MenuScreen>();
            _Instance.screenObjects[settingsIndex].GetComponent<IScreen>().ReadName();
            _Instance.currentScreen.ScrollTo(0);
            _Instance.currentScreen.MoveUp();
            _Instance.screenObjects[settingsIndex].GetComponent<IScreen>().OnTransitionTo();

        }
        else
        {
            MenuInputManager._Instance.gameObject.SetActive(false);
            SettingsManager.settings.isSettingsScreen = false;
            GlobalOverlay.EnableSettingsButton();
            // The search runs again because the show branch does not keep its index; the same
            // unknown-name rule applies, giving the last index.
            int settingsIndex = 0;
            for (int i = 0; i < _Instance.screenNames.Length; i++)
            {
                settingsIndex = i;
                if (nextScreenName == _Instance.screenNames[i])
                    break;
            }
            _Instance.currentScreenIndex = _Instance.tempScreenIndex;
            _Instance.screenObjects[settingsIndex].SetActive(false);
            _Instance.currentScreen = _Instance.screenObjects[_Instance.currentScreenIndex].GetComponent<MenuScreen>();
            _Instance.currentScreen.ScrollTo(0);
            _Instance.currentScreen.MoveUp();
        }

    }

}
