// A plain stand-in for the Unity engine, not Unity: the frame loop, coroutines, scenes, time, input and output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host drives the game through Step.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double until, int frame)> routines =
            new List<(MonoBehaviour, IEnumerator, double, int)>();
        internal static string sceneToLoad;
        static int frame;

        static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void Awake(IEnumerable<GameObject> objects)
        {
            foreach (MonoBehaviour m in Behaviours(objects).Where(m => !m.awoken))
            {
                m.awoken = true;
                m.Send("Awake");
            }
        }

        public static void Step(float deltaTime)
        {
            frame++;
            Time.now += deltaTime;
            Time.deltaTime = deltaTime;
            Awake(Objects);
            foreach (MonoBehaviour m in Behaviours(Objects).Where(m => !m.started))
            {
                m.started = true;
                m.Send("Start");
            }
            Physics2D.Simulate(deltaTime);
            foreach (MonoBehaviour m in Behaviours(Objects).Where(m => m.started))
                m.Send("Update");
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || !r.owner.destroyed && (frame <= r.frame || Time.now < r.until))
                    continue;
                routines.Remove(r);
                if (!r.owner.destroyed && r.routine.MoveNext())
                    routines.Add(Wait(r.owner, r.routine));
            }
            foreach (GameObject g in toDestroy.ToList())
                DestroyNow(g);
            toDestroy.Clear();
            if (sceneToLoad != null)
                LoadNow();
            Input.up = false;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add(Wait(owner, routine));
        }

        static (MonoBehaviour, IEnumerator, double, int) Wait(MonoBehaviour owner, IEnumerator routine) =>
            (owner, routine, Time.now + (routine.Current is WaitForSeconds w ? w.seconds : 0), frame);

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed)
                return;
            foreach (Transform child in g.transform)
                DestroyNow(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m && m.awoken)
                    m.Send("OnDestroy");
            }
            g.transform.SetParent(null);
            Objects.Remove(g);
        }

        static void LoadNow()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in Objects.ToList())
                DestroyNow(g);
            routines.Clear();
            build();
            Awake(Objects);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static bool down;
        internal static bool up;
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButton(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>Stand-in only: the host presses and releases button 0.</summary>
        public static void SetMouseButton(bool pressed)
        {
            up |= down && !pressed;
            down = pressed;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Keeps its floats in a file in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";

        static Dictionary<string, float> Load() => System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => Load().TryGetValue(key, out float v) ? v : defaultValue;

        public static void SetFloat(string key, float value)
        {
            var values = Load();
            values[key] = value;
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        /// <summary>Stand-in only: set by Quit, read by the host.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
