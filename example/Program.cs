// The start: does Unity's part headless (the scenes of the build, the input devices, the screen) and runs the
// game's scripts frame by frame from typed input:
//   <seconds> [Axis=value ...]     hold these axes, the others at 0, for that long
//   click <method> [argument]      press a button: call that method on the active behaviour that has it
// dotnet run --project example [-- [wave-table] [android]]
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

public static class Program {
    static readonly string[] Axes = { "Horizontal", "Vertical", "HorizontalShoot", "VerticalShoot" };

    public static void Main(string[] args) {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool android = args.Contains("android");
        if (android)
            Application.platform = RuntimePlatform.Android;
        Scenes.Register(args.FirstOrDefault(a => a != "android") ?? System.IO.Path.Combine(System.AppContext.BaseDirectory, "levelMatrix.txt"));
        SceneManager.LoadScene("Intro");
        Host.Frame();
        string line;
        while (!Application.hasQuit && (line = System.Console.ReadLine()) != null) {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "click") {
                Click(words[1], words.Skip(2).ToArray());
                Host.Frame();
            }
            else {
                foreach (string axis in Axes)
                    SetAxis(android, axis, 0);
                foreach (string[] pair in words.Skip(1).Select(w => w.Split('=')))
                    SetAxis(android, pair[0], float.Parse(pair[1]));
                Host.Run(float.Parse(words[0]));
            }
            Print();
        }
    }

    static void SetAxis(bool android, string axis, float value) {
        if (android)
            CrossPlatformInputManager.SetAxis(axis, value);
        else
            Input.SetAxis(axis, value);
    }

    static void Click(string method, string[] arguments) {
        foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(false)) {
                MethodInfo m = b.GetType().GetMethod(method);
                if (m != null) {
                    m.Invoke(b, arguments);
                    return;
                }
            }
        System.Console.WriteLine("no button calls " + method);
    }

    /// <summary>
    /// The screen: time and scene, what OnGUI drew, the objects that show or collide, the overlays' alpha, the camera's effects.
    /// </summary>
    static void Print() {
        System.Console.WriteLine("-- " + Time.realtimeSinceStartup.ToString("0.0") + " s, scene " + Host.scene);
        if (GUI.labels.Count + GUI.textures > 0)
            System.Console.WriteLine("   gui: " + string.Join(" | ", GUI.labels) + (GUI.textures > 0 ? " | hearts: " + GUI.textures : ""));
        foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<Renderer>() || o.GetComponent<Collider2D>()))) {
            Vector3 p = go.transform.position;
            string alpha = Scenes.Overlays.Contains(go.name) ? " alpha " + go.GetComponent<Renderer>().material.color.a.ToString("0.00") : "";
            System.Console.WriteLine("   " + go.name + " (" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ")" + alpha);
        }
        Camera cam = Camera.main;
        if (cam) {
            Behaviour[] effects = { cam.GetComponent<VignetteAndChromaticAberration>(), cam.GetComponent<TiltShift>(), cam.GetComponent<BloomOptimized>() };
            System.Console.WriteLine("   effects: " + string.Join(", ", effects.Where(e => e.enabled).Select(e => e.GetType().Name)));
        }
    }
}
