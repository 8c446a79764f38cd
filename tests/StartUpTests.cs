// Start-up: Logo_Loader as the host wires it.
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void FirstRunSpeaksTheNoticesShowsTheLogosAndReachesCalibration()
    {
        // A new data folder has no settings file, so the boot is a first run.
        TestKit.Boot(TestKit.NewDataFolder());
        TestKit.Type("wait 30");

        string[] order = { "play AccessibilityOff", "play UseHeadphones", "play Aut", "play Dorvera", "play LoadSound", "scene Calibration" };
        int at = 0;
        foreach (string line in order)
        {
            // Each search starts at the previous match, so the lines must appear in the listed
            // order.
            int found = Engine.Log.FindIndex(at, l => l.Contains(line));
            Assert.True(found >= 0, line + " missing");
            at = found;
        }
        // A first run goes to Calibration and never loads Main.
        Assert.Empty(TestKit.Printed("scene Main"));
        TestKit.NoExceptions();
    }

    [Fact]
    public void SavedSettingsLeadToMain()
    {
        string data = TestKit.NewDataFolder();
        // Saving settings into the folder before the boot makes it a later run.
        TestKit.Reset(data);
        SettingsManager.SaveSettings();

        TestKit.Boot(data);
        TestKit.Type("wait 30");

        Assert.Single(TestKit.Printed("scene Main"));
        Assert.Empty(TestKit.Printed("scene Calibration"));
    }

    [Fact]
    public void FiveQuickClicksSkipAtOnce()
    {
        TestKit.Boot(TestKit.NewDataFolder());
        // Four clicks do not skip the logos.
        TestKit.Type("click 640 360", "click 640 360", "click 640 360", "click 640 360");
        Assert.Empty(TestKit.Printed("scene Calibration"));

        // The load held back for the end of the logos is let through; it loads in the next frame.
        TestKit.Type("click 640 360", "wait 0");

        Assert.Single(TestKit.Printed("scene Calibration"));
        // The skip happens within the first second, before the Aut clip ever plays.
        Assert.True(Time.time < 1f);
        Assert.Empty(TestKit.Printed("play Aut"));
        TestKit.NoExceptions();
    }
}
