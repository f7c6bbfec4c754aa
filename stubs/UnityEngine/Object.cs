// Stand-in for the Unity engine (not Unity itself): objects, components, coroutines and attributes, kept plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool Alive(Object o) => o is not null && !o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Engine.Copy(original, null, new Dictionary<Object, Object>());
            clone.name += "(Clone)";
            clone.transform.position = position;
            Engine.Wake(clone);
            return clone;
        }

        public static void Destroy(GameObject obj) => Engine.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        internal bool active = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public bool CompareTag(string value) => tag == value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Add(new T());
            Engine.Wake(this);
            return component;
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { routine = routine, owner = this });

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// Position follows the parent; rotation is an angle about z.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        internal Vector3 local;
        internal float angle;
        private Transform _parent;

        public Vector3 localScale = new(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            // Keeps local, so the world position moves with the new parent, unlike Unity's parent
            // setter, which keeps the world position.
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Adds only the parent's position, unlike Unity, which also applies the parent's
            // rotation and scale.
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        private float Radians => angle * MathF.PI / 180;

        public Vector3 up
        {
            get => new(-MathF.Sin(Radians), MathF.Cos(Radians));
            set => angle = MathF.Atan2(-value.x, value.y) * 180 / MathF.PI;
        }

        public Vector3 right => new(MathF.Cos(Radians), MathF.Sin(Radians));

        /// <summary>
        /// Only the z part is used, unlike Unity, which also turns about x and y.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float wait;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
