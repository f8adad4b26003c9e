/*
 * Loads the Game scene with Play.Table, or with a short table built on Header, and checks the
 * waves SpawnManager reads, where it places mobs, and the waves it generates once the table runs
 * out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules of the level table that SpawnManager plays.
public class LevelTableTests {
    /// <summary>
    /// Each row holds start and end times in seconds, one count per mob in MobPrefabs order, and
    /// then a difficulty.
    /// </summary>
    const string Header = "Start\tEnd\tZonweed\tHeyRobin\tLSDF\tCocaid\tDifficulty\n";

    static SpawnManager Spawner() { return GameObject.Find("SpawnManager").GetComponent<SpawnManager>(); }

    [Fact]
    public void SpawnManagerSkipsTheHeaderAndReadsEachRow() {
        Play.Load("Game", Play.Table);
        Host.Frame();
        // Four waves come from the file, and waves[1] is the second data row, so the header line
        // produced no wave.
        Wave wave = Spawner().waves[1];
        Assert.Equal(4, Spawner().waves.Count);
        Assert.Equal(new[] { 12f, 22f }, new[] { wave.start, wave.end });
        Assert.Equal(new[] { 3, 1, 0, 0 }, wave.mobs);
        Assert.Equal(5, wave.difficulty);
    }

    [Fact]
    public void MobsNeverSpawnNearerThePlayerThanMaxDistanceFromPlayer() {
        // Twenty Zonweed must spawn within one second while the player stands near a corner, where
        // the spawn distance rule is hardest to keep.
        Play.Load("Game", Header + "0\t1\t20\t0\t0\t0\t20\n");
        Vector3 player = new Vector3(-7, -3.5f, 0);
        GameObject.Find("Player").transform.position = player;
        Host.Run(1.1f);
        Zonweed[] mobs = Play.All<Zonweed>();
        Assert.Equal(20, mobs.Length);
        // they walked 0.55 at most since
        Assert.All(mobs, m => Assert.True((m.transform.position - player).magnitude > Spawner().MaxDistanceFromPlayer - 0.6f));
    }

    [Fact]
    public void PastTheTableAWaveIsGeneratedThreeSecondsAfterTheLastForSevenSeconds() {
        Play.Load("Game", Header + "0\t1\t0\t0\t0\t0\t0\n");
        Host.Run(1.1f);
        Assert.Equal(1, SpawnManager.currentWave);
        Wave wave = Spawner().waves[1];
        // The table's only wave ends at 1 s, so the generated wave starts at 1 + 3 = 4 and ends at
        // 4 + 7 = 11.
        Assert.Equal(new[] { 4f, 11f }, new[] { wave.start, wave.end });
        Assert.True(wave.difficulty >= 23);
        // The generated wave has one spawn event for each mob it holds.
        Assert.Equal(wave.MobCount(), wave.Events.Count);
    }

    [Fact]
    public void RandomSpawnModeSpawnsAtSpawnRateWhateverTheTable() {
        Play.Load("Game");
        SpawnManager.RandomSpawn = true;
        Host.Run(3);
        // The quiet table spawns nothing, so the two mobs after 3 s come only from random
        // spawning.
        Assert.Equal(2, GameObject.Find("MobPool").GetComponentsInChildren<IA>(false).Length);
    }
}
