// Samurai Dojo: SD_GameManager and ISamurai as the host's SamuraiDojo scene wires them, opened from the menus
// as a menu entry opens it (settings.state and numPlayer, then ScreenManager.LoadGame).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public static class SamuraiKit
{
    /// <summary>Boots to the menus, lets `save` change the saved game, and opens the game through its menus (four players: on a phone).</summary>
    public static T Open<T>(string scene, SettingsManager.GameState state, int players, Action<SaveLoadManager> save = null) where T : ISamurai
    {
        // Four players are offered only on a phone, so the boot is an Android one exactly when
        // players is 4.
        TestKit.ToMain(android: players == 4);
        save?.Invoke(SaveLoadManager._instance);
        bool dojo = scene == "SamuraiDojo";
        // Samurai Dojo is one entry right of Memory, and the Tournament two.
        for (int i = 0; i < (dojo ? 1 : 2); i++) TestKit.Type("key RightArrow");
        TestKit.Type("wait 1", "key Return", "wait 1");
        // players / 2 RightArrows pick the players entry: 1 gives none, 2 gives one and 4 gives
        // two.
        for (int i = 0; i < players / 2; i++) TestKit.Type("key RightArrow");
        TestKit.Type("key Return", "wait 1");
        // the game menu: Continue (only with a saved game), New game, Tutorial, High score
        var entries = new List<SettingsManager.GameState> { SettingsManager.GameState.NEW_GAME, SettingsManager.GameState.TUTORIAL, SettingsManager.GameState.HIGH_SCORE };
        // The entry list is rebuilt to count how many RightArrows reach the state. With a saved
        // game, HIGH_SCORE is index 3. A state not in the list gives IndexOf -1, so no arrow is
        // sent and the first entry is picked.
        if (SaveLoadManager._instance.hasContinue[(int)(dojo ? SaveLoadManager.Games.SAMURAI_DOJO : SaveLoadManager.Games.SAMURAI_TOURNAMENT)])
            entries.Insert(0, SettingsManager.GameState.CONTINUE);
        for (int i = 0; i < entries.IndexOf(state); i++) TestKit.Type("key RightArrow");
        TestKit.Type("wait 1", "key Return");
        Assert.Equal(scene, Engine.CurrentScene);
        // The manager is fetched as ISamurai and cast to T, and the cast throws if the game's
        // manager is of another type.
        return (T)GameObject.FindWithTag("GameManager").GetComponent<ISamurai>();
    }

    public static void RunUntil(Func<bool> done, float seconds = 40)
    {
        // At 30 steps per second, up to seconds * 30 steps run, stopping early once done is true.
        // The final check fails with the time limit in its message.
        for (int i = 0; i < seconds * 30 && !done(); i++) Engine.Step();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    /// <summary>Was the clip played (a name ending in _ stands for any of its numbered clips)?</summary>
    public static bool Said(string clip, int from = 0)
    {
        // A name ending in _ gets no space, so "Gong_" matches any numbered Gong clip, while
        // "Ding" matches only itself.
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
        // A new game opens in the tutorial state and reaches StartChallenge on its own.
        Assert.Equal(ST_State.Tutorial, game.state);
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);

        // Holding the centre for 1.2 seconds at StartChallenge gets the Ding and leads on to the
        // duel.
        TestKit.Type("hold 640 360 1.2");
        Assert.True(SamuraiKit.Said("Ding"));
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        Assert.True(SamuraiKit.Said("Opponent_1") && SamuraiKit.Said("Prepare_To_Fight") && SamuraiKit.Said("Gong_"));
        // Twelve clicks during DuelTime are the hits that are spoken back as Numbers_12.
        SamuraiKit.Clicks(12);
        SamuraiKit.RunUntil(() => SamuraiKit.Said("Ready_For_Next"));
        Assert.True(SamuraiKit.Said("Numbers_12") && SamuraiKit.Said("You_Won"));
        Assert.True(SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_DOJO]);
        // Winning the first level saves a continue at level 1.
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
        // DuelTimeEarly is the time before the gong, so a tap now is too fast.
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTimeEarly);

        TestKit.Type("click 640 360", "wait 4");

        Assert.Equal(ST_State.GameOver, game.state);
        Assert.True(SamuraiKit.Said("Your_Opponent_Wins"));
        Assert.False(SamuraiKit.Said("Gong_"));
        Assert.False(SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_DOJO]);
        // no new high score: the final score is still spoken, before the menu
        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 20);
        Assert.True(SamuraiKit.Said("Samurai_2_Final_Score") && SamuraiKit.Said("Numbers_0") && SamuraiKit.Said("Points"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void WinningTheLastLevelReadsTheFinalScoreAndSavesANewHighScore()
    {
        // The saved state has level 4 and 100 points with a continue, so Continue opens the final
        // battle.
        SD_GameManager game = SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.CONTINUE, 1, save => {
            save.SD_Level = 4;
            save.SD_CurrentScore = 100;
            save.hasContinue[(int)SaveLoadManager.Games.SAMURAI_DOJO] = true;
        });
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);
        TestKit.Type("hold 640 360 1.2");
        Assert.True(SamuraiKit.Said("Samurai_2_Final_Battle"));
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        SamuraiKit.Clicks(31);

        SamuraiKit.RunUntil(() => SamuraiKit.Said("NewHighScore"));

        Assert.True(SamuraiKit.Said("Samurai_2_Final_Win") && SamuraiKit.Said("Samurai_2_Final_Score"));
        // The bound 100 + 31 * 5 = 255 counts the saved 100 plus at least 5 points per click.
        Assert.True(SaveLoadManager.LoadScore(SaveLoadManager.Games.SAMURAI_DOJO).gameScores[0] >= 100 + 31 * 5);
        Assert.False(SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_DOJO]);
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
        // In the first round each player scores two hits, which ties it. In the next round A once
        // and L twice decide it, giving totals of 3 and 4.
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
        // The clip just before Wins names the winner, the lower player.
        Assert.Contains("play Lower ", Engine.Log[wins - 1]);
        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 20);
        TestKit.NoExceptions();
    }

    [Fact]
    public void FourPlayersOneOutTappingBeforeTheNextGongIsNotCountedOutAgain()
    {
        SD_GameManager game = SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.NEW_GAME, 4);
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);
        TestKit.Type("hold 300 500 1.2");
        // nobody hits in the first duel: a tie, then rounds whose gong comes a second or more after they start
        SamuraiKit.RunUntil(() => SamuraiKit.Said("Tie_"));
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTimeEarly);
        // The first tap before the gong puts that player out. The next wait reaches the early
        // phase of a later round, where the same player taps again.
        TestKit.Type("click 320 540");
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTimeEarly);

        TestKit.Type("click 320 540");

        Assert.Equal(ST_State.DuelTimeEarly, game.state);
        // The second early tap does not put the player out again, so Out_Of_Challenge is printed
        // once.
        Assert.Single(TestKit.Printed("play Out_Of_Challenge"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void TheHighScoreIsReadAgainOnReturnSpaceOrADoubleClick()
    {
        SamuraiKit.Open<SD_GameManager>("SamuraiDojo", SettingsManager.GameState.HIGH_SCORE, 1);
        Assert.Single(TestKit.Printed("play NoScoreSaved"));

        TestKit.Type("wait 1", "key Return", "wait 1", "key Space", "wait 1", "click 640 360", "wait 1", "dclick 640 360", "wait 1");

        // The first reading plus Return, Space and the double click make 4. The single click adds
        // none.
        Assert.Equal(4, TestKit.Printed("play NoScoreSaved").Length);
        TestKit.NoExceptions();
    }
}
