// The Memory scene: the memory game (pairs of animals behind doors), its sounds, number reader and high-score view.
using UnityEngine;
using UnityEngine.UI;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        /// <summary>Pixels between two boxes of a grid.</summary>
        public const float MemoryBoxSpacing = 20f;

        /// <summary>
        /// Builds the Memory scene: the game manager and its audio sources, the canvas with every
        /// box grid and the high-score view, then the sound manager and the number reader.
        /// </summary>
        public static void Memory()
        {
            // A null parent makes these objects roots, and the third argument tags them
            // GameManager.
            GameObject managerObject = Make("MemoryGameManager", null, "GameManager");
            MemoryGameManager manager = managerObject.AddComponent<MemoryGameManager>();
            managerObject.AddComponent<TutorialSkip>();

            manager.knockSource = Make("KnockSource", managerObject).AddComponent<AudioSource>();
            manager.boxSounds = new[] { Make("BoxSound0", managerObject).AddComponent<AudioSource>(), Make("BoxSound1", managerObject).AddComponent<AudioSource>() };
            manager.scrapingSource = Make("ScrapingSource", managerObject).AddComponent<AudioSource>();
            // Six ascending values, as many as there are grids in boxManagers below.
            manager.loseThreshold = new float[] { 60f, 150f, 270f, 450f, 690f, 990f };
            manager.minPitch = 0.8f;
            manager.maxPitch = 1.2f;
            manager.hurryUp = Clip("Memory/Memory_Hurry_Up");

            MakeMainCamera();
            GameObject canvas = MakeUI("GameCanvas", null, 0, 0, 0, 0);
            canvas.AddComponent<Canvas>().sortingOrder = -1;   // under the menu of a paused game
            // The manager keeps the CanvasScaler itself rather than the canvas object.
            manager.gameCanvas = canvas.AddComponent<CanvasScaler>();
            manager.gameCanvas.referenceResolution = new Vector2(1024, 768);
            GameObject boxes = MakeUI("Boxes", canvas, 0, 0, 0, 0);
            // Only the Boxes parent is listed, so the tutorial box and all six grids belong to the
            // game elements through it.
            manager.gameElements = new[] { boxes };
            // A single 240 pixel box laid out the same way in both orientations.
            manager.tutorialBox = MemoryBoxGrid("TutorialBox", boxes, 1, 1, 1, 240, 240);
            // Six grids of 6 to 24 boxes. For example, Boxes12 gets 4 columns by 3 rows of 170
            // pixel cells in landscape, and 3 columns by 4 rows in portrait.
            manager.boxManagers = new[] {
                MemoryBoxGrid("Boxes6", boxes, 6, 3, 2, 200, 200),
                MemoryBoxGrid("Boxes8", boxes, 8, 4, 2, 200, 200),
                MemoryBoxGrid("Boxes12", boxes, 12, 4, 3, 170, 170),
                MemoryBoxGrid("Boxes16", boxes, 16, 4, 4, 140, 150),
                MemoryBoxGrid("Boxes20", boxes, 20, 5, 4, 140, 130),
                MemoryBoxGrid("Boxes24", boxes, 24, 6, 4, 130, 130),
            };

            GameObject highScore = MakeUI("HighScore", canvas, 0, 0, 0, 0);
            manager.highScoreObject = highScore;
            manager.scoreText = MakeUI("ScoreText", highScore, 0, 0, 600, 200).AddComponent<Text>();
            // The high-score object is built hidden and shown only when the manager activates it.
            highScore.SetActive(false);

            GameObject soundObject = Make("MemorySoundManager", null, "SoundManager");
            MemorySoundManager sounds = soundObject.AddComponent<MemorySoundManager>();
            sounds.XML = "Memory";
            // XML is set before ImportAudioFile runs. The clips assigned next are written after
            // the import.
            sounds.ImportAudioFile();
            // the clips the Memory xml does not name, set in the scene
            sounds.Memory_Welcome = Clip("Memory/Memory_Welcome");
            sounds.household_door_open_1 = Clip("Memory/household_door_open_1");
            sounds.points = Clip("Memory/points");
            sounds.point = Clip("Memory/point");
            sounds.skipSound = Clip("Memory/skipSound");
            sounds.repeatDoubleTap = Clip("Memory/repeatDoubleTap");
            sounds.repeatDoubleTap_PC = Clip("Memory/repeatDoubleTap_PC");

            // The second argument names the game whose number clips the reader uses.
            MakeNumberReader("NumberReader", "Memory");
        }

        /// <summary>
        /// A grid of boxes under a GridLayoutGroup, inactive until the game activates it. The boxes are placed where the
        /// layout puts them for the screen's orientation (columns and cell size: pc for landscape, mobile for portrait).
        /// </summary>
        static Memory_BoxManager MemoryBoxGrid(string name, GameObject parent, int count, int pcNumCol, int mobileNumCol, int pcCellSize, int mobileCellSize)
        {
            GameObject grid = MakeUI(name, parent, 0, 0, 0, 0);
            grid.AddComponent<GridLayoutGroup>();
            Memory_BoxManager boxManager = grid.AddComponent<Memory_BoxManager>();
            boxManager.pcNumCol = pcNumCol;
            boxManager.mobileNumCol = mobileNumCol;
            boxManager.pcCellSize = pcCellSize;
            boxManager.mobileCellSize = mobileCellSize;

            // The orientation is read once, when the grid is built, so later rotation does not
            // move these boxes.
            bool landscape = Screen.width > Screen.height;
            int numCol = landscape ? pcNumCol : mobileNumCol;
            float cell = landscape ? pcCellSize : mobileCellSize;
            // Ceiling division. For 20 boxes in 5 columns, (20 + 4) / 5 gives 4 rows; for 6 boxes
            // in 2 columns, (6 + 1) / 2 gives 3.
            int numRow = (count + numCol - 1) / numCol;
            // One step is a cell plus the spacing, for example 200 + 20 = 220.
            float step = cell + MemoryBoxSpacing;
            boxManager.boxes = new Memory_Box[count];
            for (int i = 0; i < count; i++)
            {
                // Columns are centred on zero. With 4 columns and a step of 220, column 0 lies at
                // (0 - 1.5) * 220 = -330 and column 3 at +330.
                float x = (i % numCol - (numCol - 1) * 0.5f) * step;
                // Row 0 is at the top, since integer division i / numCol gives the row. With 2
                // rows and a step of 220, row 0 lies at +110 and row 1 at -110.
                float y = ((numRow - 1) * 0.5f - i / numCol) * step;
                GameObject box = MakeUI("Box" + i, grid, x, y, cell, cell);
                box.AddComponent<Image>();
                boxManager.boxes[i] = box.AddComponent<Memory_Box>();
            }
            // The grid stays inactive until the game manager turns on the one it plays.
            grid.SetActive(false);
            return boxManager;
        }
    }
}
