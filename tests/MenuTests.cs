// The menus of the Main scene and the Credits scene, driven through the host's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// After TestKit.ToMain the cursor is on Memory. Counted in RightArrows from there, the entries
/// used are 1 Samurai Dojo, 2 Samurai Tournament, 3 Labyrinth, 6 Settings, 7 the menu tutorial, 8
/// Credits and 9 Donation.
/// </summary>
public class MenuTests
{
    // Corners of the overlay on the 1280x720 screen (squares of 144 px).
    const string BackCorner = "72 648";

    /// <summary>
    /// A one-second wait follows every key, unlike Right, which sends all its arrows back to back
    /// and waits once at the end.
    /// </summary>
    static void Keys(params string[] keys)
    {
        foreach (string key in keys) TestKit.Type("key " + key, "wait 1");
    }

    static void Right(int times)
    {
        for (int i = 0; i < times; i++) TestKit.Type("key RightArrow");
        TestKit.Type("wait 1");
    }

    /// <summary>
    /// Returns the current log length, for Printed and Heard to search only the lines that follow.
    /// </summary>
    static int Mark() { return Engine.Log.Count; }

    static void Heard(int from, params string[] clips)
    {
        // The space after the name keeps a clip from matching a longer name that starts with it.
        foreach (string clip in clips) Assert.NotEmpty(TestKit.Printed("play " + clip + " ", from));
    }

    [Fact]
    public void BrowsingMovesSpeaksOpensSubMenusAndComesBack()
    {
        TestKit.ToMain();
        Heard(0, "MainMenu_Welcome");

        int at = Mark();
        // Memory is the first entry, so LeftArrow only sounds the left edge.
        Keys("LeftArrow");
        Heard(at, "Menu_Edge_Left");
        // A left-to-right swipe moves on to Samurai Dojo, a single click in the centre repeats the
        // current entry, and the reverse swipe goes back to Memory.
        TestKit.Type("swipe 400 360 900 360", "wait 1");
        Heard(at, "Menu_Swipe", "Entry_SamuraiDojo");
        at = Mark();
        TestKit.Type("click 640 360", "wait 1");
        Heard(at, "Entry_SamuraiDojo");
        at = Mark();
        TestKit.Type("swipe 900 360 400 360", "wait 1");
        Heard(at, "Entry_Memory");

        Right(3);
        at = Mark();
        Keys("Return");
        Heard(at, "Screen_LabyrinthMenu");
        at = Mark();
        Keys("Escape");
        Heard(at, "Overlay_Return", "Screen_MainMenu");
        // Escape returns to the main menu with the cursor still on the entry that was opened,
        // Labyrinth at index 3.
        Assert.Equal(3, ScreenManager.GetScreen().GetButtonIndex());

        at = Mark();
        // Space and a double click in the centre open the entry as Return does. A double click in
        // the back corner and Backspace go back as Escape does.
        Keys("Space");
        Heard(at, "Screen_LabyrinthMenu");
        at = Mark();
        TestKit.Type("dclick " + BackCorner, "wait 1");
        Heard(at, "Screen_MainMenu");
        at = Mark();
        TestKit.Type("dclick 640 360", "wait 1");
        Heard(at, "Screen_LabyrinthMenu");
        at = Mark();
        Keys("Backspace");
        Heard(at, "Screen_MainMenu");

        // Ten RightArrows from here land on the exit entry. A double click there plays Exit_App
        // and sets Engine.QuitRequested.
        Right(10);
        at = Mark();
        TestKit.Type("dclick 640 360", "wait 2");
        Heard(at, "Exit_App");
        Assert.True(Engine.QuitRequested);
        TestKit.NoExceptions();
    }

