// Stand-in for the objects of the Unity engine (UnityEngine): Object with Unity's null, GameObject, the
// components and the assets that the game's scripts use. Not Unity's code: a plain stand-in that lets the
// scripts run; the loop that drives them is Host, in UnityHost.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    /// <summary>
    /// Gives the scripts Unity's object model: Object keeps Unity's rule that a destroyed object
    /// equals null, GameObject owns its components and registers scene objects with Host, and
    /// Transform keeps a child list so that moves reach the children. Instantiate, Destroy and
    /// DontDestroyOnLoad cast their argument to GameObject, so passing a component throws
    /// InvalidCastException, where Unity accepts any object. Instantiate also ignores its rotation.
    /// </summary>
    public class Object {
        [System.NonSerialized] public string name;
        [System.NonSerialized] internal bool destroyed;
        [System.NonSerialized] internal readonly int id = ++count;
        static int count;

        internal virtual bool Alive { get { return !destroyed; } }

        // A destroyed object equals null and tests false, as in Unity.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.Alive; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject clone = Host.Clone((GameObject)original, null);
            clone.transform.position = position;
            Host.Awake(clone);
            return clone;
        }

        public static void Destroy(Object obj) { Host.Destroy((GameObject)obj); }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool inScene, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene) {
            this.name = name;
            this.inScene = inScene;
            transform = (Transform)Add(typeof(Transform));
            if (inScene)
                Host.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public SceneManagement.Scene scene { get { return new SceneManagement.Scene { isLoaded = !Host.closing }; } }

        internal Component Add(System.Type type) {
            Component c = (Component)System.Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component {
            T c = (T)Add(typeof(T));
            Host.Awake(this);
            return c;
        }

        public void SetActive(bool value) {
            activeSelf = value;
            Host.Awake(this);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T GetComponent<T>() {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

        /// <summary>
        /// This object's components first, then its children's, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy) {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        /// <summary>
        /// Only whole names match, where Unity also accepts a path with '/'.
        /// </summary>
        public static GameObject Find(string name) { return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
    }

    public class Component : Object {
        [System.NonSerialized] public GameObject gameObject;

        internal override bool Alive { get { return gameObject; } }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Transform : Component {
        Vector3 world;
        [System.NonSerialized] public Transform parent;
        [System.NonSerialized] internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// The world position; the children move with it.
        /// </summary>
        public Vector3 position {
            get { return world; }
            set {
                Vector3 delta = value - world;
                world = value;
                foreach (Transform child in children)
                    child.position += delta;
            }
        }

        /// <summary>
        /// worldPositionStays is ignored, so the world position always stays. Unity, given false,
        /// keeps the local position instead.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays) {
            if (!ReferenceEquals(parent, null))
                parent.children.Remove(this);
            parent = p;
            if (!ReferenceEquals(p, null))
                p.children.Add(this);
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        [System.NonSerialized] internal bool awoken, started;

        /// <summary>
        /// Runs the routine up to its first yield now, then once a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (routine.MoveNext())
                Host.coroutines.Add(c);
            return c;
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class WaitForEndOfFrame { }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(System.Type requiredComponent) { }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box of this size, centred on the transform.
    /// </summary>
    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D {
        public Vector2 normal;
    }

    public class Animator : Behaviour {
        /// <summary>
        /// The controller, which clones share: each state is current while the bool parameter mapped to it is true.
        /// </summary>
        public Dictionary<string, string> states = new Dictionary<string, string>();
        [System.NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        /// <summary>
        /// layerIndex is ignored here, where Unity reads the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { animator = this }; }
    }

    public struct AnimatorStateInfo {
        internal Animator animator;

        public bool IsName(string name) {
            return animator.states.TryGetValue(name, out string p) && animator.parameters.TryGetValue(p, out object v) && v is true;
        }
    }

    public class Material : Object {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component {
        [System.NonSerialized] Material own;

        /// <summary>
        /// Unity copies the renderer's shared material on first access. This stub starts a new
        /// white material instead.
        /// </summary>
        public Material material { get { return own ?? (own = new Material()); } }
    }

    public class SpriteRenderer : Renderer {
        public bool flipX;
    }

    public class Camera : Behaviour {
        public static Camera main {
            get {
                return Host.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
            }
        }
    }

    public class ParticleSystem : Component {
        public int particleCount;

        public void Emit(int count) { particleCount += count; }
    }

    public class TextAsset : Object {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class Font : Object { }

    public class Texture : Object { }
}
