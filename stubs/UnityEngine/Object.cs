// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject registers with Engine when built and holds its Transform as its first
    /// component. Transforms form the parent tree through which world position, rotation, activity
    /// and liveness are read, and changes of activity or parent are reported to Engine.Sync.
    /// </summary>
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component component ? component.gameObject.name : objectName;
            set { if (this is Component component) component.gameObject.name = value; else objectName = value; }
        }

        /// <summary>A destroyed object equals null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, null, null, parent);

        /// <summary>Takes effect at the end of the frame, or at the end of the frame after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the hierarchy, so a call on a child keeps its whole tree, whereas
            // Unity keeps only root objects and just warns for a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Live())
            {
                foreach (Component component in go.components)
                {
                    if (component is T found) return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        /// <summary>Set on the root of a prefab: it and its children are not live.</summary>
        internal bool prefab;
        /// <summary>Kept when another scene loads (DontDestroyOnLoad).</summary>
        internal bool keep;
        /// <summary>Whether this object gets messages now: live, active in the hierarchy, not destroyed.</summary>
        internal bool running;

        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsLive => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.IsLive);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (running) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            foreach (Component component in components)
            {
                if (component is T match) found.Add(match);
            }
            foreach (Transform child in transform) child.gameObject.CollectInChildren(found);
        }

        public bool CompareTag(string value) => tag == value;

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Live()) if (go.name == name) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            foreach (GameObject go in Engine.Live()) if (go.tag == tag) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal bool awakened;
        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>A disabled behaviour gets no Update; OnEnable and OnDisable follow the change.</summary>
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject.running && awakened) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; it ends with this object. An inactive or
        /// destroyed object starts none.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 localPositionValue;
        [SerializeField] private Quaternion localRotationValue = Quaternion.identity;
        [SerializeField] private Vector3 localScaleValue = Vector3.one;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }

        public Vector3 position
        {
            get => parent == null ? localPositionValue : parent.TransformPoint(localPositionValue);
            set => localPositionValue = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotationValue : parent.rotation * localRotationValue;
            set => localRotationValue = parent == null ? value : parent.rotation.Inverse() * value;
        }

        public Vector3 right => rotation * Vector3.right;
        internal Transform root => parent == null ? this : parent.root;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        private Vector3 lossyScale => parent == null ? localScaleValue : Vector3.Scale(parent.lossyScale, localScaleValue);

        private Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = rotation.Inverse() * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        private static float Divide(float value, float scale) => scale == 0f ? 0f : value / scale;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>With worldPositionStays the object keeps its place in the world, else its local values.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                // Position and rotation are restored, but localScale is kept, whereas Unity also
                // changes it to keep the world size. Under a parent scaled by 2, the object here
                // doubles in size.
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.Sync(gameObject);
        }

        /// <summary>The direct child with that name, active or not.</summary>
        public Transform Find(string childName)
        {
            // A name containing '/' is not split into a path here, unlike Unity's Transform.Find,
            // which descends one child per part.
            foreach (Transform child in children) if (child.name == childName) return child;
            return null;
        }

        /// <summary>
        /// Walks a copy of the child list, so reparenting children inside a foreach still visits
        /// each one, whereas Unity's enumerator reads the live list by index and can skip some.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
