// Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.UI and UnityEngine.SceneManagement).
// It holds only the members that the game's scripts and the host in example/ call, and EngineHost runs
// them: objects, components, a transform hierarchy, frames, coroutines, scene loads and PlayerPrefs in
// memory. There is no rendering, physics, audio output or scene file; a transform's position and
// rotation are its own, so a child does not follow its parent's moves. It is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// False for null and, as in the engine, once the object is destroyed.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Unity defers destruction until the end of the current frame; here the object, its
        /// children and components are marked destroyed at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
                {
                    Destroy(gameObject.transform.GetChild(i).gameObject);
                }
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
                gameObject.transform.SetParent(null);
                EngineHost.objects.Remove(gameObject);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Keeps the root object of target, with all below it, through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // Unity applies this only to root objects and warns for a child; this stub finds the
            // root and keeps it.
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            Transform root = gameObject.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            root.gameObject.kept = true;
        }

        /// <summary>
        /// The first component of type T on an active object, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in EngineHost.objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is T found)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Awake runs at once when the object is active, else before the component's Start.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (activeInHierarchy)
            {
                EngineHost.Awake(component);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            // Unity runs Awake and OnEnable at once when an inactive object is activated; this
            // stub only sets the flag and leaves Awake and Start to the next frame.
            activeSelf = value;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield at once; EngineHost resumes it in later frames.
        /// </summary>
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive object and stops running ones when
            // the object is deactivated; this stub starts and resumes them regardless, stopping
            // them only when the owner is destroyed.
            EngineHost.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// The same value as rotation: no parent's rotation is applied here.
        /// </summary>
        public Quaternion localRotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        /// <summary>
        /// Turns the forward axis toward the target, keeping world up as up.
        /// </summary>
        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public class Camera : Component
    {
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        /// <summary>
        /// Blends along the shorter way and normalizes; t is clamped to 0..1.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        /// <summary>
        /// The rotation whose forward (z) axis points along forward, with world up (y) as up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward vector gives NaN components here, whereas Unity logs a message and
            // returns identity.
            Vector3 f = Normalized(forward);
            Vector3 r = Normalized(new Vector3(f.z, 0, -f.x));
            Vector3 u = new Vector3(f.y * r.z - f.z * r.y, f.z * r.x - f.x * r.z, f.x * r.y - f.y * r.x);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = MathF.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = MathF.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
        }

        static Vector3 Normalized(Vector3 v)
        {
            float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return new Vector3(v.x / length, v.y / length, v.z / length);
        }
    }

    public static class Time
    {
        /// <summary>
        /// One frame of EngineHost.FrameLength, times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Kept in memory for the run; nothing is written to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Makes no sound: Play only marks the source as playing its clip.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class Application
    {
        public static string identifier
        {
            // A fixed value; Unity returns the bundle identifier set in the player settings.
            get { return "com.example.racing"; }
        }

        public static void OpenURL(string url)
        {
            // Prints the URL instead of opening it, as Unity does.
            Console.WriteLine("Opens " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application quits");
            EngineHost.HasQuit = true;
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return key == EngineHost.pressedKey;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;

        public Sprite sprite { get; set; }

        /// <summary>
        /// Clamped to 0..1, as in the engine.
        /// </summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }

        /// <summary>
        /// Sizes the image to its sprite; nothing is drawn here, so there is no size to set.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.LoadSceneAsync(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.activeScene };
        }
    }
}
