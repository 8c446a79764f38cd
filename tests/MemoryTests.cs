// Memory: the Memory scene as the host builds it, reached from the main menu through the host's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each fact starts from the main menu through TestKit.ToMain and reads results from Engine.Log.
/// Before an action it notes the log length, so TestKit.Printed with that index checks only the
/// lines printed after it.
/// </summary>
public class MemoryTests
{
    /// <summary>
    /// The manager is looked up by tag on every call instead of being kept, so callers get the one
    /// in whichever Memory scene is loaded now, as after Continue reopens the game.
    /// </summary>
    internal static MemoryGameManager Game()
    {
        return GameObject.FindWithTag("GameManager").GetComponent<MemoryGameManager>();
    }

    /// <summary>Double-clicks a box where its grid placed it, then lets door and animal play.</summary>
    internal static void Open(Memory_Box box)
    {
        // The code treats the anchored position as an offset from the screen centre and adds half
        // the screen to get the pixel point that dclick takes. For example, a box at (-200, 100)
        // on a 1280x720 screen is double-clicked at 440 460.
        Vector2 p = ((RectTransform)box.transform).anchoredPosition;
        TestKit.Type("dclick " + (Screen.width / 2f + p.x) + " " + (Screen.height / 2f + p.y), "wait 1.5");
    }

    /// <summary>Memory (the first main-menu entry) → New game, through the welcome and the intro to the first level.</summary>
    internal static MemoryGameManager NewGame()
    {
        // Return passes the welcome, the second Return picks New game, and the pointer is parked
        // in the centre. The waits let the welcome and intro clips play, which the first fact
        // checks from log index 0.
        TestKit.Type("key Return", "wait 1", "key Return", "wait 2", "move 640 360", "wait 1");
        // Opening the tutorial box is the intro step that leads on to the first level. The extra
        // wait after Open's own gives the rest of the intro time to play.
        Open(Game().tutorialBox.boxes[0]);
        TestKit.Type("wait 3");
        return Game();
    }

    static void ClearLevel(MemoryGameManager game, int level)
    {
        // Grouping by animalStored makes one group per animal, and ToList fixes the groups before
        // any box is opened. The first and last box of a group are a matching pair only if each
        // animal sits in exactly two boxes, so three pairs mean six opens and three tries.
        foreach (var pair in game.boxManagers[level].boxes.GroupBy(b => b.animalStored).ToList())
        {
            Open(pair.First());
            Open(pair.Last());
        }
        // The wait lets the level-end clips play and the next level appear before the caller
        // checks boxes or sounds.
        TestKit.Type("wait 6");
    }

    static void Heard(int from, params string[] clips)
    {
        // The space after the clip name stops a name from matching a longer one that starts with
        // it. For example, "play Memory_Tries " does not match a Memory_Tries_2 line.
        foreach (string clip in clips) Assert.True(TestKit.Printed("play " + clip + " ", from).Length > 0, clip + " not heard");
    }

    [Fact]
    public void NewGameClearsALevelContinuesItAndALostGameLeavesAHighScoreForTheNextRun()
    {
        string data = TestKit.ToMain();
        MemoryGameManager game = NewGame();
        Heard(0, "Memory_Welcome", "Memory_Introduction_1_pc", "wood_door_knock_01_one_Knock", "Memory_Introduction_2_pc",
            "cat_meow_09", "Memory_Introduction_3", "Memory_Box_Ammount_6");

        Memory_Box[] boxes = game.boxManagers[0].boxes;
        int at = Engine.Log.Count;
        Open(boxes[0]);
        // This opens a box with a different animal, so the pair fails and both doors open and slam
        // again: two of each sound.
        Open(boxes.First(b => b.animalStored != boxes[0].animalStored));
        Assert.Equal(2, TestKit.Printed("play household_door_slam_02", at).Length);
        Assert.Equal(2, TestKit.Printed("play household_door_open", at).Length);

        at = Engine.Log.Count;
        ClearLevel(game, 0);
        Heard(at, "sweep_magical_03", "Memory_Finish_Level", "Memory_Tries", "Memory_Box_Ammount_8");
        // Boxes of a cleared pair are deactivated, so after ClearLevel every box of the level is
        // inactive.
        Assert.All(boxes, b => Assert.False(b.gameObject.activeSelf));

        TestKit.Type("key Escape", "wait 2");
        Assert.Equal("Main", Engine.CurrentScene);
        // Leaving with Escape mid-game keeps a continue flag for Memory, which makes Continue the
        // first entry of its menu.
        Assert.True(SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.MEMORY]);
        at = Engine.Log.Count;
        TestKit.Type("key Return", "wait 2");   // Continue, the first entry now
        Heard(at, "Memory_Box_Ammount_8");
        Assert.True(Game().boxManagers[1].gameObject.activeSelf);

