// Saving: SaveLoadManager (built by Logo) writes scores, flags and progress, a new run reads them back,
// and U in a menu posts the scores, encrypted and escaped, through Application.OpenURL.
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class SavingTests
{
    /// <summary>Presses U in the menu and returns the posted scores, decrypted.</summary>
    static string PostedScores()
    {
        int at = Engine.Log.Count;
        TestKit.Type("key U");
        // Each press of U opens exactly one URL.
        string url = TestKit.Printed("url ", at).Single();
        string prefix = "url http://www.scoreboard.example/highscores/savehighscore/?scores=";
        Assert.Contains(prefix, url);
        string escaped = url.Substring(url.IndexOf(prefix) + prefix.Length);
        // AES-256-CBC, key = SHA-256 of the key string, the IV before the cipher text, Base64
        byte[] all = Convert.FromBase64String(WebUtility.UrlDecode(escaped));
        using Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("YOUR_ENCRYPTION_KEY"));
        // The first 16 bytes, one AES block, are the IV; the rest is the cipher text.
        return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
    }

    [Fact]
    public void ANewRunReadsBackScoresFlagsAndProgressAndUPostsTheScores()
    {
        string data = TestKit.ToMain();
        // Scores are posted as NAME:score in a fixed order, with 0 for a game that has none saved.
        Assert.StartsWith("SLOT MACHINE:0,ARCHERY:0,HUNT:0,SAMURAI TOURNAMENT:0,", PostedScores());   // nothing saved yet

        SaveLoadManager save = SaveLoadManager._instance;
        save.hasContinue[(int)GAMETYPE.MEMORY] = true;
        save.skippable[(int)SaveLoadManager.Games.MEMORY] = true;
        // This call sets the visible bonus flag that is read back after the new run.
        VisibleBonusManager.ResetBonus(SaveLoadManager.Games.MEMORY);
        save.Memory_level = 2;
        save.Memory_numTries = 7;
        save.Memory_totalTime = 41.5f;
        save.Memory_totalScore = 900;
        SaveLoadManager.SaveGame(SaveLoadManager.Games.MEMORY, new HighScore(new long[] { 1234 }, new float[] { 80.25f }));

        // The same folder already holds settings, so this is a new run on the files just saved.
        TestKit.ToMain(data);
        // The new run builds a new SaveLoadManager, so it is fetched again.
        save = SaveLoadManager._instance;
        Assert.True(save.hasContinue[(int)SaveLoadManager.Games.MEMORY] && save.skippable[(int)SaveLoadManager.Games.MEMORY] && VisibleBonusManager.VisibleBonusFlag[(int)SaveLoadManager.Games.MEMORY]);
        // LABYRINTH was never set, so the flags are shown to be kept per game.
        Assert.False(save.hasContinue[(int)SaveLoadManager.Games.LABYRINTH] || save.skippable[(int)SaveLoadManager.Games.LABYRINTH] || save.visibleBonusFlag[(int)SaveLoadManager.Games.LABYRINTH]);
        Assert.Equal((2, 7, 41.5f, 900), (save.Memory_level, save.Memory_numTries, save.Memory_totalTime, save.Memory_totalScore));
        HighScore memory = SaveLoadManager.LoadScore(SaveLoadManager.Games.MEMORY);
        Assert.Equal((1234L, 80.25f), (memory.gameScores[0], memory.timers[0]));
        Assert.Contains(",LABYRINTH:0,MEMORY:1234,BLOCKS:0,Upload date: ", PostedScores());
        TestKit.NoExceptions();
    }
}
