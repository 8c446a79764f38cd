// Calibration tutorial, with its TutorialSounds and NumberReader: the Calibration scene as the host builds it.
using System;
using System.Linq;
using System.Reflection;
using AudioGameHub.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CalibrationTests
{
    /// <summary>Each fragment is printed after the one before it (from the log index `from`).</summary>
    static void InOrder(int from, params string[] fragments)
    {
        int at = from;
        foreach (string fragment in fragments)
        {
            int found = Engine.Log.FindIndex(at, l => l.Contains(fragment));
            Assert.True(found >= 0, fragment + " missing after line " + at + ":\n" + string.Join("\n", Engine.Log.Skip(from)));
            at = found + 1;
        }
    }

    static string ClickOn(string name)
    {
        // The code treats anchoredPosition as relative to the screen centre. At 1280×720, (100,
        // -50) gives "click 740 310".
        Vector2 p = GameObject.Find(name).GetComponent<RectTransform>().anchoredPosition;
        return "click " + (Screen.width / 2 + p.x) + " " + (Screen.height / 2 + p.y);
    }

    /// <summary>A finger sliding onto the object from 200 px below it.</summary>
    static string SlideOnto(string name)
    {
        Vector2 p = GameObject.Find(name).GetComponent<RectTransform>().anchoredPosition;
        float x = Screen.width / 2 + p.x, y = Screen.height / 2 + p.y;
        // Only y changes. With y counted upwards, the finger starts 200 px lower and ends on the
        // object.
        return "swipe " + x + " " + (y - 200) + " " + x + " " + y;
    }

    [Fact]
    public void FirstRunWalksFromLogoThroughEveryStepToMain()
    {
        TestKit.Boot(TestKit.NewDataFolder());
        TestKit.Type("wait 16.5");
        Assert.Equal("Calibration", Engine.CurrentScene);
        // Log lines before this index come from the logo and boot, so InOrder ignores them.
        int from = Engine.Log.Count;

        // The swipe step: a swipe to the left that starts and ends off the three buttons.
        TestKit.Type(ClickOn("BlindChecker"), "wait 8", "dclick 640 360", "wait 5", "swipe 1200 360 800 360", "wait 3",
            "dclick 640 360", "wait 3", "dclick 72 648", "wait 6");

        InOrder(from, "analytics event Sight Check/Sighted", "text Thanks: Thanks!",
            "play DoubleClick", "play Tutorial_Introduction", "play Tutorial_Step_1_Selecting_Options", "play Tutorial_Swiping_Instructions_PC",
            "play Button_Move", "play SwipeLeft", "play Tutorial_Well_Done", "play Tutorial_Activating_Instructions_PC", "play Tutorial_Calibration_1b",
            "play DoubleClick", "play Tutorial_Well_Done_All_Menu_Buttons_PC", "play Tutorial_Return_Button_Instructions_a_PC", "play Tutorial_Return_Button_Instructions_b",
            "play Overlay_Click_Return", "play Tutorial_Well_Done", "play Tutorial_Step_3_Other_Buttons",
            "play Tutorial_Other_Buttons_a_PC", "play Tutorial_Other_Buttons_b_PC", "play Tutorial_Other_Buttons_c_PC", "scene Main");
        // This is checked over the whole log, not from `from`, so its place in the order is not
        // tested.
        Assert.Contains(Engine.Log, l => l.Contains("play Tutorial_Calibration_1a_PC"));
        Assert.True(SettingsManager.settings.isSighted);
        Assert.Empty(TestKit.Printed("Not Sighted"));
        TestKit.NoExceptions();

        // The settings were saved: the next start goes to Main.
        SettingsManager.LoadSettings();
        Assert.False(SettingsManager.settings.firstTimePlaying);
        Assert.True(SettingsManager.settings.isSighted);
    }

    [Fact]
    public void PhoneFirstRunFingerOntoTheSightCheckThenSwipeRight()
    {
        // Untouched, the sight check ends after its 5 s, though with seed 5 its button appears under the
        // host's pointer in the middle of the screen: on a phone that is no finger.
        HostCommands.Boot("--android", "--seed", "5", "--data", TestKit.Reset());
        TestKit.Type("wait 22");
        Assert.Single(TestKit.Printed("analytics event Sight Check/Not Sighted"));
        Assert.Empty(TestKit.Printed("Sight Check/Sighted"));
        Assert.False(SettingsManager.settings.isSighted);

        // This second boot has no seed, so the first run's untouched sight check does not carry
        // over.
        HostCommands.Boot("--android", "--data", TestKit.Reset());
        TestKit.Type("wait 16.4");
        Assert.Equal("Calibration", Engine.CurrentScene);
        int from = Engine.Log.Count;

        // The sight check lasts while Tutorial_Calibration_1a plays; the finger coming onto the button counts.
        TestKit.Type(SlideOnto("BlindChecker"), "wait 8", "dclick 640 360", "wait 5", "swipe 100 360 500 360", "wait 3");

        // The trailing spaces keep the "_PC" clips of the same name from matching.
        InOrder(from, "analytics event Sight Check/Sighted", "text Thanks: Thanks!", "play Tutorial_Swiping_Instructions ",
            "play Button_Move", "play SwipeRight", "play Tutorial_Activating_Instructions ");
        Assert.True(SettingsManager.settings.isSighted);
        Assert.Empty(TestKit.Printed("Not Sighted"));
        // On Android no PC variant of any clip may play.
        Assert.Empty(TestKit.Printed("_PC"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void UnclickedSightCheckIdleRepeatAndWrongCornerHint()
    {
        TestKit.Boot(TestKit.NewDataFolder());
        TestKit.Type("wait 22");
        Assert.Single(TestKit.Printed("analytics event Sight Check/Not Sighted"));
        Assert.False(SettingsManager.settings.isSighted);

        // The calibration step starts 8 s after the scene; 25 s without input repeat its instruction.
        int from = Engine.Log.Count;
        TestKit.Type("wait 28");
        InOrder(from, "play Tutorial_Calibration_2_PC");

        from = Engine.Log.Count;
        // With y counted upwards, 1208 648 is near the upper right of 1280×720. That double click
        // gives the corner hint, but it must neither return nor load Main.
        TestKit.Type("key Space", "wait 5", "key RightArrow", "wait 3", "key Space", "wait 3", "dclick 1208 648", "wait 1");
        InOrder(from, "play Tutorial_Swiping_Instructions_PC", "play SwipeRight", "play Tutorial_Activating_Instructions_PC",
            "play Tutorial_Return_Button_Instructions_b", "play Tutorial_Corner_hint_UR");
        Assert.Empty(TestKit.Printed("Overlay_Click_Return"));
        Assert.Empty(TestKit.Printed("scene Main"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void EdgeDingAboveTheMouseAndAVerticalSwipeOntoTheCentreButtonIsNoClick()
    {
        TestKit.Boot(TestKit.NewDataFolder());
        TestKit.Type("wait 16.5", "move 640 360", "move 320 715");
        // A quarter of the way across the top edge: a quarter of the way across the view's -8.9..8.9.
        Assert.Equal(Camera.main.transform.position.x - 4.45f, ThreeDCeption._instance.borderSource.transform.position.x, 2);

        // The swipe runs straight up onto the centre. It must give the Error sound and never count
        // as the click that plays PressRepeatButton.
        TestKit.Type("move 640 360", "wait 8", "key Space", "wait 6", "swipe 640 100 640 360", "wait 1");
        Assert.NotEmpty(TestKit.Printed("play Error"));
        Assert.Empty(TestKit.Printed("play PressRepeatButton"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void LaterRunFromTheMenuFiveQuickTapsSkipItBackToTheMenu()
    {
        string data = TestKit.NewDataFolder();
        TestKit.Reset(data);
        // Saving into the fresh folder before booting makes this start a later run, not a first
        // one.
        SettingsManager.SaveSettings();
        TestKit.Boot(data);
        string tap = "click 640 360";
        TestKit.Type(tap, tap, tap, tap, tap, "wait 1");
        // Five RightArrows then Return open Calibration from the menu.
        TestKit.Type("key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow", "wait 1", "key Return", "wait 1");
        Assert.Equal("Calibration", Engine.CurrentScene);
        Assert.NotEmpty(TestKit.Printed("play Tutorial_Calibration_1a_PC"));
        int from = Engine.Log.Count;

        TestKit.Type(tap, tap, tap, tap, tap, "wait 2");

        InOrder(from, "scene Main", "play Screen_MainMenu");
        // A calibration opened from the menu never runs the sight check.
        Assert.Empty(TestKit.Printed("Sight Check"));
        TestKit.NoExceptions();
    }
}
