// Samurai Tournament: ST_GameManager and ISamurai as the host's SamuraiTournament scene wires them, opened
// from the menus as a menu entry opens it (helpers in SamuraiDojoTests.cs).
using UnityEngine;
using Xunit;

public class SamuraiTournamentTests
{
    [Fact]
    public void OnePlayerSkipsTheTutorialWinsARoundToAPointLosesOneByPressingTooEarlyThenEscapes()
    {
        // NEW_GAME with one player starts in the Tutorial state, and the five clicks below skip
        // it; the "Skip" clip and the move to StartChallenge confirm the skip.
        ST_GameManager game = SamuraiKit.Open<ST_GameManager>("SamuraiTournament", SettingsManager.GameState.NEW_GAME, 1);
        Assert.Equal(ST_State.Tutorial, game.state);
        SamuraiKit.Clicks(5);
        Assert.True(SamuraiKit.Said("Skip"));
        Assert.Equal(ST_State.StartChallenge, game.state);
        // The first opponent is announced as Opponent_1 before the hold starts the duel.
        SamuraiKit.RunUntil(() => SamuraiKit.Said("Opponent_1"));

        // A 1.2 second hold starts the challenge, and the test waits for DuelTime, reached after
        // the gong and clap clips, when a press counts as a win.
        TestKit.Type("hold 640 360 1.2");
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        Assert.True(SamuraiKit.Said("Gong_") && SamuraiKit.Said("Clap"));
        // A click in DuelTime wins the round, and the single player's score is shown in playerLR,
        // so one win reads "1".
        TestKit.Type("click 640 360");
        Assert.True(SamuraiKit.Said("You_Won"));
        Assert.Equal("1", game.playerLR.text);

        // DuelTimeEarly is the window before the signal; a click then gives the point to the
        // opponent, whose score is shown in playerUL.
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTimeEarly);
        TestKit.Type("click 640 360");
        SamuraiKit.RunUntil(() => SamuraiKit.Said("Your_Opponent_Gets_Point"));
        Assert.Equal("1", game.playerUL.text);
        // After two rounds the progress is already saved: the continue flag is set and
        // ST_TotalTime is still below one second.
        Assert.True(SaveLoadManager._instance.ST_TotalTime < 1f);
        Assert.True(SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT]);

        // Escape leaves the tournament, and the three second wait lets Main load.
        TestKit.Type("key Escape", "wait 3");
        Assert.Equal("Main", Engine.CurrentScene);
        TestKit.NoExceptions();
    }

    [Fact]
    public void ContinueResumesTheRoundAndTheOpponentsThirdPointLosesTheTournamentKeepingTheHighScore()
    {
        // The callback fills the save before the scene reads it: level 1, round 3, a score of 1 to
        // 2, a current score of 50, and the continue flag.
        ST_GameManager game = SamuraiKit.Open<ST_GameManager>("SamuraiTournament", SettingsManager.GameState.CONTINUE, 1, save => {
            save.ST_Level = 1;
            save.ST_Round = 3;
            save.ST_MyScore = 1;
            save.ST_OpponentScore = 2;
            save.ST_CurrentScore = 50;
            save.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = true;
        });
        // The resumed round shows the opponent's 2 in playerUL and reads the round as Numbers_4,
        // one past the saved round index 3.
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTimeEarly);
        Assert.Equal("2", game.playerUL.text);
        Assert.True(SamuraiKit.Said("Numbers_4"));

        // An early click gives the opponent a third point, which loses the tournament; the saved
        // current score of 50 is then announced as a new high score.
        TestKit.Type("click 640 360");
        SamuraiKit.RunUntil(() => SamuraiKit.Said("NewHighScore"));

        Assert.True(SamuraiKit.Said("Lost_Tournament"));
        // The 50 becomes the top entry of the tournament's score table, and the continue flag is
        // cleared, so a lost tournament cannot be resumed.
        Assert.Equal(50, SaveLoadManager.LoadScore(SaveLoadManager.Games.SAMURAI_TOURNAMENT).gameScores[0]);
        Assert.False(SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT]);
        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 20);
        TestKit.NoExceptions();
    }

    [Fact]
    public void ContinueInTheFirstRoundOfALevelMeetsThatLevelsOpponent()
    {
        // Round 0 of level 1 is the first round of that level, so the opponent announced is
        // Opponent_2, one above the level index.
        ST_GameManager game = SamuraiKit.Open<ST_GameManager>("SamuraiTournament", SettingsManager.GameState.CONTINUE, 1, save => {
            save.ST_Level = 1;
            save.ST_Round = 0;
            save.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = true;
        });
        // The wait accepts either name so that a wrong opponent fails the assert below instead of
        // timing out.
        SamuraiKit.RunUntil(() => SamuraiKit.Said("Opponent_2") || SamuraiKit.Said("Opponent_3"));
        Assert.True(SamuraiKit.Said("Opponent_2"));
        Assert.Equal(ST_State.StartChallenge, game.state);
        TestKit.NoExceptions();
    }

    [Fact]
    public void HoldingAfterTheLevelsThirdWinGoesOnToTheNextOpponentOnce()
    {
        // Round 4 with a score of 2 to 1, so the click in DuelTime below gives the player the
        // level's third win.
        ST_GameManager game = SamuraiKit.Open<ST_GameManager>("SamuraiTournament", SettingsManager.GameState.CONTINUE, 1, save => {
            save.ST_Level = 1;
            save.ST_Round = 4;
            save.ST_MyScore = 2;
            save.ST_OpponentScore = 1;
            save.hasContinue[(int)SaveLoadManager.Games.SAMURAI_TOURNAMENT] = true;
        });
        SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
        TestKit.Type("click 640 360");
        // The log index is taken after the win, so only the lines printed from the hold onward are
        // checked.
        int from = Engine.Log.Count;

        // After the hold and ten seconds the game is back in StartChallenge for the next opponent,
        // and no "play Round " line was printed, so the hold does not also start a round.
        TestKit.Type("hold 640 360 1.2", "wait 10");

        Assert.Equal(ST_State.StartChallenge, game.state);
        Assert.Empty(TestKit.Printed("play Round ", from));
        TestKit.NoExceptions();
    }

    [Fact]
    public void TwoPlayersNobodyPressingEachRoundIsAnnouncedOnceAndTheThirdDrawEndsTheGame()
    {
        // With two players and no presses every round ends without a point; the third such round
        // ends the game with Youre_All_Out.
        SamuraiKit.Open<ST_GameManager>("SamuraiTournament", SettingsManager.GameState.NEW_GAME, 2);
        TestKit.Type("wait 3", "hold 320 360 1.2");

        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 120);

        Assert.True(SamuraiKit.Said("Youre_All_Out"));
        // Exactly three "play Round " lines show that each round was announced once.
        Assert.Equal(3, TestKit.Printed("play Round ").Length);
        TestKit.NoExceptions();
    }

    [Fact]
    public void TwoPlayersOnPcTheRightKeyWinsThreeRoundsEachScoreReadToItsEnd()
    {
        ST_GameManager game = SamuraiKit.Open<ST_GameManager>("SamuraiTournament", SettingsManager.GameState.NEW_GAME, 2);
        TestKit.Type("wait 3", "hold 320 360 1.2");
        // Round 1 ends with "Point_" and rounds 2 and 3 with "Points ", so after round 2 the
        // reading is You_Have, Numbers_2, Points, then the next clip.
        string[] ends = { "Point_", "Points ", "Points " };
        for (int round = 1; round <= 3; round++)
        {
            SamuraiKit.RunUntil(() => game.state == ST_State.DuelTime);
            int from = Engine.Log.Count;
            // On PC the L key is the right player's key.
            TestKit.Type("key L");
            // The wait ends on either the next Round clip or Well_Done_, which follows the third
            // win.
            SamuraiKit.RunUntil(() => SamuraiKit.Said("Round", from) || SamuraiKit.Said("Well_Done_", from));
            // the reading after the round ends with the right player's score, then what comes next
            string[] read = TestKit.Printed("(NumberReader)", from);
            Assert.Contains("play You_Have ", read[read.Length - 4]);
            Assert.Contains("play Numbers_" + round + " ", read[read.Length - 3]);
            Assert.Contains("play " + ends[round - 1], read[read.Length - 2]);
        }
        Assert.Equal("3", game.playerLR.text);
        TestKit.NoExceptions();
    }

    [Fact]
    public void FourPlayersPressingTooEarlyGoOutAndTheLastOneWins()
    {
        // Every player out of the three who press early does so twice, which puts that player out.
        ST_GameManager game = SamuraiKit.Open<ST_GameManager>("SamuraiTournament", SettingsManager.GameState.NEW_GAME, 4);
        SamuraiKit.RunUntil(() => game.state == ST_State.StartChallenge);
        TestKit.Type("hold 300 500 1.2");
        // taps in the upper left, upper right and lower left quarters
        foreach (string tap in new[] { "320 540", "320 540", "960 540", "960 540", "320 180", "320 180" })
        {
            SamuraiKit.RunUntil(() => game.state == ST_State.DuelTimeEarly);
            TestKit.Type("click " + tap);
        }
        // The player shown in playerUL reads OUT and the first click area is switched off.
        Assert.Equal("OUT", game.playerUL.text);
        Assert.False(game.fourPlayerClickArea[0].activeSelf);

        SamuraiKit.RunUntil(() => SamuraiKit.Said("Wins"));
        int wins = Engine.Log.FindIndex(l => l.Contains("play Wins "));
        // The clip just before "play Wins " names the winner, LowerRight, the only player who
        // never pressed.
        Assert.Contains("play LowerRight ", Engine.Log[wins - 1]);
        Assert.Equal(ST_State.GameOver, game.state);
        SamuraiKit.RunUntil(() => Engine.CurrentScene == "Main", 20);
        TestKit.NoExceptions();
    }
}
