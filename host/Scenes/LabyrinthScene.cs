// The Labyrinth scene: the generator, its save and its painter, and the labyrinth manager tagged GameManager.
using UnityEngine;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void Labyrinth()
        {
            GameObject paint = Make("LabyrinthPaintScriptObject");
            LabyrinthPaintScript paintScript = paint.AddComponent<LabyrinthPaintScript>();
            paintScript.roomSprite = Make("RoomSprite").AddComponent<SpriteRenderer>();
            paintScript.doorSprite = Make("DoorSprite").AddComponent<SpriteRenderer>();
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
