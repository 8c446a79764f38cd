// Labyrinth: the Labyrinth scene as the host builds it (generator, save, painter, manager), from its menu.
using System.Collections.Generic;
using System.Linq;
using AudioGameHub.Host;
using UnityEngine;
using Xunit;

public class LabyrinthTests
{
    static RandomGeneratorScript Generator()
    {
        return GameObject.Find("RandomGenerator").GetComponent<RandomGeneratorScript>();
    }

    static Labyrinth Manager()
    {
        return GameObject.FindWithTag("GameManager").GetComponent<Labyrinth>();
    }

    // Every room as "x,y level doors", doors as the letters of its passages.
    static List<string> Describe(Room[,] rooms)
    {
        var list = new List<string>();
        foreach (Room r in rooms)
            if (r != null)
                list.Add(r.Position.x + "," + r.Position.y + " " + r.MusicLevelInRoom + " "
                    + (r.North != null ? "N" : "") + (r.East != null ? "E" : "") + (r.South != null ? "S" : "") + (r.West != null ? "W" : ""));
        list.Sort();
        return list;
    }

    [Fact]
    public void NewGameGeneratesAConnectedLabyrinthThatContinueLoadsBackAfterTheTutorial()
    {
        TestKit.ToMain();
        TestKit.Type("key RightArrow", "key RightArrow", "key RightArrow", "wait 1", "key Return", "wait 1", "key Return", "wait 1");
        Assert.Equal("Labyrinth", Engine.CurrentScene);

        Room[,] rooms = Generator().getLabyrinth();
        Room start = Manager().currentRoom;
        Assert.Equal(1, start.MusicLevelInRoom);

        // every room is reached from the centre through its passages, each passage painted as one door
        var seen = new HashSet<Room> { rooms[5, 5] };
        var todo = new Queue<Room>(seen);
        while (todo.Count > 0)
        {
            Room r = todo.Dequeue();
            foreach (var (next, door) in new[] { (r.North, r.NorthDoor), (r.East, r.EastDoor), (r.South, r.SouthDoor), (r.West, r.WestDoor) })
            {
                if (next == null) { Assert.Null(door); continue; }
                Assert.NotNull(door);
                if (seen.Add(next)) todo.Enqueue(next);
            }
        }
        // Every non-null cell must be reached, so the labyrinth has no unreachable room.
        Assert.Equal(rooms.Cast<Room>().Count(r => r != null), seen.Count);
        List<string> before = Describe(rooms);

        TestKit.Type("key Escape", "wait 2");
        Assert.Equal("Main", Engine.CurrentScene);

        // the menu's Tutorial, after Continue and New game: the centre and four rooms east, from the centre
        TestKit.Type("key RightArrow", "key RightArrow", "wait 1", "key Return", "wait 1");
        Assert.Equal("Labyrinth", Engine.CurrentScene);
        // In the tutorial the level drops by one per room eastwards, from 14 to 11.
        Assert.Equal(new[] { "5,5 14 E", "6,5 14 EW", "7,5 13 EW", "8,5 12 EW", "9,5 11 W" }, Describe(Generator().getLabyrinth()));
        // This is the same object, not an equal room: the manager starts in the generator's centre
        // cell.
        Assert.Same(Generator().getLabyrinth()[5, 5], Manager().currentRoom);

        // leaving the tutorial keeps the saved labyrinth: back at the menu's first entry, Continue
        TestKit.Type("key Escape", "wait 2");
        Assert.Equal("Main", Engine.CurrentScene);
        TestKit.Type("key Return", "wait 1");

        Assert.Equal("Labyrinth", Engine.CurrentScene);
        // Rooms are compared by description and position, because loading builds new Room objects.
        Assert.Equal(before, Describe(Generator().getLabyrinth()));
        Assert.Equal(start.Position, Manager().currentRoom.Position);
        TestKit.NoExceptions();
    }

    // The host's start: each one draws other random numbers, unless --seed N repeats a run.
    [Fact]
    public void EachStartGeneratesAnotherLabyrinthUnlessTheSeedIsGiven()
    {
        List<string> NewGame(params string[] options)
        {
            // ToMain returns its data folder. Booting again on it keeps the saved settings, so the
            // second start is not a first run.
            string data = TestKit.ToMain();
            HostCommands.Boot(options.Concat(new[] { "--data", data }).ToArray());
            TestKit.Type("click 640 360", "click 640 360", "click 640 360", "click 640 360", "click 640 360", "wait 1",
                "key RightArrow", "key RightArrow", "key RightArrow", "wait 1", "key Return", "wait 1", "key Return", "wait 1");
            Assert.Equal("Labyrinth", Engine.CurrentScene);
            return Describe(Generator().getLabyrinth());
        }

        // The same seed must give the same rooms, passages and levels.
        Assert.Equal(NewGame("--seed", "3"), NewGame("--seed", "3"));
        Assert.NotEqual(NewGame(), NewGame());
    }
}
