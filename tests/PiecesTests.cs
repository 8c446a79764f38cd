// Pieces of the games without a scene here (archery, blocks, hunt, loaders), and the Archery and Blocks
// sound lists. The objects are built as their Unity scenes would wire them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AudioGameHub.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PiecesTests
{
    /// <summary>
    /// The factory runs inside Engine.Build, and the object it made is handed back typed, so a test
    /// keeps hold of the component it wired.
    /// </summary>
    static T Build<T>(Func<T> build)
    {
        T result = default(T);
        Engine.Build(() => result = build());
        return result;
    }

    [Fact]
    public void ArcheryAimShowsAndHidesAndBlocksColourAndOrder()
    {
        TestKit.Reset();
        Archery_Aim aim = Build(() =>
        {
            Archery_Aim a = SceneKit.Make("Aim").AddComponent<Archery_Aim>();
            a.targetParts = new[] { SceneKit.Make("Ring").AddComponent<Image>(), SceneKit.Make("Dot").AddComponent<Image>() };
            return a;
        });
        aim.showSprite();
        // A zero wait lets one frame run before the part colours are checked.
        TestKit.Type("wait 0");
        Assert.All(aim.targetParts, p => Assert.Equal(Color.white, p.color));
        aim.hideSprite();
        TestKit.Type("wait 0");
        Assert.All(aim.targetParts, p => Assert.Equal(new Color(0, 0, 0, 0), p.color));

        // The palette is handed to BG_ColorSettings. setType with Teal picks palette[3], while
        // Empty gives white, which is not in the palette.
        Color[] palette = { new Color(1, 0, 0), new Color(1, 0, 1), new Color(0, 0, 1), new Color(0, 1, 1), new Color(1, 1, 0) };
        BG_Blocks[] blocks = Build(() =>
        {
            BG_ColorSettings colors = SceneKit.Make("Colors").AddComponent<BG_ColorSettings>();
            colors.colors = palette;
            var list = new List<BG_Blocks>();
            // The blocks are made out of order so that Array.Sort has something to reorder.
            foreach (var (x, y) in new[] { (0, 0), (1, 1), (0, 1), (1, 0) })
            {
                GameObject go = SceneKit.Make("Block");
                go.AddComponent<SpriteRenderer>();
                BG_Blocks b = go.AddComponent<BG_Blocks>();
                b.x = x; b.y = y; b.colors = colors;
                list.Add(b);
            }
            return list.ToArray();
        });
        blocks[0].setType(BG_Blocks.blockType.Teal);
        Assert.Equal(palette[3], blocks[0].GetComponent<SpriteRenderer>().color);
        blocks[0].setType(BG_Blocks.blockType.Empty);
        Assert.Equal(Color.white, blocks[0].GetComponent<SpriteRenderer>().color);

        Array.Sort(blocks);   // top row first, left to right
        // The sort puts the higher y first and, within a row, the lower x first.
        Assert.Equal(new[] { "x: 0 y: 1", "x: 1 y: 1", "x: 0 y: 0", "x: 1 y: 0" }, blocks.Select(b => b.ToString()));
        TestKit.NoExceptions();
    }

    [Fact]
    public void HuntTargetBeepsOnTheHeadAndTurnsAtWallsAndFinalPoints()
    {
        TestKit.Reset();
        Hunt hunt = null;
        BoundScale east = null;
        FinalPoint final = null;
        TargetController target = Build(() =>
        {
            SceneKit.MakeMainCamera();
            hunt = SceneKit.Make("Hunt").AddComponent<Hunt>();
            hunt.locationBeep = hunt.gameObject.AddComponent<AudioSource>();
            // Over the head-shot target the location beep's pitch is 2, and off it the pitch is 1,
            // as the moves in the centre and at 100 100 show.
            SceneKit.MakeUI("HeadShotTarget", null, 0, 0, 100, 100).AddComponent<HeadShotTarget>().huntManager = hunt;
            TargetController t = SceneKit.Make("Target").AddComponent<TargetController>();
            east = SceneKit.Make("EastBound").AddComponent<BoundScale>();
            east.whichBound = BoundScale.BoundPlace.East;
            east.target = t;
            final = SceneKit.Make("FinalPoint").AddComponent<FinalPoint>();
            final.target = t;
            return t;
        });

        TestKit.Type("move 640 360");
        Assert.Equal(2f, hunt.locationBeep.pitch);
        TestKit.Type("move 100 100");
        Assert.Equal(1f, hunt.locationBeep.pitch);

        // 10 units high on a 1280x720 screen: the east wall stands at the right edge, as high as the screen
        Assert.Equal(new Vector3(640f / 72f, 0, 0), east.transform.position);
        // Ten units over 720 pixels is 72 pixels per unit, so the right edge, 640 pixels from the
        // centre, lies at 640/72, about 8.89. The y scale of 10 matches the screen height.
        Assert.Equal(new Vector3(0.2f, 10f, 1f), east.transform.localScale);

        // Step returns how far the target moved in one frame.
        Vector3 Step()
        {
            Vector3 from = target.transform.position;
            TestKit.Type("wait 0");
            return target.transform.position - from;
        }
        Vector3 move = Step();
        Assert.NotEqual(Vector3.zero, move);
        // A collision with the east wall reverses the motion exactly.
        Engine.SendMessage(east, "OnCollisionEnter2D", new Collision2D());
        Assert.True(-move == Step());
        // The final point turns the target to another direction at the same speed, equal to four
        // places.
        Engine.SendMessage(final, "OnTriggerEnter2D", final.gameObject.AddComponent<Collider2D>());
        Vector3 turned = Step();
        Assert.False(-move == turned);
        Assert.Equal(move.magnitude, turned.magnitude, 4);
        TestKit.NoExceptions();
    }

    [Fact]
    public void TheRoomCheckerFindsPaintedRoomsNearItAndNoneFarAway()
    {
        TestKit.Reset();
        // The Labyrinth scene is loaded in the new-game state before the checker is built.
        SettingsManager.settings.state = SettingsManager.GameState.NEW_GAME;
        SceneManager.LoadScene("Labyrinth");
        RoomChecker checker = Build(() => SceneKit.Make("RoomChecker").AddComponent<RoomChecker>());
        // 1 << layer makes a mask with only the rooms layer's bit.
        checker.rooms = new LayerMask { value = 1 << Scenes.RoomsLayer };
        TestKit.Type("wait 0");
        Assert.NotEmpty(TestKit.Printed("FOUND ROOMS"));

        int at = Engine.Log.Count;
        // Moved far from the painted rooms, the checker finds none on its next frame.
        checker.transform.position = new Vector3(20, 20, 0);
        TestKit.Type("wait 0");
        Assert.Empty(TestKit.Printed("FOUND ROOMS", at));
        TestKit.NoExceptions();
    }

    [Fact]
    public void MacLoadsItsNextSceneAndASyncLoaderAddsItsSceneAndObjects()
    {
        TestKit.Reset();
        // Loading Next builds a FromNext object.
        Engine.RegisterScene("Next", () => SceneKit.Make("FromNext"));
        // Mac loads its scene on its first frame, and nothing named Mac is found afterwards.
        Build(() => SceneKit.Make("Mac").AddComponent<Mac>().NextScene = "Next");
        TestKit.Type("wait 0");
        Assert.Single(TestKit.Printed("scene Next"));
        Assert.Null(GameObject.Find("Mac"));

        GameObject prefab = Engine.MakePrefab(SceneKit.Make("Arrow"));
        Build(() =>
        {
            ASyncLoader loader = SceneKit.Make("Loader").AddComponent<ASyncLoader>();
            loader.objectToLoad = new[] { prefab };
            loader.sceneToLoad = "Next";
            return loader;
        });
        // The loader instantiates its prefab at once, during Build.
        Assert.NotNull(GameObject.Find("Arrow(Clone)"));
        TestKit.Type("wait 0.1");
        Assert.Equal(2, TestKit.Printed("scene Next").Length);
        // After it loads Next, the loader and the clone are still found, so its scene is added to
        // the loaded scenes.
        Assert.NotNull(GameObject.Find("Loader"));
        Assert.NotNull(GameObject.Find("Arrow(Clone)"));
        TestKit.NoExceptions();
    }

    // Every clip the importers name in their sound lists is filled.
    [Fact]
    public void ArcheryAndBlocksSoundListsFillEveryClip()
    {
        TestKit.Reset();
        ArcherySoundManager archery = Build(() => SceneKit.Make("ArcherySoundManager").AddComponent<ArcherySoundManager>());
        archery.XML = "ArcherySounds";
        archery.ImportAudioFile();
        BG_SoundManager blocks = Build(() => SceneKit.Make("BG_SoundManager").AddComponent<BG_SoundManager>());
        blocks.XML = "BlocksSounds";
        blocks.numBlocks = 5;
        // The XML names and numBlocks are set before ImportAudioFile runs.
        blocks.ImportAudioFile();

        // wired in the game scenes, not read from the lists
        AssertFilled(archery, "missEggs", "miss", "hits", "cheerEggs", "boo", "bow_release_05", "skipSound", "Archery_3_Shots_Left", "Archery_Point");
        AssertFilled(blocks, "hitWall", "startSound", "skipSound");
    }

    static void AssertFilled(MonoBehaviour manager, params string[] notInList)
    {
        // Only public instance fields the manager's own class declares are checked. A field of
        // type AudioClip or AudioClip[] must be filled, with no null entry in an array, and other
        // field types are skipped.
        foreach (FieldInfo f in manager.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (notInList.Contains(f.Name)) continue;
            object v = f.GetValue(manager);
            if (f.FieldType == typeof(AudioClip)) Assert.True((AudioClip)v != null, f.Name);
            if (f.FieldType == typeof(AudioClip[])) Assert.All((AudioClip[])v, c => Assert.True(c != null, f.Name));
        }
    }
}
