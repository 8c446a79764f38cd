/*
 * Runs an audio-driven memory game in which the player opens boxes two at a time, hears a door and
 * then an animal sound, and clears pairs whose stored animals match, level by level. Start reads
 * how the scene was entered and goes to the welcome, tutorial intro, a resumed or new game, or the
 * high score screen. During the welcome and intro, skipState waits for the voice queue and calls
 * skipToNext to advance the single `state` field. During play, OpenBox moves state through
 * LevelStart, FirstBoxOpen and SecondBoxOpen, and compareBox settles each pair, saves progress and
 * starts the next level. Update drives idle prompts, the lose timer and the high-score double tap,
 * and most voice steps call reader.stopReading before queuing new audio.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Implements IRepeater and ISkipper so other components can ask it to repeat the current
/// instruction or skip the welcome; manageRepeat also reaches RepeatInstruction through
/// GetComponent&lt;IRepeater&gt;().
/// </summary>
public class MemoryGameManager : MonoBehaviour, IRepeater, ISkipper {

    #region Values

    /// <summary>
    /// getAnimalClip has no case for Max_Count and returns null for it.
    /// </summary>
    public enum Animal {
        Cat, Chicken, Cow, Frog, Geese, Goat, Horse, Dog, Pig, Rooster, Sheep, Turkey, Max_Count
    }

    /// <summary>
    /// Indexed by level: StartGame shows boxManagers[level], and level reaching boxManagers.Length
    /// means every level is won.
    /// </summary>
    public Memory_BoxManager[] boxManagers;
    /// <summary>
    /// Shown only during the intro, where StartIntro makes it currentBoxes.
    /// </summary>
    public Memory_BoxManager tutorialBox;
    public enum FadeState { Null, FadingIn, FadingOut };
    public FadeState scrapingFade = FadeState.Null;
    /// <summary>
    /// Double-tap detection on the high score screen: a second tap within doubleClickThreshold
    /// seconds and within SettingsManager.minTapRadius of the first re-reads the score.
    /// </summary>
    bool hasClicked = false;
    float clickTimer = 0f;
    float doubleClickThreshold = 0.5f;

    /// <summary>
    /// Refreshed every Update; taps while the pointer is over the overlay are ignored.
    /// </summary>
    bool overlay = false;
    private int level = 0;
    /// <summary>
    /// Is 0 or 1 and doubles as the index into boxSounds, so the two boxes of a pair play on
    /// separate sources.
    /// </summary>
    private int numBoxOpen = 0;
    /// <summary>
    /// Goes up by 2 per matched pair; the level is complete when it equals the level's box count.
    /// </summary>
    private int numBoxCleared = 0;
    /// <summary>
    /// numTries counts compared pairs in the current level; totalTries receives it only when a
    /// level is finished.
    /// </summary>
    private int numTries = 0;
    private int totalTries = 0;
    /// <summary>
    /// Per-level values matching the announced box counts (6 to 24), used in the score formula in
    /// compareBox.
    /// </summary>
    private int[] totalNumTries = new int[] { 6, 8, 12, 16, 20, 24 };
    private float timeTaken = 0f;
    private float totalTimeTaken = 0f;
    /// <summary>
    /// Saved so a later session can resume; set after a non-final level is finished and cleared by
    /// SaveGame once level reaches 6.
    /// </summary>
    private bool hasContinue = false;
    /// <summary>
    /// Set in StartGame; a finished level's time is Time.time minus this value.
    /// </summary>
    private float startTime;

    /// <summary>
    /// Tutorial flow is Welcome, IntroWaitForHover, IntroWaitForOpen, FinishIntro; play cycles
    /// LevelStart, FirstBoxOpen, SecondBoxOpen; HighScore is a separate screen and GameOver ends
    /// the session.
    /// </summary>
    private enum GameState {
        Welcome,
        IntroWaitForHover,
        IntroWaitForOpen,
        FinishIntro,
        LevelStart,
        FirstBoxOpen,
        SecondBoxOpen,
        HighScore,
        GameOver
    }
    private GameState state;
    /// <summary>
    /// When true, finishing the welcome skips the intro and starts level play.
    /// </summary>
    public bool isSkippable;
    public bool isPC;
    MemorySoundManager sounds;
    Memory_BoxManager currentBoxes;
    NumberReader reader;
    public AudioSource[] boxSounds;
    public AudioSource knockSource;
    /// <summary>
    /// Indexed by level; loseGame runs once loseTimer, which only grows during play states, reaches
    /// the current level's value.
    /// </summary>
    public float[] loseThreshold;
    /// <summary>
    /// Reset by hovering, opening a box or any voice playing; reaching idleThreshold during play
    /// queues a random easter egg.
    /// </summary>
    float idleTime = 0f;
    public float idleThreshold = 20f;
    /// <summary>
    /// Counted only during Welcome and IntroWaitForHover; after repeatThreshold seconds of silence
    /// the instruction is repeated.
    /// </summary>
    float repeatTime = 0f;
    float repeatThreshold = 25f;
    /// <summary>
    /// World-unit screen size from the orthographic camera, used to place box sounds in
    /// getAudioSourcePosition.
    /// </summary>
    float worldScreenHeight;
    float worldScreenWidth;
    /// <summary>
    /// The two boxes opened in the current attempt, compared by compareBox.
    /// </summary>
    int firstBoxID = 0;
    int secondBoxID = 0;
    public Text scoreText;
    public GameObject[] gameElements;
    public GameObject highScoreObject;
    HighScore highScore;
    public CanvasScaler gameCanvas;
    private AudioSource skipSource;
    public AudioSource scrapingSource;
    public float minPitch;
    public float maxPitch;

    Coroutine StateChanger;

    /// <summary>
    /// True only after a NEW_GAME start; QuitTutorial acts only then and StartGame clears it.
    /// </summary>
    bool isWelcome = false;

    //debug
    public Text debugText;
    float loseTimer = 0f;
    /// <summary>
    /// checkHighScore doubles totalScore when both visibleBonus and the global bonus flag for this
    /// game are true.
    /// </summary>
    int totalScore = 0;
    /// <summary>
    /// Set false in Start when the visible setting is on outside high-score mode, forfeiting the
    /// score bonus.
    /// </summary>
    bool visibleBonus = true;

    public AudioClip hurryUp;
    //debug ends
    #endregion

    #region Repeat
    //repeats depending on Game State
    void IRepeater.RepeatInstruction() {
        // Stopping first makes the repeated prompt replace whatever was queued.
        reader.stopReading();
        switch (state) {
            case GameState.Welcome:
                // Cancels the pending welcome timer; startWelcome starts a new one, so the welcome
                // replays with a fresh wait.
                StopCoroutine("skipState");
                startWelcome();
                break;
            case GameState.GameOver:
                // Repeats the game totals read at the end of the game.
                reader.stopReading();
                reader.addToQueue(sounds.Memory_Finish_all);
                readTime(totalTimeTaken);
                reader.addPause(.3f);
                reader.addToQueue(sounds.Memory_and);
                reader.readNumber(totalTries);
                reader.addToQueue(sounds.Memory_Tries);
                reader.startReading();
                break;
            case GameState.HighScore:
                readHighScore();
                break;
            case GameState.IntroWaitForHover:
                GlobalOverlay.DisableInfo();
                reader.addToQueue(isPC ? sounds.Memory_Introduction_1_pc : sounds.Memory_Introduction_1);
                reader.startReading();
                break;
            case GameState.IntroWaitForOpen:
                GlobalOverlay.DisableInfo();
                reader.stopReading();
                reader.addToQueue(isPC ? sounds.repeatDoubleTap_PC : sounds.repeatDoubleTap);
                reader.startReading();
                break;
            case GameState.FinishIntro:
                // Same restart pattern as the welcome: cancel the pending timer, then finishIntro
                // queues its prompt and starts a new one.
                StopCoroutine("skipState");
                finishIntro();
                break;
        }
        //hurry up
        if (state == GameState.FirstBoxOpen || state == GameState.LevelStart || state == GameState.SecondBoxOpen) {
            // In play states no case above matches, so after the stop only this prompt is heard.
            reader.addToQueue(hurryUp);
            reader.startReading();
        }

    }
    #endregion

    #region Skip
    //skip during Welcome
    void ISkipper.QuitTutorial() {
        // Only honoured during a new game's welcome; StopAllCoroutines cancels skipState so it
        // can't later call skipToNext as well.
        if (isWelcome) {
            skipSource.clip = sounds.skipSound;
            skipSource.Play();
            StopAllCoroutines();
            reader.stopReading();
            StartGame();
        }

    }
    #endregion

    #region Start-up
    void Start() {
        // Height in world units is twice the orthographic size and width scales it by the aspect
        // ratio, e.g. size 5 on a 1024x768 screen gives 10 by about 13.33.
        worldScreenHeight = (Camera.main.orthographicSize * 2.0f);
        worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        sounds = GameObject.FindWithTag("SoundManager").GetComponent<MemorySoundManager>();
        reader = GameObject.FindWithTag("NumberReader").GetComponent<NumberReader>();
        // The knock clip is set once; HoverBox only changes its pan, pitch and position.
        knockSource.clip = sounds.wood_door_knock_01_one_Knock;
        // Must be added before applySettings, which sets this source's volume.
        skipSource = gameObject.AddComponent<AudioSource>();
        applySettings();
        // Gives highScore one-slot arrays before LoadHighScore replaces it with the saved record.
        initializeHighScore();

        LoadHighScore();
        isSkippable = SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.MEMORY];

        // Dispatches on how the scene was entered, as stored in the settings state.
        switch (SettingsManager.settings.state) {
            case SettingsManager.GameState.CONTINUE:
                LoadGame();
                break;
            case SettingsManager.GameState.NEW_GAME:
                // A fresh game resets the bonus, lets QuitTutorial skip the welcome and wipes
                // progress while keeping the high score.
                VisibleBonusManager.ResetBonus(SaveLoadManager.Games.MEMORY);
                isWelcome = true;
                ClearSave();
                startWelcome();
                break;
            case SettingsManager.GameState.TUTORIAL:
                // Tutorial mode plays the welcome without clearing progress; skipToNext then
                // always goes to the intro.
                startWelcome();
                break;
            // Returning from the tutorial with a saved game discards that save and starts play
            // directly.
            case SettingsManager.GameState.NEW_GAME_FROM_TUTORIAL:
                VisibleBonusManager.ResetBonus(SaveLoadManager.Games.MEMORY);
                ClearSave();
                reader.stopReading();
                StartGame();
                break;
            case SettingsManager.GameState.HIGH_SCORE:
                LoadHighScore();
                ShowHighScore(true);
                readHighScore();
                break;
        }
        // Playing with the visible setting forfeits the bonus; in tutorial mode the global flag is
        // left untouched.
        if (SettingsManager.settings.visible && SettingsManager.settings.state != SettingsManager.GameState.HIGH_SCORE) {
            visibleBonus = false;
            if(SettingsManager.settings.state != SettingsManager.GameState.TUTORIAL)
                VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.MEMORY] = false;
        }
    }

    /// <summary>
    /// Moves to the next level's layout at once, without saving progress or adding score.
    /// </summary>
    public void CheatLevel() {
        level++;
        StartGame();
    }

    #endregion

    #region Update
    void Update() {
        // While paused no timers advance and no input is handled.
        if (PauseManager._instance.isPaused)
            return;
        overlay = GlobalOverlay.Instance().IsOverOverlay();
        if (state == GameState.Welcome || state == GameState.IntroWaitForHover) {//disables repeat when reader is reading or the player is interacting with GlobalOverlay
            manageRepeat();
        }
        // Any voice playing resets the idle counter, so easter eggs count only silent time.
        if (reader.isPlaying || InfoManager._instance.isPlaying())
            idleTime = 0;

        // loseTimer and idleTime grow only while the player can open boxes.
        if (state == GameState.FirstBoxOpen || state == GameState.LevelStart || state == GameState.SecondBoxOpen) {
            loseTimer += Time.deltaTime;
            idleTime += Time.deltaTime;
            if (idleTime >= idleThreshold) {
                readEasterEgg();
                idleTime = 0f;
            }
        }
        // Checked in every state but GameOver; outside play loseTimer keeps its value.
        if (state != GameState.GameOver && loseTimer >= loseThreshold[level]) {
            loseTimer = 0;
            loseGame();
        }
        if (state == GameState.HighScore) {
            // Multi-touch is ignored so only single taps count.
            if (Input.touchCount > 1)
                return;
            if (Input.GetMouseButtonUp(0) && !overlay) {
                if (!hasClicked) {//first click
                    SettingsManager.settings.firstTapPosition = Input.mousePosition;
                    hasClicked = true;
                    clickTimer = 0f;
                } else {//check the distance between this click with the first
                    // A second tap too far from the first becomes the new first tap, and the
                    // running clickTimer still limits it.
                    if (Vector2.Distance(SettingsManager.settings.firstTapPosition, Input.mousePosition) > SettingsManager.minTapRadius) {
                        SettingsManager.settings.firstTapPosition = Input.mousePosition;
                        return;
                    }
                    else {
                        hasClicked = false;
                        readHighScore();
                    }
                }
            }
            // Keyboard users re-hear the score with Space or Return.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
                readHighScore();
            }
            // Expires a pending first tap once doubleClickThreshold has passed.
            manageDoubleClick();
        }
    }
    #endregion

    #region State changers
    /// <summary>
    /// Resets only the per-level counters, keeping the totals, then announces the box count, swaps
    /// the visible box set, shuffles it and starts the level timer.
    /// </summary>
    public void StartGame()//go directly to level 1
    {
        isWelcome = false;
        GlobalOverlay.EnableInfo();
        state = GameState.LevelStart;
        reader.stopReading();
        numBoxCleared = 0;
        numBoxOpen = 0;
        numTries = 0;

        reader.addToQueue(sounds.Memory_Start_New_level);
        reader.addPause(.3f);
        // Levels 0 to 5 map to 6, 8, 12, 16, 20 and 24 boxes; any other level queues no count.
        switch (level) {
            case 0:
                reader.addToQueue(sounds.Memory_Box_Ammount_6);
                break;
            case 1:
                reader.addToQueue(sounds.Memory_Box_Ammount_8);
                break;
            case 2:
                reader.addToQueue(sounds.Memory_Box_Ammount_12);
                break;
            case 3:
                reader.addToQueue(sounds.Memory_Box_Ammount_16);
                break;
            case 4:
                reader.addToQueue(sounds.Memory_Box_Ammount_20);
                break;
            case 5:
                reader.addToQueue(sounds.Memory_Box_Ammount_24);
                break;
        }
        reader.startReading();
        if (currentBoxes != null)
            currentBoxes.activateBox(false);
        currentBoxes = boxManagers[level];
        currentBoxes.activateBox(true);
        currentBoxes.Shuffle();

        // Set after the announcement is queued, so the level time includes its playback.
        startTime = Time.time;
    }

    IEnumerator changeState(GameState newState, float when) {
        yield return new WaitForSeconds(when);
        state = newState;
    }
    /// <summary>
    /// Advances the welcome or intro by one step; skipState calls it when the current voice ends.
    /// </summary>
    void skipToNext() {
        // Cancels any other pending timer so only one step is taken.
        StopCoroutine("skipState");
        reader.stopReading();
        switch (state) {
            case GameState.Welcome:
                if (SettingsManager.settings.state == SettingsManager.GameState.TUTORIAL)
                    StartIntro();
                else {
                    // A player who has finished the tutorial before skips it: progress is cleared,
                    // the skippable flag is saved and play starts.
                    if (isSkippable) {
                        ClearSave();
                        SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.MEMORY] = true;
                        SaveGame();
                        reader.stopReading();
                        StartGame();
                    } else {
                        StartIntro();
                    }
                }
                break;
            case GameState.IntroWaitForHover:
                openBoxIntro();
                break;
            case GameState.IntroWaitForOpen:
                finishIntro();
                break;
            case GameState.FinishIntro:
                // If a saved game exists, the settings state is set so Start takes the
                // NEW_GAME_FROM_TUTORIAL branch, and BackFromTutorial is called; otherwise play
                // starts here.
                SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.MEMORY] = true;
                if (SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.MEMORY]) {
                    SettingsManager.settings.state = SettingsManager.GameState.NEW_GAME_FROM_TUTORIAL;
                    ScreenManager.BackFromTutorial();
                } else {
                    ClearSave();
                    StartGame();
                }
                break;
        }
    }

    /// <summary>
    /// Waits as long as reader.getTime() reports and then advances. It is started by name so
    /// StopCoroutine("skipState") can cancel it.
    /// </summary>
    IEnumerator skipState() {
        yield return new WaitForSeconds(reader.getTime());
        skipToNext();
    }

    void startWelcome() {
        state = GameState.Welcome;
        GlobalOverlay.DisableInfo();
        reader.stopReading();
        reader.addToQueue(sounds.Memory_Welcome);
        reader.startReading();
        StartCoroutine("skipState");
    }

    /// <summary>
    /// Shows the tutorial box; a hover moves on to openBoxIntro and opening a box moves on to
    /// finishIntro.
    /// </summary>
    public void StartIntro() {
        state = GameState.IntroWaitForHover;
        currentBoxes = tutorialBox;
        tutorialBox.activateBox(true);
        reader.addToQueue(isPC ? sounds.Memory_Introduction_1_pc : sounds.Memory_Introduction_1);
        reader.startReading();
    }

    void openBoxIntro() {
        state = GameState.IntroWaitForOpen;
        reader.stopReading();
        reader.addToQueue(isPC ? sounds.Memory_Introduction_2_pc : sounds.Memory_Introduction_2);
        reader.startReading();
    }

    /// <summary>
    /// Hides the tutorial box and saves the skippable flag. The pause lasts as long as
    /// boxSounds[0]'s current clip, which after OpenBox is the door sound just started, so the
    /// voice follows it. skipState then ends the intro.
    /// </summary>
    void finishIntro() {
        state = GameState.FinishIntro;
        currentBoxes.activateBox(false);

        SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.MEMORY] = true;
        SaveGame();

        reader.stopReading();
        reader.addPause(boxSounds[0].clip.length);
        reader.addToQueue(sounds.Memory_Introduction_3);
        reader.startReading();
        StartCoroutine("skipState");
    }

    /// <summary>
    /// Showing hides every game element, switches to the HighScore state for double-tap input and
    /// reads the score.
    /// </summary>
    public void ShowHighScore(bool hasToShow) {

        if (hasToShow) {
            for (int i = 0; i < gameElements.Length; i++) {
                gameElements[i].SetActive(false);
            }
            state = GameState.HighScore;
            highScoreObject.SetActive(true);
            updateHighScoreText();
            readHighScore();
        } else {
            highScoreObject.SetActive(false);
        }
    }
    #endregion

    #region High Score
    public void LoadHighScore() {
        highScore = SaveLoadManager.LoadScore(SaveLoadManager.Games.MEMORY);
    }
    void initializeHighScore() {
        long[] scores = new long[1];
        float[] timers = new float[1];
        highScore = new HighScore(scores, timers);
    }
    /// <summary>
    /// Reloads the saved record and compares the finished total with it. A stored 0 means no record
    /// yet, so any total becomes one. Otherwise the total must be strictly higher, e.g. 600 beats
    /// 500 but 500 does not. scores and timers refer to highScore's own arrays, so writing into
    /// them updates the record. A new record is saved and its announcement queued, and the caller
    /// starts reading.
    /// </summary>
    bool checkHighScore() {
        LoadHighScore();
        long[] scores = highScore.gameScores;
        float[] timers = highScore.timers;
        bool check = false;
        if (visibleBonus && VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.MEMORY]) {
            // Changes totalScore itself, so the doubled value is the one later read and saved.
            totalScore *= 2;
        }
        if (scores[0] < 0) {//memory game never completed before do not save
        } else if (scores[0] == 0) {
            scores[0] = totalScore;
            timers[0] = totalTimeTaken;
            check = true;
            highScore.gameScores = scores;
        } else if (totalScore > scores[0]) {
            scores[0] = totalScore;
            timers[0] = totalTimeTaken;
            check = true;
            highScore.gameScores = scores;
        }

        if (check)//new high score
        {
            SaveGame();
            reader.addPause(.5f);
            reader.addToQueue(sounds.Memory_New_Highscore);
        }

        return check;
    }
    /// <summary>
    /// Shows the stored points, or a placeholder text when the stored score is 0.
    /// </summary>
    void updateHighScoreText() {
        long[] scores = highScore.gameScores;
        float[] timers = highScore.timers;
        if (scores[0] != 0) {
            scoreText.text = string.Empty + scores[0] + " POINTS";
        } else {
            scoreText.text = "There is no high score\n for this game yet.";
        }
    }
    void readHighScore() {
        reader.stopReading();
        if (highScore.gameScores[0] > 0) {
            reader.addToQueue(sounds.Highscores_The_highiest);
            reader.readNumber(highScore.gameScores[0]);
            // Chooses the singular word for a score of exactly 1.
            if (highScore.gameScores[0] == 1)
                reader.addToQueue(sounds.point);
            else
                reader.addToQueue(sounds.points);
            reader.addToQueue(isPC ? sounds.Highscores_Double_Tap_Repeat_PC : sounds.Highscores_Double_Tap_Repeat);
        } else {
            reader.addToQueue(sounds.NoHighscoreSavedForThisGame);
        }

        reader.startReading();
    }
    #endregion

    #region Load/Save Game
    /// <summary>
    /// Restores the saved level and totals, then starts that level.
    /// </summary>
    public void LoadGame() {
        level = SaveLoadManager._instance.Memory_level;
        totalTimeTaken = SaveLoadManager._instance.Memory_totalTime;
        totalTries = SaveLoadManager._instance.Memory_numTries;
        totalScore = SaveLoadManager._instance.Memory_totalScore;
        StartGame();
    }

    /// <summary>
    /// A level of 6 or more means all levels were played, so progress is reset before writing. The
    /// high score object is written with the progress.
    /// </summary>
    public void SaveGame() {
        if (level >= 6) {
            level = 0;
            totalTimeTaken = 0f;
            totalTries = 0;
            hasContinue = false;
        }
        SaveLoadManager._instance.Memory_level = level;
        SaveLoadManager._instance.Memory_totalTime = totalTimeTaken;
        SaveLoadManager._instance.Memory_numTries = totalTries;
        SaveLoadManager._instance.Memory_totalScore = totalScore;
        SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.MEMORY] = hasContinue;
        SaveLoadManager.SaveGame(SaveLoadManager.Games.MEMORY, highScore);
    }

    /// <summary>
    /// Resets progress in SaveLoadManager but still writes the current highScore.
    /// </summary>
    public void ClearSave() {
        SaveLoadManager._instance.Memory_level = 0;
        SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.MEMORY] = false;
        SaveLoadManager._instance.Memory_totalTime = 0f;
        SaveLoadManager._instance.Memory_numTries = 0;
        SaveLoadManager._instance.Memory_totalScore = 0;
        //do not clear high score
        SaveLoadManager.SaveGame(SaveLoadManager.Games.MEMORY, highScore);
    }

    #endregion

    #region Box Interactions
    /// <summary>
    /// Column sets stereo pan and row sets pitch, so a box's position is heard. On mobile the knock
    /// waits until the end of the frame.
    /// </summary>
    public void HoverBox(int col, int row) {
        knockSource.panStereo = getStereoVal(col);
        knockSource.pitch = getPitchVal(row);
        knockSource.transform.position = getAudioSourcePosition(col, row);
        if (isPC) {
            knockSource.Play();
        } else {
            StartCoroutine(playKnockSource());
        }
        // The first hover during the intro moves on to the opening step.
        if (state == GameState.IntroWaitForHover) {
            openBoxIntro();
        }
        idleTime = 0f;
    }
    IEnumerator playKnockSource() {
        yield return new WaitForEndOfFrame();
        knockSource.Play();
    }

    /// <summary>
    /// Handled by state. Opens while a pair is being compared, or in any other state, fall to
    /// default and are ignored.
    /// </summary>
    public void OpenBox(int col, Animal whichAnimal, int id, int row) {
        idleTime = 0;
        switch (state) {
            case GameState.IntroWaitForOpen:
                tutorialBox.boxes[id].OpenBox();
                StartCoroutine(playBoxSound(col, numBoxOpen, whichAnimal, row));
                finishIntro();
                break;
            case GameState.LevelStart:
                reader.stopReading();
                boxManagers[level].boxes[id].OpenBox();
                StartCoroutine(playBoxSound(col, numBoxOpen, whichAnimal, row));
                // The second box will play on boxSounds[1].
                numBoxOpen++;
                firstBoxID = id;
                state = GameState.FirstBoxOpen;
                break;
            case GameState.FirstBoxOpen:
                reader.stopReading();
                boxManagers[level].boxes[id].OpenBox();
                StartCoroutine(playBoxSound(col, numBoxOpen, whichAnimal, row));
                secondBoxID = id;
                state = GameState.SecondBoxOpen;
                // Waits for the door clip plus the animal clip before comparing. It uses
                // household_door_open's length even when playBoxSound picks the other door clip.
                // numBoxOpen goes back to 0 for the next pair.
                StartCoroutine(compareBox(sounds.household_door_open.length + getAnimalClip(whichAnimal).length));
                numBoxOpen = 0;
                break;
            default:
                break;
        }
    }
    IEnumerator compareBox(float when) {
        // A try is counted as soon as the second box opens, before the result is known.
        numTries++;
        if (currentBoxes.layoutActive)
            currentBoxes.TurnLayoutOff();
        yield return new WaitForSeconds(when);
        // On a mismatch both doors slam, the second half a slam later, and state returns to
        // LevelStart so the player can try again.
        if (boxManagers[level].boxes[firstBoxID].animalStored != boxManagers[level].boxes[secondBoxID].animalStored) {
            //not the same, both sqeak back
            boxSounds[0].panStereo = getStereoVal(boxManagers[level].boxes[firstBoxID].col);
            boxSounds[0].pitch = 1f;
            boxSounds[0].clip = sounds.household_door_slam_02;
            boxSounds[0].Play();
            boxManagers[level].boxes[firstBoxID].CloseBox();
            yield return new WaitForSeconds(boxSounds[0].clip.length / 2);
            boxSounds[1].panStereo = getStereoVal(boxManagers[level].boxes[secondBoxID].col);
            boxSounds[1].pitch = 1f;
            boxSounds[1].clip = sounds.household_door_slam_02;
            boxSounds[1].Play();
            boxManagers[level].boxes[secondBoxID].CloseBox();

            state = GameState.LevelStart;
        } else {
            //same
            boxSounds[0].panStereo = getStereoVal(boxManagers[level].boxes[firstBoxID].col);
            boxSounds[1].panStereo = getStereoVal(boxManagers[level].boxes[secondBoxID].col);
            boxSounds[0].pitch = 1f;
            boxSounds[1].pitch = 1f;
            boxSounds[0].clip = sounds.sweep_magical_03;
            boxSounds[1].clip = sounds.sweep_magical_03;
            boxManagers[level].boxes[firstBoxID].Deactivate();
            boxManagers[level].boxes[secondBoxID].Deactivate();
            // The two boxes are deactivated and the level ends when every box of the set is
            // cleared.
            numBoxCleared += 2;
            boxSounds[0].Play();
            boxSounds[1].Play();
            yield return new WaitForSeconds(sounds.sweep_magical_03.length / 2);
            if (numBoxCleared == boxManagers[level].boxes.Length) {
                //finish
                timeTaken = Time.time - startTime;
                totalTimeTaken += timeTaken;
                totalTries += numTries;
                reader.stopReading();
                reader.addToQueue(sounds.Memory_Finish_Level);
                readTime(timeTaken);
                reader.addPause(.3f);
                reader.addToQueue(sounds.Memory_and);
                reader.readNumber(numTries);
                reader.addToQueue(sounds.Memory_Tries);
                //add score
                totalScore += System.Math.Max(0, totalNumTries[level] * 4 - numTries * 2) * System.Math.Max(0, totalNumTries[level] * 4 - numTries * 2);
                reader.startReading();
                level++;
                // Reaching boxManagers.Length means the final level is done: totals are read, the
                // game ends, the record is checked and progress cleared.
                if (level == boxManagers.Length) {
                    //won game
                    reader.addToQueue(sounds.Memory_Finish_all);
                    readTime(totalTimeTaken);
                    reader.addPause(.3f);
                    reader.addToQueue(sounds.Memory_and);
                    reader.readNumber(totalTries);
                    reader.addToQueue(sounds.Memory_Tries);
                    reader.addPause(.3f);
                    reader.addToQueue(sounds.Memory_and);
                    reader.readNumber(totalScore);
                    reader.addToQueue(sounds.points);
                    winGame();
                    checkHighScore();
                    ClearSave();
                } else {
                    // Saves with the already incremented level so a resumed game starts at the
                    // next level, waits for the announcement, then starts it.
                    hasContinue = true;
                    SaveGame();
                    yield return new WaitForSeconds(reader.getTime());
                    StartGame();
                }

            } else {//not finish
                state = GameState.LevelStart;
            }
        }
    }
    #endregion

    #region Settings Manager
    /// <summary>
    /// The voice volume goes to the reader's source and the SFX volume to the box, knock and skip
    /// sources. Mobile uses a portrait reference resolution of 768x1024.
    /// </summary>
    public void applySettings() {
        isPC = SettingsManager.settings.isPC;
        reader.GetComponent<AudioSource>().volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);
        knockSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
        boxSounds[0].volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
        boxSounds[1].volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
        skipSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
        if (!isPC)
            gameCanvas.referenceResolution = new Vector2(768, 1024);

    }
    #endregion

    #region Audios
    void readEasterEgg() {
        // Plays only when the reader reports no remaining time, so an easter egg never cuts off a
        // voice line.
        if (reader.getTime() <= 0.0f) {
            reader.stopReading();
            // The integer Random.Range excludes its upper bound, so rand is 0, 1 or 2.
            int rand = Random.Range(0, 3);
            switch (rand) {
                case 0:
                    reader.addToQueue(sounds.Memory_Easter_Egg_1);
                    break;
                case 1:
                    reader.addToQueue(sounds.Memory_Easter_Egg_2);
                    break;
                case 2:
                    reader.addToQueue(sounds.Memory_Easter_Egg_3);
                    break;
            }
            reader.startReading();
        }
    }
    /// <summary>
    /// Picks one of two closing lines and returns to the previous screen after the queued audio.
    /// </summary>
    void winGame() {
        state = GameState.GameOver;
        int rand = Random.Range(0, 2);
        if (rand == 0) {
            reader.addToQueue(sounds.Memory_Finish_Game_4);
        } else {
            reader.addToQueue(sounds.Memory_Finish_Game_1);
        }
        VisibleBonusManager.ResetBonus(SaveLoadManager.Games.MEMORY);
        Invoke("back", reader.getTime());
    }
    /// <summary>
    /// Stops every coroutine, including a pending compareBox, box sounds and skipState, then hides
    /// the boxes and reads the totals and score before leaving.
    /// </summary>
    void loseGame() {
        StopAllCoroutines();
        if (currentBoxes != null)
            currentBoxes.activateBox(false);
        state = GameState.GameOver;
        VisibleBonusManager.ResetBonus(SaveLoadManager.Games.MEMORY);
        reader.stopReading();
        readTime(totalTimeTaken);
        reader.addPause(.3f);
        reader.addToQueue(sounds.Memory_and);
        reader.readNumber(totalTries);
        reader.addToQueue(sounds.Memory_Tries);
        reader.addPause(.3f);
        reader.addToQueue(sounds.Memory_and);
        reader.readNumber(totalScore);
        reader.addToQueue(sounds.points);
        int rand = Random.Range(0, 2);
        if (rand == 0) {
            reader.addToQueue(sounds.Memory_Finish_Game_2);
        } else {
            reader.addToQueue(sounds.Memory_Finish_Game_3);
        }
        checkHighScore();
        reader.startReading();
        Invoke("back", reader.getTime());
    }

    void back() {//Idle repeat might override this, make sure no clicks/ input/ repeats
        if(!PauseManager._instance.isPaused)
            ScreenManager.Back();
    }

    /// <summary>
    /// Rounds to whole seconds and reads minutes, then seconds, with singular or plural words.
    /// 125.4 becomes 125, read as 2 minutes and 5 seconds. 60 is read as 1 minute with no seconds,
    /// and 0 reads nothing.
    /// </summary>
    void readTime(float timeTaken) {
        timeTaken = Mathf.RoundToInt(timeTaken);
        if (getMins(timeTaken) != 0) {
            reader.readNumber(getMins(timeTaken));
            if (getMins(timeTaken) == 1)
                reader.addToQueue(sounds.General_Games_Minute);
            else
                reader.addToQueue(sounds.General_Games_Minutes);

            if (getSeconds(timeTaken) != 0) {
                reader.addToQueue(sounds.Memory_and);
                reader.readNumber(Mathf.RoundToInt(getSeconds(timeTaken)));
                if (getSeconds(timeTaken) == 1)
                    reader.addToQueue(sounds.General_Games_Second);
                else
                    reader.addToQueue(sounds.General_Games_Seconds);
            }
        } else {
            if (getSeconds(timeTaken) != 0) {
                reader.readNumber(Mathf.RoundToInt(getSeconds(timeTaken)));
                if (getSeconds(timeTaken) == 1)
                    reader.addToQueue(sounds.General_Games_Second);
                else
                    reader.addToQueue(sounds.General_Games_Seconds);
            }
        }
    }
    int getMins(float seconds) {
        return (int)(seconds / 60f);
    }
    float getSeconds(float seconds) {
        return seconds % 60f;
    }

    /// <summary>
    /// One column places the sound centrally. Otherwise x goes from -10 across worldScreenWidth by
    /// column fraction and y goes down from the top half-height by row fraction. With 3 columns and
    /// width 13.33, column 2 gives -10+13.33=3.33.
    /// </summary>
    public Vector3 getAudioSourcePosition(int col, int row) {
        if (currentBoxes.numCol == 1)
            return new Vector3(0, 0, -9.5f);//-9.5f is to make the sound always behind the dim background
        else {
            int numRow = currentBoxes.boxes.Length / currentBoxes.numCol;
            float startX = -10f;
            float onceX = worldScreenWidth * col / (currentBoxes.numCol - 1);
            float worldX = startX + onceX;

            float startY = worldScreenHeight * 0.5f;
            float onceY = -1 * worldScreenHeight * row / (numRow - 1);
            float worldY = startY + onceY;
            return new Vector3(worldX, worldY, -9);
        }
    }
    /// <summary>
    /// Spreads columns across the -1 to 1 pan range. With 4 columns, column 3 gives -1+1.98=0.98.
    /// With 6 columns, columns 0 to 2 give -1, -0.67 and -0.34, and columns 3 to 5 give 0.33, 0.66
    /// and 0.99. Other column counts give 0.
    /// </summary>
    private float getStereoVal(int col) {
        switch (currentBoxes.numCol) {
            case 1:
                return 0;
            case 2:
                return ((col == 0) ? -1 : 1);
            case 3:
                return col - 1;
            case 4:
                return -1 + .66f * col;
            case 5:
                return col * .5f - 1;
            case 6:
                if (col <= 2)
                    return -1 + col * .33f;
                else
                    return (col - 2) * .33f;
            default:
                return 0;
        }
    }
    private AudioClip getAnimalClip(Animal whichAnimal) {
        switch (whichAnimal) {
            case Animal.Cat:
                return sounds.cat_meow_09;
            case Animal.Chicken:
                return sounds.chicken_cackle_03;
            case Animal.Cow:
                return sounds.cow_moo_01;
            case Animal.Dog:
                return sounds.neighbor_dog03;
            case Animal.Frog:
                return sounds.frog_ribbit_01;
            case Animal.Geese:
                return sounds.geese_02;
            case Animal.Goat:
                return sounds.goat_bleat_15;
            case Animal.Horse:
                return sounds.horse_whinny_01;
            case Animal.Pig:
                return sounds.PigSqueal;
            case Animal.Rooster:
                return sounds.rooster_crow01;
            case Animal.Sheep:
                return sounds.SheepBaa;
            case Animal.Turkey:
                return sounds.turkey_01;
        }
        return null;
    }
    /// <summary>
    /// Plays a random door clip with the box's pan, pitch and position, then the animal at normal
    /// pitch on the same source once the door clip ends.
    /// </summary>
    IEnumerator playBoxSound(int col, int whichBox, Animal whichAnimal, int row) {
        boxSounds[whichBox].panStereo = getStereoVal(col);
        boxSounds[whichBox].pitch = getPitchVal(row);
        boxSounds[whichBox].transform.position = getAudioSourcePosition(col, row);
        int randomClip = Random.Range(0, 2);
        if (randomClip == 0)
            boxSounds[whichBox].clip = sounds.household_door_open;
        else
            boxSounds[whichBox].clip = sounds.household_door_open_1;
        boxSounds[whichBox].Play();
        yield return new WaitForSeconds(boxSounds[whichBox].clip.length);
        boxSounds[whichBox].pitch = 1;
        boxSounds[whichBox].clip = getAnimalClip(whichAnimal);
        boxSounds[whichBox].Play();
    }
    /// <summary>
    /// The top row gets maxPitch and the bottom row minPitch, with rows between interpolated
    /// linearly. With 4 rows, row 1 gives min+(max-min)*2/3. Unlisted row counts, or a 3-row value
    /// outside 0 to 2, give 1.
    /// </summary>
    float getPitchVal(int row) {
        int numRow = currentBoxes.boxes.Length / currentBoxes.numCol;
        switch (numRow) {
            case 1:
                return 1;
            case 2:
                return row == 0 ? maxPitch : minPitch;
            case 3:
                switch (row) {
                    case 0:
                        return maxPitch;
                    case 1:
                        return (maxPitch + minPitch) * .5f;
                    case 2:
                        return minPitch;
                }
                break;
            case 4:
                if (row == 0)
                    return maxPitch;
                else if (row == 3)
                    return minPitch;
                else
                    return minPitch + (maxPitch - minPitch) * (3 - row) / 3f;
            case 5:
                if (row == 0)
                    return maxPitch;
                else if (row == 4)
                    return minPitch;
                else
                    return minPitch + (maxPitch - minPitch) * (4 - row) / 4f;
            case 6:
                if (row == 0)
                    return maxPitch;
                else if (row == 5)
                    return minPitch;
                else
                    return minPitch + (maxPitch - minPitch) * (5 - row) / 5f;
        }
        return 1;
    }
    #endregion

    #region Mics
    /// <summary>
    /// A pending first tap is dropped once doubleClickThreshold passes without a second tap.
    /// </summary>
    void manageDoubleClick() {
        if (hasClicked) {
            if (clickTimer > doubleClickThreshold) {
                hasClicked = false;
            } else {
                clickTimer += Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// The timer runs only while nothing is speaking. After repeatThreshold seconds of silence it
    /// calls RepeatInstruction on the IRepeater found on this GameObject.
    /// </summary>
    void manageRepeat() {
        if (InfoManager._instance.isPlaying() || reader.isPlaying) {//any reading/vo playing, no need to count the time
            repeatTime = 0;
            return;
        }
        if (repeatTime < repeatThreshold) {
            repeatTime += Time.deltaTime;
        } else {
            repeatTime = 0;
            GetComponent<IRepeater>().RepeatInstruction();
        }
    }
    #endregion
}
