// The Samurai Dojo scene (SD_GameManager), and the parts it shares with the Samurai Tournament scene: the
// players' images, score texts and click areas, their audio sources, the music, the NumberReader.
using UnityEngine;
using UnityEngine.UI;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void SamuraiDojo()
        {
            GameObject managerObject = Make("SD_GameManager", null, "GameManager");
            SD_GameManager manager = managerObject.AddComponent<SD_GameManager>();
            managerObject.AddComponent<TutorialSkip>();
            SamuraiParts parts = BuildSamuraiField(manager, "SamuraiDojo");

            manager.playerLLImage = parts.playerLLImage;
            manager.playerLRImage = parts.playerLRImage;
            manager.playerULImage = parts.playerULImage;
            manager.playerURImage = parts.playerURImage;
            manager.gameElements = parts.gameElements;
            manager.highScoreObject = parts.highScoreObject;
            manager.highScoreText = parts.highScoreText;
            manager.musics = parts.musics;
            manager.timeThreshold = new float[] { 5f, 5f, 5f, 5f, 5f };
            manager.hitThreshold = new int[] { 10, 15, 20, 25, 30 };

            GameObject hitAudio = Make("SufficientHitAudio", managerObject);
            manager.sufficentHitAudio = hitAudio.AddComponent<AudioSource>();
            manager.sufficentHitAudio.clip = Clip("SamuraiDojo/Sufficient_Hits");

            GameObject soundObject = Make("SD_SoundManager", null, "SoundManager");
            SD_SoundManager sounds = soundObject.AddComponent<SD_SoundManager>();
            sounds.XML = "SamuraiDojo";
            sounds.ImportAudioFile();
            // Set in the inspector: the list has no element for these.
            sounds.skipSound = Clip("SamuraiDojo/Skip");
            sounds.hit = Clip("SamuraiDojo/Hit");
            sounds.points = Clip("SamuraiDojo/Points");
            sounds.and = Clip("SamuraiDojo/And");

            MakeNumberReader("NumberReader", "Samurai");
        }

        /// <summary>What a samurai scene builder wires on its own game manager.</summary>
        class SamuraiParts
        {
            public GameObject playerLLImage, playerLRImage, playerULImage, playerURImage;
            public GameObject[] gameElements;
            public GameObject[] quarters;
            public GameObject highScoreObject;
            public Text highScoreText;
            public ST_MusicManager musics;
        }

        // The field both games show and play on: four samurai images (a quarter of the screen each), the score
        // boxes and timer, the high score, the click areas (halves for two players, quarters for four, the whole
        // screen for player one), the players' audio sources, the music, the orientation and the Overlay.
        static SamuraiParts BuildSamuraiField(ISamurai manager, string folder)
        {
            SamuraiParts parts = new SamuraiParts();
            float w = Screen.width, h = Screen.height;
            MakeMainCamera();
            GameObject canvas = MakeUI("Canvas", null, 0, 0, 0, 0);
            canvas.AddComponent<Canvas>().sortingOrder = -1;   // under the menu of a paused game

            GameObject graphics = MakeUI("SamuraiGraphics", canvas, 0, 0, 0, 0);
            manager.graphic_4p_LL = MakeUI("Graphic_4p_LL", graphics, -w / 4, -h / 4, w / 2, h / 2).AddComponent<Image>();
            manager.graphic_4p_TL = MakeUI("Graphic_4p_TL", graphics, -w / 4, h / 4, w / 2, h / 2).AddComponent<Image>();
            manager.graphic_4p_TR = MakeUI("Graphic_4p_TR", graphics, w / 4, h / 4, w / 2, h / 2).AddComponent<Image>();
            manager.graphic_4p_LR = MakeUI("Graphic_4p_LR", graphics, w / 4, -h / 4, w / 2, h / 2).AddComponent<Image>();

            GameObject scoreBoard = MakeUI("ScoreBoard", canvas, 0, 0, 0, 0);
            scoreBoard.SetActive(false);
            manager.timerText = MakeUI("TimerText", scoreBoard, 0, 0, 200, 60).AddComponent<Text>();
            parts.playerULImage = ScoreBox("PlayerUL", scoreBoard, -w / 4, h / 4, out manager.playerUL);
            parts.playerURImage = ScoreBox("PlayerUR", scoreBoard, w / 4, h / 4, out manager.playerUR);
            parts.playerLLImage = ScoreBox("PlayerLL", scoreBoard, -w / 4, -h / 4, out manager.playerLL);
            parts.playerLRImage = ScoreBox("PlayerLR", scoreBoard, w / 4, -h / 4, out manager.playerLR);
            parts.gameElements = new GameObject[] { graphics, scoreBoard };

            parts.highScoreObject = MakeUI("HighScore", canvas, 0, 0, 0, 0);
            parts.highScoreText = MakeUI("HighScoreText", parts.highScoreObject, 0, 0, 600, 200).AddComponent<Text>();
            parts.highScoreObject.SetActive(false);

            // Player one alone: the whole screen (CheckInput reads the button too; this one places the sound).
            SamuraiArea("ClickArea_1p", canvas, 0, 0, 0, 0, Players.One);
            // Two players: left and right halves on PC (as the game speaks them), upper and lower ones otherwise.
            manager.clickArea_2p = MakeUI("ClickArea_2p", canvas, 0, 0, 0, 0);
            if (SettingsManager.settings.isPC)
            {
                SamuraiArea("Left", manager.clickArea_2p, -w / 4, 0, w / 2, h, Players.One);
                SamuraiArea("Right", manager.clickArea_2p, w / 4, 0, w / 2, h, Players.Two);
            }
            else
            {
                SamuraiArea("Upper", manager.clickArea_2p, 0, h / 4, w, h / 2, Players.One);
                SamuraiArea("Lower", manager.clickArea_2p, 0, -h / 4, w, h / 2, Players.Two);
            }
            manager.clickArea_2p.SetActive(false);
            // Four players: a quarter each, upper left, upper right, lower left, lower right.
            manager.clickArea = MakeUI("ClickArea", canvas, 0, 0, 0, 0);
            parts.quarters = new GameObject[] {
                SamuraiArea("UpperLeft", manager.clickArea, -w / 4, h / 4, w / 2, h / 2, Players.One),
                SamuraiArea("UpperRight", manager.clickArea, w / 4, h / 4, w / 2, h / 2, Players.Two),
                SamuraiArea("LowerLeft", manager.clickArea, -w / 4, -h / 4, w / 2, h / 2, Players.Three),
                SamuraiArea("LowerRight", manager.clickArea, w / 4, -h / 4, w / 2, h / 2, Players.Four) };
            manager.clickArea.SetActive(false);

            manager.playerAudios = new AudioSource[4];
            for (int i = 0; i < 4; i++)
                manager.playerAudios[i] = Make("Player" + (i + 1) + "Audio").AddComponent<AudioSource>();

            GameObject musicObject = Make("MusicManager");
            parts.musics = musicObject.AddComponent<ST_MusicManager>();
            parts.musics.instructionMusic = Clip(folder + "/Instruction_Music");
            parts.musics.fightMusics = Clips(folder + "/Fight_Music_1", folder + "/Fight_Music_2");

            // Portrait: the image turns a quarter, each corner image takes the next corner's place.
            Samurai_Graphics_Orientation orientation = canvas.AddComponent<Samurai_Graphics_Orientation>();
            orientation.gameManager = manager;
            orientation.xValue = w / 4;
            orientation.yValue = h / 4;
            orientation.imageTransform = (RectTransform)graphics.transform;
            orientation.corners = new Image[] { manager.graphic_4p_TL, manager.graphic_4p_TR, manager.graphic_4p_LR, manager.graphic_4p_LL };
            orientation.textsTransform = new RectTransform[] {
                (RectTransform)parts.playerULImage.transform, (RectTransform)parts.playerURImage.transform,
                (RectTransform)parts.playerLLImage.transform, (RectTransform)parts.playerLRImage.transform };

            MakeUI("Overlay", canvas, 0, 0, 0, 0).tag = "Overlay";
            return parts;
        }

        static GameObject ScoreBox(string name, GameObject parent, float x, float y, out Text text)
        {
            GameObject box = MakeUI(name + "Image", parent, x, y, 160, 80);
            box.AddComponent<Image>();
            text = MakeUI(name, box, x, y, 160, 80).AddComponent<Text>();
            box.SetActive(false);
            return box;
        }

        static GameObject SamuraiArea(string name, GameObject parent, float x, float y, float width, float height, Players player)
        {
            GameObject area = MakeUI(name, parent, x, y, width, height);
            area.AddComponent<SamuraiClick>().thisPlayer = player;
            return area;
        }
    }
}
