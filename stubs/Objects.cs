// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
// A destroyed object compares equal to null, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Only a GameObject original reaches Engine.Clone, and any other Object passes null; Unity
        /// also clones a component, together with its game object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object =>
            (T)(Object)Engine.Clone(original as GameObject, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)Engine.Clone(original as GameObject, position, rotation);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component queues its whole game object, and other kinds of Object are
            // left alone; Unity removes just that component.
            GameObject gameObject = obj is Component component ? component.gameObject : obj as GameObject;
            if (!(gameObject is null)) {
                Engine.toDestroy.Add(gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target is Component component ? component.gameObject : (GameObject)target).kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => !o.destroyed)
                .SelectMany(o => typeof(T) == typeof(GameObject) ? new Object[] { o } : o.components.ToArray())
                .OfType<T>().ToArray();

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed, bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// This is plain reference equality, so a destroyed object is not Equal to null although ==
        /// says it is; in Unity, Equals agrees with ==.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab, kept;

        public GameObject(string name)
        {
            this.name = name;
            AddInternal(new Transform());
            Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// This matches the plain name of any object that is not destroyed. Unity's Find skips
        /// inactive objects and reads a name with slashes as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = AddInternal(new T());
            if (!isPrefab && !Engine.loading) {
                Engine.Send(component, "Awake", null);
            }
            return component;
        }

        internal T AddInternal<T>(T component) where T : Component
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children) {
                if (found == null) {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        /// <summary>Makes this component's copy for a clone; fields are copied one by one.</summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: setting it sends no OnEnable or OnDisable, which Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
        internal bool started;

        internal override Component Copy()
        {
            Behaviour copy = (Behaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Material : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Position, rotation and scale relative to the parent; world values are derived.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays) {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.inverse * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = point;
            scaled.Scale(localScale);
            Vector3 local = localPosition + localRotation * scaled;
            return parent is null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = localRotation.inverse * ((parent is null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        internal override Component Copy() => new Transform { localPosition = localPosition, localRotation = localRotation, localScale = localScale };
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
