// A plain stand-in for the Unity engine, not Unity: objects, components, transforms and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static void Destroy(Object obj) => Engine.toDestroy.Add((GameObject)obj);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = Copy(original);
            ((GameObject)map[Root(original)]).transform.SetParent(parent);
            return Wake(original, map);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = Copy(original);
            Transform t = ((GameObject)map[Root(original)]).transform;
            t.position = position;
            t.rotation = rotation;
            return Wake(original, map);
        }

        static GameObject Root(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static T Wake<T>(T original, Dictionary<Object, Object> map) where T : Object
        {
            ((GameObject)map[Root(original)]).activeSelf = true;
            Engine.Awake(map.Values.OfType<GameObject>());
            return (T)map[original];
        }

        /// <summary>Copies the whole object the original belongs to; references inside it point at the copies.</summary>
        static Dictionary<Object, Object> Copy(Object original)
        {
            var map = new Dictionary<Object, Object>();
            CopyTree(Root(original).transform, null, map);
            foreach (Component o in map.Values.OfType<Component>().ToList())
                for (Type type = o.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object c))
                            f.SetValue(o, c);
            return map;
        }

        static void CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.gameObject.name + (parent == null ? "(Clone)" : ""))
            {
                tag = source.gameObject.tag, layer = source.gameObject.layer, activeSelf = source.gameObject.activeSelf
            };
            go.transform.SetParent(parent);
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            map[source.gameObject] = go;
            map[source] = go.transform;
            foreach (Component c in source.gameObject.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = go;
                if (clone is MonoBehaviour m)
                    m.awoken = m.started = false;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.children)
                CopyTree(child, go.transform, map);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public IEnumerable<Component> Components => components;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    /// <summary>Rotation is about z only, the one axis the game turns on.</summary>
    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : new Quaternion(parent.rotation.degrees + localRotation.degrees);
            set => localRotation = parent == null ? value : new Quaternion(value.degrees - parent.rotation.degrees);
        }

        public Vector3 TransformPoint(Vector3 p) => position + Turn(p, rotation.degrees);
        public Vector3 InverseTransformPoint(Vector3 p) => Turn(p - position, -rotation.degrees);
        public void Translate(Vector3 v) => position += Turn(v, rotation.degrees);
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(r) - v.y * Mathf.Sin(r), v.x * Mathf.Sin(r) + v.y * Mathf.Cos(r), v.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) => menuItem = itemName;
    }
}