        at = Engine.Log.Count;
        TestKit.Type("wait 160");               // loseThreshold of the second level
        Assert.NotEmpty(TestKit.Printed("play Memory_Easter_Egg_", at));   // idle play
        Heard(at, "Memory_Tries", "points", "Memory_New_Highscore");
        Assert.Equal("Main", Engine.CurrentScene);
        // gameScores[0] is taken as the best score saved for Memory.
        long best = SaveLoadManager.LoadScore(SaveLoadManager.Games.MEMORY).gameScores[0];
        Assert.True(best > 0);

        // Booting again with the data string the first ToMain returned keeps the score saved above
        // for the menus to read after the restart.
        TestKit.ToMain(data);
        at = Engine.Log.Count;
        // After the lost game there is no Continue entry, so two RightArrows from New game reach
        // High score.
        TestKit.Type("key Return", "wait 1", "key RightArrow", "key RightArrow", "wait 1", "key Return", "wait 5");
        Assert.Single(TestKit.Printed("text ScoreText: " + best + " POINTS", at));
        Heard(at, "Highscores_The_highiest", "points");
        TestKit.NoExceptions();
    }

    [Fact]
    public void ALevelClearedWithMoreThanTwiceTheExpectedTriesAddsNoPoints()
    {
        TestKit.ToMain();
        MemoryGameManager game = NewGame();
        Memory_Box[] boxes = game.boxManagers[0].boxes;
        Memory_Box other = boxes.First(b => b.animalStored != boxes[0].animalStored);
        for (int i = 0; i < 11; i++) { Open(boxes[0]); Open(other); }   // with the three pairs 14 tries, the expected being 6
        ClearLevel(game, 0);
        Assert.True(game.boxManagers[1].gameObject.activeSelf);
        // 14 tries is more than twice the expected 6, so the score stays 0 even though the level
        // is cleared and the next one is shown.
        Assert.Equal(0, SaveLoadManager._instance.Memory_totalScore);
        TestKit.NoExceptions();
    }

    [Fact]
    public void WinningTheLastLevelWithoutANewHighScoreEndsTheGameAndGoesBack()
    {
        TestKit.ToMain();
        // The state is set directly: level 5 with a continue flag, and a saved best of 10000000
        // that the win here does not beat.
        SaveLoadManager._instance.Memory_level = 5;
        SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.MEMORY] = true;
        SaveLoadManager.SaveGame(SaveLoadManager.Games.MEMORY, new HighScore(new long[] { 10000000 }, new float[1]));
        // Return opens Memory and the second Return picks Continue, the first entry now that a
        // continue exists.
        TestKit.Type("key Return", "wait 1", "key Return", "wait 2");
        MemoryGameManager game = Game();
        Assert.True(game.boxManagers[5].gameObject.activeSelf);

        int at = Engine.Log.Count;
        ClearLevel(game, 5);
        TestKit.Type("wait 10");
        Heard(at, "Memory_Finish_all");
        // Neither of these clips may play when the score is no new high score.
        Assert.Empty(TestKit.Printed("Memory_Finish_Game_2", at).Concat(TestKit.Printed("Memory_Finish_Game_3", at)));
        Assert.Equal("Main", Engine.CurrentScene);
        // Finishing the last level clears the continue flag and leaves the saved best untouched.
        Assert.False(SaveLoadManager._instance.hasContinue[(int)SaveLoadManager.Games.MEMORY]);
        Assert.Equal(10000000, SaveLoadManager.LoadScore(SaveLoadManager.Games.MEMORY).gameScores[0]);
        TestKit.NoExceptions();
    }
}
