// The Samurai Tournament scene (ST_GameManager); the field it shares with the Dojo is built in SamuraiDojoScene.cs.
using UnityEngine;
using UnityEngine.UI;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the Tournament scene: its game manager, then the shared samurai field, then the
        /// fields that only this manager has.
        /// </summary>
        public static void SamuraiTournament()
        {
            GameObject managerObject = Make("ST_GameManager", null, "GameManager");
            ST_GameManager manager = managerObject.AddComponent<ST_GameManager>();
            managerObject.AddComponent<TutorialSkip>();
            // The manager must exist first, because BuildSamuraiField writes its images, texts and
            // click areas.
            SamuraiParts parts = BuildSamuraiField(manager, "SamuraiTournament");

            manager.playerLLImage = parts.playerLLImage;
            manager.playerLRImage = parts.playerLRImage;
            manager.playerULImage = parts.playerULImage;
            manager.playerURImage = parts.playerURImage;
            manager.gameElements = parts.gameElements;
            manager.highScoreObject = parts.highScoreObject;
            // This manager takes an array of texts, so the single high-score text is wrapped in
            // one.
            manager.highScoreText = new Text[] { parts.highScoreText };
            // The four quarter click areas, in the order upper left, upper right, lower left,
            // lower right.
            manager.fourPlayerClickArea = parts.quarters;
            manager.musics = parts.musics;
            // Five values that shrink from 3 to 1, against the Dojo's constant 5.
            manager.timeThreshold = new float[] { 3f, 2.5f, 2f, 1.5f, 1f };
            manager.fakeSounds = Clips("SamuraiTournament/Fake_1", "SamuraiTournament/Fake_2", "SamuraiTournament/Fake_3");
            // The ding source gets no clip here.
            manager.dingSound = Make("DingAudio", managerObject).AddComponent<AudioSource>();

            GameObject soundObject = Make("ST_SoundManager", null, "SoundManager");
            ST_SoundManager sounds = soundObject.AddComponent<ST_SoundManager>();
            sounds.XML = "SamuraiTournament";
            sounds.ImportAudioFile();
            // Set in the inspector: the list has no element for these.
            sounds.skipSound = Clip("SamuraiTournament/Skip");
            // Two point clips, where the other sounds take one.
            sounds.point = Clips("SamuraiTournament/Point_1", "SamuraiTournament/Point_2");
            sounds.tooSlow = Clip("SamuraiTournament/Too_Slow");
            sounds.yourScore = Clip("SamuraiTournament/Your_Score");
            sounds.draw = Clip("SamuraiTournament/Draw");
            sounds.finishGameIn = Clip("SamuraiTournament/Finish_Game_In");
            sounds.and = Clip("SamuraiTournament/And");

            // Uses the same number-reader name as the Dojo.
            MakeNumberReader("NumberReader", "Samurai");
        }
    }
}
