// Stand-in for the Unity engine: the frame loop, messages found by name, scene loads, time, input
// and the application. The host lists its scenes in Engine.scenes, makes its prefabs inside
// Engine.MakePrefabs, starts with Engine.Start and runs frames with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builders of the scenes, by build index.</summary>
        public static readonly List<Action> scenes = new List<Action>();
        public static bool hasQuit;
        public static event Action<int> SceneLoaded;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> toDestroy = new HashSet<GameObject>();
        internal static bool loading;
        internal static int activeScene, sceneToLoad = -1;
        private static bool makingPrefabs;
        private static List<GameObject> made = new List<GameObject>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines =
            new List<(MonoBehaviour, IEnumerator, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Objects made inside build are prefabs: kept outside the scene, with no messages.</summary>
        public static void MakePrefabs(Action build)
        {
            makingPrefabs = true;
            build();
            makingPrefabs = false;
        }

        /// <summary>Clears every object and loads scene 0.</summary>
        public static void Start()
        {
            objects.ForEach(Mark);
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            Physics.contacts.Clear();
            hasQuit = false;
            Input.axes.Clear();
            Load(0);
        }

        /// <summary>One frame: Start, Update, coroutines, physics, animation, then destroys and a load, whose scripts get Start at once.</summary>
        public static void Step()
        {
            // Every Step advances time by exactly 1/60 s, and realtimeSinceStartup with it. Unity
            // instead measures deltaTime each frame and lets real time follow the clock.
            Time.deltaTime = Time.unscaledDeltaTime = 1f / 60;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.realtimeSinceStartup += Time.deltaTime;
            List<Behaviour> behaviours = StartScripts();
            foreach (Behaviour b in behaviours.Where(b => b.enabled && b.started && !b.destroyed)) {
                Send(b, "Update", null);
            }
            for (int i = coroutines.Count - 1; i >= 0; i--) {
                if (coroutines[i].owner.destroyed) {
                    coroutines.RemoveAt(i);
                }
                else if (Time.time >= coroutines[i].resumeAt) {
                    Resume(i);
                }
            }
            Physics.Step();
            FindAll<Animator>().ForEach(a => a.Advance());
            foreach (GameObject gameObject in toDestroy.ToList()) {
                Mark(gameObject);
            }
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            if (sceneToLoad >= 0 && !hasQuit) {
                Load(sceneToLoad);
            }
        }

        /// <summary>Sends Start to the scripts that have not had it, and returns every behaviour.</summary>
        private static List<Behaviour> StartScripts()
        {
            List<Behaviour> behaviours = FindAll<Behaviour>();
            foreach (Behaviour b in behaviours.Where(b => b.enabled && !b.started && !b.destroyed)) {
                b.started = true;
                if (Send(b, "Start", null) is IEnumerator routine) {
                    coroutines.Add((b as MonoBehaviour, routine, Time.time));
                    Resume(coroutines.Count - 1);
                }
            }
            return behaviours;
        }

        private static void Resume(int index)
        {
            var (owner, routine, _) = coroutines[index];
            if (!routine.MoveNext()) {
                coroutines.RemoveAt(index);
            }
            else {
                // Any yielded value other than WaitForSeconds, including other yield instructions,
                // resumes the routine on the next frame here. Unity waits on each instruction's
                // own condition.
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                coroutines[index] = (owner, routine, Time.time + wait);
            }
        }

        private static void Load(int index)
        {
            sceneToLoad = -1;
            foreach (GameObject gameObject in objects.Where(o => !Root(o).kept)) {
                Mark(gameObject);
            }
            objects.RemoveAll(o => o.destroyed);
            activeScene = index;
            Time.timeSinceLevelLoad = 0;
            made = new List<GameObject>();
            loading = true;
            scenes[index]();
            loading = false;
            foreach (Component component in made.SelectMany(o => o.components).ToList()) {
                Send(component, "Awake", null);
            }
            SceneLoaded?.Invoke(index);
            StartScripts();
        }

        private static GameObject Root(GameObject gameObject) =>
            gameObject.transform.parent is null ? gameObject : Root(gameObject.transform.parent.gameObject);

        private static void Mark(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components) {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children) {
                Mark(child.gameObject);
            }
        }

        internal static void Register(GameObject gameObject)
        {
            gameObject.isPrefab = makingPrefabs;
            if (!makingPrefabs) {
                objects.Add(gameObject);
            }
            if (loading) {
                made.Add(gameObject);
            }
        }

        internal static List<T> FindAll<T>() where T : Component => Object.FindObjectsOfType<T>().ToList();

        /// <summary>A copy of the whole hierarchy; its scripts get Awake at once unless a scene is being built.</summary>
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            List<Component> copies = new List<Component>();
            GameObject clone = CloneTree(original, null, copies);
            clone.name = original.name + "(Clone)";
            if (position.HasValue) {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            if (!loading) {
                copies.ForEach(c => Send(c, "Awake", null));
            }
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, List<Component> copies)
        {
            GameObject clone = new GameObject(original.name);
            clone.components.Clear();
            foreach (Component component in original.components) {
                copies.Add(clone.AddInternal(component.Copy()));
            }
            clone.transform.SetParent(parent, false);
            foreach (Transform child in original.transform.children) {
                CloneTree(child.gameObject, clone.transform, copies);
            }
            return clone;
        }

        /// <summary>Calls a script's message by name, private or public, with or without its parameter.</summary>
        internal static object Send(Component target, string message, object argument)
        {
            if (!(target is MonoBehaviour)) {
                return null;
            }
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                methods[(type, message)] = method;
            }
            try {
                return method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e) {
                Console.WriteLine("Error: " + e.InnerException);
                return null;
            }
        }

        internal static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (Component component in target.components.ToList()) {
                Send(component, message, argument);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    /// <summary>Axis values and the mouse position, as the host holds them.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        /// <summary>
        /// An axis that was never set reads 0 here, whereas Unity throws for an axis not defined in
        /// its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.hasQuit = true;
            Debug.Log("Application quit.");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080, whereas Unity reports the real window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class QualitySettings
    {
        private static int level;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
