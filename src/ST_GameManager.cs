/*
 * Runs an audio-narrated reaction duel for one, two or four players. After a gong and a random
 * wait a clap sounds: pressing before it costs the presser, the first press after it wins the
 * round, and three points take the match. Update feeds input to manageGameState, which acts on the
 * inherited state field, while coroutines such as startRound, resumeRound, nextRound and nextLevel
 * queue clips on the NumberReader and wait reader.getTime() seconds before changing state. Single
 * play goes through opponents by level, saves progress to SaveLoadManager each round so LoadGame
 * can resume, and ends with a high-score check. Outcome methods write scores, round, timer and
 * waitTime, and the coroutines that follow read them, so the order of score changes, queued
 * narration and coroutine restarts matters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ST_GameManager : ISamurai, IRepeater {
	/// <summary>
	/// Supplies the instruction music and the fightMusics array, which is indexed by randomMusic.
	/// </summary>
	public ST_MusicManager musics;
	public AudioSource dingSound;
	public GameObject playerLLImage;
	public GameObject playerLRImage;
	public GameObject playerULImage;
	public GameObject playerURImage;
	/// <summary>
	/// Decoy clips that playFakeSound may play between the gong and the clap in later single-player
	/// rounds.
	/// </summary>
	public AudioClip[] fakeSounds;
	private ST_SoundManager soundManager;
	private NumberReader reader;
	/// <summary>
	/// Delay in seconds used by nextRound and startChallenge. Callers usually set it to
	/// reader.getTime() right after queuing narration, so the next step waits for everything
	/// already queued.
	/// </summary>
	private float waitTime;
	/// <summary>
	/// Rounds finished in the current match. It is raised when a round ends, so round + 1 is the
	/// number of the next round to announce.
	/// </summary>
	private int round;
	/// <summary>
	/// Index of the current single-player opponent, from 0 to 4. It indexes both timeThreshold and
	/// soundManager.opponents, so both need at least five entries.
	/// </summary>
	private int level;
	/// <summary>
	/// Cleared by playerReady once a one-second hold is complete; checkButtonPress then starts play
	/// and sets it back to true.
	/// </summary>
	private bool waitingForPlayers;
	private float randomTime;
	/// <summary>
	/// Set at the gong and reset at the clap. tooFast reads it to add time since the gong to
	/// totalTime.
	/// </summary>
	private float duelStartTime;
	private float duelEndTime;
	/// <summary>
	/// Single-player reaction window per level: the duel ends this many seconds after the clap, and
	/// updateTimer caps the shown timer at it.
	/// </summary>
	public float[] timeThreshold;
	/// <summary>
	/// Four-player seats knocked out by early presses; at three the remaining seat is awarded the
	/// match.
	/// </summary>
	private int numPlayersOut;
	/// <summary>
	/// Seconds accumulated over a single-player run. It is stored with a new high score.
	/// </summary>
	private float totalTime;
	/// <summary>
	/// Multiplayer timeouts counted by draw; once it reaches 2 the next timeout ends the match.
	/// </summary>
	private int numDraws;
	private bool hasContinue;
	/// <summary>
	/// Points earned over the single-player run, added per match won and compared with the stored
	/// high score.
	/// </summary>
	private int currentScore;
	/// <summary>
	/// Reaction time in seconds since the clap, advanced by updateTimer and read aloud by playerWin
	/// and drawPressed.
	/// </summary>
	private float timer;

	public Text[] highScoreText;
	public GameObject highScoreObject;
	private HighScore highScore;
	/// <summary>
	/// Hidden as a group by ShowHighScore; Start activates the entry at index 1.
	/// </summary>
	public GameObject[] gameElements;
	/// <summary>
	/// Per-seat click areas, indexed like scores; a seat's area is disabled when it goes out.
	/// </summary>
	public GameObject[] fourPlayerClickArea;
	/// <summary>
	/// Copied from the save in Start; when true, a new single-player game goes to the welcome
	/// instead of the tutorial.
	/// </summary>
	public bool skippable;
	private int randomMusic;
	/// <summary>
	/// The field initializer is replaced by initializeScore: two entries for one or two players,
	/// four for four.
	/// </summary>
	private int[] scores = new int[4];
	/// <summary>
	/// isFading is true while FadeOut or FadeIn runs for a seat; isFaded marks a seat left faded
	/// out until FadeIn clears it.
	/// </summary>
	private bool[] isFading = new bool[4];
	private bool[] isFaded = new bool[4];
	/// <summary>
	/// Hold-to-start tracking per seat: accumulated seconds held and whether the button is
	/// currently down.
	/// </summary>
	private float[] playerTimePressed = new float[4];
	private bool[] playerButtonDown = new bool[4];
	/// <summary>
	/// Seats knocked out in four-player play; their input is set to Null, their score label shows
	/// OUT and FadeIn skips them.
	/// </summary>
	private bool[] playerOutFlag = new bool[4];
	/// <summary>
	/// Seats that pressed early in the current round, so tooFast can name all of them; cleared
	/// before each new round.
	/// </summary>
	private bool[] losePoint = new bool[4];
	public float idleTimer;
	public float idleThreshold = 30.0f;
	/// <summary>
	/// Seconds of silence counted by manageRepeat; it resets while anything is speaking.
	/// </summary>
	private float repeatTime;
	/// <summary>
	/// Seconds of silence in StartChallenge before manageRepeat plays an idle line.
	/// </summary>
	private float repeatThreshold = 25.0f;
	/// <summary>
	/// Makes playIdleSound alternate between re-reading instructions and a shout; it is flipped
	/// after each call.
	/// </summary>
	private bool repeatInsteadOfIdle;
	private GameObject overlay;

	/// <summary>
	/// Re-plays the narration that fits the current state. In GameOver, any pending DelayedLoadMain
	/// is cancelled before re-announcing and is scheduled again after the new narration, so leaving
	/// the screen waits for the repeated clip. In RoundStart and RoundFinished, every coroutine is
	/// stopped, including fades and a pending clap, and play restarts through resumeRound, which
	/// re-checks the scores before dueling again.
	/// </summary>
	void IRepeater.RepeatInstruction() {
		switch(state) {
		case ST_State.HighScore:
			readHighScore();
			break;
		case ST_State.GameOver:
			switch (numPlayer) {
			case 1:
				if (scores[1] >= 3) {
					// The single-player loss is re-read: the earlier return is cancelled, then
					// scheduled again for the length of the new narration.
					base.CancelInvoke("DelayedLoadMain");
					ClearSave();
					
					reader.stopReading();
					reader.addToQueue(soundManager.lost_Tournament);
					reader.startReading();
					base.Invoke("DelayedLoadMain", reader.getTime());
				}
				else if (scores[0] >= 3) {
					// Re-running winTournament replays the victory clip and schedules the return.
					// checkHighScore inside it speaks only when currentScore is strictly above the
					// stored score, so the same record is not announced twice.
					StartCoroutine("winTournament");
				}
				break;
			case 2:
				reader.stopReading();
				CancelInvoke("DelayedLoadMain");
				if (scores[0] >= 3) {
					int rand = Random.Range(0, soundManager.well_Done.Length);
					reader.addToQueue(soundManager.well_Done[rand]);
					reader.addToQueue(soundManager.upper);
					reader.addToQueue(soundManager.wins);
					reader.startReading();
					Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
				}
				else if (scores[1] >= 3) {
					int rand = Random.Range(0, soundManager.well_Done.Length);
					reader.addToQueue(soundManager.well_Done[rand]);
					reader.addToQueue(soundManager.lower);
					reader.addToQueue(soundManager.wins);
					reader.startReading();
					Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
				}
				break;
			case 4:
				reader.stopReading();
				CancelInvoke("DelayedLoadMain");
				if (scores[0] >= 3) {
					int rand = Random.Range(0, soundManager.well_Done.Length);
					reader.addToQueue(soundManager.well_Done[rand]);
					reader.addToQueue(soundManager.upperLeft);
					reader.addToQueue(soundManager.wins);
					reader.startReading();
					Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
				}
				else if (scores[1] >= 3) {
					int rand = Random.Range(0, soundManager.well_Done.Length);
					reader.addToQueue(soundManager.well_Done[rand]);
					reader.addToQueue(soundManager.upperRight);
					reader.addToQueue(soundManager.wins);
					reader.startReading();
					Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
				}
				else if (scores[2] >= 3) {
					int rand = Random.Range(0, soundManager.well_Done.Length);
					reader.addToQueue(soundManager.well_Done[rand]);
					reader.addToQueue(soundManager.lowerLeft);
					reader.addToQueue(soundManager.wins);
					reader.startReading();
					Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
				}
				else if (scores[3] >= 3) {
					int rand = Random.Range(0, soundManager.well_Done.Length);
					reader.addToQueue(soundManager.well_Done[rand]);
					reader.addToQueue(soundManager.lowerRight);
					reader.addToQueue(soundManager.wins);
					reader.startReading();
					Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
				}
				break;
			default:
				break;
			}
			break;
		case ST_State.Welcome:
			// Stops the auto-advance left from the first reading; startWelcome starts a new one
			// timed to the fresh narration.
			StopCoroutine("changeState");
			startWelcome();
			break;
		case ST_State.StartChallenge:
			startWithoutWelcome();
			break;
		case ST_State.Tutorial:
			StopCoroutine("changeState");
			tutorial();
			break;
		case ST_State.RoundStart:
			// StopAllCoroutines also ends fades and any gong-to-clap wait, so the round restarts
			// cleanly from resumeRound.
			StopAllCoroutines();
			reader.stopReading();
			readScore();
			StartCoroutine("resumeRound");
			break;
		case ST_State.RoundFinished:
			StopAllCoroutines();
			StartCoroutine("resumeRound");
			break;
		}
	}

	/// <summary>
	/// Sets up the scene and routes to the entry point chosen in SettingsManager. The order
	/// matters: the reader must be found before applySettings sets its volume, and initializeScore
	/// must run before LoadGame writes saved scores into the array.
	/// </summary>
	void Start () {
		waitingForPlayers = true;
		overlay = GameObject.FindWithTag("Overlay");
		reader = GameObject.FindWithTag("NumberReader").GetComponent<NumberReader>();
		soundManager = GameObject.FindWithTag("SoundManager").GetComponent<ST_SoundManager>();
		state = ST_State.Menu;
		numPlayer = SettingsManager.settings.numPlayer;
		// Saves hold only single-player progress, so a continued game is forced to one player.
		if (SettingsManager.settings.state == SettingsManager.GameState.CONTINUE) {
			numPlayer = 1;
		}
		applySettings();
		resetAllColor();
		gameElements[1].SetActive(true);
		// More than two players use the four-seat click area; exactly two use the two-player one.
		if (numPlayer > 2) {
			clickArea.SetActive(true);
		}
		else if (numPlayer > 1) {
			clickArea_2p.SetActive(true);
		}

		applyStereoPan();
		LoadHighScore();
		skippable = SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT];
		// initializeScore allocates a new scores array, so anything LoadGame wrote before this
		// would be lost.
		initializeScore();
		initializeScoreText();

		switch(SettingsManager.settings.state) {
		case SettingsManager.GameState.CONTINUE:
			LoadGame();
			break;
		case SettingsManager.GameState.NEW_GAME:
			// A new single-player game wipes the stored match and the visible bonus. ClearSave
			// would do nothing with more players anyway.
			if (numPlayer == 1) {
				ClearSave();
				VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_TOURNAMENT);
			}
			// Only a single player whose skippable flag is still false is sent to the tutorial;
			// multiplayer always gets the welcome.
			if (skippable) {
				startWelcome();
			}
			else if (numPlayer > 1) {
				startWelcome();
			}
			else {
				tutorial();
			}
			break;
		case SettingsManager.GameState.TUTORIAL:
			tutorial();
			break;
		case SettingsManager.GameState.NEW_GAME_FROM_TUTORIAL:
			if (numPlayer == 1) {
				ClearSave();
				VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_TOURNAMENT);
			}
			startWithoutWelcome();
			break;
		case SettingsManager.GameState.HIGH_SCORE:
			updateHighScoreText();
			ShowHighScore(true);
			break;
		default:
			break;
		}

		// In single play with the visible setting, the session bonus is turned off, and the stored
		// bonus flag is cleared unless this is the tutorial. Both must be true for nextRound and
		// resumeRound to double a match score.
		if (SettingsManager.settings.visible && 
		    SettingsManager.settings.state != SettingsManager.GameState.HIGH_SCORE && 
		    numPlayer == 1) {
			visibleBonus = false;
			if (SettingsManager.settings.state != SettingsManager.GameState.TUTORIAL) {
				VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = false;
			}
		}
	}

	/// <summary>
	/// Does nothing while paused. Otherwise input is read, colors are updated, and the current
	/// state is handled in that order. CheckInput runs only on PC or in single play; in other
	/// setups the player input fields are not refreshed here.
	/// </summary>
	void Update () {
		if (!PauseManager._instance.isPaused) {
			if (isPC || numPlayer == 1) {
				CheckInput();
			}
			checkResetColor();
			checkChangeColor();
			manageGameState();
		}
	}

	/// <summary>
	/// Restores a single-player match. A saved round of 0 means no round of the level had begun, so
	/// level is stepped back and nextLevel, which increments it again, re-introduces the same
	/// opponent: saved level 2 becomes 1, then 2 again. nextLevel also zeroes the scores. Any other
	/// round resumes mid-match through resumeRound with the loaded scores.
	/// </summary>
	public void LoadGame() {
		initializeScoreText();
		round = SaveLoadManager._instance.ST_Round;
		level = SaveLoadManager._instance.ST_Level;
		scores[0] = SaveLoadManager._instance.ST_MyScore;
		scores[1] = SaveLoadManager._instance.ST_OpponentScore;
		totalTime = SaveLoadManager._instance.ST_TotalTime;
		currentScore = SaveLoadManager._instance.ST_CurrentScore;
		if (round == 0) {
			level--;
			StartCoroutine("nextLevel");
		}
		else {
			StartCoroutine("resumeRound");
		}
	}

	/// <summary>
	/// Writes the match position to SaveLoadManager and persists it with the high-score record.
	/// Only scores[0] and scores[1] are stored, matching the two-entry array of single play.
	/// </summary>
	public void SaveGame() {
		SaveLoadManager._instance.ST_Round = round;
		SaveLoadManager._instance.ST_MyScore = scores[0];
		SaveLoadManager._instance.ST_OpponentScore = scores[1];
		SaveLoadManager._instance.ST_Level = level;
		SaveLoadManager._instance.ST_TotalTime = totalTime;
		SaveLoadManager._instance.ST_CurrentScore = currentScore;

		SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = hasContinue;
		SaveLoadManager.SaveGame(SaveLoadManager.Games.SAMURAI_TOURNAMENT, highScore);
	}

	/// <summary>
	/// Zeroes the stored match and the continue flag. It returns at once with more than one player,
	/// so multiplayer games leave a single-player save as it was.
	/// </summary>
	public void ClearSave() {
		if (numPlayer > 1) {
			return;
		}
		SaveLoadManager._instance.ST_Round = 0;
		SaveLoadManager._instance.ST_MyScore = 0;
		SaveLoadManager._instance.ST_OpponentScore = 0;
		SaveLoadManager._instance.ST_Level = 0;
		SaveLoadManager._instance.ST_TotalTime = 0;
		SaveLoadManager._instance.ST_CurrentScore = 0;
		SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = false;
		SaveLoadManager.SaveGame(SaveLoadManager.Games.SAMURAI_TOURNAMENT, highScore);
	}

	/// <summary>
	/// Compares the run score with the single stored slot, index 0. Only a strictly higher,
	/// non-zero score is recorded together with totalTime, followed by queued narration of the
	/// time, the score and the new-record line, then a save. The clips are appended; reading starts
	/// only if the reader is idle, so in winTournament they follow the victory clip, while
	/// nextRound starts the reader itself afterwards.
	/// </summary>
	void checkHighScore() {
		float[] timers = highScore.timers;
		long[] gameScores = highScore.gameScores;
		bool hasNewHighScore = false;
		if (gameScores[0] < currentScore && currentScore != 0) {
			timers[0] = totalTime;
			gameScores[0] = currentScore;
			hasNewHighScore = true;
			highScore.timers = timers;
			highScore.gameScores = gameScores;
		}
		if (!hasNewHighScore) {
			return;
		}
		reader.addToQueue(soundManager.finishGameIn);
		reader.readFloat(totalTime);
		reader.addToQueue(soundManager.seconds);
		reader.addPause(0.5f);
		reader.addToQueue(soundManager.and);
		reader.addPause(0.5f);
		reader.addToQueue(soundManager.yourScore);
		reader.readNumber(currentScore);
		if (currentScore == 1) {
			reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
		}
		else {
			reader.addToQueue(soundManager.points);
		}
		if (hasNewHighScore) {
			reader.addToQueue(soundManager.newHighScore);
			if (!reader.isPlaying) {
				reader.startReading();
			}
			SaveHighScore();
		}
	}

	/// <summary>
	/// Fills the on-screen record label, using the singular word for exactly 1 and a placeholder
	/// message when the stored score is 0.
	/// </summary>
	void updateHighScoreText() {
		long[] highScores = highScore.gameScores;
		if (highScores[0] != 0) {
			if (highScores[0] == 1) {
				highScoreText[0].text = "" + highScores[0] + " POINT";
			} else {
				highScoreText[0].text = "" + highScores[0] + " POINTS";
			}
		}
		else {
			highScoreText[0].text = "There is no high score\n for this game yet.";
		}
	}

	/// <summary>
	/// With true, hides every gameElements object, switches state to HighScore so manageGameState
	/// routes per-frame handling to HighScoreInputCheck, and speaks the record. With false it only
	/// hides the panel and leaves state alone.
	/// </summary>
	public void ShowHighScore(bool hasToShow) {
		if (hasToShow) {
			for (int i = 0; i < gameElements.Length; i++) {
				gameElements[i].SetActive(false);
			}
			state = ST_State.HighScore;
			highScoreObject.SetActive(true);
			timerText.text = "";
			readHighScore();
		}
		else {
			highScoreObject.SetActive(false);
		}
	}

	/// <summary>
	/// Replaces any narration with the stored record, or with a no-score clip when it is 0. It also
	/// serves the HighScore case of RepeatInstruction, and the stop at the start keeps repeats from
	/// stacking.
	/// </summary>
	protected override void readHighScore() {
		reader.stopReading();
		if (highScore.gameScores[0] > 0) {
			reader.addToQueue(soundManager.highestScore);
			reader.readNumber(highScore.gameScores[0]);
			if (highScore.gameScores[0] == 1) {
				reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
			}
			else {
				reader.addToQueue(soundManager.points);
			}
			reader.addPause(1.0f);
			if (isPC) {
				reader.addToQueue(soundManager.repeatHighScore_pc);
			}
			else {
				reader.addToQueue(soundManager.repeatHighScore);
			}
		}
		else {
			reader.addToQueue(soundManager.noScoreSaved);
		}
		reader.startReading();
	}

	public void SaveHighScore() {
		SaveLoadManager.SaveGame(SaveLoadManager.Games.SAMURAI_TOURNAMENT, highScore);
	}

	/// <summary>
	/// When no record exists, a one-slot HighScore with score 0 and time 0 is created. The rest of
	/// the class reads index 0 without checks, so the slot must exist. The panel is then hidden
	/// until Start decides to show it.
	/// </summary>
	public void LoadHighScore() {
		highScore = SaveLoadManager.LoadScore(SaveLoadManager.Games.SAMURAI_TOURNAMENT);

		if (highScore == null) {
			long[] score = new long[1];
			float[] timer = new float[1];
			highScore = new HighScore(score, timer);
		}
		updateHighScoreText();
		ShowHighScore(false);
	}

	/// <summary>
	/// Copies isPC and the voice and effect volumes from SettingsManager; it uses reader, so Start
	/// looks that up first.
	/// </summary>
	public void applySettings() {
		isPC = SettingsManager.settings.isPC;
		reader.GetComponent<AudioSource>().volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE);
		dingSound.volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
		for (int i = 0; i < playerAudios.Length; i++) {
			playerAudios[i].volume = SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX);
		}
	}

	/// <summary>
	/// Picks the losing cry and assigns it to the player's AudioSource before the first yield, then
	/// plays it after time seconds. A started coroutine runs up to its first yield at once, so
	/// tooFast can read the chosen clip's length right after StartCoroutine returns and pause the
	/// narration by that much.
	/// </summary>
	IEnumerator PlayLoseSound(Players whichPlayer, float time) {
		int random;
		switch (whichPlayer) {
		case Players.One:
			random = Random.Range(0, soundManager.playerOneLose.Length);
			playerAudios[0].clip = soundManager.playerOneLose[random];
			yield return new WaitForSeconds(time);
			playerAudios[0].Play();
			break;
		case Players.Two:
			random = Random.Range(0, soundManager.playerTwoLose.Length);
			playerAudios[1].clip = soundManager.playerTwoLose[random];
			yield return new WaitForSeconds(time);
			playerAudios[1].Play();
			break;
		case Players.Three:
			random = Random.Range(0, soundManager.playerThreeLose.Length);
			playerAudios[2].clip = soundManager.playerThreeLose[random];
			yield return new WaitForSeconds(time);
			playerAudios[2].Play();
			break;
		case Players.Four:
			random = Random.Range(0, soundManager.playerFourLose.Length);
			playerAudios[3].clip = soundManager.playerFourLose[random];
			yield return new WaitForSeconds(time);
			playerAudios[3].Play();
			break;
		}
	}

	/// <summary>
	/// Handles a press before the clap. The round ends (state RoundFinished, round + 1), and the
	/// slap, the presser's cry timed to follow it, and a pause of the cry's length plus 0.5 s are
	/// queued. Scoring then depends on the player count, the score is queued, and nextRound is
	/// restarted to wait for all of it. random is drawn once and picks between two wordings.
	/// </summary>
	void tooFast(Players player) {
		GlobalOverlay.EnableGlobalOverlay();
		GlobalOverlay.DisableInfo();
		state = ST_State.RoundFinished;
		round++;
		float random = Random.Range(0.0f, 1.0f);
		reader.stopReading();
		reader.addToQueue(soundManager.slapSound);
		StartCoroutine(PlayLoseSound(player, reader.getTime()));
		reader.addPause(playerAudios[(int)player].clip.length + 0.5f);
		switch (numPlayer) {
		case 1:
			// Single play adds the time since the gong to the run total, then gives the opponent
			// the point.
			totalTime += Time.time - duelStartTime;
			if (random < 0.5f) {
				reader.addToQueue(soundManager.youWereTooFast);
			}
			else {
				reader.addToQueue(soundManager.tooFast);
			}
			reader.addToQueue(soundManager.your_Opponent_Wins);
			reader.addToQueue(soundManager.your_Opponent_Gets_Point);
			scores[1]++;
			break;
		// With two players, the early presser's opponent scores and the presser's side fades out.
		// The side is named left or right on PC and upper or lower otherwise.
		case 2:
			switch (player) {
			case Players.One:
				scores[1]++;
				StartCoroutine(FadeOut(Players.One));
				if (isPC) {
					reader.addToQueue(soundManager.left);
				}
				else {
					reader.addToQueue(soundManager.upper);
				}
				break;
			case Players.Two:
				scores[0]++;
				StartCoroutine(FadeOut(Players.Two));
				if (isPC) {
					reader.addToQueue(soundManager.right);
				}
				else {
					reader.addToQueue(soundManager.lower);
				}
				break;
			default:
				break;
			}
			if (random < 0.5f) {
				reader.addToQueue(soundManager.youWereTooFast);
			}
			else {
				reader.addToQueue(soundManager.tooFast);
			}
			reader.addToQueue(soundManager.your_Opponent_Gets_Point);
			break;
		case 4:
			// With four players, the presser loses a point instead. The loop names every early
			// presser collected in losePoint this round, so a second early press in the same round
			// repeats the first name too.
			losePoint[(int)player] = true;
			int playerIndex = (int)player;
			scores[playerIndex]--;
			reader.addToQueue(soundManager.tooFast);
			for (int i = 0; i < 4; i++) {
				if(losePoint[i]) {
					switch (i) {
					case 0:
						reader.addToQueue(soundManager.upperLeft);
						StartCoroutine(FadeOut(Players.One));
						break;
					case 1:
						reader.addToQueue(soundManager.upperRight);
						StartCoroutine(FadeOut(Players.Two));
						break;
					case 2:
						reader.addToQueue(soundManager.lowerLeft);
						StartCoroutine(FadeOut(Players.Three));
						break;
					case 3:
						reader.addToQueue(soundManager.lowerRight);
						StartCoroutine(FadeOut(Players.Four));
						break;
					default:
						break;
					}
				}
			}
			reader.addToQueue(soundManager.lose_A_Point);
			// A seat is out once its score drops below -1: from 0, two early presses give -1, then
			// -2. It loses its click area and input, and the announcement lists every seat that is
			// out so far.
			if (scores[playerIndex] < -1) {
				playerOutFlag[playerIndex] = true;
				colorState[playerIndex] = ColorState.Out;
				fourPlayerClickArea[playerIndex].SetActive(false);
				for (int i = 0; i < 4; i++) {
					if (playerOutFlag[i]) {
						switch (i) {
						case 0:
							reader.addToQueue(soundManager.upperLeft);
							playerOne = PlayerInput.Null;
							break;
						case 1:
							reader.addToQueue(soundManager.upperRight);
							playerTwo = PlayerInput.Null;
							break;
						case 2:
							reader.addToQueue(soundManager.lowerLeft);
							playerThree = PlayerInput.Null;
							break;
						case 3:
							reader.addToQueue(soundManager.lowerRight);
							playerFour = PlayerInput.Null;
							break;
						default:
							break;
						}
					}
				}
				reader.addToQueue(soundManager.out_of_challenge[0]);
				numPlayersOut++;
				// When a third seat goes out, each seat still in is set to 3 points, so the next
				// nextRound announces it as the winner.
				if (numPlayersOut > 2) {
					for (int i = 0; i < numPlayer; i++) {
						if (!playerOutFlag[i]) {
							scores[i] = 3;
						}
					}
				}
			}
			break;
		default:
			break;
		}
		// The queued score follows the slap narration, and waitTime covers the whole queue.
		// startRound is stopped so its clap does not follow; its state check against DuelTimeEarly
		// would also hold the clap back.
		updateScoreText();
		timerText.text = "00:00";
		readScore();
		waitTime = reader.getTime();
		StopCoroutine("startRound");
		StopCoroutine("nextRound");
		StartCoroutine("nextRound");
	}

	/// <summary>
	/// Single-player timeout. The opponent scores, and the whole limit for the level is added to
	/// totalTime as if the player had used all of it. checkDuel has already set RoundFinished and
	/// advanced round; here the nextRound it started is replaced by one that waits for this
	/// narration.
	/// </summary>
	void tooSlow() {
		reader.stopReading();
		reader.addToQueue(soundManager.tooSlow);
		StartCoroutine(PlayLoseSound(Players.One, reader.getTime()));
		reader.addToQueue(soundManager.your_Opponent_Wins);
		reader.addToQueue(soundManager.your_Opponent_Gets_Point);
		scores[1]++;
		updateScoreText();
		totalTime += timeThreshold[level];
		readScore();
		waitTime = reader.getTime();
		StopCoroutine("nextRound");
		StartCoroutine("nextRound");
	}

	/// <summary>
	/// Waits time seconds, then plays a random winning shout for the player. Unlike PlayLoseSound,
	/// the clip is chosen only after the wait.
	/// </summary>
	IEnumerator PlayWinSound(float time, Players whichPlayer) {
		yield return new WaitForSeconds(time);
		int rand;
		switch (whichPlayer) {
		case Players.One:
			rand = Random.Range(0, soundManager.playerOneWin.Length);
			playerAudios[0].clip = soundManager.playerOneWin[rand];
			playerAudios[0].Play();
			break;
		case Players.Two:
			rand = Random.Range(0, soundManager.playerTwoWin.Length);
			playerAudios[1].clip = soundManager.playerTwoWin[rand];
			playerAudios[1].Play();
			break;
		case Players.Three:
			rand = Random.Range(0, soundManager.playerThreeWin.Length);
			playerAudios[2].clip = soundManager.playerThreeWin[rand];
			playerAudios[2].Play();
			break;
		case Players.Four:
			rand = Random.Range(0, soundManager.playerFourWin.Length);
			playerAudios[3].clip = soundManager.playerFourWin[rand];
			playerAudios[3].Play();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Credits a round win. It adds the point, names the winner, fades the other seats and queues
	/// "you won", with the winner's shout timed to land when that clip ends. It then reads the
	/// reaction time and the scores; the singular "second" is used only when timer is exactly 1.0.
	/// Callers set state and round themselves, and waitTime covers the full queue.
	/// </summary>
	void playerWin(Players whichPlayer) {
		switch (whichPlayer) {
		case Players.One:
			scores[0]++;
			updateScoreText();
			reader.stopReading();
			switch (numPlayer) {
			case 2:
				if (isPC) {
					reader.addToQueue(soundManager.left);
				}
				else {
					reader.addToQueue(soundManager.upper);
				}
				StartCoroutine(FadeOut(Players.Two));
				break;
			case 4:
				reader.addToQueue(soundManager.upperLeft);
				StartCoroutine(FadeOut(Players.Two));
				StartCoroutine(FadeOut(Players.Three));
				StartCoroutine(FadeOut(Players.Four));
				break;
			}
			reader.addToQueue(soundManager.you_won);
			StartCoroutine(PlayWinSound(reader.getTime(), Players.One));
			reader.addPause(0.4f);
			reader.addToQueue(soundManager.took_you);
			reader.readFloat(timer);
			if (timer == 1.0f) {
				reader.addToQueue(soundManager.second);
			}
			else {
				reader.addToQueue(soundManager.seconds);
			}
			reader.addPause(0.3f);
			readScore();
			break;
		case Players.Two:
			scores[1]++;
			updateScoreText();
			reader.stopReading();
			switch (numPlayer) {
			case 2:
				if (isPC) {
					reader.addToQueue(soundManager.right);
				}
				else {
					reader.addToQueue(soundManager.lower);
				}
				StartCoroutine(FadeOut(Players.One));
				break;
			case 4:
				reader.addToQueue(soundManager.upperRight);
				StartCoroutine(FadeOut(Players.One));
				StartCoroutine(FadeOut(Players.Three));
				StartCoroutine(FadeOut(Players.Four));
				break;
			}
			reader.addToQueue(soundManager.you_won);
			StartCoroutine(PlayWinSound(reader.getTime(), Players.Two));
			reader.addPause(0.4f);
			reader.addToQueue(soundManager.took_you);
			reader.readFloat(timer);
			if (timer == 1.0f) {
				reader.addToQueue(soundManager.second);
			}
			else {
				reader.addToQueue(soundManager.seconds);
			}
			reader.addPause(0.3f);
			readScore();
			break;
		// Seats three and four exist only with four players, so no player-count switch is needed.
		case Players.Three:
			StartCoroutine(FadeOut(Players.One));
			StartCoroutine(FadeOut(Players.Two));
			StartCoroutine(FadeOut(Players.Four));
			scores[2]++;
			updateScoreText();
			reader.stopReading();
			reader.addToQueue(soundManager.lowerLeft);
			reader.addToQueue(soundManager.you_won);
			StartCoroutine(PlayWinSound(reader.getTime(), Players.Three));
			reader.addPause(0.4f);
			reader.addToQueue(soundManager.took_you);
			reader.readFloat(timer);
			if (timer == 1.0f) {
				reader.addToQueue(soundManager.second);
			}
			else {
				reader.addToQueue(soundManager.seconds);
			}
			reader.addPause(0.3f);
			readScore();
			break;
		case Players.Four:
			StartCoroutine(FadeOut(Players.One));
			StartCoroutine(FadeOut(Players.Three));
			StartCoroutine(FadeOut(Players.Two));
			scores[3]++;
			updateScoreText();
			reader.stopReading();
			reader.addToQueue(soundManager.lowerRight);
			reader.addToQueue(soundManager.you_won);
			StartCoroutine(PlayWinSound(reader.getTime(), Players.Four));
			reader.addPause(0.4f);
			reader.addToQueue(soundManager.took_you);
			reader.readFloat(timer);
			if (timer == 1.0f) {
				reader.addToQueue(soundManager.second);
			}
			else {
				reader.addToQueue(soundManager.seconds);
			}
			reader.addPause(0.3f);
			readScore();
			break;
		default:
			break;
		}
		waitTime = reader.getTime();
		StopCoroutine("nextRound");
		StartCoroutine("nextRound");
	}

	/// <summary>
	/// Moves a single-player run to the next opponent once the current narration ends, with
	/// pause-aware waits before and after. It draws a new fight track and zeroes the scores. While
	/// level is below 4, it advances level, queues the introduction and instructions, and lets
	/// startChallenge switch to StartChallenge almost at once, since waitTime is 0. After the
	/// opponent at level 4, the fifth, the tournament is won.
	/// </summary>
	IEnumerator nextLevel() {
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		yield return new WaitForSeconds(reader.getTime());
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		randomMusic = Random.Range(0, musics.fightMusics.Length);
		resetScore();
		if (level < 4) {
			level++;
			reader.stopReading();
			waitTime = 0.0f;
			StopCoroutine("startChallenge");
			StartCoroutine("startChallenge");
			nextOpponent();
			reader.addPause(0.4f);
			if (isPC) {
				reader.addToQueue(soundManager.instruction_1_Player_c_pc);
			}
			else {
				reader.addToQueue(soundManager.instruction_1_Player_c);
			}
			reader.startReading();
		}
		else {
			StartCoroutine("winTournament");
		}
	}

	/// <summary>
	/// Runs after each round result. In single play it first saves with hasContinue set, and
	/// resumeRound repeats the same checks, so a save written here restores to the same outcome. If
	/// the game is paused when the wait ends, the coroutine stops; RepeatInstruction's RoundStart
	/// and RoundFinished cases restart play. Otherwise it checks for a match winner, and if there
	/// is none it announces the next round and starts startRound after that line.
	/// </summary>
	IEnumerator nextRound() {
		if (numPlayer == 1) {
			hasContinue = true;
			SaveGame();
		}
		yield return new WaitForSeconds(waitTime);
		if (PauseManager._instance.isPaused) {
			yield break;
		}
		// round already counts the finished round, so round + 1 is the round about to start: after
		// the first round, round is 1 and "round 2" is read.
		int roundToRead = round + 1;
		switch (numPlayer) {
		case 1:
			// The opponent reached 3, so the run ends: the save and bonus are cleared, the record
			// is checked, and the screen is left after the narration.
			if (scores[1] >= 3) {
				VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_TOURNAMENT);
				ClearSave();
				reader.stopReading();
				reader.addToQueue(soundManager.lost_Tournament);
				reader.addToQueue(soundManager.laughter);
				checkHighScore();
				reader.startReading();
				Invoke("DelayedLoadMain", reader.getTime());
				state = ST_State.GameOver;
			}
			else if (scores[0] < 3) {
				reader.stopReading();
				reader.addToQueue(soundManager.round);
				reader.readNumber(roundToRead);
				reader.startReading();
				state = ST_State.RoundStart;
				waitTime = reader.getTime();
				StartCoroutine("startRound");
			}
			else if (scores[0] >= 3) {
				// The player reached 3, and the match pays 5 x (level + 1) x round(10 - timer) x
				// (3 - opponent score), where timer is the reaction time of the last winning
				// press. Level 1, timer 0.4 s and an opponent on 1 point give 5 x 2 x 10 x 2 =
				// 200. The result is doubled when both bonus flags are set.
				int scoresEarned = 0;
				switch (scores[1]) {
				case 0:
					scoresEarned = 5 * (level + 1) * Mathf.RoundToInt(10.0f - timer) * 3;
					break;
				case 1:
					scoresEarned = 5 * (level + 1) * Mathf.RoundToInt(10.0f - timer) * 2;
					break;
				case 2:
					scoresEarned = 5 * (level + 1) * Mathf.RoundToInt(10.0f - timer) * 1;
					break;
				}
				if (visibleBonus && VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT]) {
					scoresEarned = scoresEarned * 2;
				}
				currentScore += scoresEarned;
				StartCoroutine("nextLevel");
			}
			break;
		// A multiplayer match ends as soon as any seat reaches 3.
		case 2:
			reader.stopReading();
			if (scores[0] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.upper);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
			}
			else if (scores[1] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.lower);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
			}
			else {
				reader.addToQueue(soundManager.round);
				reader.readNumber(roundToRead);
				reader.startReading();
				state = ST_State.RoundStart;
				waitTime = reader.getTime();
				StartCoroutine("startRound");
			}
			break;
		case 4:
			reader.stopReading();
			// Seats are checked in order, so if several reach 3 in the same round, the lowest
			// index is announced.
			if (scores[0] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.upperLeft);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
			}
			else if (scores[1] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.upperRight);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
			}
			else if (scores[2] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.lowerLeft);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
			}
			else if (scores[3] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.lowerRight);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
			}
			else {
				// No winner yet, so this round's list of early pressers is cleared before the next
				// round.
				resetLosePoint();
				reader.addToQueue(soundManager.round);
				reader.readNumber(roundToRead);
				reader.startReading();
				state = ST_State.RoundStart;
				waitTime = reader.getTime();
				StartCoroutine("startRound");
			}
			break;
		default:
			break;
		}
	}

	void resetLosePoint() {
		for (int i = 0; i < 4; i++) {
			losePoint[i] = false;
		}
	}

	/// <summary>
	/// Queues every player's score, using the singular word for exactly 1 and skipping seats that
	/// are out. It adds a 2 s pause with four players and starts the reader only if it is idle.
	/// Because it appends, callers queue their own lines first and then take waitTime from
	/// reader.getTime() to cover the whole sequence.
	/// </summary>
	void readScore() {
		switch (numPlayer) {
		case 1:
			reader.addToQueue(soundManager.you_have);
			reader.readNumber(scores[0]);
			if (scores[0] == 1) {
				reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
			}
			else {
				reader.addToQueue(soundManager.points);
			}
			reader.addPause(0.5f);
			reader.addToQueue(soundManager.your_Opponent_Has);
			reader.readNumber(scores[1]);
			if (scores[1] == 1) {
				reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
			}
			else {
				reader.addToQueue(soundManager.points);
			}
			break;
		case 2:
			if (isPC) {
				reader.addToQueue(soundManager.left);
			}
			else {
				reader.addToQueue(soundManager.upper);
			}
			reader.addToQueue(soundManager.you_have);
			reader.readNumber(scores[0]);
			if (scores[0] == 1) {
				reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
			}
			else {
				reader.addToQueue(soundManager.points);
			}
			reader.addPause(0.5f);
			if (isPC) {
				reader.addToQueue(soundManager.right);
			}
			else {
				reader.addToQueue(soundManager.lower);
			}
			reader.addToQueue(soundManager.you_have);
			reader.readNumber(scores[1]);
			if (scores[1] == 1) {
				reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
			}
			else {
				reader.addToQueue(soundManager.points);
			}
			break;
		case 4:
			if (!playerOutFlag[0]) {
				reader.addToQueue(soundManager.upperLeft);
				reader.addToQueue(soundManager.you_have);
				reader.readNumber(scores[0]);
				if (scores[0] == 1) {
					reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
				}
				else {
					reader.addToQueue(soundManager.points);
				}
			}
			if (!playerOutFlag[1]) {
				reader.addToQueue(soundManager.upperRight);
				reader.addToQueue(soundManager.you_have);
				reader.readNumber(scores[1]);
				if (scores[1] == 1) {
					reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
				}
				else {
					reader.addToQueue(soundManager.points);
				}
			}
			if (!playerOutFlag[2]) {
				reader.addToQueue(soundManager.lowerLeft);
				reader.addToQueue(soundManager.you_have);
				reader.readNumber(scores[2]);
				if (scores[2] == 1) {
					reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
				}
				else {
					reader.addToQueue(soundManager.points);
				}
			}
			if (!playerOutFlag[3]) {
				reader.addToQueue(soundManager.lowerRight);
				reader.addToQueue(soundManager.you_have);
				reader.readNumber(scores[3]);
				if (scores[3] == 1) {
					reader.addToQueue(soundManager.point[Random.Range(0, soundManager.point.Length)]);
				}
				else {
					reader.addToQueue(soundManager.points);
				}
			}
			break;
		default:
			break;
		}
		if (numPlayer == 4) {
			reader.addPause(2);
		}
		if (!reader.isPlaying) {
			reader.startReading();
		}
	}

	/// <summary>
	/// Ends a winning single-player run. Setting GameOver first stops manageGameState from handling
	/// game input. The save is cleared, the victory clip starts, and checkHighScore appends any
	/// record narration. After the reader's full time, with pause-aware waits, the screen is left
	/// 0.5 s later.
	/// </summary>
	IEnumerator winTournament() {
		state = ST_State.GameOver;
		ClearSave();

		reader.stopReading();
		reader.addToQueue(soundManager.won_Tournament);
		reader.startReading();

		checkHighScore();
		VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_TOURNAMENT);
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		yield return new WaitForSeconds(reader.getTime());
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		Invoke("DelayedLoadMain", 0.5f);
	}

	/// <summary>
	/// Leaves the game screen unless the game is paused; then the scheduled return is dropped, and
	/// RepeatInstruction's GameOver case can schedule it again.
	/// </summary>
	void DelayedLoadMain() {
		if (PauseManager._instance.isPaused) {
			return;
		}
		ScreenManager.Back();
	}

	/// <summary>
	/// Plays the short intro for the player count in the Welcome state. changeState moves on to
	/// startWithoutWelcome when the intro ends, unless a skip comes first.
	/// </summary>
	void startWelcome() {
		GlobalOverlay.DisableInfo();
		AmbienceManager.ChangeMusic(musics.instructionMusic);
		state = ST_State.Welcome;
		reader.stopReading();
		switch (numPlayer) {
		case 1:
			reader.addToQueue(soundManager.instruction_1_Player_a);
			break;
		case 2:
			reader.addToQueue(soundManager.instruction_2_Player_a);
			break;
		case 4:
			reader.addToQueue(soundManager.instruction_4_Player_a);
			break;
		default:
			break;
		}
		reader.startReading();
		StartCoroutine("changeState");
	}

	/// <summary>
	/// Like startWelcome, but in the Tutorial state and with the longer second instruction clip;
	/// one and two players on PC get the _pc variants.
	/// </summary>
	void tutorial() {
		GlobalOverlay.DisableInfo();
		AmbienceManager.ChangeMusic(musics.instructionMusic);
		state = ST_State.Tutorial;
		reader.stopReading();
		switch (numPlayer) {
		case 1:
			reader.addToQueue(soundManager.instruction_1_Player_a);
			reader.addPause(0.5f);
			if (isPC) {
				reader.addToQueue(soundManager.instruction_1_Player_b_pc);
			}
			else {
				reader.addToQueue(soundManager.instruction_1_Player_b);
			}
			break;
		case 2:
			reader.addToQueue(soundManager.instruction_2_Player_a);
			reader.addPause(0.5f);
			if (isPC) {
				reader.addToQueue(soundManager.instruction_2_Player_b_pc);
			}
			else {
				reader.addToQueue(soundManager.instruction_2_Player_b);
			}
			break;
		case 4:
			reader.addToQueue(soundManager.instruction_4_Player_a);
			reader.addPause(0.5f);
			reader.addToQueue(soundManager.instruction_4_Player_b);
			break;
		default:
			break;
		}
		reader.startReading();
		StartCoroutine("changeState");
	}

	/// <summary>
	/// Puts the game in StartChallenge, where manageGameState waits for a one-second hold and
	/// replays instructions after silence. In single play the current opponent is introduced first,
	/// so level must already be set.
	/// </summary>
	void startWithoutWelcome() {
		AmbienceManager.ChangeMusic(musics.instructionMusic);
		waitingForPlayers = true;
		state = ST_State.StartChallenge;
		timerText.text = "00:00";
		reader.stopReading();
		if (numPlayer == 1) {
			reader.addPause(0.5f);
			nextOpponent();
		}
		reader.addPause(0.5f);
		switch (numPlayer) {
		case 1:
			if (isPC) {
				reader.addToQueue(soundManager.instruction_1_Player_c_pc);
			}
			else {
				reader.addToQueue(soundManager.instruction_1_Player_c);
			}
			break;
		case 2:
			if (isPC) {
				reader.addToQueue(soundManager.instruction_2_Player_c_pc);
			}
			else {
				reader.addToQueue(soundManager.instruction_2_Player_c);
			}
			break;
		case 4:
			reader.addToQueue(soundManager.instruction_4_Player_c);
			break;
		default:
			break;
		}
		reader.startReading();
		GlobalOverlay.EnableInfo();
		AmbienceManager.ChangeMusic(musics.instructionMusic);
	}

	protected override void playSkipSound() {
		dingSound.clip = soundManager.skipSound;
		dingSound.Play();
	}

	/// <summary>
	/// Advances from the intro or tutorial when the player skips or when changeState's wait ends. A
	/// tutorial opened from the menu while a single-player save exists returns to the previous
	/// screen with the state set to NEW_GAME_FROM_TUTORIAL, instead of starting play here.
	/// </summary>
	protected override void skipToNext() {
		StopCoroutine("changeState");
		switch (state) {
		case ST_State.Welcome:
			startWithoutWelcome();
			break;
		case ST_State.Tutorial:
			if (SettingsManager.settings.state == SettingsManager.GameState.TUTORIAL &&
			    SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] &&
			    numPlayer == 1) {
				SettingsManager.settings.state = SettingsManager.GameState.NEW_GAME_FROM_TUTORIAL;
				ScreenManager.BackFromTutorial();
			}
			else {
				startWithoutWelcome();
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Waits for the queued narration, then advances. If the game is paused at that moment it does
	/// nothing, and RepeatInstruction's Welcome and Tutorial cases restart both the narration and
	/// this wait.
	/// </summary>
	IEnumerator changeState() {
		yield return new WaitForSeconds(reader.getTime());
		if (!PauseManager._instance.isPaused) {
			skipToNext();
		}
	}

	/// <summary>
	/// Begins a fresh match from StartChallenge: round is set to 0, "prepare to fight, round 1" is
	/// queued, and startRound waits for it before the gong.
	/// </summary>
	void StartRound() {
		GlobalOverlay.DisableGlobalOverlay();
		round = 0;
		reader.stopReading();
		reader.addToQueue(soundManager.prepare_To_Fight);
		reader.addPause(0.5f);
		reader.addToQueue(soundManager.round);
		reader.readNumber(round + 1);
		reader.startReading();
		waitTime = reader.getTime();
		state = ST_State.RoundStart;
		StopCoroutine("startRound");
		StartCoroutine("startRound");
	}

	/// <summary>
	/// Restarts play from the current scores; it is used when a saved match loads mid-level and
	/// when RepeatInstruction runs between rounds. It repeats nextRound's end-of-match checks but
	/// waits inline instead of using Invoke. If the match goes on, it reads the scores, fades the
	/// seats back in, announces round + 1 and runs the gong-and-clap sequence.
	/// </summary>
	IEnumerator resumeRound() {
		updateScoreText();
		reader.stopReading();
		switch (numPlayer) {
		case 1:
			if (scores[1] >= 3) {
				VisibleBonusManager.ResetBonus(SaveLoadManager.Games.SAMURAI_TOURNAMENT);
				ClearSave();
				reader.stopReading();
				reader.addToQueue(soundManager.lost_Tournament);
				reader.addToQueue(soundManager.laughter);
				checkHighScore();
				reader.startReading();
				state = ST_State.GameOver;
				yield return new WaitForSeconds(reader.getTime() + 0.5f);
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				DelayedLoadMain();
				yield break;
			}
			else if (scores[0] < 3) {
				state = ST_State.RoundStart;
			}
			else if (scores[0] >= 3) {
				// Scores the won match exactly as nextRound does; nextLevel starts only after the
				// current narration, with a pause-aware wait.
				int scoresEarned = 0;
				switch (scores[1]) {
				case 0:
					scoresEarned = 5 * (level + 1) * Mathf.RoundToInt(10.0f - timer) * 3;
					break;
				case 1:
					scoresEarned = 5 * (level + 1) * Mathf.RoundToInt(10.0f - timer) * 2;
					break;
				case 2:
					scoresEarned = 5 * (level + 1) * Mathf.RoundToInt(10.0f - timer) * 1;
					break;
				}
				if (visibleBonus && VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT]) {
					scoresEarned = scoresEarned * 2;
				}
				currentScore += scoresEarned;
				yield return new WaitForSeconds(reader.getTime());
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				StartCoroutine("nextLevel");
				yield break;
			}
			break;
		case 2:
			reader.stopReading();
			if (scores[0] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.upper);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				yield return new WaitForSeconds(reader.getTime() + 1.0f);
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				DelayedLoadMain();
				yield break;
			}
			else if (scores[1] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.lower);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				yield return new WaitForSeconds(reader.getTime() + 1.0f);
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				DelayedLoadMain();
				yield break;
			}
			else {
				state = ST_State.RoundStart;
				yield return new WaitForSeconds(reader.getTime() + 0.5f);
			}
			break;
		case 4:
			reader.stopReading();
			if (scores[0] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.upperLeft);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				yield return new WaitForSeconds(reader.getTime() + 1.0f);
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				DelayedLoadMain();
				yield break;
			}
			else if (scores[1] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.upperRight);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				yield return new WaitForSeconds(reader.getTime() + 1.0f);
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				DelayedLoadMain();
				yield break;
			}
			else if (scores[2] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.lowerLeft);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				yield return new WaitForSeconds(reader.getTime() + 1.0f);
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				DelayedLoadMain();
				yield break;
			}
			else if (scores[3] >= 3) {
				int rand = Random.Range(0, soundManager.well_Done.Length);
				reader.addToQueue(soundManager.well_Done[rand]);
				reader.addToQueue(soundManager.lowerRight);
				reader.addToQueue(soundManager.wins);
				reader.startReading();
				state = ST_State.GameOver;
				yield return new WaitForSeconds(reader.getTime() + 1.0f);
				while (PauseManager._instance.isPaused) {
					yield return null;
				}
				DelayedLoadMain();
				yield break;
			}
			else {
				resetLosePoint();
				state = ST_State.RoundStart;
				yield return new WaitForSeconds(reader.getTime() + 0.5f);
			}
			break;
		}
		readScore();
		resetPlayableColor();
		switch (numPlayer) {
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
		yield return new WaitForSeconds(reader.getTime());
		if (PauseManager._instance.isPaused) {
			yield break;
		}
		GlobalOverlay.DisableGlobalOverlay();
		reader.stopReading();
		reader.addToQueue(soundManager.round);
		reader.readNumber(round + 1);
		reader.startReading();
		yield return new WaitForSeconds(reader.getTime());

		// The gong opens the early phase. A press from here until the clap is handled by
		// checkDuelEarly as too fast.
		resetTimer();
		reader.stopReading();
		state = ST_State.DuelTimeEarly;
		duelStartTime = Time.time;
		reader.addToQueue(soundManager.gongSounds[Random.Range(0, soundManager.gongSounds.Length)]);
		reader.startReading();
		AmbienceManager.ChangeAmbience(musics.fightMusics[randomMusic]);
		// The clap comes 5 to 10 s after the gong.
		randomTime = Random.Range(5f, 10f);
		// From level 3 and round 3 of single play, a decoy plays with a 60% chance 2 to 5 s after
		// the gong. That wait comes before randomTime, so the clap then falls 7 to 15 s after the
		// gong. The decoy is skipped if an early press has already ended the phase.
		if (numPlayer == 1 && level > 2 && round > 2) {
			float randomChance = Random.Range(0.0f, 1.0f);
			float fakeTimer = Random.Range(2.0f, 5.0f);
			if (randomChance < 0.6f) {
				yield return new WaitForSeconds(fakeTimer);
				if (state == ST_State.DuelTimeEarly) {
					playFakeSound();
				}
			}
		}
		yield return new WaitForSeconds(randomTime);
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		// The clap fires only if no early press changed state meanwhile. duelStartTime moves to
		// the clap, and the window is timeThreshold[level] in single play or 10 s otherwise: with
		// a 1.5 s threshold and a clap at time t, the duel times out at t + 1.5.
		if (state == ST_State.DuelTimeEarly) {
			duelStartTime = Time.time;
			duelEndTime = duelStartTime + timeThreshold[level];
			if (numPlayer > 1) {
				duelEndTime = duelStartTime + 10.0f;
			}
			reader.stopReading();
			reader.addToQueue(soundManager.clapSound);
			reader.startReading();
			state = ST_State.DuelTime;
		}
	}

	/// <summary>
	/// Starts the duel once StartRound or nextRound has queued the round announcement. In single
	/// play it marks the game as skippable, so later new games go to the welcome instead of the
	/// tutorial, and then saves. startChallenge is stopped so it cannot set StartChallenge again
	/// over the duel.
	/// </summary>
	IEnumerator startRound() {
		if (numPlayer == 1) {
			if (!SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT]) {
				SaveLoadManager._instance.skippable[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = true;
			}
			SaveGame();
		}
		StopCoroutine("startChallenge");
		resetPlayableColor();
		switch (numPlayer) {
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
		// Waits for the round announcement. If paused then, the round does not start, and
		// RepeatInstruction's RoundStart case restarts it through resumeRound.
		yield return new WaitForSeconds(reader.getTime());
		if (PauseManager._instance.isPaused) {
			yield break;
		}
		resetTimer();
		reader.stopReading();
		state = ST_State.DuelTimeEarly;
		duelStartTime = Time.time;
		GlobalOverlay.DisableGlobalOverlay();
		reader.addToQueue(soundManager.gongSounds[Random.Range(0, soundManager.gongSounds.Length)]);
		reader.startReading();
		AmbienceManager.ChangeAmbience(musics.fightMusics[randomMusic]);
		randomTime = Random.Range(5f, 10f);
		// Same decoy and clap timing as in resumeRound.
		if (numPlayer == 1 && level > 2 && round > 2) {
			float randomChance = Random.Range(0.0f, 1.0f);
			float fakeTimer = Random.Range(2.0f, 5.0f);
			if (randomChance < 0.6f) {
				yield return new WaitForSeconds(fakeTimer);
				if (state == ST_State.DuelTimeEarly) {
					playFakeSound();
				}
			}
		}
		yield return new WaitForSeconds(randomTime);
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		if (state == ST_State.DuelTimeEarly) {
			duelStartTime = Time.time;
			duelEndTime = duelStartTime + timeThreshold[level];
			if (numPlayer > 1) {
				duelEndTime = duelStartTime + 10.0f;
			}
			reader.stopReading();
			reader.addToQueue(soundManager.clapSound);
			reader.startReading();
			state = ST_State.DuelTime;
		}
	}

	/// <summary>
	/// Shows info and plays instruction music, then, after waitTime and any pause, switches to
	/// StartChallenge with a cleared timer. The hold-to-start check begins only then.
	/// </summary>
	IEnumerator startChallenge() {
		GlobalOverlay.EnableInfo();
		AmbienceManager.ChangeMusic(musics.instructionMusic);
		waitingForPlayers = true;
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		yield return new WaitForSeconds(waitTime);
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		state = ST_State.StartChallenge;
		timerText.text = "00:00";
	}

	/// <summary>
	/// Queues the introduction of the opponent for the current level. It only appends and does not
	/// start the reader.
	/// </summary>
	void nextOpponent() {
		int rand = Random.Range(0, soundManager.nextOpponent.Length);
		reader.addPause(1.0f);
		reader.addToQueue(soundManager.ready_For_Next);
		reader.addPause(0.3f);
		reader.addToQueue(soundManager.nextOpponent[rand]);
		reader.addToQueue(soundManager.opponent_Introduction);
		reader.addToQueue(soundManager.opponents[level]);
	}

	/// <summary>
	/// Called once a hold reaches one second. It confirms with a ding and the player's area sound,
	/// and clears waitingForPlayers so checkButtonPress starts play in the same frame. All hold
	/// timers are zeroed, so no other seat triggers it again in that loop.
	/// </summary>
	void playerReady(Players whichPlayer) {
		dingSound.clip = soundManager.dingSound;
		dingSound.Play();
		PlayAreaSound(whichPlayer);
		waitingForPlayers = false;
		for (int i = 0; i < playerTimePressed.Length; i++) {
			playerTimePressed[i] = 0;
			playerButtonDown[i] = false;
		}
	}

	/// <summary>
	/// Plays a random losing cry for the player after delay seconds, holding off while paused both
	/// before and after the wait.
	/// </summary>
	IEnumerator playCrySound(Players player, float delay) {
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		yield return new WaitForSeconds(delay);
		while (PauseManager._instance.isPaused) {
			yield return null;
		}
		int random;
		switch (player) {
		case Players.One:
			random = Random.Range(0, soundManager.playerOneLose.Length);
			playerAudios[0].clip = soundManager.playerOneLose[random];
			playerAudios[0].Play();
			break;
		case Players.Two:
			random = Random.Range(0, soundManager.playerTwoLose.Length);
			playerAudios[1].clip = soundManager.playerTwoLose[random];
			playerAudios[1].Play();
			break;
		case Players.Three:
			random = Random.Range(0, soundManager.playerThreeLose.Length);
			playerAudios[2].clip = soundManager.playerThreeLose[random];
			playerAudios[2].Play();
			break;
		case Players.Four:
			random = Random.Range(0, soundManager.playerFourLose.Length);
			playerAudios[3].clip = soundManager.playerFourLose[random];
			playerAudios[3].Play();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Plays a random decoy clip in single play only; with one player the random seat index is 0.
	/// </summary>
	void playFakeSound() {
		if (numPlayer > 1) {
			return;
		}
		int randomPlayer = Random.Range(0, numPlayer);
		int randomSound = Random.Range(0, fakeSounds.Length);
		playerAudios[randomPlayer].clip = fakeSounds[randomSound];
		playerAudios[randomPlayer].Play();		
	}

	/// <summary>
	/// Gives feedback for a press. In single play the pan follows the mouse, Lerp(-1, 1, x /
	/// width): x = 480 on a 1920-wide screen pans to -0.5. Two players on PC are panned hard left
	/// and right, and four-player seats hard by column. It then changes the seat's color and plays
	/// a random hit clip.
	/// </summary>
	public void PlayAreaSound(Players player) {
		if (numPlayer == 1) {
			playerAudios[0].panStereo = Mathf.Lerp(-1.0f, 1.0f, Input.mousePosition.x / Screen.width);
		}
		if (isPC && numPlayer == 2) {
			switch (player) {
			case Players.One:
				playerAudios[0].panStereo = -1.0f;
				break;
			case Players.Two:
				playerAudios[1].panStereo = 1.0f;
				break;
			default:
				break;
			}
		}
		changeColor(player);
		switch (player) {
		case Players.One:
			int rand = Random.Range(0, soundManager.playerOneHit.Length);
			playerAudios[0].clip = soundManager.playerOneHit[rand];
			if (numPlayer == 4) {
				playerAudios[0].panStereo = -1.0f;
			}
			playerAudios[0].Play();
			break;
		case Players.Two:
			rand = Random.Range(0, soundManager.playerTwoHit.Length);
			playerAudios[1].clip = soundManager.playerTwoHit[rand];
			if (numPlayer == 4) {
				playerAudios[1].panStereo = 1.0f;
			}
			playerAudios[1].Play();
			break;
		case Players.Three:
			rand = Random.Range(0, soundManager.playerThreeHit.Length);
			playerAudios[2].clip = soundManager.playerThreeHit[rand];
			if (numPlayer == 4) {
				playerAudios[2].panStereo = -1.0f;
			}
			playerAudios[2].Play();
			break;
		case Players.Four:
			rand = Random.Range(0, soundManager.playerFourHit.Length);
			playerAudios[3].clip = soundManager.playerFourHit[rand];
			if (numPlayer == 4) {
				playerAudios[3].panStereo = 1.0f;
			}
			playerAudios[3].Play();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Alternates on each call between re-reading the start instructions and one of three shouts;
	/// Random.Range(0, 3) with integers yields 0, 1 or 2.
	/// </summary>
	void playIdleSound() {
		reader.stopReading();
		if (repeatInsteadOfIdle) {
			switch (numPlayer) {
			case 1:
				if (isPC) {
					reader.addToQueue(soundManager.instruction_1_Player_c_pc);
				}
				else {
					reader.addToQueue(soundManager.instruction_1_Player_c);
				}
				break;
			case 2:
				if (isPC) {
					reader.addToQueue(soundManager.instruction_2_Player_c_pc);
				}
				else {
					reader.addToQueue(soundManager.instruction_2_Player_c);
				}
				break;
			case 4:
				reader.addToQueue(soundManager.instruction_4_Player_c);
				break;
			default:
				break;
			}
		}
		else {
			int rand = Random.Range(0, 3);
			switch (rand) {
			case 0:
				reader.addToQueue(soundManager.japanese_Start);
				break;
			case 1:
				reader.addToQueue(soundManager.japanese_Faster);
				break;
			case 2:
				reader.addToQueue(soundManager.japanese_Come_On);
				break;
			default:
				break;
			}
		}
		repeatInsteadOfIdle = !repeatInsteadOfIdle;
		reader.startReading();
	}

	/// <summary>
	/// In single play index 0 is the player and index 1 the opponent.
	/// </summary>
	void initializeScore() {
		if (numPlayer < 4) {
			scores = new int[2];
		}
		else {
			scores = new int[4];
		}
	}

	/// <summary>
	/// Sets a fixed pan per seat; single play is left to the mouse-based pan in PlayAreaSound.
	/// </summary>
	void applyStereoPan() {
		switch (numPlayer) {
		case 1:
			break;
		case 2:
			playerAudios[0].panStereo = -0.5f;
			playerAudios[1].panStereo = 0.5f;
			break;
		case 4:
			playerAudios[0].panStereo = -1.0f;
			playerAudios[1].panStereo = 0.5f;
			playerAudios[2].panStereo = -0.5f;
			playerAudios[3].panStereo = 1.0f;
			break;
		default:
			break;
		}
	}

	void resetScore() {
		for (int i = 0; i < scores.Length; i++) {
			scores[i] = 0;
		}
		updateScoreText();
	}

	/// <summary>
	/// Advances the reaction timer each DuelTime frame, capped at the level limit in single play
	/// and at 10 s otherwise. It shows two whole digits, a colon and two hundredths: 3.456 formats
	/// as 3.46, is padded to 03.46 and shows as 03:46, because Substring(3) skips the decimal point
	/// at index 2.
	/// </summary>
	void updateTimer() {
		timer += Time.deltaTime;
		if (timer > timeThreshold[level] && numPlayer == 1) {
			timer = timeThreshold[level];
		}
		if (numPlayer > 1 && timer > 10.0f) {
		   timer = 10.0f;
		}
		string stringTimer = timer.ToString("F2");
		while (stringTimer.Length < 5) {
			stringTimer = "0" + stringTimer;
		}
		timerText.text = stringTimer.Substring(0, 2) + ":" + stringTimer.Substring(3);
	}

	void resetTimer() {
		timer = 0.0f;
		timerText.text = "00:00";
	}

	/// <summary>
	/// One and two players use only the upper-left and lower-right labels. In single play
	/// updateScoreText shows the opponent upper-left and the player lower-right.
	/// </summary>
	void initializeScoreText() {
		switch(numPlayer) {
		case 1:
			playerULImage.SetActive(true);
			playerLRImage.SetActive(true);
			playerUL.text = "0";
			playerLR.text = "0";
			break;
		case 2:
			playerULImage.SetActive(true);
			playerLRImage.SetActive(true);
			playerUL.text = "0";
			playerLR.text = "0";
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
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Fades a seat's graphics from alpha 1 to about 0 over 120 frames, lowering alpha by 1/120
	/// each frame and waiting out pauses. With two players each side covers two of the four
	/// graphics: a column on PC, a row otherwise. isFading is set during the fade and isFaded at
	/// its end.
	/// </summary>
	IEnumerator FadeOut(Players whichPlayer) {
		isFading[(int)whichPlayer] = true;
		int numFrames = 120;
		float alpha = 1;
		switch (numPlayer) {
		case 2:
			switch (whichPlayer) {
			case Players.One:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha -= 0.0083333333f;
					if (isPC) {
						graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
						graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
					}
					else {
						graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
						graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
					}
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Two:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha -= 0.0083333333f;
					if (isPC) {
						graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
						graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
					}
					else {
						graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
						graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
					}
					yield return new WaitForEndOfFrame();
				}
				break;
			default:
				break;
			}
			break;
		case 4:
			switch (whichPlayer) {
			case Players.One:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha -= 0.0083333333f;
					graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Two:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha -= 0.0083333333f;
					graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Three:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha -= 0.0083333333f;
					graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Four:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha -= 0.0083333333f;
					graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}
		isFading[(int)whichPlayer] = false;
		isFaded[(int)whichPlayer] = true;
	}

	/// <summary>
	/// The reverse of FadeOut from alpha 0 after resetColor; seats that are out are skipped and
	/// stay faded.
	/// </summary>
	IEnumerator FadeIn(Players whichPlayer) {
		if (playerOutFlag[(int)whichPlayer]) {
			yield break;
		}
		isFaded[(int)whichPlayer] = false;
		resetColor(whichPlayer);
		isFading[(int)whichPlayer] = true;
		int numFrames = 120;
		float alpha = 0;
		switch (numPlayer) {
		case 2:
			switch (whichPlayer) {
			case Players.One:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha += 0.0083333333f;
					if (isPC) {
						graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
						graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
					}
					else {
						graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
						graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
					}
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Two:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha += 0.0083333333f;
					if (isPC) {
						graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
						graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
					}
					else {
						graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
						graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
					}
					yield return new WaitForEndOfFrame();
				}
				break;
			default:
				break;
			}
			break;
		case 4:
			switch (whichPlayer) {
			case Players.One:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha += 0.0083333333f;
					graphic_4p_TL.color = new Color(graphic_4p_TL.color.r, graphic_4p_TL.color.g, graphic_4p_TL.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Two:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha += 0.0083333333f;
					graphic_4p_TR.color = new Color(graphic_4p_TR.color.r, graphic_4p_TR.color.g, graphic_4p_TR.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Three:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha += 0.0083333333f;
					graphic_4p_LL.color = new Color(graphic_4p_LL.color.r, graphic_4p_LL.color.g, graphic_4p_LL.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			case Players.Four:
				for (int i = 0; i < numFrames; i++) {
					while (PauseManager._instance.isPaused) {
						yield return null;
					}
					alpha += 0.0083333333f;
					graphic_4p_LR.color = new Color(graphic_4p_LR.color.r, graphic_4p_LR.color.g, graphic_4p_LR.color.b, alpha);
					yield return new WaitForEndOfFrame();
				}
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}
		isFading[(int)whichPlayer] = false;
	}

	/// <summary>
	/// One or two players change color on a press. Four-player seats instead reset their color on
	/// release, which checkResetColor does not cover for four players.
	/// </summary>
	void checkChangeColor() {
		switch(numPlayer) {
		case 1:
			if (playerOne == PlayerInput.Pressed) {
				changeColor(Players.One);
			}
			break;
		case 2:
			if (playerOne == PlayerInput.Pressed) {
				changeColor(Players.One);
			}
			if (playerTwo == PlayerInput.Pressed) {
				changeColor(Players.Two);
			}
			break;
		case 4:
			if (playerOne == PlayerInput.Up) {
				resetColor(Players.One);
			}
			if (playerTwo == PlayerInput.Up) {
				resetColor(Players.Two);
			}
			if (playerThree == PlayerInput.Up) {
				resetColor(Players.Three);
			}
			if (playerFour == PlayerInput.Up) {
				resetColor(Players.Four);
			}
			break;
		}
	}

	void checkResetColor() {
		switch(numPlayer) {
		case 1:
			if (playerOne == PlayerInput.Up) {
				resetColor(Players.One);
			}
			break;
		case 2:
			if (playerOne == PlayerInput.Up) {
				resetColor(Players.One);
			}
			if (playerTwo == PlayerInput.Up) {
				resetColor(Players.Two);
			}
			break;
		}
	}

	/// <summary>
	/// Seats that are out show OUT instead of their negative score.
	/// </summary>
	void updateScoreText() {
		switch (numPlayer) {
		case 1:
			playerUL.text = "" + scores[1];
			playerLR.text = "" + scores[0];
			break;
		case 2:
			playerUL.text = "" + scores[0];
			playerLR.text = "" + scores[1];
			break;
		case 4:
			playerUL.text = "" + scores[0];
			playerUR.text = "" + scores[1];
			playerLL.text = "" + scores[2];
			playerLR.text = "" + scores[3];
			if (playerOutFlag[0]) {
				playerUL.text = "OUT";
			}
			if (playerOutFlag[1]) {
				playerUR.text = "OUT";
			}
			if (playerOutFlag[2]) {
				playerLL.text = "OUT";
			}
			if (playerOutFlag[3]) {
				playerLR.text = "OUT";
			}
			break;
		default:
			break;
		}
	}

	void checkAreaSound() {
		if (playerOne == PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
		}
		if (playerTwo == PlayerInput.Pressed) {
			PlayAreaSound(Players.Two);
		}
		if (playerThree == PlayerInput.Pressed) {
			PlayAreaSound(Players.Three);
		}
		if (playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.Four);
		}
	}

	/// <summary>
	/// While the InfoManager or the reader is playing, the silence counter stays at 0. After 25 s
	/// of silence it plays an idle line and counts again from 0.
	/// </summary>
	void manageRepeat() {
		if (InfoManager._instance.isPlaying() || reader.isPlaying) {
			repeatTime = 0.0f;
			return;
		}
		if (repeatTime < repeatThreshold) {
			repeatTime += Time.deltaTime;
		}
		else {
			repeatTime = 0.0f;
			playIdleSound();
		}
	}

	void resetPlayableColor() {
		if (!playerOutFlag[0]) {
			resetColor(Players.One);
		}
		if (!playerOutFlag[1]) {
			resetColor(Players.Two);
		}
		if (!playerOutFlag[2]) {
			resetColor(Players.Three);
		}
		if (!playerOutFlag[3]) {
			resetColor(Players.Four);
		}
	}

	/// <summary>
	/// Hold-to-start detection for Welcome, StartChallenge and RoundFinished. A press marks a
	/// button held and plays its area sound, a release clears it, held buttons add Time.deltaTime
	/// each frame, and one second in total calls playerReady. Once ready, RoundFinished skips the
	/// remaining narration by restarting nextRound with no wait; any other state starts a match
	/// with StartRound.
	/// </summary>
	void checkButtonPress() {
		if (playerOne == PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			playerButtonDown[0] = true;
		}
		else if (playerOne == PlayerInput.Up) {
			playerButtonDown[0] = false;
		}
		if (playerTwo == PlayerInput.Pressed) {
			PlayAreaSound(Players.Two);
			playerButtonDown[1] = true;
		}
		else if (playerTwo == PlayerInput.Up) {
			playerButtonDown[1] = false;
		}
		if (playerThree == PlayerInput.Pressed) {
			PlayAreaSound(Players.Three);
			playerButtonDown[2] = true;
		}
		else if (playerThree == PlayerInput.Up) {
			playerButtonDown[2] = false;
		}
		if (playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.Four);
			playerButtonDown[3] = true;
		}
		else if (playerFour == PlayerInput.Up) {
			playerButtonDown[3] = false;
		}

		if (playerButtonDown[0]) {
			playerTimePressed[0] += Time.deltaTime;
		}
		if (playerButtonDown[1]) {
			playerTimePressed[1] += Time.deltaTime;
		}
		if (playerButtonDown[2]) {
			playerTimePressed[2] += Time.deltaTime;
		}
		if (playerButtonDown[3]) {
			playerTimePressed[3] += Time.deltaTime;
		}

		for (int i = 0; i < playerTimePressed.Length; i++) {
			if (playerTimePressed[i] >= 1.0f) {
				playerReady((Players)i);
			}
		}

		if (!waitingForPlayers) {
			resetPlayableColor();
			if (state == ST_State.RoundFinished) {
				reader.stopReading();
				waitTime = 0.0f;
				StopCoroutine("nextRound");
				StartCoroutine("nextRound");
			}
			else {
				StartRound();
			}
			waitingForPlayers = true;
		}

		// reset playerTimePressed if player release butotns
		if (playerOne == PlayerInput.Up && waitingForPlayers) {
			playerTimePressed[0] = 0.0f;
		}
		if (playerTwo == PlayerInput.Up && waitingForPlayers) {
			playerTimePressed[1] = 0.0f;
		}
		if (playerThree == PlayerInput.Up && waitingForPlayers) {
			playerTimePressed[2] = 0.0f;
		}
		if (playerFour == PlayerInput.Up && waitingForPlayers) {
			playerTimePressed[3] = 0.0f;
		}
	}

	/// <summary>
	/// Any press before the clap goes to tooFast. With four players, several seats pressing in one
	/// frame each call it in turn.
	/// </summary>
	void checkDuelEarly() {
		switch (numPlayer) {
		case 1:
			if (playerOne == PlayerInput.Pressed) {
				PlayAreaSound(Players.One);
				tooFast(Players.One);
			}
			break;
		case 2:
			if (playerOne == PlayerInput.Pressed) {
				PlayAreaSound(Players.One);
				tooFast(Players.One);
			}
			if (playerTwo == PlayerInput.Pressed) {
				PlayAreaSound(Players.Two);
				tooFast(Players.Two);
			}
			break;
		case 4:
			if (playerOne == PlayerInput.Pressed) {
				PlayAreaSound(Players.One);
				tooFast(Players.One);
			}
			if (playerTwo == PlayerInput.Pressed) {
				PlayAreaSound(Players.Two);
				tooFast(Players.Two);
			}
			if (playerThree == PlayerInput.Pressed) {
				PlayAreaSound(Players.Three);
				tooFast(Players.Three);
			}
			if (playerFour == PlayerInput.Pressed) {
				PlayAreaSound(Players.Four);
				tooFast(Players.Four);
			}
			break;
		}
	}

	/// <summary>
	/// Runs each DuelTime frame. When Time.time reaches duelEndTime the round ends as a timeout: a
	/// draw with several players, a loss in single play, each replacing the nextRound started here.
	/// Presses are then checked. In single play a press wins and adds the reaction time to
	/// totalTime. With two players a lone presser wins, and both pressing in one frame is a draw
	/// with no points.
	/// </summary>
	void checkDuel() {
		if (Time.time >= duelEndTime) {
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
			round++;
			StartCoroutine("nextRound");
			if (numPlayer > 1) {
				draw();
			}
			else {
				tooSlow();
			}
		}

		switch (numPlayer) {
		case 1:
			if (playerOne == PlayerInput.Pressed) {
				PlayAreaSound(Players.One);
				totalTime += timer;
				playerWin(Players.One);
				round++;
				state = ST_State.RoundFinished;
				GlobalOverlay.EnableGlobalOverlay();
				GlobalOverlay.DisableInfo();
			}
			break;
		case 2:
			if (playerOne == PlayerInput.Pressed && 
				playerTwo != PlayerInput.Pressed) {
				PlayAreaSound(Players.One);
				playerWin(Players.One);
				round++;
				state = ST_State.RoundFinished;
				GlobalOverlay.EnableGlobalOverlay();
				GlobalOverlay.DisableInfo();
			}
			if (playerTwo == PlayerInput.Pressed && 
			    playerOne != PlayerInput.Pressed) {
				PlayAreaSound(Players.Two);
				playerWin(Players.Two);
				round++;
				state = ST_State.RoundFinished;
				GlobalOverlay.EnableGlobalOverlay();
				GlobalOverlay.DisableInfo();
			}
			if (playerOne == PlayerInput.Pressed && 
				playerTwo == PlayerInput.Pressed) {
				PlayAreaSound(Players.One);
				PlayAreaSound(Players.Two);
				round++;
				drawPressed();
				GlobalOverlay.EnableGlobalOverlay();
				GlobalOverlay.DisableInfo();
			}
			break;
		case 4:
			manageFourPlayerInput();
			break;
		}
	}

	/// <summary>
	/// Each branch sets the state of all four seats, so exactly one branch matches any of the 15
	/// non-empty press sets in a frame. All four pressing is a draw with no points. Two or three
	/// pressing together each gain a point, and the round is narrated as a draw. A lone presser
	/// wins through playerWin. Seats that are out have input Null and never count as pressed.
	/// </summary>
	void manageFourPlayerInput() {
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			PlayAreaSound(Players.Two);
			PlayAreaSound(Players.Three);
			PlayAreaSound(Players.Four);
			drawPressed();
			round++;
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour != PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			PlayAreaSound(Players.Two);
			PlayAreaSound(Players.Three);
			// Joint hits add points directly and refresh the labels before drawPressed reads the
			// scores out.
			scores[0]++;
			scores[1]++;
			scores[2]+=1;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree != PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			PlayAreaSound(Players.Two);
			PlayAreaSound(Players.Four);
			scores[0]++;
			scores[1]++;
			scores[3]++;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo != PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			PlayAreaSound(Players.Four);
			PlayAreaSound(Players.Three);
			scores[0]++;
			scores[3]++;
			scores[2]+=1;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne != PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.Four);
			PlayAreaSound(Players.Two);
			PlayAreaSound(Players.Three);
			scores[3]++;
			scores[1]++;
			scores[2]+=1;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne != PlayerInput.Pressed &&
		    playerTwo != PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.Three);
			PlayAreaSound(Players.Four);
			scores[3]++;
			scores[2]+=1;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne != PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree != PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.Four);
			PlayAreaSound(Players.Two);
			scores[3]++;
			scores[1]+=1;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne != PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour != PlayerInput.Pressed) {
			PlayAreaSound(Players.Three);
			PlayAreaSound(Players.Two);
			scores[2]++;
			scores[1]+=1;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo != PlayerInput.Pressed &&
		    playerThree != PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			PlayAreaSound(Players.Four);
			scores[0]++;
			scores[3]++;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo != PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour != PlayerInput.Pressed) {
			PlayAreaSound(Players.Three);
			PlayAreaSound(Players.One);
			scores[0]++;
			scores[2]+=1;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree != PlayerInput.Pressed &&
		    playerFour != PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			PlayAreaSound(Players.Two);
			scores[1]++;
			scores[0]++;
			drawPressed();
			round++;
			updateScoreText();
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne == PlayerInput.Pressed &&
		    playerTwo != PlayerInput.Pressed &&
		    playerThree != PlayerInput.Pressed &&
		    playerFour != PlayerInput.Pressed) {
			PlayAreaSound(Players.One);
			playerWin(Players.One);
			round++;
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne != PlayerInput.Pressed &&
		    playerTwo == PlayerInput.Pressed &&
		    playerThree != PlayerInput.Pressed &&
		    playerFour != PlayerInput.Pressed) {
			PlayAreaSound(Players.Two);
			playerWin(Players.Two);
			round++;
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne != PlayerInput.Pressed &&
		    playerTwo != PlayerInput.Pressed &&
		    playerThree == PlayerInput.Pressed &&
		    playerFour != PlayerInput.Pressed) {
			PlayAreaSound(Players.Three);
			playerWin(Players.Three);
			round++;
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
		if (playerOne != PlayerInput.Pressed &&
		    playerTwo != PlayerInput.Pressed &&
		    playerThree != PlayerInput.Pressed &&
		    playerFour == PlayerInput.Pressed) {
			PlayAreaSound(Players.Four);
			playerWin(Players.Four);
			round++;
			state = ST_State.RoundFinished;
			GlobalOverlay.EnableGlobalOverlay();
		}
	}

	/// <summary>
	/// Narrates a joint hit with the reaction time and the scores, sets RoundFinished and starts
	/// nextRound once that narration ends.
	/// </summary>
	void drawPressed() {
		reader.stopReading();
		reader.addPause(0.5f);
		reader.addToQueue(soundManager.draw);
		reader.addToQueue(soundManager.took_you);
		reader.readFloat(timer);
		reader.addToQueue(soundManager.seconds);
		readScore();
		state = ST_State.RoundFinished;
		waitTime = reader.getTime();
		StartCoroutine("nextRound");
	}

	/// <summary>
	/// Handles a multiplayer timeout. Once two timeouts have been counted, the next one ends the
	/// match. Before that it announces that everyone was too slow, reads the scores, and restarts
	/// nextRound to wait for the narration.
	/// </summary>
	void draw() {
		StopCoroutine("nextRound");
		if (numDraws >= 2) {
			reader.stopReading();
			reader.addToQueue(soundManager.youre_All_Out);
			reader.startReading();
			state = ST_State.GameOver;
			Invoke("DelayedLoadMain", reader.getTime() + 1.0f);
		}
		else {
			numDraws++;
			reader.stopReading();
			reader.addToQueue(soundManager.you_Were_All_Too_Slow);
			readScore();
			waitTime = reader.getTime();
			StartCoroutine("nextRound");
		}
	}

	/// <summary>
	/// Dispatches per-frame work by state. Welcome, StartChallenge and RoundFinished check for
	/// holds, only StartChallenge repeats instructions, and the early phase catches early presses.
	/// DuelTime runs the timer and handles hits. GameOver does nothing, so input cannot restart
	/// play while the ending narration runs.
	/// </summary>
	void manageGameState() {
		switch(state) {
		case ST_State.Welcome:
			checkButtonPress();
			checkAreaSound();
			break;
		case ST_State.Tutorial:
			checkAreaSound();
			break;
		case ST_State.StartChallenge:
			manageRepeat();
			checkAreaSound();
			checkButtonPress();
			break;
		case ST_State.RoundStart:
			checkResetColor();
			break;
		case ST_State.DuelTimeEarly:
			checkResetColor();
			checkDuelEarly();
			break;
		case ST_State.DuelTime:
			updateTimer();
			checkDuel();
			break;
		case ST_State.RoundFinished:
			checkButtonPress();
			break;
		case ST_State.GameOver:
			break;
		case ST_State.HighScore:
			HighScoreInputCheck();
			break;
		default:
			break;
		}
	}
}
