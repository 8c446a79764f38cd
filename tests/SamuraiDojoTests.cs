// J9 Samurai Dojo: SD_GameManager and ISamurai as the host's SamuraiDojo scene wires them, opened from the menus
// as a menu entry opens it (settings.state and numPlayer, then ScreenManager.LoadGame).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public static class SamuraiKit
{
    /// <summary>Boots to the menus (settings saved: no calibration), lets `save` change the saved game, opens the game.</summary>
    public static T Open<T>(string scene, SettingsManager.GameState state, int players, Action<SaveLoadManager> save = null) where T : ISamurai
    {
        string data = TestKit.Reset();
        SettingsManager.SaveSettings();
        TestKit.Boot(data);
        RunUntil(() => Engine.CurrentScene == "Main", 30);
        TestKit.Type("wait 1");
        save?.Invoke(SaveLoadManager._instance);
        SettingsManager.settings.state = state;
        SettingsManager.settings.numPlayer = players;
        ScreenManager.LoadGame(scene);
        TestKit.Type("wait 0");
        return (T)GameObject.FindWithTag("GameManager").GetComponent<ISamurai>();
    }

    public static void RunUntil(Func<bool> done, float seconds = 40)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++) Engine.Step();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    /// <summary>Was the clip played (a name ending in _ stands for any of its numbered clips)?</summary>
    public static bool Said(string clip, int from = 0)
    {
        return TestKit.Printed("play " + clip + (clip.EndsWith("_") ? "" : " "), from).Length > 0;
    }

    public static void Clicks(int n, float x = 640, float y = 360)
    {
        for (int i = 0; i < n; i++) TestKit.Type("click " + x + " " + y);
    }
}

public class SamuraiDojoTests
{
    [Fact]
    public void OnePlayerHoldsWinsTheFirstLevelHearsTheNextAnnouncedThenEscapes()
    {
        SD_GameManager game = SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.NEW_GAME, 1);
        Assert.Equal(ST_State.Tutorial, game.state);
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);

        TestKit.Type("hold 640 360 1.2");
        Assert.True(SamuraiKit.Said("Ding"));
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        Assert.True(SamuraiKit.Said("Opponent_1") && SamuraiKit.Said("Prepare_To_Fight") && SamuraiKit.Said("Gong_"));
        SamuraiKit.Clicks(12);
        SamuraiKit.RunUntil(() => SamuraiKit.Said("Ready_For_Next"));
        Assert.True(SamuraiKit.Said("Numbers_12") && SamuraiKit.Said("You_Won"));
        Assert.True(SaveLoadManager._instance.hasContinue[4]);
        Assert.Equal(1, SaveLoadManager._instance.SD_Level);

        TestKit.Type("key Escape", "wait 3");
        Assert.Equal("Main", Engine.CurrentScene);
        TestKit.NoExceptions();
    }

    [Fact]
    public void PressingBeforeTheGongIsTooFastAndTheGameIsLost()
    {
        SD_GameManager game = SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.NEW_GAME, 1);
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);
        TestKit.Type("hold 640 360 1.2");
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTimeEarly);

        TestKit.Type("click 640 360", "wait 4");

        Assert.Equal(ST_State.GameOver, game.state);
        Assert.True(SamuraiKit.Said("Your_Opponent_Wins"));
        Assert.False(SamuraiKit.Said("Gong_"));
        Assert.False(SaveLoadManager._instance.hasContinue[4]);
        // no new high score: the final score is still spoken, before the menu
        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 20);
        Assert.True(SamuraiKit.Said("Samurai_2_Final_Score") && SamuraiKit.Said("Numbers_0") && SamuraiKit.Said("Points"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void ContinueResumesTheSavedLevel()
    {
        SD_GameManager game = SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.CONTINUE, 1, save => {
            save.SD_Level = 2;
            save.hasContinue[4] = true;
        });
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);
        Assert.Equal("20", game.playerUL.text);

        TestKit.Type("hold 640 360 1.2", "wait 3");

        Assert.True(SamuraiKit.Said("Opponent_3"));
        Assert.False(SamuraiKit.Said("Introduction_1_Player_a"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void WinningTheLastLevelReadsTheFinalScoreAndSavesANewHighScore()
    {
        SD_GameManager game = SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.CONTINUE, 1, save => {
            save.SD_Level = 4;
            save.SD_CurrentScore = 100;
            save.hasContinue[4] = true;
        });
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);
        TestKit.Type("hold 640 360 1.2");
        Assert.True(SamuraiKit.Said("Samurai_2_Final_Battle"));
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        SamuraiKit.Clicks(31);

        SamuraiKit.RunUntil(() => SamuraiKit.Said("NewHighScore"));

        Assert.True(SamuraiKit.Said("Samurai_2_Final_Win") && SamuraiKit.Said("Samurai_2_Final_Score"));
        Assert.True(SaveLoadManager.LoadScore(SaveLoadManager.Games.SAMURAI_DOJO).gameScores[0] >= 100 + 31 * 5);
        Assert.False(SaveLoadManager._instance.hasContinue[4]);
        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 20);
        TestKit.NoExceptions();
    }

    [Fact]
    public void TwoPlayersTiedFightAnotherRoundThenTheMostHitsWin()
    {
        SD_GameManager game = SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.NEW_GAME, 2);
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);
        TestKit.Type("hold 300 360 1.2");
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        TestKit.Type("key A", "key L", "click 300 360", "click 900 360");

        SamuraiKit.RunUntil(() => SamuraiKit.Said("Tie_"));
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        Assert.True(SamuraiKit.Said("Numbers_2"));
        TestKit.Type("key A", "key L", "key L");

        SamuraiKit.RunUntil(() => SamuraiKit.Said("Wins"));
        Assert.Equal(ST_State.GameOver, game.state);
        Assert.Equal("3", game.playerUL.text);
        Assert.Equal("4", game.playerLR.text);
        int wins = Engine.Log.FindIndex(l => l.Contains("play Wins "));
        Assert.Contains("play Lower ", Engine.Log[wins - 1]);
        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 20);
        TestKit.NoExceptions();
    }

    [Fact]
    public void TheHighScoreIsReadAgainOnReturnSpaceOrADoubleClick()
    {
        SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.HIGH_SCORE, 1);
        Assert.Single(TestKit.Printed("play NoScoreSaved"));

        TestKit.Type("wait 1", "key Return", "wait 1", "key Space", "wait 1", "click 640 360", "wait 1", "dclick 640 360", "wait 1");

        Assert.Equal(4, TestKit.Printed("play NoScoreSaved").Length);
        TestKit.NoExceptions();
    }
}
