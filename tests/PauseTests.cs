// Pause and the overlay in a game: the GlobalOverlay and ScreenManager of Main over the Memory scene.
using UnityEngine;
using Xunit;

public class PauseTests
{
    [Fact]
    public void SettingsPausesTheGameBackResumesAndRepeatsInfoSpeaksAndVisibilityToggles()
    {
        TestKit.ToMain();
        MemoryGameManager game = MemoryTests.NewGame();
        Assert.True(VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.MEMORY]);

        int at = Engine.Log.Count;
        TestKit.Type("dclick 1208 72", "wait 2");   // the settings corner, lower right
        Assert.True(PauseManager._instance.isPaused);
        Assert.NotEmpty(TestKit.Printed("play Screen_SettingsMenu", at));
        // The black image is fully black while paused.
        Assert.Equal(Color.black, PauseManager._instance.blackImage.color);
        // the game is paused: the settings menu lies over the boxes and takes the taps and swipes there
        at = Engine.Log.Count;
        TestKit.Type("click 860 250", "wait 1", "swipe 420 470 900 470", "wait 1");
        Assert.NotEmpty(TestKit.Printed("play Entry_Voice", at));
        Assert.NotEmpty(TestKit.Printed("play Entry_Effects", at));
        // Taps on a box while paused reach the settings menu, so no door opens.
        MemoryTests.Open(game.boxManagers[0].boxes[0]);
        Assert.Empty(TestKit.Printed("play household_door_open", at));

        at = Engine.Log.Count;
        TestKit.Type("key Escape", "wait 2");
        Assert.False(PauseManager._instance.isPaused);
        Assert.NotEmpty(TestKit.Printed("play Memory_Hurry_Up (NumberReader)", at));   // RepeatInstruction while playing
        MemoryTests.Open(game.boxManagers[0].boxes[0]);
        Assert.NotEmpty(TestKit.Printed("play household_door_open", at));

        at = Engine.Log.Count;
        TestKit.Type("key I", "wait 1");
        Assert.NotEmpty(TestKit.Printed("play Memory_Info_EN", at));

        // V toggles visibility. Memory's visible bonus flag was checked at the start.
        TestKit.Type("key V", "wait 1");
        Assert.True(SettingsManager.settings.visible);
        TestKit.NoExceptions();
    }
}