    [Fact]
    public void SettingsChangeTheVolumesAndComeBackAfterARestart()
    {
        string data = TestKit.ToMain();
        Right(6);
        Keys("Return");
        Assert.True(SettingsManager.settings.isSettingsScreen);

        int at = Mark();
        // DownArrow on the first settings entry lowers the voice volume one step, spoken as 9.
        Keys("DownArrow");
        Heard(at, "Number_9");
        Keys("RightArrow");
        at = Mark();
        // After RightArrow moves to the effects entry, the vertical swipe lowers that volume in
        // the same way.
        TestKit.Type("swipe 640 600 640 200", "wait 1");
        Heard(at, "Settings_Effects_Down", "Number_9");
        Right(4);
        at = Mark();
        // Four entries on, DownArrow turns the border sound off. The next RightArrow and DownArrow
        // turn vibration off, which is checked after the restart.
        Keys("DownArrow");
        Heard(at, "Border_Off");
        Keys("RightArrow", "DownArrow");
        Keys("Escape");

        Assert.False(SettingsManager.settings.isSettingsScreen);
        // The AudioManager's sources are indexed by SOURCE_QUEUE, so the voice and effects volumes
        // are read from their own sources. The spoken 9 matches 0.9.
        AudioSource[] sources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        Assert.Equal(0.9f, sources[(int)SOURCE_QUEUE.VOICE].volume, 3);
        Assert.Equal(0.9f, sources[(int)SOURCE_QUEUE.SOUND_EFFECTS].volume, 3);

        TestKit.ToMain(data);
        Assert.Equal(0.9f, SettingsManager.settings.getVolume(SettingsManager.VolumeType.VOICE), 3);
        Assert.Equal(0.9f, SettingsManager.settings.getVolume(SettingsManager.VolumeType.SFX), 3);
        Assert.False(SettingsManager.settings.borderSoundOn);
        Assert.True(SettingsManager.settings.isVibrationOff);
        // After the restart the welcome clip plays at the saved voice volume, 0.9.
        Assert.Single(TestKit.Printed("play MainMenu_Welcome (MenuAudioManager) pan 0 pitch 1 vol 0.9"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void TheMenuTutorialRunsItsStates()
    {
        TestKit.ToMain();
        Right(7);
        int at = Mark();
        Keys("Return");
        Heard(at, "MenuTutorial_Calibration");

        // A double tap after the calibration clip starts the three swipe prompts.
        TestKit.Type("wait 2", "dclick 640 360", "wait 2");
        Heard(at, "MenuTutorial_Swipe_1", "MenuTutorial_Swipe_2", "MenuTutorial_Swipe_3");
        at = Mark();
        // The swipe passes the swipe step, which plays Tutorial_Progress and starts the Select
        // step.
        TestKit.Type("swipe 320 360 900 360", "wait 1");
        Heard(at, "Tutorial_Progress", "MenuTutorial_Select");
        at = Mark();
        TestKit.Type("click 640 360", "wait 1");
        Assert.Empty(TestKit.Printed("MenuTutorial_Return", at));   // one click does not pass the Select step
        TestKit.Type("wait 1", "dclick 640 360", "wait 1");
        Heard(at, "MenuTutorial_Return");

        at = Mark();
        // The back corner leaves the tutorial for the main menu.
        TestKit.Type("dclick " + BackCorner, "wait 1");
        Heard(at, "Screen_MainMenu");
        TestKit.NoExceptions();
    }

    [Fact]
    public void TheMenuTutorialLeftAfterOneTapWaitsForADoubleTapWhenOpenedAgain()
    {
        TestKit.ToMain();
        Right(7);
        Keys("Return");
        // This runs the tutorial up to the Select step and taps once. Escape then leaves and
        // Return reopens it, with no input after that.
        TestKit.Type("wait 2", "dclick 640 360", "wait 2", "swipe 320 360 900 360", "wait 1", "click 640 360", "wait 1");
        Keys("Escape", "Return");
        int at = Mark();
        TestKit.Type("wait 4");
        Assert.Empty(TestKit.Printed("MenuTutorial_Swipe", at));   // the one tap before is no double tap
        TestKit.NoExceptions();
    }

    [Fact]
    public void GameMenusSetTheStateAndLoadTheGame()
    {
        TestKit.ToMain();
        SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = true;   // a tournament saved before
        Right(2);
        Keys("Return", "Return");   // the Samurai Tournament, one player
        // With Continue present, High score is three entries past New game.
        Right(3);
        Keys("Return");
        Assert.Equal(SettingsManager.GameState.HIGH_SCORE, SettingsManager.settings.state);
        // Choosing High score sets the state before the tournament scene is loaded.
        Assert.Single(TestKit.Printed("scene SamuraiTournament"));

        // The tutorial of a game with a continue ends in StartNewGame, which starts it anew.
        Keys("Escape");
        TestKit.Type("wait 2");
        Keys("LeftArrow", "Return");   // back on High score, the entry it left
        Assert.Equal(SettingsManager.GameState.TUTORIAL, SettingsManager.settings.state);
        // RunUntil steps the engine up to 90 seconds until the tutorial asks to start a new game.
        SamuraiKit.RunUntil(() => TestKit.Printed("play Screen_StartNewGame").Length > 0, 90);
        Keys("Return");
        Assert.Equal(SettingsManager.GameState.NEW_GAME_FROM_TUTORIAL, SettingsManager.settings.state);
        // The scene was loaded once for High score, once for the tutorial and once now for the new
        // game.
        Assert.Equal(3, TestKit.Printed("scene SamuraiTournament").Length);
        TestKit.NoExceptions();
    }

    [Fact]
    public void SamuraiMenusSetThePlayersAndLeaveFourPlayersToPhones()
    {
        TestKit.ToMain();
        Right(1);
        Keys("Return");
        Assert.NotEmpty(TestKit.Printed("play Screen_SDPlayersMenu_PC"));
        // On the desktop the Samurai Dojo players menu offers two choices, so RightArrow picks two
        // players.
        Assert.Equal(2, ScreenManager.GetScreen().buttons.Length);
        Keys("RightArrow", "Return");
        Assert.Equal(2, SettingsManager.settings.numPlayer);
        Assert.NotEmpty(TestKit.Printed("play Screen_SDMenu2_TwoPlayers"));
        Keys("Return");
        Assert.Equal(SettingsManager.GameState.NEW_GAME, SettingsManager.settings.state);
        Assert.Single(TestKit.Printed("scene SamuraiDojo"));

        TestKit.ToMain(android: true);
        Right(2);
        Keys("Return");
        Assert.NotEmpty(TestKit.Printed("play Screen_STPlayersMenu "));
        // On a phone the tournament players menu has a third choice, four players.
        Keys("RightArrow", "RightArrow", "Return");
        Assert.Equal(4, SettingsManager.settings.numPlayer);
        Assert.NotEmpty(TestKit.Printed("play Screen_STMenu2_FourPlayers"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void AGameMenuLeftOnItsLastEntryOpensForTwoPlayersWithoutTheContinue()
    {
        TestKit.ToMain();
        SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = true;
        Right(2);
        Keys("Return", "Return");   // the Samurai Tournament, one player: Continue, New game, Tutorial, High score
        // Three RightArrows leave the one-player menu on High score, its last entry.
        Right(3);
        Keys("Escape", "RightArrow", "Return");   // two players: no Continue
        Assert.NotEmpty(TestKit.Printed("play Screen_STMenu2_TwoPlayers (MenuAudioManager) pan -1 "));
        // The two-player menu has no Continue and opens on index 0, not on the entry left in the
        // other menu.
        Assert.Equal(0, ScreenManager.GetScreen().GetButtonIndex());
        TestKit.NoExceptions();
    }

    [Fact]
    public void CreditsScrollStopWhileHeldAndGoBack()
    {
        TestKit.ToMain();
        Right(8);
        Keys("Return");
        Assert.Equal("Credits", Engine.CurrentScene);
        RectTransform text = GameObject.Find("CreditsText").GetComponent<RectTransform>();
        float y = text.anchoredPosition.y;
        TestKit.Type("wait 2");
        // The credits scroll by increasing the text's anchored y.
        Assert.True(text.anchoredPosition.y > y);

        // The mouse is held down, and the first wait lets the scroll stop before y is taken, so
        // the later check compares two held frames.
        Engine.MouseDown(640, 360);
        TestKit.Type("wait 1");
        y = text.anchoredPosition.y;
        TestKit.Type("wait 3");
        Assert.Equal(y, text.anchoredPosition.y);
        // Releasing the mouse lets the scroll go on.
        Engine.MouseUp(640, 360);
        TestKit.Type("wait 4");
        Assert.True(text.anchoredPosition.y > y);

        int at = Mark();
        Keys("Escape");
        TestKit.Type("wait 1");
        Assert.Equal("Main", Engine.CurrentScene);
        Heard(at, "Screen_MainMenu");
        // Back from Credits, the cursor is again on the Credits entry, index 8.
        Assert.Equal(8, ScreenManager.GetScreen().GetButtonIndex());

        Keys("Return");
        at = Mark();
        // Credits reopened and left alone go back to the main menu by themselves within this wait.
        TestKit.Type("wait 131");
        Assert.Equal("Main", Engine.CurrentScene);
        Heard(at, "Screen_MainMenu");
        TestKit.NoExceptions();
    }

    [Fact]
    public void DonationKeepsFourHundredOnAndroidAndAThousandElsewhere()
    {
        // The same steps run once per platform, and only the amount on the single button differs.
        foreach (bool android in new[] { false, true })
        {
            TestKit.ToMain(android: android);
            Right(9);
            Keys("Return");
            GameObject[] buttons = ScreenManager.GetScreen().buttons;
            Assert.Single(buttons);
            Assert.Equal(android ? "$400" : "$1000", buttons[0].GetComponentInChildren<Text>().text);
            int at = Mark();
            // The wait comes before the click, and the centre click speaks the one button's entry.
            TestKit.Type("wait 1", "click 640 360", "wait 1");
            Heard(at, android ? "Entry_Donate400" : "Entry_Donate1000");
        }
        TestKit.NoExceptions();
    }
}
