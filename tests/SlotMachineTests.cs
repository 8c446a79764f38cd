// Slot machine: the winnings table speaks its clips and goes back; leaving the SlotMachine scene keeps a better
// high score and returns to the menu.
using UnityEngine;
using Xunit;

public class SlotMachineTests
{
    [Fact]
    public void EscapeKeepsTheWinningsAsHighScoreAndReturnsToTheMenu()
    {
        TestKit.ToMain();
        // Four RightArrow presses select the slot machine in Main, and the second Return enters
        // the SlotMachine scene.
        TestKit.Type("key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow", "wait 1", "key Return", "wait 1", "key Return", "wait 1");
        Assert.Equal("SlotMachine", Engine.CurrentScene);

        // The winnings are set directly, and Escape must store them as the high score.
        SaveLoadManager._instance.slotMoney = 1500;
        int at = Engine.Log.Count;
        TestKit.Type("key Escape", "wait 2");

        Assert.Equal("Main", Engine.CurrentScene);
        // The menu's screen clip plays again on the return to Main.
        Assert.NotEmpty(TestKit.Printed("play Screen_SlotMachineMenu", at));
        Assert.Equal(1500, SaveLoadManager.LoadScore(SaveLoadManager.Games.SLOT_MACHINE).gameScores[0]);
        TestKit.NoExceptions();
    }

    [Fact]
    public void TheWinningsTableSpeaksItsClipsAndGoesBack()
    {
        TestKit.ToMain();
        // Here one RightArrow after the first Return selects the winnings table, which the next
        // Return opens.
        TestKit.Type("key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow", "wait 1", "key Return", "wait 1", "key RightArrow", "wait 1");
        int at = Engine.Log.Count;
        // The two second wait lets both winnings table clips play.
        TestKit.Type("key Return", "wait 2");
        Assert.NotEmpty(TestKit.Printed("play WinningsTable_1 ", at));
        Assert.NotEmpty(TestKit.Printed("play WinningsTable_2 ", at));

        at = Engine.Log.Count;
        TestKit.Type("key Escape", "wait 2");
        Assert.NotEmpty(TestKit.Printed("play Screen_SlotMachineMenu", at));
        Assert.Equal("Main", Engine.CurrentScene);
        TestKit.NoExceptions();
    }
}
