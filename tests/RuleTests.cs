/*
 * Calls the game's static direction helpers, Character_Controller.Move and Wave directly, with no
 * loaded scene. The assembly attribute turns off xUnit's parallel runs, because Host, Random and
 * the game's static fields are shared by every test class, and a test run in parallel would see
 * another test's scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules that need no scene: directions, the room's bounds, the waves.
public class RuleTests {
    [Fact]
    public void EightWayDirectionHasADeadZoneFourAxesAndDiagonalsOnBothBranches() {
        // (0.6, 0.3) gives None. A positive y maps to Down and a negative y to Up.
        Assert.Equal(Direction.None, DirectionUtility.Vector2Direction(new Vector3(0.6f, 0.3f, 0)));
        Assert.Equal(Direction.Down, DirectionUtility.Vector2Direction(new Vector3(0.2f, 1, 0)));
        Assert.Equal(Direction.Up, DirectionUtility.Vector2Direction(new Vector3(0.2f, -1, 0)));
        Assert.Equal(Direction.Left, DirectionUtility.Vector2Direction(new Vector3(-1, 0.2f, 0)));
        Assert.Equal(Direction.Right, DirectionUtility.Vector2Direction(new Vector3(1, -0.2f, 0)));
        // |y| > |x|, with x above 0.5
        Assert.Equal(Direction.DownLeft, DirectionUtility.Vector2Direction(new Vector3(-0.6f, 0.8f, 0)));
        Assert.Equal(Direction.UpRight, DirectionUtility.Vector2Direction(new Vector3(0.6f, -0.8f, 0)));
        // |x| > |y|, with y above 0.5
        Assert.Equal(Direction.UpLeft, DirectionUtility.Vector2Direction(new Vector3(-0.8f, -0.6f, 0)));
        Assert.Equal(Direction.DownRight, DirectionUtility.Vector2Direction(new Vector3(0.8f, 0.6f, 0)));
    }

    [Fact]
    public void FourWayDirectionLetsTheHorizontalWinAboveThreeTenths() {
        // (0.5, 0.4) gives None. From |x| = 0.31, the horizontal wins even against |y| = 1, while
        // |x| = 0.3 leaves the result to the vertical.
        Assert.Equal(Direction.None, DirectionUtility.Vector2FourWayDirection(new Vector3(0.5f, 0.4f, 0)));
        Assert.Equal(Direction.Right, DirectionUtility.Vector2FourWayDirection(new Vector3(0.31f, 1, 0)));
        Assert.Equal(Direction.Left, DirectionUtility.Vector2FourWayDirection(new Vector3(-0.31f, -1, 0)));
        Assert.Equal(Direction.Down, DirectionUtility.Vector2FourWayDirection(new Vector3(0.3f, 1, 0)));
        Assert.Equal(Direction.Up, DirectionUtility.Vector2FourWayDirection(new Vector3(-0.3f, -1, 0)));
    }

    [Fact]
    public void MovePullsEachSideBackToTheRoom() {
        // Host is reset so that the bare GameObject joins an empty world. RoomSize is static and
        // is set here to known bounds.
        Host.Reset();
        Character_Controller.RoomSize = new Vector2(8, 4.5f);
        Transform t = new GameObject("Mover").transform;
        // Each move adds the delta and then clamps to the room. From (-8, 1), adding 20 gives 12,
        // clamped to 8. Later, -1 moves x from 8 to 7, while y goes from -4.5 to 7.5 and is
        // clamped to 4.5.
        Character_Controller.Move(t, new Vector3(-10, 1, 0));
        Assert.Equal(new Vector3(-8, 1, 0), t.position);
        Character_Controller.Move(t, new Vector3(20, 0, 0));
        Assert.Equal(new Vector3(8, 1, 0), t.position);
        Character_Controller.Move(t, new Vector3(0, -9, 0));
        Assert.Equal(new Vector3(8, -4.5f, 0), t.position);
        Character_Controller.Move(t, new Vector3(-1, 12, 0));
        Assert.Equal(new Vector3(7, 4.5f, 0), t.position);
    }

    [Fact]
    public void GetMobHasFourBands() {
        Wave w = new Wave();
        // The value 0.54 gives 0, 0.55 to 0.84 give 1, 0.85 and 0.94 give 2, and 0.96 gives 3.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 0.54f, 0.55f, 0.84f, 0.85f, 0.94f, 0.96f }.Select(w.GetMob));
    }

    [Fact]
    public void GenerateAddsMobsUntilTheirDifficultyReachesTheTarget() {
        Wave w = new Wave();
        w.mobs = new[] { 2, 1, 0, 1 };
        Assert.Equal(9, w.CalculateDifficulty());
        // Seeding Random makes Generate pick the same mobs on every run.
        Random.InitState(3);
        w.Generate(23);
        Assert.True(w.difficulty >= 23 && w.difficulty < 28);
        // The stored difficulty must match a recount of the mobs that Generate added.
        Assert.Equal(w.CalculateDifficulty(), w.difficulty);
    }

    [Fact]
    public void GetSpawnGivesTheMobsInTimeOrderAndNothingBeforeTheyAreDue() {
        Wave w = new Wave { start = 10, end = 20, mobs = new[] { 2, 0, 1, 0 } };
        Random.InitState(5);
        // Init makes one event per mob, three for the counts {2, 0, 1, 0}, with times counted from
        // start.
        w.Init();
        Wave.SpawnEvent[] events = w.Events.Cast<Wave.SpawnEvent>().ToArray();
        Assert.Equal(3, events.Length);
        Assert.Equal(events.OrderBy(e => e.timeSpawn), events);
        foreach (Wave.SpawnEvent e in events) {
            // Each event is probed 0.01 s before and after its due time. -1 means that nothing is
            // due.
            Assert.Equal(-1, w.GetSpawn(w.start + e.timeSpawn - 0.01f));
            Assert.Equal(e.natureMob, w.GetSpawn(w.start + e.timeSpawn + 0.01f));
        }
        Assert.Equal(-1, w.GetSpawn(100));
    }
}
