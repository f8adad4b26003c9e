using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds a scene through example/'s builders, with Random seeded and the stand-ins' output captured.
/// </summary>
static class Play {
    /// <summary>
    /// The full table, read from the test output directory.
    /// </summary>
    public static readonly string Table = Path.Combine(System.AppContext.BaseDirectory, "levelMatrix.txt");
    // Two waves with no mob, so that a test meets only the enemies that it spawns.
    public const string Quiet = "Start\tEnd\tZonweed\tHeyRobin\tLSDF\tCocaid\tDifficulty\n0\t1\t0\t0\t0\t0\t0\n2\t1000\t0\t0\t0\t0\t0\n";
    static StringWriter output;

    public static string Text { get { return output.ToString(); } }

    public static void Load(string scene, string table = Quiet, RuntimePlatform platform = RuntimePlatform.WindowsPlayer) {
        Host.Reset();
        Random.InitState(1);
        Application.platform = platform;
        foreach (string axis in new[] { "Horizontal", "Vertical", "HorizontalShoot", "VerticalShoot" }) {
            Input.SetAxis(axis, 0);
            CrossPlatformInputManager.SetAxis(axis, 0);
        }
        SpawnManager.RandomSpawn = false;
        // A string that contains a tab is table text rather than a path, so it is written to a
        // temporary file and that file's path is passed on.
        if (table.Contains('\t')) {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, table);
            table = file;
        }
        Scenes.Register(table);
        output = new StringWriter();
        // Console output goes to a fresh writer, so Text and Count see only what was printed since
        // this load.
        System.Console.SetOut(output);
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>
    /// Each line is trimmed, so a trailing carriage return does not stop a match.
    /// </summary>
    public static int Count(string line) { return Text.Split('\n').Count(l => l.Trim() == line); }

    /// <summary>
    /// Only objects active in the hierarchy are counted.
    /// </summary>
    public static T[] All<T>() { return Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray(); }

    public static Player Hero() { return GameObject.Find("Player").GetComponent<Player>(); }

    public static GameObject Prefab(int mob) { return GameObject.Find("SpawnManager").GetComponent<SpawnManager>().MobPrefabs[mob]; }

    public static GameObject Spawn(GameObject prefab, float x, float y) {
        return (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }
}
