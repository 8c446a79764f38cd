/*
 * Runs an audio-led duel game for one, two or four players: spoken instructions, a hold-to-start
 * gate, a random silent wait before a gong, and a timed window in which every press counts as a
 * hit, followed by spoken results. The current phase lives in `state`. Update polls input each
 * frame, and manageGameState dispatches on that phase. Coroutines such as startChallenge,
 * startRound, nextRound, nextLevel and winDojo move the phase forward after waiting out the
 * reader's queued speech, and they hold still while the game is paused. Single-player climbs
 * levels 0 to 4 against hit thresholds and builds a score saved through SaveLoadManager. In
 * multiplayer, hit counts are compared, ties are replayed, and in four-player an early press
 * eliminates that player.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Derives from ISamurai, which provides members this class uses but does not declare: state,
/// numPlayer, isPC, visibleBonus, playerAudios, the per-player input values playerOne to
/// playerFour, the score Text fields, the quadrant graphics and the overridden skip and high-score
/// hooks. IRepeater lets an outside caller ask for the current instruction to be repeated.
/// </summary>
public class SD_GameManager : ISamurai, IRepeater
{
    /// <summary>
    /// Copied into SaveLoadManager's per-game hasContinue slot by SaveGame. nextLevel sets it true
    /// once a level is cleared, and ClearSave sets it false.
    /// </summary>
    bool hasContinue = false;
    /// <summary>
    /// Quadrant images that initializeScoreText switches on to suit the player count: two for one
    /// or two players, four for four players.
    /// </summary>
    public GameObject playerLLImage;
    public GameObject playerLRImage;
    public GameObject playerULImage;
    public GameObject playerURImage;

    /// <summary>
    /// Played once in single-player, on the press that brings the hit count exactly to the level's
    /// threshold.
    /// </summary>
    public AudioSource sufficentHitAudio;
    /// <summary>
    /// Per-player fade flags, indexed by (int)Players. FadeOut and FadeIn set them while an alpha
    /// ramp runs and clear them when it ends.
    /// </summary>
    bool[] isFading = new bool[4];
    bool[] isFaded = new bool[4];

    /// <summary>
    /// Seconds each player has held their button during the start gate. Reaching 1 second calls
    /// playerReady, and releasing early resets the value to 0.
    /// </summary>
    float[] playerTimePressed = new float[4];
    /// <summary>
    /// True between a Pressed and an Up for that player. It lets checkButtonPress keep adding frame
    /// time while the button is held.
    /// </summary>
    bool[] playerButtonDown = new bool[4];
    /// <summary>
    /// Marks four-player participants eliminated by an early press. readHits, updateHitsText,
    /// FadeIn, resetPlayableColor and all input checks skip these players.
    /// </summary>
    bool[] playerOutFlag = new bool[4];
    /// <summary>
    /// Toggled on every playIdleSound call, so idle prompts alternate between repeating the start
    /// instruction and a random short encouragement.
    /// </summary>
    bool repeatInsteadOfIdle = false;

    public ST_MusicManager musics;
    SD_SoundManager soundManager;

    /// <summary>
    /// Queued speech player. addToQueue and addPause append to the queue, stopReading clears it,
    /// and getTime gives the length that coroutines and Invoke calls use to wait for the speech to
    /// finish.
    /// </summary>
    NumberReader reader;

    /// <summary>
    /// Seconds that startRound and nextRound wait before the random pre-gong delay. Callers set it
    /// from reader.getTime() after queueing their announcement, so the duel waits until the speech
    /// has ended.
    /// </summary>
    float waitTime;
    /// <summary>
    /// Display countdown only. It starts at timeThreshold[level] and is decremented by updateTimer.
    /// The duel itself ends on duelEndTime, not on this value.
    /// </summary>
    float timer;
    /// <summary>
    /// Tie counter for multiplayer. StartRound resets it to 0 and each tie adds 1. It is spoken as
    /// round + 1, so the first round is announced as "round 1".
    /// </summary>
    int round;
    /// <summary>
    /// Index into timeThreshold and hitThreshold. Single-player runs from 0 to 4, so both arrays
    /// need at least five entries. StartInstruction sets it to 1 for two or four players.
    /// </summary>
    int level;
    /// <summary>
    /// True while the hold-to-start gate is open. playerReady clears it, and checkButtonPress then
    /// starts the round and sets it back to true, so one hold starts exactly one round.
    /// </summary>
    bool waitingForPlayers;

    /// <summary>
    /// Time.time at which the current DuelTime window closes. It is set to gong time plus
    /// timeThreshold[level].
    /// </summary>
    float duelEndTime;
    /// <summary>
    /// Duel length in seconds for each level. Example: if timeThreshold[2] is 10, the gong at level
    /// 2 opens a 10-second hitting window.
    /// </summary>
    public float[] timeThreshold;
    /// <summary>
    /// Hits needed to beat each single-player level. It is also shown in the upper-left text and
    /// spoken as the opponent's count.
    /// </summary>
    public int[] hitThreshold;

    AudioSource gongSource;

    /// <summary>
    /// Per-player hit counts. initializeScore resizes the array to 2 or 4 entries, and
    /// single-player uses only index 0.
    /// </summary>
    int[] numPressed = new int[4];
    /// <summary>
    /// Index into soundManager.opponents. nextOpponent advances it after each introduction, and the
    /// value 4 selects the final-battle announcement instead. LoadGame restores it from the saved
    /// level.
    /// </summary>
    int opponentIndex;
    /// <summary>
    /// Number of four-player participants eliminated so far. When it passes 2, only one player is
    /// left, and that player is declared the winner.
    /// </summary>
    int numPlayersOut;

    /// <summary>
    /// Single-player running score. Each cleared level adds hits × (level + 1), doubled while the
    /// visible bonus is active. It is saved as SD_CurrentScore.
    /// </summary>
    int finalScore = 0;

    Coroutine challengeRoutine;
    Coroutine levelRoutine;
    public Text highScoreText;
    public GameObject highScoreObject;
    /// <summary>
    /// One-slot score record. Slot 0 holds the best finalScore, and the record is written out with
    /// every SaveGame.
    /// </summary>
    HighScore highScore;

    /// <summary>
    /// Scene objects of the game view. Start activates index 1, and ShowHighScore(true) hides all
    /// of them to show only the score screen.
    /// </summary>
    public GameObject[] gameElements;
    /// <summary>
    /// Total single-player hits across levels, including the losing level. It is saved as
    /// SD_TotalHits.
    /// </summary>
    int numHits;
    GameObject overlay;

    /// <summary>
    /// Seconds of silence allowed in StartChallenge before an idle prompt plays. Silence means
    /// neither the reader nor InfoManager is playing. repeatTime is the accumulator, and any speech
    /// resets it.
    /// </summary>
    public float repeatThreshold = 25f;
    public float repeatTime;

    /// <summary>
    /// After the duel ends, the result is read only after readScoreThreshold seconds pass with no
    /// presses. A press restarts the count and pauses it through a spoken warning. readTimerPaused
    /// holds that pause.
    /// </summary>
    float readScoreTimer = 0f;
    float readScoreThreshold = 2f;
    bool readTimerPaused = false;

    /// <summary>
    /// Loaded in Start and set true once the tutorial or a round has been reached. When true, a
    /// single-player new game opens with the short welcome instead of the full tutorial.
    /// </summary>
    bool skippable;
    /// <summary>
    /// Replays whatever the current phase last announced. Tutorial and Welcome restart their speech
    /// and timer. StartChallenge re-queues the start instruction. GameOver re-derives and re-speaks
    /// the result from numPressed. HighScore re-reads the score. All other phases do nothing.
    /// </summary>
    void IRepeater.RepeatInstruction()
    {
        switch (state)
        {
            case ST_State.Tutorial:

                // The old changeState wait is stopped before the speech restarts, so only one
                // pending advance exists. That advance is timed to the new speech. StopCoroutine
                // by name works here because changeState is always started by name.
                StopCoroutine("changeState");
                tutorial();
                break;
            case ST_State.Welcome:
                StopCoroutine("changeState");
                startWelcome();
                break;
            case ST_State.StartChallenge:
                skipIntro();
                break;
            case ST_State.GameOver:

                // The outcome is rebuilt from the hit counts rather than from a stored winner, so
                // the rules below must stay in step with calculateGameResult.
                reader.stopReading();
                switch (numPlayer)
                {
                    case 1:
                        // Single-player loss. The pending checkHighScore is cancelled before being
                        // rescheduled, so the final score is announced once, after the repeated
                        // speech.
                        if (numPressed[0] < hitThreshold[level])
                        {

                            CancelInvoke("checkHighScore");
                            readHits();
							reader.addPause (0.5f);
                            reader.addToQueue(soundManager.you_lose);
                            ClearSave();
                            Invoke("checkHighScore", reader.getTime());
                        }
                        else
                        {
                            // A won game replays the win sequence. Stopping first avoids two
                            // winDojo coroutines queueing the final win twice.
                            StopCoroutine("winDojo");
                            StartCoroutine("winDojo");
                        }
                        break;
                    case 2:

                        reader.stopReading();
                        // The pending exit is cancelled and rescheduled at the new speech length
                        // plus 1 second, so the screen does not close in the middle of the repeat.
                        // Equal counts match neither branch and nothing is spoken.
                        if (numPressed[0] > numPressed[1])
                        {
                            StopAllCoroutines();
                            CancelInvoke("DelayedLoadMain");
                            StartCoroutine(FadeOut(Players.Two));
                            readHits();
							reader.addPause (0.5f);
							reader.addToQueue(soundManager.upper);
							reader.addToQueue (soundManager.wins);
                            reader.addPause(0.5f);
							reader.addToQueue(soundManager.well_Done);
                            Invoke("DelayedLoadMain", reader.getTime() + 1f);
                        }
                        else if (numPressed[1] > numPressed[0])
                        {
                            StopAllCoroutines();
                            CancelInvoke("DelayedLoadMain");
                            StartCoroutine(FadeOut(Players.One));
                            readHits();
                            reader.addPause(0.5f);
							reader.addToQueue(soundManager.lower);
							reader.addToQueue (soundManager.wins);
							reader.addPause(0.5f);
							reader.addToQueue(soundManager.well_Done);
                            Invoke("DelayedLoadMain", reader.getTime() + 1f);
                        }
                        break;
                    case 4:

                        reader.stopReading();
                        // Four-player needs a strict maximum over all four counts. When no single
                        // player leads, none of the branches runs and nothing is spoken.
                        if (numPressed[0] > numPressed[1] && numPressed[0] > numPressed[2] && numPressed[0] > numPressed[3])
                        {
                            StopAllCoroutines();
                            CancelInvoke("DelayedLoadMain");
                            StartCoroutine(FadeOut(Players.Two));
                            StartCoroutine(FadeOut(Players.Three));
                            StartCoroutine(FadeOut(Players.Four));
                            readHits();
                            reader.addPause(0.5f);
							reader.addToQueue(soundManager.upperLeft);
							reader.addToQueue (soundManager.wins);
							reader.addPause(0.5f);
							reader.addToQueue(soundManager.well_Done);
                            Invoke("DelayedLoadMain", reader.getTime() + 1f);
                        }
                        else if (numPressed[1] > numPressed[0] && numPressed[1] > numPressed[2] && numPressed[1] > numPressed[3])
                        {
                            StopAllCoroutines();
                            CancelInvoke("DelayedLoadMain");
                            StartCoroutine(FadeOut(Players.One));
                            StartCoroutine(FadeOut(Players.Three));
                            StartCoroutine(FadeOut(Players.Four));
                            readHits();
                            reader.addPause(0.5f);
							reader.addToQueue(soundManager.upperRight);
							reader.addToQueue (soundManager.wins);
							reader.addPause(0.5f);
							reader.addToQueue(soundManager.well_Done);
                            Invoke("DelayedLoadMain", reader.getTime() + 1f);
                        }
                        else if (numPressed[2] > numPressed[0] && numPressed[2] > numPressed[1] && numPressed[2] > numPressed[3])
                        {
                            StopAllCoroutines();
                            CancelInvoke("DelayedLoadMain");
                            StartCoroutine(FadeOut(Players.One));
                            StartCoroutine(FadeOut(Players.Two));
                            StartCoroutine(FadeOut(Players.Four));
                            readHits();
                            reader.addPause(0.5f);
							reader.addToQueue(soundManager.lowerLeft);
							reader.addToQueue (soundManager.wins);
							reader.addPause(0.5f);
							reader.addToQueue(soundManager.well_Done);
                            Invoke("DelayedLoadMain", reader.getTime() + 1f);
                        }
                        else if (numPressed[3] > numPressed[0] && numPressed[3] > numPressed[1] && numPressed[3] > numPressed[2])
                        {
                            StopAllCoroutines();
                            CancelInvoke("DelayedLoadMain");
                            StartCoroutine(FadeOut(Players.Two));
                            StartCoroutine(FadeOut(Players.Three));
                            StartCoroutine(FadeOut(Players.One));
                            readHits();
                            reader.addPause(0.5f);
							reader.addToQueue(soundManager.lowerRight);
							reader.addToQueue (soundManager.wins);
							reader.addPause(0.5f);
							reader.addToQueue(soundManager.well_Done);
                            Invoke("DelayedLoadMain", reader.getTime() + 1f);
                        }
                        break;
                }
                break;
            case ST_State.HighScore:
                readHighScore();
                break;
        }
    }

    /// <summary>
    /// Setup order matters here. The reader, soundManager and gongSource must exist before
    /// applySettings and the announcements use them, and the high score must be loaded before any
    /// branch can show or read it.
    /// </summary>
    void Start()
    {
        waitingForPlayers = true;
        overlay = GameObject.FindWithTag("Overlay");
        gongSource = gameObject.AddComponent<AudioSource>();
        reader = GameObject.FindWithTag("NumberReader").GetComponent<NumberReader>();
        soundManager = GameObject.FindWithTag("SoundManager").GetComponent<SD_SoundManager>();

        // The FRONT launch always plays single-player, whatever player count is stored in the
        // settings.
        if (SettingsManager.settings.state == SettingsManager.GameState.FRONT)
            numPlayer = 1;
        else
            numPlayer = SettingsManager.settings.numPlayer;

        // Two-player uses clickArea_2p and four-player uses clickArea. Single-player activates
        // neither.
        gameElements[1].SetActive(true);
        if (numPlayer > 2)
            clickArea.SetActive(true);
        else if (numPlayer > 1)
            clickArea_2p.SetActive(true);

        applySettings();
        applyStereoPan();
        resetAllColor();
        initializeScore();
        initializeScoreText();
        // LoadHighScore calls initializeHighScore again and then replaces the record with the
        // saved one when it exists, so highScore is never left null.
        initializeHighScore();
        LoadHighScore();
        ShowHighScore(false);
        skippable = SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.SAMURAI_DOJO];
        AmbienceManager.ChangeMusic(musics.instructionMusic);

        // CONTINUE resumes the saved level. NEW_GAME wipes single-player progress and bonus, then
        // plays the welcome when the tutorial is skippable or there are several players, and the
        // full tutorial otherwise. NEW_GAME_FROM_TUTORIAL goes straight to the start gate.
        // HIGH_SCORE opens the score screen.
        switch (SettingsManager.settings.state)
        {
            case SettingsManager.GameState.CONTINUE:
                LoadGame();
                break;
            case SettingsManager.GameState.NEW_GAME:
                if (numPlayer == 1)
                {
                    ClearSave();
                    VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_DOJO);
                }
                if (skippable)
                {
                    startWelcome();
                }
                else if (numPlayer > 1)
                {
                    startWelcome();
                }
                else
                {
                    tutorial();
                }
                break;
            case SettingsManager.GameState.TUTORIAL:

                tutorial();
                break;
            case SettingsManager.GameState.NEW_GAME_FROM_TUTORIAL:
                if (numPlayer == 1)
                {
                    ClearSave();
                    VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_DOJO);
                }
                startWithoutWelcome();
                break;
            case SettingsManager.GameState.HIGH_SCORE:
                LoadHighScore();
                ShowHighScore(true);
                break;
        }


        // With the visible setting on, the doubled-score bonus is switched off for single-player
        // play. calculateGameResult doubles only when both visibleBonus and the game's
        // VisibleBonusFlag are true. The tutorial leaves the global flag untouched.
        if (SettingsManager.settings.visible && SettingsManager.settings.state != SettingsManager.GameState.HIGH_SCORE && numPlayer == 1)
        {
            visibleBonus = false;
            if (SettingsManager.settings.state != SettingsManager.GameState.TUTORIAL)
            {
                VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.SAMURAI_DOJO] = false;
            }
        }
    }

    /// <summary>
    /// All per-frame work stops while paused. Colour resets run before colour changes, so a Pressed
    /// and an Up in the same frame end with the changed colour. manageGameState runs last, so it
    /// sees the colours already updated.
    /// </summary>
    void Update()
    {
        if (!PauseManager._instance.isPaused)
        {
            // CheckInput runs only on PC or in single-player.
            if (isPC || numPlayer == 1)
            {
                CheckInput();
            }
            checkResetColor();
            checkChangeColor();
            manageGameState();
        }
    }

    /// <summary>
    /// Public so it can be re-run when settings change. The voice volume goes to the reader's own
    /// AudioSource, and the SFX volume goes to the gong, each player's source and the threshold
    /// chime.
    /// </summary>
    public void applySettings()
    {
        isPC = SettingsManager.settings.isPC;

        reader.GetComponent<AudioSource>().volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);
        gongSource.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);

        for (int i = 0; i < playerAudios.Length; i++)
        {
            playerAudios[i].volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
        }

        sufficentHitAudio.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
    }

    /// <summary>
    /// Enters Welcome and replaces any queued speech with part a of the instructions for the
    /// current player count. changeState then moves to the start gate once that speech ends.
    /// Because Welcome also runs checkButtonPress, a 1-second hold during the welcome starts a
    /// round directly.
    /// </summary>
    void startWelcome()
    {
        GlobalOverlay.DisableInfo();
        AmbienceManager.ChangeMusic(musics.instructionMusic);
        state = ST_State.Welcome;
        reader.stopReading();

        switch (numPlayer)
        {
            case 1:
                reader.addToQueue(soundManager.instruction_1_Player_a);
                break;
            case 2:
                reader.addToQueue(soundManager.instruction_2_Player_a);
                break;
            case 4:
                reader.addToQueue(soundManager.instruction_4_Player_a);
                break;
        }

        reader.startReading();
        StartCoroutine("changeState");
    }

    /// <summary>
    /// Enters Tutorial and queues parts a and b. One and two players get PC-specific part b;
    /// four-player has a single variant. Presses in Tutorial only play sounds, and changeState
    /// leaves the phase when the speech ends.
    /// </summary>
    void tutorial()
    {
        GlobalOverlay.DisableInfo();
        AmbienceManager.ChangeMusic(musics.instructionMusic);

        state = ST_State.Tutorial;
        reader.stopReading();
        switch (numPlayer)
        {
            case 1:
                reader.addToQueue(soundManager.instruction_1_Player_a);
                reader.addPause(0.5f);
                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_1_Player_b_pc);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_1_Player_b);
                }
                break;
            case 2:
                reader.addToQueue(soundManager.instruction_2_Player_a);
                reader.addPause(0.5f);
                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_2_Player_b_pc);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_2_Player_b);
                }

                break;
            case 4:
                reader.addToQueue(soundManager.instruction_4_Player_a);
                reader.addPause(0.5f);
                reader.addToQueue(soundManager.instruction_4_Player_b);
                break;
        }

        reader.startReading();
        StartCoroutine("changeState");
    }

    /// <summary>
    /// Enters StartChallenge immediately and queues only part c, the start instruction, after a 0.5
    /// s pause. No timer is started: the game stays here, with idle prompts, until someone holds
    /// their button for a second.
    /// </summary>
    void startWithoutWelcome()
    {
        AmbienceManager.ChangeMusic(musics.instructionMusic);
        state = ST_State.StartChallenge;
        timerText.text = "00:00";
        reader.stopReading();
        reader.addPause(0.5f);
        switch (numPlayer)
        {
            case 1:
                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_1_Player_c_pc);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_1_Player_c);
                }
                break;
            case 2:

                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_2_Player_c_pc);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_2_Player_c);
                }
                break;
            case 4:
                reader.addToQueue(soundManager.instruction_4_Player_c);
                break;
        }

        reader.startReading();
        GlobalOverlay.EnableInfo();
    }

    /// <summary>
    /// Not pause-aware: it waits the queued speech length as read when it starts, then calls
    /// skipToNext.
    /// </summary>
    IEnumerator changeState()
    {
        yield return new WaitForSeconds(reader.getTime());
        skipToNext();
    }

    /// <summary>
    /// The skip feedback is the same ding that signals a ready player, played on player 0's source.
    /// </summary>
    protected override void playSkipSound()
    {
        playerAudios[0].clip = soundManager.dingSound;
        playerAudios[0].Play();
    }

    /// <summary>
    /// Welcome moves straight to the start gate. Tutorial marks the game skippable and saves first.
    /// If the tutorial was opened from settings while a single-player continue exists, control
    /// returns through ScreenManager with NEW_GAME_FROM_TUTORIAL; otherwise play reaches the start
    /// gate. Other phases ignore the call.
    /// </summary>
    protected override void skipToNext()
    {

        StopCoroutine("changeState");
        switch (state)
        {
            case ST_State.Welcome:

                startWithoutWelcome();
                break;
            case ST_State.Tutorial:
                SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.SAMURAI_DOJO] = true;
                SaveGame();
                if (SettingsManager.settings.state == SettingsManager.GameState.TUTORIAL && SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_DOJO] && numPlayer == 1)
                {
                    SettingsManager.settings.state = SettingsManager.GameState.NEW_GAME_FROM_TUTORIAL;
                    ScreenManager.BackFromTutorial();
                }
                else
                {
                    startWithoutWelcome();
                }
                break;
        }
    }

    /// <summary>
    /// Runs after a single-player win or on CONTINUE. It waits out pause and pending speech, clears
    /// the hits, and then either opens the next level or, after level 4, starts the final win. Each
    /// pause check sits around the speech wait, so resuming never skips straight past it.
    /// </summary>
    IEnumerator nextLevel()
    {
        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }

        yield return new WaitForSeconds(reader.getTime());
        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }
        resetHits();
        updateHitsText();
        // Levels run 0 to 4. Example: after winning level 3, level becomes 4 and the final
        // opponent follows. After winning level 4, the else branch ends the game with winDojo.
        if (level < 4)
        {
            // RoundStart ignores input until startChallenge switches the phase to StartChallenge.
            // The save happens after level++, so SD_Level always stores the level about to be
            // played.
            state = ST_State.RoundStart;
            level++;
            reader.stopReading();
            initializeScoreText();
            waitTime = 0f;
            hasContinue = true;
            SaveGame();
            StopCoroutine("startChallenge");
            StartCoroutine("startChallenge");
            reader.addToQueue(soundManager.ready_For_Next);
            reader.addPause(0.5f);
            if (isPC)
            {
                reader.addToQueue(soundManager.instruction_1_Player_c_pc);
            }
            else
            {
                reader.addToQueue(soundManager.instruction_1_Player_c);
            }

            reader.startReading();
        }
        else
        {
            reader.stopReading();
            StartCoroutine("winDojo");
			ClearSave ();
        }
    }

    /// <summary>
    /// Leaves the game screen. A call that arrives during pause is dropped without being
    /// rescheduled.
    /// </summary>
    void DelayedLoadMain()
    {
        if (!PauseManager._instance.isPaused)
        {
            ScreenManager.Back();
        }
    }

    /// <summary>
    /// Called once ReadingScore has seen two quiet seconds. It decides win, loss or tie from
    /// numPressed, queues the spoken outcome, and either ends the game, advances the level, or
    /// schedules another round.
    /// </summary>
    void calculateGameResult()
    {
        reader.stopReading();
        switch (numPlayer)
        {
            case 1:
                // A count below the threshold loses, and reaching it exactly is a win. Example:
                // threshold 12 and 11 hits loses; 12 hits wins.
                if (numPressed[0] < hitThreshold[level])
                {
                    readHits();
                    reader.addPause(0.5f);
                    reader.addToQueue(soundManager.you_lose);
                    state = ST_State.GameOver;
					ClearSave ();
                    numHits += numPressed[0];
                    Invoke("checkHighScore", reader.getTime());
                }
                else
                {
                    readHits();
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.well_Done);
                    reader.addPause(0.3f);
					reader.addToQueue(soundManager.you_won);

                    // The win sound is timed to the speech queued so far, so it plays after "you
                    // won" and before the 1-second pause added below.
                    StartCoroutine(PlayWinSound(reader.getTime(), Players.One));

                    if (numPressed[0] >= hitThreshold[level])
                    {
                        // Example: 14 hits at level 2 adds 14 × 3 = 42 points, or 84 with the
                        // visible bonus active.
                        if (visibleBonus && VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.SAMURAI_DOJO])
                        {
                            finalScore += numPressed[0] * (level + 1) * 2;
                        }
                        else
                        {
                            finalScore += numPressed[0] * (level + 1);
                        }
                    }
                    numHits += numPressed[0];
                    reader.addPause(1f);
                    StartCoroutine("nextLevel");
                }
                break;
            case 2:

                reader.stopReading();
                // The higher count wins and the loser's half fades out. The win sound is timed to
                // end of "wins", before "well done". The screen closes 1 second after all queued
                // speech.
                if (numPressed[0] > numPressed[1])
                {
                    StartCoroutine(FadeOut(Players.Two));
                    readHits();
                    reader.addPause(0.5f);
                    reader.addToQueue(soundManager.upper);
					reader.addToQueue (soundManager.wins);
					StartCoroutine (PlayWinSound (reader.getTime (), Players.One));
					reader.addPause (0.5f);
					reader.addToQueue (soundManager.well_Done);
                    state = ST_State.GameOver;
                    Invoke("DelayedLoadMain", reader.getTime() + 1f);
                }
                else if (numPressed[1] > numPressed[0])
                {
                    StartCoroutine(FadeOut(Players.One));
                    readHits();
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.lower);
					reader.addToQueue (soundManager.wins);
					StartCoroutine (PlayWinSound (reader.getTime (), Players.Two));
					reader.addPause (0.5f);
					reader.addToQueue (soundManager.well_Done);
                    state = ST_State.GameOver;
                    Invoke("DelayedLoadMain", reader.getTime() + 1f);
                }
                else
                {
                    // On a tie, round goes up and the next round's number is announced. Example: a
                    // first-round tie makes round 1, which is read as "round 2". numPressed is not
                    // cleared here, so the next round's presses add to the current counts.
                    GlobalOverlay.DisableGlobalOverlay();
                    round++;
                    int roll = UnityEngine.Random.Range(0, soundManager.tie.Length);
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.tie[roll]);
                    reader.addPause(0.5f);
					readHits();
					reader.addPause(0.5f);
					reader.addToQueue(soundManager.round);
					reader.readNumber(round + 1);			// round begins at zero, but needs an extra zero for reading
					reader.addPause(0.5f);
					reader.addToQueue(soundManager.prepare_To_Fight);
					reader.addPause(0.5f);

                    // waitTime is read after all tie speech is queued, so nextRound holds the gong
                    // until the announcement has finished.
                    waitTime = reader.getTime();
                    state = ST_State.RoundStart;
                    StartCoroutine("nextRound");
                }
                break;
            case 4:
                reader.stopReading();
                // A player wins only with a strict maximum. Any shared top count, including one
                // caused by eliminated players' frozen counts, takes the tie path below.
                if (numPressed[0] > numPressed[1] && numPressed[0] > numPressed[2] && numPressed[0] > numPressed[3])
                {
                    StartCoroutine(FadeOut(Players.Two));
                    StartCoroutine(FadeOut(Players.Three));
                    StartCoroutine(FadeOut(Players.Four));
                    readHits();
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.upperLeft);
					reader.addToQueue (soundManager.wins);
					StartCoroutine (PlayWinSound (reader.getTime (), Players.One));
					reader.addPause (0.5f);
					reader.addToQueue (soundManager.well_Done);

                    state = ST_State.GameOver;
                    Invoke("DelayedLoadMain", reader.getTime() + 1f);
                }
                else if (numPressed[1] > numPressed[0] && numPressed[1] > numPressed[2] && numPressed[1] > numPressed[3])
                {
                    StartCoroutine(FadeOut(Players.One));
                    StartCoroutine(FadeOut(Players.Three));
                    StartCoroutine(FadeOut(Players.Four));
                    readHits();
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.upperRight);
					reader.addToQueue (soundManager.wins);
					StartCoroutine (PlayWinSound (reader.getTime (), Players.Two));
					reader.addPause (0.5f);
					reader.addToQueue (soundManager.well_Done);

                    state = ST_State.GameOver;
                    Invoke("DelayedLoadMain", reader.getTime() + 1f);
                }
                else if (numPressed[2] > numPressed[0] && numPressed[2] > numPressed[1] && numPressed[2] > numPressed[3])
                {
                    StartCoroutine(FadeOut(Players.One));
                    StartCoroutine(FadeOut(Players.Two));
                    StartCoroutine(FadeOut(Players.Four));
                    readHits();
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.lowerLeft);
					reader.addToQueue (soundManager.wins);
					StartCoroutine (PlayWinSound (reader.getTime (), Players.Three));
					reader.addPause (0.5f);
					reader.addToQueue (soundManager.well_Done);

                    state = ST_State.GameOver;
                    Invoke("DelayedLoadMain", reader.getTime() + 1f);
                }
                else if (numPressed[3] > numPressed[0] && numPressed[3] > numPressed[1] && numPressed[3] > numPressed[2])
                {
                    StartCoroutine(FadeOut(Players.Two));
                    StartCoroutine(FadeOut(Players.Three));
                    StartCoroutine(FadeOut(Players.One));
                    readHits();
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.lowerRight);
					reader.addToQueue (soundManager.wins);
					StartCoroutine (PlayWinSound (reader.getTime (), Players.Four));
					reader.addPause (0.5f);
					reader.addToQueue (soundManager.well_Done);

                    state = ST_State.GameOver;
                    Invoke("DelayedLoadMain", reader.getTime() + 1f);
                }
                else
                {
                    GlobalOverlay.DisableGlobalOverlay();
                    round++;
					int roll = UnityEngine.Random.Range (0, soundManager.tie.Length);
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.tie[roll]);
                    reader.addPause(0.5f);
					readHits();
					reader.addPause(0.5f);
					reader.addToQueue(soundManager.round);
					reader.readNumber(round + 1); 		// round begins at zero, but needs an extra zero for reading
					reader.addPause(0.5f);
					reader.addToQueue(soundManager.prepare_To_Fight);
					reader.addPause(0.5f);
                    waitTime = reader.getTime();
                    state = ST_State.RoundStart;
                    StartCoroutine("nextRound");
                }
                break;
        }
    }

    /// <summary>
    /// Queues "you have N hit(s)" for each active player and starts reading, so speech begins
    /// before the caller appends more. A count of exactly 1 uses the singular clip. Any other
    /// count, including 0, uses one randomly chosen plural clip, shared by every player in the
    /// call. Example: two players with 3 and 1 hits hear "upper, you have 3 hits" then "lower, you
    /// have 1 hit".
    /// </summary>
    void readHits()
    {
        int roll = UnityEngine.Random.Range(0, soundManager.hits.Length);

        switch (numPlayer)
        {
            case 1:

                reader.addToQueue(soundManager.you_have);
                reader.readNumber(numPressed[0]);
				if (numPressed [0] == 1) {
					reader.addToQueue (soundManager.hit);
				} else {
					reader.addToQueue (soundManager.hits [roll]);
				}
				
                break;
            case 2:
                reader.addToQueue(soundManager.upper);
                reader.addToQueue(soundManager.you_have);
                reader.readNumber(numPressed[0]);
				if (numPressed [0] == 1) {
					reader.addToQueue (soundManager.hit);
				} else {
					reader.addToQueue (soundManager.hits [roll]);
				}
                reader.addPause(0.5f);
                reader.addToQueue(soundManager.lower);
                reader.addToQueue(soundManager.you_have);
                reader.readNumber(numPressed[1]);
				if (numPressed [1] == 1) {
					reader.addToQueue (soundManager.hit);
				} else {
					reader.addToQueue (soundManager.hits [roll]);
				}
                break;
            case 4:
                // Eliminated four-player participants are left out of the reading.
                if (!playerOutFlag[0])
                {
                    reader.addToQueue(soundManager.upperLeft);
                    reader.addToQueue(soundManager.you_have);
                    reader.readNumber(numPressed[0]);
					if (numPressed [0] == 1) {
						reader.addToQueue (soundManager.hit);
					} else {
						reader.addToQueue (soundManager.hits [roll]);
					}
                }
                if (!playerOutFlag[1])
                {
                    reader.addToQueue(soundManager.upperRight);
                    reader.addToQueue(soundManager.you_have);
                    reader.readNumber(numPressed[1]);
					if (numPressed [1] == 1) {
						reader.addToQueue (soundManager.hit);
					} else {
						reader.addToQueue (soundManager.hits [roll]);
					}
                }
                if (!playerOutFlag[2])
                {
                    reader.addToQueue(soundManager.lowerLeft);
                    reader.addToQueue(soundManager.you_have);
                    reader.readNumber(numPressed[2]);
					if (numPressed [2] == 1) {
						reader.addToQueue (soundManager.hit);
					} else {
						reader.addToQueue (soundManager.hits [roll]);
					}
                }
                if (!playerOutFlag[3])
                {
                    reader.addToQueue(soundManager.lowerRight);
                    reader.addToQueue(soundManager.you_have);
                    reader.readNumber(numPressed[3]);
					if (numPressed [3] == 1) {
						reader.addToQueue (soundManager.hit);
					} else {
						reader.addToQueue (soundManager.hits [roll]);
					}
                }
                break;
        }
        reader.startReading();
    }

    /// <summary>
    /// Final single-player victory. It waits out pause and pending speech, announces the win,
    /// checks the high score (which queues the final score), then waits for all of it plus 1 second
    /// before leaving.
    /// </summary>
    IEnumerator winDojo()
    {
        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }

        yield return new WaitForSeconds(reader.getTime());
        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }
        reader.addToQueue(soundManager.finalWin);
        reader.startReading();
        checkHighScore();
        yield return new WaitForSeconds(reader.getTime() + 1f);
        DelayedLoadMain();
    }

    /// <summary>
    /// Zeroes the stored progress and the continue flag, then writes them out together with the
    /// high score. The in-memory level, finalScore and numHits are left unchanged.
    /// </summary>
    public void ClearSave()
    {
        SaveLoadManager._instance.SD_Level = 0;
        SaveLoadManager._instance.SD_TotalHits = 0;
        SaveLoadManager._instance.SD_CurrentScore = 0;
        hasContinue = false;
        SaveGame();
    }

    /// <summary>
    /// A new record needs a strictly greater score; an equal score is not a new high score. The
    /// final score is always queued, but the reader is started here only in the new-record branch.
    /// The visible bonus is reset in every case.
    /// </summary>
    void checkHighScore()
    {
        long[] hscore = highScore.gameScores;
        bool newHighScore = false;
        if (finalScore > hscore[0])
        {
            hscore[0] = finalScore;
            newHighScore = true;
            highScore.gameScores = hscore;
        }

        reader.addToQueue(soundManager.finalScore);
        reader.readNumber(finalScore);
        reader.addToQueue(soundManager.points);

        if (newHighScore)
        {
			reader.addPause (0.5f);
            reader.addToQueue(soundManager.newHighScore);
            if (!reader.isPlaying)
                reader.startReading();
            updateHighScoreText();
            SaveGame();
        }
        VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_DOJO);
        // In GameOver the exit is scheduled after the queued score speech. Other phases leave the
        // exit to the caller.
        if (state == ST_State.GameOver)
            Invoke("DelayedLoadMain", reader.getTime());
    }

    /// <summary>
    /// Every slot overwrites the same text, so the last slot decides what is shown; with the
    /// one-slot record that is slot 0. Example: 120 shows as "120POINTS".
    /// </summary>
    void updateHighScoreText()
    {
        long[] hscore = highScore.gameScores;
        for (int i = 0; i < hscore.Length; i++)
        {
            if (hscore[i] != 0)
            {
                highScoreText.text = string.Empty + hscore[i] + "POINTS";
            }
            else
            {
                highScoreText.text = "There is no high score\n for this game yet.";
            }
        }
    }

    /// <summary>
    /// true hides every game element, enters HighScore and reads the score aloud. false only hides
    /// the score panel.
    /// </summary>
    public void ShowHighScore(bool hasToShow)
    {
        if (hasToShow)
        {
            for (int i = 0; i < gameElements.Length; i++)
            {
                gameElements[i].SetActive(false);
            }
            state = ST_State.HighScore;
            highScoreObject.SetActive(true);
            readHighScore();
            timerText.text = string.Empty;
        }
        else
        {
            highScoreObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only slot 0 is read. A score of 0 or less counts as no saved score.
    /// </summary>
    protected override void readHighScore()
    {
        reader.stopReading();
        long[] hscore = highScore.gameScores;
        if (hscore[0] > 0)
        {

			reader.addToQueue (soundManager.highestScore);
            reader.readNumber(hscore[0]);
            reader.addToQueue(soundManager.points);
            if (isPC)
            {
                reader.addToQueue(soundManager.repeatHighScore_pc);
            }
            else
            {
                reader.addToQueue(soundManager.repeatHighScore);
            }
        }
        else
        {
            reader.addToQueue(soundManager.noScoreSaved);
        }
        reader.startReading();
    }

    /// <summary>
    /// When nothing is saved, the record falls back to an empty one-slot score so later reads of
    /// gameScores[0] stay valid.
    /// </summary>
    public void LoadHighScore()
    {
        initializeHighScore();
        highScore = SaveLoadManager.LoadScore(SaveLoadManager.Games.SAMURAI_DOJO);
        if (highScore == null)
        {
            long[] scores = new long[1];
            float[] time = new float[1];
            highScore = new HighScore(scores, time);
        }
        updateHighScoreText();
    }

    void initializeHighScore()
    {
        long[] scores = new long[1];
        float[] time = new float[1];
        highScore = new HighScore(scores, time);
    }

    /// <summary>
    /// Restores the level one below the saved value, because nextLevel increments before playing.
    /// Example: SD_Level 3 gives level 2, and nextLevel returns it to 3, with opponentIndex 3
    /// picking the matching opponent.
    /// </summary>
    public void LoadGame()
    {
        opponentIndex = SaveLoadManager._instance.SD_Level;
        level = SaveLoadManager._instance.SD_Level - 1;
        finalScore = SaveLoadManager._instance.SD_CurrentScore;
        numHits = SaveLoadManager._instance.SD_TotalHits;
        StartCoroutine("nextLevel");
    }

    /// <summary>
    /// Copies the in-memory progress into SaveLoadManager and writes it with the current high-score
    /// record. opponentIndex is not stored; LoadGame rebuilds it from the level.
    /// </summary>
    public void SaveGame()
    {
        SaveLoadManager._instance.SD_Level = level;
        SaveLoadManager._instance.SD_TotalHits = numHits;
        SaveLoadManager._instance.SD_CurrentScore = finalScore;
        SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_DOJO] = hasContinue;

        SaveLoadManager.SaveGame(SaveLoadManager.Games.SAMURAI_DOJO, highScore);
    }

    /// <summary>
    /// Queues the full a-b-c instructions in one go, then opens the start gate once
    /// startChallenge's wait ends. Multiplayer sets level 1, and two-player also appends the
    /// four-player part c after its own.
    /// </summary>
    public void StartInstruction()
    {
        GlobalOverlay.DisableInfo();

        switch (numPlayer)
        {
            case 1:
                reader.addToQueue(soundManager.instruction_1_Player_a);
                reader.addPause(0.5f);
                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_1_Player_b_pc);
                    reader.addPause(0.5f);
                    reader.addToQueue(soundManager.instruction_1_Player_c_pc);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_1_Player_b);
                    reader.addPause(0.5f);
                    reader.addToQueue(soundManager.instruction_1_Player_c);
                }
                break;
            case 2:
                level = 1;
                reader.addToQueue(soundManager.instruction_2_Player_a);
                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_2_Player_b_pc);
                    reader.addPause(0.5f);
                    reader.addToQueue(soundManager.instruction_2_Player_c_pc);
                    reader.addPause(0.5f);
					reader.addToQueue (soundManager.instruction_4_Player_c);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_2_Player_b);
                    reader.addPause(0.5f);
                    reader.addToQueue(soundManager.instruction_2_Player_c);
                    reader.addPause(0.5f);
					reader.addToQueue(soundManager.instruction_4_Player_c);
                }

                break;
            case 4:
                level = 1;
                reader.addToQueue(soundManager.instruction_4_Player_a);
                reader.addPause(0.5f);
                reader.addToQueue(soundManager.instruction_4_Player_b);
                reader.addPause(0.5f);
                reader.addToQueue(soundManager.instruction_4_Player_c);
                break;
        }

        reader.startReading();
        waitTime = reader.getTime();
        StartCoroutine("startChallenge");
    }

    /// <summary>
    /// Called from checkButtonPress when someone has held for a second. Single-player marks the
    /// tutorial as seen, saves, and announces the next opponent and target. Multiplayer announces
    /// "round 1". Both then queue "prepare to fight", time waitTime to that speech, and hand over
    /// to startRound.
    /// </summary>
    void StartRound()
    {
        if (numPlayer == 1)
        {
            if (!SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.SAMURAI_DOJO])
                SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.SAMURAI_DOJO] = true;
            SaveGame();
        }
        GlobalOverlay.DisableGlobalOverlay();
        round = 0;
        reader.stopReading();
        if (numPlayer == 1)
        {
            nextOpponent();
            SaveGame();

        }
        else
        {
            reader.addToQueue(soundManager.round);
			reader.readNumber(round+1);				// round begins at zero, but needs an extra zero for reading
            reader.addPause(0.5f);
        }
        reader.addToQueue(soundManager.prepare_To_Fight);
        reader.startReading();
        waitTime = reader.getTime();
        state = ST_State.RoundStart;
        StartCoroutine("startRound");
    }

    /// <summary>
    /// Round restart used after ties and four-player eliminations. After waitTime it enters
    /// DuelTimeEarly for a random 1 to 5 seconds; any press in that window is too fast. It then
    /// sounds a random gong, switches to a random fight ambience and opens the timed DuelTime
    /// window.
    /// </summary>
    IEnumerator nextRound()
    {
        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);
        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }
        reader.stopReading();
        GlobalOverlay.DisableGlobalOverlay();
        state = ST_State.DuelTimeEarly;
        float randomTime = UnityEngine.Random.Range(1f, 5f);

        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }

        yield return new WaitForSeconds(randomTime);

        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }
        gongSource.clip = soundManager.gongSounds[UnityEngine.Random.Range(0, soundManager.gongSounds.Length)];
        gongSource.Play();
        reader.startReading();

        int random = UnityEngine.Random.Range(0, musics.fightMusics.Length);

        AmbienceManager.ChangeAmbience(musics.fightMusics[random]);

        // duelEndTime must be set before the phase becomes DuelTime, because manageGameState
        // compares Time.time against it on the next frame.
        duelEndTime = Time.time + timeThreshold[level];
        StartCoroutine("startTimer");
        state = ST_State.DuelTime;
    }

    /// <summary>
    /// First round after the hold gate. It fades in two or four players, waits for the
    /// announcement, resets the score texts, and runs the same early-window, gong and duel sequence
    /// as nextRound. Here the random delay is 0 to 5 seconds, so the gong can sound at once.
    /// </summary>
    IEnumerator startRound()
    {
        switch (numPlayer)
        {
            case 2:
                StartCoroutine(FadeIn(Players.One));
                StartCoroutine(FadeIn(Players.Two));
                break;
            case 4:
                StartCoroutine(FadeIn(Players.One));
                StartCoroutine(FadeIn(Players.Two));
                StartCoroutine(FadeIn(Players.Three));
                StartCoroutine(FadeIn(Players.Four));
                break;
        }

        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }
        yield return new WaitForSeconds(waitTime);
        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }
        initializeScoreText();
        reader.stopReading();
        GlobalOverlay.DisableGlobalOverlay();
        state = ST_State.DuelTimeEarly;
        float randomTime = UnityEngine.Random.Range(0f, 5f);

        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }

        yield return new WaitForSeconds(randomTime);

        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }
        gongSource.clip = soundManager.gongSounds[UnityEngine.Random.Range(0, soundManager.gongSounds.Length)];
        gongSource.Play();

        int random = UnityEngine.Random.Range(0, musics.fightMusics.Length);

        AmbienceManager.ChangeAmbience(musics.fightMusics[random]);

        duelEndTime = Time.time + timeThreshold[level];
        StartCoroutine("startTimer");
        state = ST_State.DuelTime;
    }

    /// <summary>
    /// Re-opens the hold gate and, after the reader time read at that point, switches to
    /// StartChallenge, where idle prompts and hold detection run.
    /// </summary>
    IEnumerator startChallenge()
    {
        GlobalOverlay.EnableInfo();

        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }

        waitingForPlayers = true;
        yield return new WaitForSeconds(reader.getTime());

        while (PauseManager._instance.isPaused)
        {
            yield return null;
        }

        state = ST_State.StartChallenge;
        timerText.text = "00:00";
    }

    /// <summary>
    /// Drives the on-screen countdown once per frame until it reaches 0. Pause holds it still.
    /// </summary>
    IEnumerator startTimer()
    {
        timer = timeThreshold[level];
        while (timer > 0)
        {
            while (PauseManager._instance.isPaused)
            {
                yield return null;
            }
            yield return new WaitForEndOfFrame();
            while (PauseManager._instance.isPaused)
            {
                yield return null;
            }
            updateTimer();
        }
    }

    /// <summary>
    /// Example: with opponentIndex 1 it queues a random "next opponent" line, the introduction,
    /// opponents[1], then "your opponent has" hitThreshold[level] "hits", and advances the index to
    /// 2. At index 4 only the final-battle line is queued and the index stays put.
    /// </summary>
    void nextOpponent()
    {
        if (opponentIndex == 4)
        {
            reader.addToQueue(soundManager.finalBattle);
        }
        else
        {
            int roll = UnityEngine.Random.Range(0, soundManager.nextOpponent.Length);
            reader.addToQueue(soundManager.nextOpponent[roll]);
            reader.addToQueue(soundManager.opponent_Introduction);
            reader.addToQueue(soundManager.opponents[opponentIndex]);
            reader.addPause(0.5f);
            opponentIndex++;
            reader.addToQueue(soundManager.your_Opponent_Has);
            reader.readNumber(hitThreshold[level]);
            reader.addToQueue(soundManager.hits[0]);
        }
    }

    /// <summary>
    /// Every hold timer and button flag is zeroed, so a button still held cannot re-trigger ready
    /// on the next frame.
    /// </summary>
    void playerReady(Players whichPlayer)
    {
        int number = (int)whichPlayer;
        playerAudios[number].clip = soundManager.dingSound;
        playerAudios[number].Play();
        waitingForPlayers = false;
        for (int i = 0; i < playerTimePressed.Length; i++)
        {
            playerTimePressed[i] = 0f;
            playerButtonDown[i] = false;
        }
    }

    /// <summary>
    /// Replaces the speech with part c only and restarts startChallenge, so the gate re-opens after
    /// the shorter instruction.
    /// </summary>
    void skipIntro()
    {
        reader.stopReading();
        switch (numPlayer)
        {
            case 1:
                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_1_Player_c_pc);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_1_Player_c);
                }
                break;
            case 2:

                if (isPC)
                {
                    reader.addToQueue(soundManager.instruction_2_Player_c_pc);
                }
                else
                {
                    reader.addToQueue(soundManager.instruction_2_Player_c);
                }
                break;
            case 4:
                reader.addToQueue(soundManager.instruction_4_Player_c);
                break;
        }
        reader.startReading();
        StopCoroutine("startChallenge");
        waitTime = 0f;
        StartCoroutine("startChallenge");
    }

    /// <summary>
    /// The clip is assigned before the first yield. Because a coroutine runs synchronously up to
    /// that point, tooFast can read the clip's length right after starting this; only Play is
    /// delayed.
    /// </summary>
    IEnumerator PlayLoseSound(Players whichPlayer, float time)
    {
        switch (whichPlayer)
        {
            case Players.One:
                int randomOne = UnityEngine.Random.Range(0, soundManager.playerOneLose.Length);
                playerAudios[0].clip = soundManager.playerOneLose[randomOne];
                yield return new WaitForSeconds(time);
                playerAudios[0].Play();
                break;
            case Players.Two:
                int randomTwo = UnityEngine.Random.Range(0, soundManager.playerTwoLose.Length);
                playerAudios[1].clip = soundManager.playerTwoLose[randomTwo];
                yield return new WaitForSeconds(time);
                playerAudios[1].Play();
                break;
            case Players.Three:
                int randomThree = UnityEngine.Random.Range(0, soundManager.playerThreeLose.Length);
                playerAudios[2].clip = soundManager.playerThreeLose[randomThree];
                yield return new WaitForSeconds(time);
                playerAudios[2].Play();
                break;
            case Players.Four:
                int randomFour = UnityEngine.Random.Range(0, soundManager.playerFourLose.Length);
                playerAudios[3].clip = soundManager.playerFourLose[randomFour];
                yield return new WaitForSeconds(time);
                playerAudios[3].Play();
                break;
        }

    }

    /// <summary>
    /// Plays a random win clip on the winner's own source after the given delay.
    /// </summary>
    IEnumerator PlayWinSound(float time, Players whichPlayer)
    {
        yield return new WaitForSeconds(time);
        switch (whichPlayer)
        {
            case Players.One:
                int randomOne = UnityEngine.Random.Range(0, soundManager.playerOneWin.Length);
                playerAudios[0].clip = soundManager.playerOneWin[randomOne];
                playerAudios[0].Play();
                break;
            case Players.Two:
                int randomTwo = UnityEngine.Random.Range(0, soundManager.playerTwoWin.Length);
                playerAudios[1].clip = soundManager.playerTwoWin[randomTwo];
                playerAudios[1].Play();
                break;
            case Players.Three:
                int randomThree = UnityEngine.Random.Range(0, soundManager.playerThreeWin.Length);
                playerAudios[2].clip = soundManager.playerThreeWin[randomThree];
                playerAudios[2].Play();
                break;
            case Players.Four:
                int randomFour = UnityEngine.Random.Range(0, soundManager.playerFourWin.Length);
                playerAudios[3].clip = soundManager.playerFourWin[randomFour];
                playerAudios[3].Play();
                break;
        }
    }

    /// <summary>
    /// Single-player pans by mouse position: Lerp(-1, 1, x / width). Example: a click at a quarter
    /// of the screen width gives -0.5. Two-player on PC and four-player hard-pan left or right.
    /// Each player index draws from its own sword clip set.
    /// </summary>
    void playAreaSound(Players player)
    {
        if (numPlayer == 1)
        {
            playerAudios[0].panStereo = Mathf.Lerp(-1f, 1f, Input.mousePosition.x / Screen.width);
        }
        if (isPC && numPlayer == 2)
        {
            switch (player)
            {
                case Players.One:
                    playerAudios[0].panStereo = -1f;
                    break;
                case Players.Two:
                    playerAudios[1].panStereo = 1f;
                    break;
            }
        }
        changeColor(player);
        switch (player)
        {
            case Players.One:
                playerAudios[0].clip = soundManager.bigSwords[UnityEngine.Random.Range(0, soundManager.bigSwords.Length)];
                if (numPlayer == 4)
                    playerAudios[0].panStereo = -1f;
                playerAudios[0].Play();
                break;
            case Players.Two:
                playerAudios[1].clip = soundManager.swordStrikes[UnityEngine.Random.Range(0, soundManager.swordStrikes.Length)];
                if (numPlayer == 4)
                    playerAudios[1].panStereo = 1f;
                playerAudios[1].Play();
                break;
            case Players.Three:
                playerAudios[2].clip = soundManager.smallSwords[UnityEngine.Random.Range(0, soundManager.smallSwords.Length)];
                if (numPlayer == 4)
                    playerAudios[2].panStereo = -1f;
                playerAudios[2].Play();
                break;
            case Players.Four:
                playerAudios[3].clip = soundManager.woodenSwords[UnityEngine.Random.Range(0, soundManager.woodenSwords.Length)];
                if (numPlayer == 4)
                    playerAudios[3].panStereo = 1f;
                playerAudios[3].Play();
                break;
        }

    }

    /// <summary>
    /// One and two players both get two slots, so readHits and the win checks can index 0 and 1.
    /// Four players get four.
    /// </summary>
    void initializeScore()
    {
        if (numPlayer < 4)
        {
            numPressed = new int[2];
        }
        else
        {
            numPressed = new int[4];
        }
    }

    /// <summary>
    /// Four-player panning puts players 0 and 3 at the far left and right, and players 1 and 2 at
    /// half right and half left.
    /// </summary>
    void applyStereoPan()
    {
        switch (numPlayer)
        {
            case 1:
                playerAudios[0].panStereo = 0f;
                break;
            case 2:
                playerAudios[0].panStereo = -0.5f;
                playerAudios[1].panStereo = 0.5f;
                break;
            case 4:
                playerAudios[0].panStereo = -1;
                playerAudios[1].panStereo = 0.5f;
                playerAudios[2].panStereo = -0.5f;
                playerAudios[3].panStereo = 1;
                break;
        }
    }

    void resetTimer()
    {
        timer = 0;
        timerText.text = "00:00";
    }

    /// <summary>
    /// Formats the remaining seconds with two decimals, left-pads the text to five characters, and
    /// replaces the separator with a colon. Example: 7.5 → "7.50" → "07.50" → "07:50". Negative
    /// values clamp to "00:00". Values of 100 seconds or more do not fit this two-digit layout.
    /// </summary>
    void updateTimer()
    {
        timer -= Time.deltaTime;

        string timerString = "" + timer.ToString("F2");

        if (timer < 0) { timer = 0; timerString = "00.00"; }
        for (; timerString.Length < 5;)
        {
            timerString = "0" + timerString;
        }

        timerText.text = timerString.Substring(0, 2) + ":" + timerString.Substring(3);
    }

    void resetHits()
    {
        for (int i = 0; i < numPressed.Length; i++)
        {
            numPressed[i] = 0;
        }

        updateHitsText();
    }

    /// <summary>
    /// Single-player shows the target in the upper left and the running hits in the lower right.
    /// Multiplayer starts every active quadrant at "0".
    /// </summary>
    void initializeScoreText()
    {
        switch (numPlayer)
        {
            case 1:
                playerULImage.SetActive(true);
                playerLRImage.SetActive(true);
                playerUL.text = string.Empty + hitThreshold[level];
                playerUR.text = string.Empty;
                playerLL.text = string.Empty;
                playerLR.text = "0";
                timerText.text = "00:00";
                break;
            case 2:
                playerULImage.SetActive(true);
                playerLRImage.SetActive(true);
                playerUL.text = "0";
                playerUR.text = string.Empty;
                playerLL.text = string.Empty;
                playerLR.text = "0";
                timerText.text = "00:00";
                break;
            case 4:
                playerULImage.SetActive(true);
                playerURImage.SetActive(true);
                playerLLImage.SetActive(true);
                playerLRImage.SetActive(true);
                playerUL.text = "0";
                playerUR.text = "0";
                playerLL.text = "0";
                playerLR.text = "0";
                timerText.text = "00:00";
                break;
        }
    }

    /// <summary>
    /// In four-player, an eliminated player's quadrant shows "OUT" in place of their count.
    /// </summary>
    void updateHitsText()
    {
        switch (numPlayer)
        {
            case 1:
                playerLR.text = string.Empty + numPressed[0];
                break;
            case 2:
                playerUL.text = string.Empty + numPressed[0];
                playerLR.text = string.Empty + numPressed[1];
                break;
            case 4:
                playerUL.text = string.Empty + numPressed[0];
                playerUR.text = string.Empty + numPressed[1];
                playerLL.text = string.Empty + numPressed[2];
                playerLR.text = string.Empty + numPressed[3];
                if (playerOutFlag[0])
                {
                    playerUL.text = "OUT";
                }
                if (playerOutFlag[1])
                {
                    playerUR.text = "OUT";
                }
                if (playerOutFlag[2])
                {
                    playerLL.text = "OUT";
                }
                if (playerOutFlag[3])
                {
                    playerLR.text = "OUT";
                }
                break;
        }
    }

    /// <summary>
    /// Handles a press before the gong. It cancels all running coroutines, including fades and
    /// waits, then queues a slap followed by the presser's lose clip. A pause equal to that clip's
    /// length plus 0.5 s lets the verdict follow without overlap. Single-player loses outright. In
    /// two-player the other player wins. Four-player eliminates the presser and either crowns the
    /// last player left or replays the round.
    /// </summary>
    void tooFast(Players player)
    {
        state = ST_State.RoundFinished;
        StopAllCoroutines();
        reader.stopReading();
        reader.addToQueue(soundManager.slapSound);
        StartCoroutine(PlayLoseSound(player, reader.getTime()));
        reader.addPause(playerAudios[(int)player].clip.length + 0.5f);

        // A coin flip between two wordings of the "too fast" line.
        float whichPlayer = UnityEngine.Random.Range(0f, 1f);

        GlobalOverlay.EnableGlobalOverlay();
        GlobalOverlay.DisableInfo();


        switch (numPlayer)
        {
            case 1:

                if (whichPlayer < 0.5f)
                {
                    reader.addToQueue(soundManager.youWereTooFast);
                }
                else
                {
                    reader.addToQueue(soundManager.tooFast);
                }
                reader.addToQueue(soundManager.your_Opponent_Wins);
                break;
            case 2:

                if (whichPlayer < 0.5f)
                {
                    reader.addToQueue(soundManager.youWereTooFast);
                }
                else
                {
                    reader.addToQueue(soundManager.tooFast);
                }
                // The winner is named by side: right or left on PC, lower or upper on touch
                // layouts.
                switch (player)
                {
                    case Players.One:
                        StartCoroutine(FadeOut(Players.One));
                        if (isPC)
                        {
                            reader.addToQueue(soundManager.right);

                        }
                        else
                        {
                            reader.addToQueue(soundManager.lower);
                        }

						reader.addToQueue (soundManager.wins);
                        break;
                    case Players.Two:
                        StartCoroutine(FadeOut(Players.Two));
                        if (isPC)
                        {
                            reader.addToQueue(soundManager.left);
                        }
                        else
                        {
                            reader.addToQueue(soundManager.upper);
                        }

						reader.addToQueue (soundManager.wins);
                        break;
                }
                break;
            case 4:
                int number = (int)player;
                if (whichPlayer < 0.5f)
                {
                    reader.addToQueue(soundManager.youWereTooFast);
                }
                else
                {
                    reader.addToQueue(soundManager.tooFast);
                }
                switch (player)
                {
                    case Players.One:
                        reader.addToQueue(soundManager.upperLeft);
                        StartCoroutine(FadeOut(Players.One));
                        break;
                    case Players.Two:
                        reader.addToQueue(soundManager.upperRight);
                        StartCoroutine(FadeOut(Players.Two));
                        break;
                    case Players.Three:
                        reader.addToQueue(soundManager.lowerLeft);
                        StartCoroutine(FadeOut(Players.Three));
                        break;
                    case Players.Four:
                        reader.addToQueue(soundManager.lowerRight);
                        StartCoroutine(FadeOut(Players.Four));
                        break;
                }
                // Elimination is recorded before the count check. Example: when the third player
                // is eliminated, numPlayersOut becomes 3 and the one player not flagged is
                // announced as the winner.
                playerOutFlag[number] = true;
                colorState[number] = ColorState.Out;
                reader.addToQueue(soundManager.out_of_challenge[0]);
                numPlayersOut++;
                if (numPlayersOut > 2)
                {
                    for (int i = 0; i < numPlayer; i++)
                    {
                        if (!playerOutFlag[i])
                        {
                            switch (i)
                            {
                                case 0:
                                    reader.addToQueue(soundManager.upperLeft);
                                    break;
                                case 1:
                                    reader.addToQueue(soundManager.upperRight);
                                    break;
                                case 2:
                                    reader.addToQueue(soundManager.lowerLeft);
                                    break;
                                case 3:
                                    reader.addToQueue(soundManager.lowerRight);
                                    break;
                            }
							reader.addToQueue (soundManager.wins);
                            reader.startReading();
                            state = ST_State.GameOver;

                            Invoke("DelayedLoadMain", reader.getTime() + 1f);
                        }
                    }
                }
                else
                {
                    // Fewer than three are out, so play continues. waitTime is read after the
                    // verdict is queued, so the next round waits until the verdict has been
                    // spoken.
                    reader.startReading();
                    waitTime = reader.getTime();
                    StartCoroutine(nextRound());
                }
                break;
        }

        timerText.text = "00:00";
        // Four-player matches neither branch; its outcome was already scheduled above.
        if (numPlayer == 2)
        {
            state = ST_State.GameOver;
            reader.startReading();
            Invoke("DelayedLoadMain", reader.getTime() + 1f);
        }
        else if (numPlayer == 1)
        {

            state = ST_State.GameOver;
            reader.startReading();
            Invoke("checkHighScore", reader.getTime());
            ClearSave();

        }
    }

    /// <summary>
    /// Idle prompt for the start gate. Calls alternate between re-reading part c of the
    /// instructions and one of three random short calls, flipping repeatInsteadOfIdle each time.
    /// </summary>
    void playIdleSound()
    {
        reader.stopReading();
        if (repeatInsteadOfIdle)
        {
            switch (numPlayer)
            {
                case 1:
                    if (isPC)
                    {

                        reader.addToQueue(soundManager.instruction_1_Player_c_pc);
                    }
                    else
                    {
                        reader.addToQueue(soundManager.instruction_1_Player_c);
                    }
                    break;
                case 2:

                    if (isPC)
                    {
                        reader.addToQueue(soundManager.instruction_2_Player_c_pc);
                    }
                    else
                    {
                        reader.addToQueue(soundManager.instruction_2_Player_c);
                    }
                    break;
				case 4:
                    reader.addToQueue(soundManager.instruction_4_Player_c);
                    break;
            }
        }
        else
        {
            int roll = UnityEngine.Random.Range(0, 3);
            switch (roll)
            {
                case 0:
                    reader.addToQueue(soundManager.japanese_Start);
                    break;
                case 1:
                    reader.addToQueue(soundManager.japanese_Faster);
                    break;
                case 2:
                    reader.addToQueue(soundManager.japanese_Come_On);
                    break;
            }
        }

        repeatInsteadOfIdle = !repeatInsteadOfIdle;

        reader.startReading();
    }

    /// <summary>
    /// Lowers alpha by 1/120 per frame over 120 frames, holding during pause. In two-player the
    /// halves are left and right on PC (TL+LL versus TR+LR) and top and bottom on touch (TL+TR
    /// versus LL+LR). Four-player fades a single quadrant. Single-player has no case and only
    /// updates the flags.
    /// </summary>
    IEnumerator FadeOut(Players whichPlayer)
    {
        isFading[(int)whichPlayer] = true;
        int numFrames = 120;
        float alpha = 1f;
        switch (numPlayer)
        {
            case 2:
                switch (whichPlayer)
                {
                    case Players.One:

                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha -= 1f / numFrames;

                            if (isPC)
                            {
                                graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
                                graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
                            }
                            else
                            {
                                graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
                                graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
                            }
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Two:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha -= 1f / numFrames;
                            if (isPC)
                            {
                                graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
                                graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
                            }
                            else
                            {
                                graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
                                graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
                            }
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                }
                break;
            case 4:
                switch (whichPlayer)
                {
                    case Players.One:

                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha -= 1f / numFrames;
                            graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Two:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha -= 1f / numFrames;
                            graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Three:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha -= 1f / numFrames;
                            graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Four:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha -= 1f / numFrames;
                            graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                }
                break;
        }
        isFading[(int)whichPlayer] = false;
        isFaded[(int)whichPlayer] = true;
    }

    /// <summary>
    /// Eliminated players stay faded. Otherwise the colour is reset first, then alpha rises from 0
    /// over the same 120-frame ramp and quadrant layout as FadeOut.
    /// </summary>
    IEnumerator FadeIn(Players whichPlayer)
    {
        if (playerOutFlag[(int)whichPlayer])
        {
            yield break;
        }
        isFaded[(int)whichPlayer] = false;
        resetColor(whichPlayer);
        isFading[(int)whichPlayer] = true;
        int numFrames = 120;
        float alpha = 0f;
        switch (numPlayer)
        {
            case 2:
                switch (whichPlayer)
                {
                    case Players.One:

                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha += 1f / numFrames;

                            if (isPC)
                            {
                                graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
                                graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
                            }
                            else
                            {
                                graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
                                graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
                            }

                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Two:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha += 1f / numFrames;

                            if (isPC)
                            {
                                graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
                                graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
                            }
                            else
                            {
                                graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
                                graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
                            }

                            yield return new WaitForEndOfFrame();
                        }
                        break;
                }
                break;
            case 4:
                switch (whichPlayer)
                {
                    case Players.One:

                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha += 1f / numFrames;
                            graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Two:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha += 1f / numFrames;
                            graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Three:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha += 1f / numFrames;
                            graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                    case Players.Four:
                        for (int i = 0; i < numFrames; i++)
                        {
                            while (PauseManager._instance.isPaused)
                            {
                                yield return null;
                            }
                            alpha += 1f / numFrames;
                            graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
                            yield return new WaitForEndOfFrame();
                        }
                        break;
                }
                break;
        }
        isFading[(int)whichPlayer] = false;

    }

    /// <summary>
    /// Counts seconds of silence and resets on any speech. Example: with a threshold of 25, after
    /// 25 quiet seconds an idle prompt plays and the count starts again from 0.
    /// </summary>
    void manageRepeat()
    {
        if (InfoManager._instance.isPlaying() || reader.isPlaying)
        {
            repeatTime = 0;
        }
        else
        {
            if (repeatTime < repeatThreshold)
            {
                repeatTime += Time.deltaTime;
            }
            else
            {
                repeatTime = 0f;
                playIdleSound();
            }
        }
    }

    /// <summary>
    /// Hold-to-start gate. A press plays that player's sound and marks the button down, held time
    /// accumulates each frame, and 1 second of continuous hold marks the player ready. The round
    /// then starts once, and the gate is re-armed. Releasing while still waiting zeroes that
    /// player's timer, so holds must be unbroken.
    /// </summary>
    void checkButtonPress()
    {

        if (playerOne == PlayerInput.Pressed)
        {
            playAreaSound(Players.One);
            playerButtonDown[0] = true;
        }
        else if (playerOne == PlayerInput.Up)
        {
            playerButtonDown[0] = false;
        }
        if (playerTwo == PlayerInput.Pressed)
        {
            playAreaSound(Players.Two);
            playerButtonDown[1] = true;
        }
        else if (playerTwo == PlayerInput.Up)
        {
            playerButtonDown[1] = false;
        }
        if (playerThree == PlayerInput.Pressed)
        {
            playAreaSound(Players.Three);
            playerButtonDown[2] = true;
        }
        else if (playerThree == PlayerInput.Up)
        {
            playerButtonDown[2] = false;
        }
        if (playerFour == PlayerInput.Pressed)
        {
            playAreaSound(Players.Four);
            playerButtonDown[3] = true;
        }
        else if (playerFour == PlayerInput.Up)
        {
            playerButtonDown[3] = false;
        }

        if (playerButtonDown[0])
        {
            playerTimePressed[0] += Time.deltaTime;
        }
        if (playerButtonDown[1])
        {
            playerTimePressed[1] += Time.deltaTime;
        }
        if (playerButtonDown[2])
        {
            playerTimePressed[2] += Time.deltaTime;
        }
        if (playerButtonDown[3])
        {
            playerTimePressed[3] += Time.deltaTime;
        }

        // If two players reach 1 second in the same frame, playerReady runs for each, and both get
        // the ding.
        for (int i = 0; i < playerTimePressed.Length; i++)
        {
            if (playerTimePressed[i] >= 1f)
            {
                playerReady((Players)i);
            }
        }

        // waitingForPlayers is set back to true right after StartRound, so the round cannot start
        // a second time on the next frame.
        if (!waitingForPlayers)
        {
            resetPlayableColor();
            StopCoroutine("startChallenge");
            StartRound();
            waitingForPlayers = true;
        }
        if (playerOne == PlayerInput.Up && waitingForPlayers)
        {
            playerTimePressed[0] = 0f;
        }
        if (playerTwo == PlayerInput.Up && waitingForPlayers)
        {
            playerTimePressed[1] = 0f;
        }
        if (playerThree == PlayerInput.Up && waitingForPlayers)
        {
            playerTimePressed[2] = 0f;
        }
        if (playerFour == PlayerInput.Up && waitingForPlayers)
        {
            playerTimePressed[3] = 0f;
        }
    }

    /// <summary>
    /// Eliminated players keep their Out colour.
    /// </summary>
    void resetPlayableColor()
    {
        if (!playerOutFlag[0])
            resetColor(Players.One);

        if (!playerOutFlag[1])
            resetColor(Players.Two);

        if (!playerOutFlag[2])
            resetColor(Players.Three);

        if (!playerOutFlag[3])
            resetColor(Players.Four);
    }


    /// <summary>
    /// Covers one and two players only. In four-player, the colour change comes from playAreaSound
    /// when a press is handled.
    /// </summary>
    void checkChangeColor()
    {
        switch (numPlayer)
        {
            case 1:
                if (playerOne == PlayerInput.Pressed)
                {
                    changeColor(Players.One);
                }
                break;
            case 2:
                if (playerOne == PlayerInput.Pressed)
                {
                    changeColor(Players.One);
                }
                if (playerTwo == PlayerInput.Pressed)
                {
                    changeColor(Players.Two);
                }
                break;

        }
    }

    void checkResetColor()
    {
        switch (numPlayer)
        {
            case 1:
                if (playerOne == PlayerInput.Up)
                {
                    resetColor(Players.One);
                }
                break;
            case 2:
                if (playerOne == PlayerInput.Up)
                {
                    resetColor(Players.One);
                }
                if (playerTwo == PlayerInput.Up)
                {
                    resetColor(Players.Two);
                }
                break;
            case 4:
                if (playerOne == PlayerInput.Up)
                {
                    resetColor(Players.One);
                }
                if (playerTwo == PlayerInput.Up)
                {
                    resetColor(Players.Two);
                }
                if (playerThree == PlayerInput.Up)
                {
                    resetColor(Players.Three);
                }
                if (playerFour == PlayerInput.Up)
                {
                    resetColor(Players.Four);
                }
                break;
        }
    }

    /// <summary>
    /// Per-frame dispatch on the current phase. RoundStart and GameOver ignore input, and the C key
    /// logs the phase.
    /// </summary>
    void manageGameState()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log(state);
        }


        switch (state)
        {
            case ST_State.Welcome:

                checkButtonPress();

                break;
            case ST_State.Tutorial:
                if (playerOne == PlayerInput.Pressed)
                {
                    playAreaSound(Players.One);
                }
                if (playerTwo == PlayerInput.Pressed)
                {
                    playAreaSound(Players.Two);
                }
                if (playerThree == PlayerInput.Pressed)
                {
                    playAreaSound(Players.Three);
                }
                if (playerFour == PlayerInput.Pressed)
                {
                    playAreaSound(Players.Four);
                }
                break;
            case ST_State.StartChallenge:

                manageRepeat();
                checkButtonPress();

                break;
            case ST_State.RoundStart:

                break;
            // Every early press in this frame is handled in turn. The checks do not re-read state,
            // so two players pressing together both reach tooFast.
            case ST_State.DuelTimeEarly:
                if (playerOne == PlayerInput.Pressed && !playerOutFlag[0])
                {
                    tooFast(Players.One);
                }
                if (playerTwo == PlayerInput.Pressed && !playerOutFlag[1])
                {
                    tooFast(Players.Two);
                }
                if (playerThree == PlayerInput.Pressed && !playerOutFlag[2])
                {
                    tooFast(Players.Three);
                }
                if (playerFour == PlayerInput.Pressed && !playerOutFlag[3])
                {
                    tooFast(Players.Four);
                }

                break;
            case ST_State.DuelTime:
                switch (numPlayer)
                {
                    case 1:
                        if (playerOne == PlayerInput.Pressed)
                        {
                            numPressed[0]++;
                            playAreaSound(Players.One);
                            updateHitsText();
                            // Uses == rather than >=, so the chime sounds only on the press that
                            // reaches the threshold, not on later ones.
                            if (numPressed[0] == hitThreshold[level])
                            {
                                sufficentHitAudio.Play();
                            }
                        }
                        break;
                    case 2:

                        if (playerOne == PlayerInput.Pressed && !playerOutFlag[0])
                        {
                            playAreaSound(Players.One);
                            numPressed[0] += 1;

                            updateHitsText();
                        }
                        if (playerTwo == PlayerInput.Pressed && !playerOutFlag[1])
                        {
                            playAreaSound(Players.Two);
                            numPressed[1] += 1;

                            updateHitsText();
                        }
                        break;
                    case 4:

                        if (playerOne == PlayerInput.Pressed && !playerOutFlag[0])
                        {
                            playAreaSound(Players.One);
                            numPressed[0] += 1;

                            updateHitsText();
                        }
                        if (playerTwo == PlayerInput.Pressed && !playerOutFlag[1])
                        {
                            playAreaSound(Players.Two);
                            numPressed[1] += 1;

                            updateHitsText();
                        }
                        if (playerThree == PlayerInput.Pressed && !playerOutFlag[2])
                        {
                            playAreaSound(Players.Three);
                            numPressed[2]++;

                            updateHitsText();
                        }
                        if (playerFour == PlayerInput.Pressed && !playerOutFlag[3])
                        {
                            playAreaSound(Players.Four);
                            numPressed[3]++;

                            updateHitsText();
                        }

                        break;
                }

                // Closing the window moves to ReadingScore, sounds the closing gong and stops any
                // leftover start coroutines. startTimer is not stopped; it ends on its own when
                // the countdown reaches 0.
                if (Time.time >= duelEndTime)
                {

                    state = ST_State.ReadingScore;
                    GlobalOverlay.EnableGlobalOverlay();
                    GlobalOverlay.DisableInfo();
                    readScoreTimer = 0f;
                    resetPlayableColor();
                    reader.stopReading();
                    gongSource.clip = soundManager.gongSounds[UnityEngine.Random.Range(0, soundManager.gongSounds.Length)];
                    gongSource.Play();
                    StopCoroutine("startChallenge");
                    StopCoroutine("startRound");
                }

                break;
            // The result is read only after two quiet seconds. A press resets the count and pauses
            // it through a "stop" warning, and further presses during the warning do not restart
            // it. Example: a press at 1.5 s resets to 0, and counting resumes once the warning
            // ends, so two more quiet seconds are still needed.
            case ST_State.ReadingScore:
                checkResetColor();
                if (!readTimerPaused)
                {
                    readScoreTimer += Time.deltaTime;
                }

                if (readScoreTimer > readScoreThreshold)
                {
                    readScoreTimer = 0f;
                    state = ST_State.RoundFinished;
                    GlobalOverlay.DisableInfo();
                    calculateGameResult();
                }
                else if (playerOne == PlayerInput.Pressed || playerTwo == PlayerInput.Pressed || playerThree == PlayerInput.Pressed || playerFour == PlayerInput.Pressed)
                {
                    if (!readTimerPaused)
                    {
                        readScoreTimer = 0f;
                        readTimerPaused = true;
                        StartCoroutine(WarnStopClicking());
                    }
                }
                break;
            case ST_State.GameOver:

                break;
            case ST_State.HighScore:

                HighScoreInputCheck();
                break;
        }
    }

    /// <summary>
    /// Replaces any speech with a random "stop" clip and lets the read timer run again once that
    /// clip has finished.
    /// </summary>
    IEnumerator WarnStopClicking()
    {
        reader.stopReading();
        reader.addToQueue(soundManager.stop[UnityEngine.Random.Range(0, soundManager.stop.Length)]);
        reader.startReading();
        yield return new WaitForSeconds(reader.getTime());
        readTimerPaused = false;
    }
}
