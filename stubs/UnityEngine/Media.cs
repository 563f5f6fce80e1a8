// A plain stand-in for the Unity engine, not Unity: camera, sound, effects, meshes and UI.
// What would be drawn or heard is kept as data or printed as a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, size 5, over a 1920x1080 screen.</summary>
    public class Camera : Behaviour
    {
        internal const float Width = 1920, Height = 1080, Size = 5;

        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x / Width - 0.5f) * 2 * Size * Width / Height, (p.y / Height - 0.5f) * 2 * Size, p.z);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / (2 * Size * Width / Height) + 0.5f, d.y / (2 * Size) + 0.5f, d.z);
        }
    }

    public class LineRenderer : Component
    {
        public Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine($"[particles] {gameObject.name} at {transform.position}");
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[sound] {clip.name}");
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Only the exposed parameters it is given can be set or read.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters;
        public AudioMixer(params string[] exposed) => parameters = exposed.ToDictionary(n => n, n => 0f);

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name))
                return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> listeners;
        public void AddListener(Action<T> call) => listeners += call;
        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Color color;
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get => current;
            set
            {
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetValueWithoutNotify(float input) => current = input;
    }
}
