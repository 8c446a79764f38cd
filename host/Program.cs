// The start: does the Unity player's part. Builds the scenes through Scenes, loads Logo, then reads one
// typed command a line from standard input and runs the frames (see HostCommands).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AudioGameHub.Host
{
    /// <summary>
    /// Exits with 2 when the options are rejected and with 0 otherwise, whether input ran out, a
    /// quit command came, or the game asked to quit.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            try { HostCommands.Boot(args); }
            catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
            string line;
            // QuitRequested is checked before reading, so a quit from game code ends the host
            // without waiting for another line.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                if (!HostCommands.Execute(line)) break;
            return 0;
        }
    }

    /// <summary>The host's options and typed commands, usable from tests as from the console.</summary>
    public static class HostCommands
    {
        /// <summary>Frames run after loading Logo, before the first command.</summary>
        public const int StartFrames = 3;

        /// <summary>
        /// Resets the engine, applies the options (--seed N, --android, --portrait, --data DIR), registers the
        /// scenes, loads Logo and runs a few frames.
        /// </summary>
        public static void Boot(params string[] args)
        {
            // Reset comes first: it puts back the default screen, platform and random seed, which
            // the options then override.
            Engine.Reset();
            ApplyOptions(args);
            Scenes.RegisterAll();
            // Taken after the options, so with --portrait the pointer starts at 360, 640.
            Engine.MouseMove(Screen.width / 2f, Screen.height / 2f);   // the pointer starts in the middle of the screen
            SceneManager.LoadScene("Logo");
            for (int i = 0; i < StartFrames; i++) Engine.Step();
        }

        public static void ApplyOptions(string[] args)
        {
            // Precedence is --data, then AGH_DATA, then .audiogamehub in the home folder; an empty
            // AGH_DATA counts as unset.
            string data = Environment.GetEnvironmentVariable("AGH_DATA");
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".audiogamehub");
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--seed":
                        // ++i consumes the value, so the loop goes on with the next option.
                        if (!int.TryParse(Value(args, ++i), NumberStyles.Integer, CultureInfo.InvariantCulture, out int seed))
                            throw new ArgumentException("option --seed needs a whole number (options: --seed N, --android, --portrait, --data DIR)");
                        UnityEngine.Random.InitState(seed); break;
                    case "--android": Application.platform = RuntimePlatform.Android; break;
                    case "--portrait": Screen.width = 720; Screen.height = 1280; break;
                    case "--data": data = Value(args, ++i); break;
                    default: throw new ArgumentException("unknown option " + args[i] + " (options: --seed N, --android, --portrait, --data DIR)");
                }
            }
            // Creates any missing parent folders and does nothing if the folder exists.
            Directory.CreateDirectory(data);
            Application.persistentDataPath = data;
        }

        static string Value(string[] args, int i)
        {
            // i was already incremented, so args[i - 1] is the option that lacks its value.
            if (i >= args.Length) throw new ArgumentException("option " + args[i - 1] + " needs a value");
            return args[i];
        }

        /// <summary>
        /// Runs one command and its frames: key NAME, click X Y, dclick X Y, swipe X1 Y1 X2 Y2, hold X Y S,
        /// move X Y, wait S, quit. Returns false for quit. Blank lines and lines starting with # are skipped.
        /// </summary>
        public static bool Execute(string line)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps
            // between repeated spaces.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            Engine.Print("> " + string.Join(" ", w));
            try
            {
                switch (w[0])
                {
                    case "quit": return false;
                    case "key": Key(w); break;
                    case "click": Args(w, 2); Click(F(w[1]), F(w[2])); break;
                    case "dclick": Args(w, 2); DoubleClick(F(w[1]), F(w[2])); break;
                    case "swipe": Args(w, 4); Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
                    case "hold": Args(w, 3); Hold(F(w[1]), F(w[2]), F(w[3])); break;
                    case "move": Args(w, 2); Engine.MouseMove(F(w[1]), F(w[2])); Engine.Step(); break;
                    // A zero or negative wait still runs one frame; "wait 0.1" runs 3 frames.
                    case "wait": Args(w, 1); if (F(w[1]) > 0) Engine.Run(F(w[1])); else Engine.Step(); break;
                    default: Engine.Print("unknown command " + w[0] + " (key, click, dclick, swipe, hold, move, wait, quit)"); break;
                }
            }
            catch (FormatException) { Engine.Print("bad command: " + line.Trim()); }
            // False also when game code asked to quit during this command's frames.
            return !Engine.QuitRequested;
        }

        static void Key(string[] w)
        {
            Args(w, 1);
            // Enum.TryParse also accepts plain numbers, so IsDefined rejects a number that names
            // no key; names match in any case.
            if (!Enum.TryParse(w[1], true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key)) throw new FormatException();
            Engine.PressKey(key);
            Engine.Step();   // down
            Engine.Step();   // up
        }

        /// <summary>Down on one frame, up on the next.</summary>
        public static void Click(float x, float y)
        {
            Engine.MouseDown(x, y); Engine.Step();
            Engine.MouseUp(x, y); Engine.Step();
        }

        /// <summary>Two clicks whose presses are 0.1 s (3 frames) apart.</summary>
        public static void DoubleClick(float x, float y)
        {
            Click(x, y);
            // The gap frame puts the presses at frames 1 and 4.
            Engine.Step();
            Click(x, y);
        }

        /// <summary>Press at the start, drag to the end over 6 frames, release there.</summary>
        public static void Swipe(float x1, float y1, float x2, float y2)
        {
            const int steps = 6;
            Engine.MouseDown(x1, y1); Engine.Step();
            for (int i = 1; i <= steps; i++)
            {
                // From 0,0 to 60,0 the pointer moves to 10, 20 … 60, one step a frame.
                Engine.MouseMove(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
                Engine.Step();
            }
            Engine.MouseUp(x2, y2); Engine.Step();
        }

        /// <summary>Press, keep it down for that many seconds, release.</summary>
        public static void Hold(float x, float y, float seconds)
        {
            Engine.MouseDown(x, y); Engine.Step();
            // Hold(…, 1) gives 1 frame down plus 29 frames, so the release comes 30 frames (1 s)
            // after the press; anything up to one frame releases on the next frame.
            Engine.Run(seconds - Engine.FrameTime);
            Engine.MouseUp(x, y); Engine.Step();
        }

        static void Args(string[] w, int n) { if (w.Length != n + 1) throw new FormatException(); }

        /// <summary>
        /// Invariant culture, so "0.5" parses the same under any locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }
    }
}
