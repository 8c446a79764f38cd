// What every test starts from: the engine reset, a fresh data folder, the host's scenes, and the host's commands.
using System;
using System.IO;
using System.Linq;
using AudioGameHub.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine and the settings are global, so the tests in the assembly run one at a time.
/// </summary>
public static class TestKit
{
    /// <summary>Resets the engine and the settings with an empty data folder (a first run) unless one is given, and registers the host's scenes.</summary>
    public static string Reset(string dataFolder = null)
    {
        Engine.Reset();
        SettingsManager.settings = new SettingsManager.Settings();
        Engine.Output = null;
        // The data folder is set before the scenes are registered and loaded, so saves go into
        // this folder.
        Application.persistentDataPath = dataFolder ?? NewDataFolder();
        Scenes.RegisterAll();
        return Application.persistentDataPath;
    }

    public static string NewDataFolder()
    {
        // A new GUID folder on every call means tests never share saved files.
        string dir = Path.Combine(Path.GetTempPath(), "agh-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Boots like the host (Logo first) on a data folder.</summary>
    public static void Boot(string dataFolder)
    {
        Reset(dataFolder);
        SceneManager.LoadScene("Logo");
    }

    /// <summary>Boots like the host on a data folder with saved settings (a later run) and skips the logos into Main.</summary>
    public static string ToMain(string data = null, bool android = false)
    {
        data = data ?? NewDataFolder();
        // Settings are written only when missing, so reusing a folder keeps what an earlier run
        // saved.
        if (!File.Exists(Path.Combine(data, SettingsManager.settingsFileName)))
        {
            Reset(data);
            SettingsManager.SaveSettings();
        }
        // Resets again so the boot starts from a fresh engine after the save.
        Reset(data);
        // Set after the reset so this boot runs as on Android.
        if (android) Application.platform = RuntimePlatform.Android;
        SceneManager.LoadScene("Logo");
        // Five clicks skip the logos, and the wait lets the held scene load.
        for (int i = 0; i < 5; i++) Type("click 640 360");
        Type("wait 1");
        Assert.Equal("Main", Engine.CurrentScene);
        return data;
    }

    /// <summary>Runs host commands, one a line.</summary>
    public static void Type(params string[] commands)
    {
        foreach (string command in commands) HostCommands.Execute(command);
    }

    /// <summary>The printed lines since index `from` that contain `fragment`.</summary>
    public static string[] Printed(string fragment, int from = 0)
    {
        // Passing Engine.Log.Count from before an action limits the result to what that action
        // printed.
        return Engine.Log.Skip(from).Where(l => l.Contains(fragment)).ToArray();
    }

    public static void NoExceptions()
    {
        // The failure message lists every exception caught.
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }
}
