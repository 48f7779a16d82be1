// Not an engine API: the host's handle on the engine stand-in. The host registers a builder for each
// scene name (builders stand in for the scenes, which are not written), runs frames and presses keys.
// A frame: Time advances one FrameLength times timeScale, a pending async load moves on, new
// behaviours get Awake and Start, active ones get Update, then waiting coroutines resume.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameLength = 1f / 60;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> nextFrame = new List<Action>();
        static AsyncOperation loading;
        static int frame;
        static float time;
        internal static KeyCode pressedKey;
        internal static string activeScene;

        /// <summary>
        /// Set once Application.Quit is called.
        /// </summary>
        public static bool HasQuit { get; internal set; }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// The key is down for the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressedKey = key;
        }

        public static void RunFrame()
        {
            frame++;
            Time.deltaTime = FrameLength * Time.timeScale;
            time += Time.deltaTime;
            Action[] later = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in later)
            {
                action();
            }
            if (loading != null)
            {
                // Progress rises a quarter a frame; at 1 the load is done and the scene switches.
                loading.progress = Math.Min(1f, loading.progress + 0.25f);
                if (loading.progress >= 1)
                {
                    AsyncOperation done = loading;
                    loading = null;
                    done.isDone = true;
                    LoadScene(done.sceneName);
                }
            }
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.destroyed && !behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Awake(behaviour);
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.destroyed && behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (frame > routine.frame && time >= routine.until)
                {
                    Step(routine);
                }
            }
            pressedKey = KeyCode.None;
        }

        /// <summary>
        /// For tests: every stand-in starts afresh, with no objects, prefs or ads loaded.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
            routines.Clear();
            nextFrame.Clear();
            loading = null;
            pressedKey = KeyCode.None;
            activeScene = null;
            HasQuit = false;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
            Advertisement.isInitialized = false;
            Advertisement.Result = ShowResult.Finished;
            InterstitialAd.LoadFails = false;
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, then builds the scene.
        /// </summary>
        internal static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build.");
                return;
            }
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.kept)
                {
                    Object.Destroy(gameObject);
                }
            }
            activeScene = name;
            build();
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            loading = new AsyncOperation { sceneName = name };
            return loading;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Runs the action at the start of the next frame.
        /// </summary>
        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        internal static void Awake(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame;
            routine.until = wait == null ? 0 : time + wait.seconds;
        }

        /// <summary>
        /// Calls a script's own Awake, Start or Update; an exception is logged and the frame goes on.
        /// </summary>
        static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info == null)
            {
                return;
            }
            try
            {
                info.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
