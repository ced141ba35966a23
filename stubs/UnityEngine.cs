// Stand-in for the Unity engine's core (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Audio,
// UnityEngine.Networking), which no package registry serves: only the members that the game's scripts,
// the example and the tests call, plus Engine, the player loop that builds scenes, wakes components and
// runs frames and coroutines. Sound and screen are devices: AudioSource.Play prints what it plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject is taken. A component passed here throws InvalidCastException, unlike
        /// Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

        /// <summary>
        /// A component passed here throws InvalidCastException, unlike Unity, which keeps that
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).MoveTo("DontDestroyOnLoad");

        public static T FindObjectOfType<T>() where T : Object => Engine.Objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        /// <summary>Copies the prefab (its components with their field values, its children) under parent; the copy wakes at once.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Copy(original, parent, original.name + "(Clone)");
            if (copy.activeInHierarchy) Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, string name)
        {
            var copy = new GameObject(name, parent == null ? SceneManager.GetActiveScene().name : parent.gameObject.scene) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.SetParent(parent);
            foreach (var component in original.components.Skip(1))
            {
                // MemberwiseClone is shallow. Fields pointing into the original's hierarchy still
                // point there, and lists and arrays are shared. Unity instead copies serialized
                // fields and remaps references inside the copied hierarchy to the copy.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awake = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform, child.gameObject.name);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        internal bool destroyed;

        /// <summary>A new object joins the open scene.</summary>
        public GameObject(string name) : this(name, SceneManager.GetActiveScene().name) { }

        /// <summary>With no scene, the object is a prefab: not updated, not found.</summary>
        internal GameObject(string name, string scene)
        {
            this.name = name;
            this.scene = scene;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (scene != null) Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Deactivating an object calls no OnDisable here, unlike Unity.
            if (activeSelf == value) return;
            activeSelf = value;
            if (value && scene != null && !Engine.building && activeInHierarchy) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (scene != null && !Engine.building && activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Looks at this object, then its active children, depth first; inactive objects are skipped.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that no object has gives an empty array, even if the tag is not defined. Unity
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();

        internal void MoveTo(string newScene)
        {
            scene = newScene;
            foreach (Transform child in transform) child.gameObject.MoveTo(newScene);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awake, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => LerpUnclamped(a, b, Math.Clamp(t, 0f, 1f));

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f) => (float)Math.Sin(f);

        public static float Cos(float f) => (float)Math.Cos(f);

        public static float Pow(float f, float p) => (float)Math.Pow(f, p);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        /// <summary>
        /// This is always the fixed Step of 0.02 seconds, unlike Unity, which measures the value
        /// each frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float unscaledDeltaTime => Engine.Step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitCalled = true;
    }

    /// <summary>Settings kept in a file, one key=value a line, so the next start finds them.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file; a stand-in setting, which tests point elsewhere.</summary>
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> data;

        static Dictionary<string, string> Data => data ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        internal static void Reload() => data = null;

        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static float GetFloat(string key) => Data.TryGetValue(key, out var value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0f;

        public static int GetInt(string key) => Data.TryGetValue(key, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : 0;

        public static void SetFloat(string key, float value) => Data[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetInt(string key, int value) => Data[key] = value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Only Save and DeleteAll write the file, so values set without Save are lost at the next
        /// Engine.Start. Unity also writes them when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, Data.Select(pair => pair.Key + "=" + pair.Value));

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        float level = 1f;

        public float volume
        {
            get => level;
            set => level = Math.Clamp(value, 0f, 1f);
        }

        /// <summary>
        /// Prints the clip's name and volume instead of playing sound.
        /// </summary>
        public void Play() => Console.WriteLine("Sound: " + clip?.name + " at volume " + volume.ToString("0.##", CultureInfo.InvariantCulture));

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>A curve through its keys, straight between them.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public float Evaluate(float time)
        {
            int next = Array.FindIndex(keys, key => key.time >= time);
            if (next <= 0) return next == 0 ? keys[0].value : keys[^1].value;
            var a = keys[next - 1];
            var b = keys[next];
            return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        double resumeAt;

        internal void Resume()
        {
            var o = owner.gameObject;
            if (o.destroyed || !o.activeInHierarchy)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            if (Engine.time < resumeAt) return;
            bool more = false;
            Engine.Catch(() => more = routine.MoveNext());
            if (!more) Engine.coroutines.Remove(this);
            resumeAt = Engine.time + (routine.Current is WaitForSeconds wait ? wait.seconds - 1e-4 : Engine.Step / 2.0);
        }
    }

    /// <summary>
    /// The stand-in's player loop, not Unity's API: a scene's objects are built first, then woken (Awake,
    /// OnEnable), then sceneLoaded fires; each frame calls Start before a component's first Update, then
    /// Update, resumes coroutines, and at its end applies Destroy and LoadScene (OnDisable on what goes).
    /// </summary>
    public static class Engine
    {
        /// <summary>The scenes that can be loaded, each built in code by its builder.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>A frame's fixed step of game time, in seconds.</summary>
        public const float Step = 0.02f;
        public static bool QuitCalled { get; internal set; }
        internal static double time;
        internal static string activeScene, nextScene;
        internal static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The active objects of the loaded scenes.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

        /// <summary>Makes a prefab: an object of no scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, null);

        /// <summary>A new start: forgets all that ran before, rereads the settings file, loads the scene and runs one frame.</summary>
        public static void Start(string scene)
        {
            objects.Clear();
            destroyed.Clear();
            coroutines.Clear();
            time = 0;
            QuitCalled = false;
            SceneManager.sceneLoaded = null;
            EventSystem.current = null;
            PlayerPrefs.Reload();
            Load(scene);
            Frame();
        }

        /// <summary>Lets the given seconds of frames run, or fewer if the game quits.</summary>
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / Step) && !QuitCalled; frame++) Frame();
        }

        public static void Frame()
        {
            time += Step;
            var live = Objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();
            foreach (var behaviour in live)
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (var behaviour in live)
                if (Alive(behaviour)) Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList()) coroutine.Resume();
            foreach (var o in destroyed.ToList()) Remove(o);
            destroyed.Clear();
            if (nextScene == null) return;
            var scene = nextScene;
            nextScene = null;
            Load(scene);
        }

        static bool Alive(Behaviour behaviour) => behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;

        static void Load(string name)
        {
            if (!Scenes.TryGetValue(name, out var build))
            {
                Console.WriteLine("Scene '" + name + "' couldn't be loaded: it is not in the build");
                return;
            }
            foreach (var o in objects.Where(o => o.scene != "DontDestroyOnLoad").ToList()) Remove(o);
            activeScene = name;
            int first = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var o in objects.Skip(first).Where(o => o.activeInHierarchy).ToList())
                foreach (var component in o.components.ToList()) Wake(component);
            Console.WriteLine("Scene loaded: " + name);
            foreach (var handler in SceneManager.sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                Catch(() => ((Action<Scene, LoadSceneMode>)handler)(SceneManager.GetActiveScene(), LoadSceneMode.Single));
        }

        static void Remove(GameObject o)
        {
            // Only OnDisable runs for a removed object. OnDestroy is never called here, unlike
            // Unity.
            foreach (var behaviour in o.components.OfType<Behaviour>().Where(Alive)) Call(behaviour, "OnDisable");
            o.destroyed = true;
            objects.Remove(o);
            foreach (Transform child in o.transform) Remove(child.gameObject);
            o.transform.SetParent(null);
        }

        internal static void Wake(GameObject o)
        {
            foreach (var component in o.components.ToList()) Wake(component);
            foreach (Transform child in o.transform)
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        internal static void Wake(Component component)
        {
            if (!component.awake)
            {
                component.awake = true;
                Call(component, "Awake");
            }
            if (!(component is Behaviour behaviour) || behaviour.enabled) Call(component, "OnEnable");
        }

        static void Call(Component component, string name)
        {
            var key = (component.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Catch(() => method.Invoke(component, null));
        }

        /// <summary>An exception in a script is printed, as Unity's console does, and the frame goes on.</summary>
        internal static void Catch(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine(e is TargetInvocationException ? e.InnerException : e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Networking
{
    // The scripts import this namespace and call nothing in it; a namespace exists only with a type in it.
    internal class UnityWebRequest { }
}
