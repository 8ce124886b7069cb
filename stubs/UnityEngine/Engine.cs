// Stand-in for the Unity engine, not the engine: the frame loop, scene loading, coroutines, trigger
// physics and the static services that the game's scripts call. Engine is this stand-in's own class,
// through which a host registers scenes, gives input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Game time of one frame: fixed, so that every run repeats exactly.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static Scene active;
        static int? pendingLoad;
        static bool inFrame;
        internal static bool mouseDown;
        internal static Vector3 mousePosition;
        internal static KeyCode? keyDown;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quit { get; internal set; }

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public float wait;
        }

        /// <summary>
        /// Destroys every object and forgets saved preferences, time scale, volume and quit.
        /// </summary>
        public static void Reset()
        {
            foreach (var each in objects.ToList()) {
                Remove(each);
            }
            routines.Clear();
            touching.Clear();
            PlayerPrefs.prefs.Clear();
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            quit = false;
            pendingLoad = null;
        }

        /// <summary>
        /// Registers a scene: build makes its objects and sets their fields.
        /// </summary>
        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = (name, build);
        }

        /// <summary>
        /// Takes a built object with its children out of the loaded scene, to be cloned by Instantiate.
        /// </summary>
        public static GameObject MakePrefab(GameObject gameObject)
        {
            foreach (var each in gameObject.Hierarchy()) {
                objects.Remove(each);
            }
            return gameObject;
        }

        /// <summary>
        /// The left mouse button goes down at that screen point for the next frame.
        /// </summary>
        public static void Click(Vector3 screenPoint)
        {
            mouseDown = true;
            mousePosition = screenPoint;
        }

        /// <summary>
        /// The key goes down for the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keyDown = key;
        }

        /// <summary>
        /// One frame: Start, Update, coroutines, physics, then a pending scene load.
        /// </summary>
        public static void RunFrame()
        {
            inFrame = true;
            Awake(objects.ToList());
            var behaviours = objects.SelectMany(each => each.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(each => !each.started && each.gameObject.activeInHierarchy)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(each => each.started && each.gameObject.activeInHierarchy)) {
                Call(behaviour, "Update");
            }
            foreach (var routine in routines.ToList()) {
                if (routine.owner.destroyed) {
                    routines.Remove(routine);
                } else if (routines.Contains(routine) && (routine.wait -= Time.deltaTime) <= 0.0001f) {
                    Step(routine);
                }
            }
            Physics();
            inFrame = false;
            if (pendingLoad is int buildIndex) {
                pendingLoad = null;
                Load(buildIndex);
            }
            mouseDown = false;
            keyDown = null;
        }

        /// <summary>
        /// Bodies move by velocity × the frame's scaled time; a collider that starts to overlap another
        /// sends OnTriggerEnter2D to both objects.
        /// </summary>
        static void Physics()
        {
            var active = objects.Where(each => each.activeInHierarchy).ToList();
            foreach (var body in active.Select(each => each.GetComponent<Rigidbody2D>()).Where(each => each is not null)) {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (var own in body.gameObject.components.OfType<Collider2D>().ToList()) {
                    foreach (var other in active.Where(each => each != body.gameObject).SelectMany(each => each.components.OfType<Collider2D>())) {
                        if (!own.Overlaps(other)) {
                            touching.Remove((own, other));
                        } else if (touching.Add((own, other))) {
                            own.gameObject.Receive("OnTriggerEnter2D", other);
                            other.gameObject.Receive("OnTriggerEnter2D", own);
                        }
                    }
                }
            }
        }

        internal static void Awake(List<GameObject> gameObjects)
        {
            foreach (var behaviour in gameObjects.SelectMany(each => each.components).OfType<MonoBehaviour>().ToList()) {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy) {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        /// <summary>
        /// Calls a method by name, private ones too, with the value where it takes one. False when the
        /// component has no such method.
        /// </summary>
        internal static bool Call(Component component, string methodName, object value = null)
        {
            var method = component.GetType().GetMethod(methodName, Flags);
            if (method is null) {
                return false;
            }
            if (!component.destroyed) {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            return true;
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(each => each.destroyed = true);
            objects.Remove(gameObject);
        }

        internal static void LoadScene(int buildIndex)
        {
            if (inFrame) {
                pendingLoad = buildIndex;
            } else {
                Load(buildIndex);
            }
        }

        internal static void LoadScene(string name) => LoadScene(scenes.First(each => each.Value.name == name).Key);

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then runs Awake.
        /// </summary>
        static void Load(int buildIndex)
        {
            foreach (var each in objects.Where(each => !each.kept).ToList()) {
                Remove(each);
            }
            touching.Clear();
            active = new Scene { buildIndex = buildIndex, name = scenes[buildIndex].name };
            scenes[buildIndex].build();
            Awake(objects.ToList());
        }

        /// <summary>
        /// Runs the coroutine at once up to its first yield.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps, string name)
        {
            var routine = new Routine { owner = owner, steps = steps, name = name };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(each => ReferenceEquals(each.owner, owner) && each.name == name);
        }

        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext() || !routines.Contains(routine)) {
                routines.Remove(routine);
            } else {
                routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0f;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;

        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;

        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// Maps a screen point to the same world point.
    /// </summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);

        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);

        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    /// <summary>
    /// A key store in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) =>
            prefs.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            prefs.TryGetValue(key, out var value) && value is float number ? number : defaultValue;

        public static void SetFloat(string key, float value) => prefs[key] = value;

        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void DeleteKey(string key) => prefs.Remove(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>
    /// A load asked for during a frame takes place at the end of that frame, any other at once.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.active;

        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
