// Sound lists: each scene's sound manager filled by its own ImportAudioFile from Data, and the NumberReader (one list for all).
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundListTests
{
    [Theory]
    [InlineData("Calibration")]
    [InlineData("Memory")]
    [InlineData("SamuraiDojo")]
    [InlineData("SamuraiTournament")]
    public void EveryClipOfTheSoundManagerAndTheNumberReaderIsFilled(string scene)
    {
        TestKit.Reset();
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // The NumberReader serves every scene, so it is checked only in Calibration.
        foreach (string tag in scene == "Calibration" ? new[] { "SoundManager", "NumberReader" } : new[] { "SoundManager" })
        {
            // Fails unless the tagged object holds exactly one MonoBehaviour.
            MonoBehaviour holder = GameObject.FindWithTag(tag).GetComponents<MonoBehaviour>().Single();
            foreach (var field in holder.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip) || f.FieldType == typeof(AudioClip[])))
            {
                object value = field.GetValue(holder);
                if (tag == "NumberReader" && field.Name.EndsWith("_X")) continue;   // the older reading, never used
                // Arrays must be non-empty with no null entry; the message names the scene and the
                // field.
                Assert.True(value is AudioClip[] clips ? clips.Length > 0 && clips.All(c => c != null) : (AudioClip)value != null, scene + " " + field.Name);
            }
        }
    }
}
