// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members that the game, its start and its tests call.
// The engine itself is not to be had here; Engine.cs runs these objects as its player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object is false and equals null, as in the engine.
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroying.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            // Only a GameObject is taken: a component throws InvalidCastException here, while
            // Unity keeps that component's object.
            Engine.kept.Add(((GameObject)obj).transform.root.gameObject);
        }

        /// <summary>
        /// Only a GameObject can be copied in this stub; Unity also copies from a component and
        /// returns the copy's matching component, which throws InvalidCastException here.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Clone((GameObject)(Object)original, null, position, rotation);
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            // Going inactive only stops coroutines: OnDisable is never sent, though Unity sends it
            // to each enabled behaviour that stops being active in the hierarchy.
            if (was && !activeInHierarchy) Engine.StopCoroutines();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>This object first, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                if (child.gameObject.activeSelf) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Position, z rotation and scale in the parent's space.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public float localAngle;
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] public readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, localAngle + (parentTransform == null ? 0 : parentTransform.rotation.eulerAngles.z)); }
            set { localAngle = value.eulerAngles.z - (parentTransform == null ? 0 : parentTransform.rotation.eulerAngles.z); }
        }

        /// <summary>Moves along this object's own axes.</summary>
        public void Translate(float x, float y, float z)
        {
            Vector3 step = Rotated(new Vector3(x, y, z), rotation.eulerAngles.z);
            position = position + step;
        }

        public void Rotate(float x, float y, float z)
        {
            // Only the z angle is used and x and y are ignored, unlike Unity, which rotates about
            // all three axes.
            localAngle += z;
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            p = Rotated(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z), localAngle) + localPosition;
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            p = Rotated(p - localPosition, -localAngle);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z);
        }

        static Vector3 Rotated(Vector3 p, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector3((float)(p.x * Math.Cos(r) - p.y * Math.Sin(r)), (float)(p.x * Math.Sin(r) + p.y * Math.Cos(r)), p.z);
        }
    }
}
