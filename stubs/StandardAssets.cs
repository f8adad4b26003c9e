// Stand-in for Unity's Standard Assets: the touch sticks' virtual axes (CrossPlatformInputManager), which the
// host sets, and three camera effects, behaviours that draw nothing here and whose enabled the host shows.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {

    public static class CrossPlatformInputManager {
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
    }
}

namespace UnityStandardAssets.ImageEffects {

    public class VignetteAndChromaticAberration : MonoBehaviour { }

    public class TiltShift : MonoBehaviour { }

    public class BloomOptimized : MonoBehaviour { }
}
