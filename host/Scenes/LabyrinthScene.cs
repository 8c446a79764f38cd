// The Labyrinth scene: the generator, its save and its painter, and the labyrinth manager tagged GameManager.
using UnityEngine;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the painted rooms (each carries a collider, as the room prefab does).</summary>
        public const int RoomsLayer = 8;

        public static void Labyrinth()
        {
            GameObject paint = Make("LabyrinthPaintScriptObject");
            LabyrinthPaintScript paintScript = paint.AddComponent<LabyrinthPaintScript>();
            paintScript.roomSprite = Make("RoomSprite").AddComponent<SpriteRenderer>();
            paintScript.doorSprite = Make("DoorSprite").AddComponent<SpriteRenderer>();
            paintScript.roomSprite.gameObject.layer = RoomsLayer;
            paintScript.roomSprite.gameObject.AddComponent<Collider2D>();
            Engine.MakePrefab(paintScript.roomSprite.gameObject);
            Engine.MakePrefab(paintScript.doorSprite.gameObject);

            // the generator first: its Start finds the painter before the manager's Start uses it
            GameObject generatorObject = Make("RandomGenerator");
            RandomGeneratorScript generator = generatorObject.AddComponent<RandomGeneratorScript>();
            LabyrinthSaveDungeon save = generatorObject.AddComponent<LabyrinthSaveDungeon>();
            save.generator = generator;
            generator.labyrinthSave = save;

            Labyrinth labyrinth = Make("Labyrinth", null, "GameManager").AddComponent<Labyrinth>();
            labyrinth.generator = generator;
            generator.labyrinthManager = labyrinth;
        }
    }
}
