// Stand-in for the Unity engine (not Unity itself): Object, GameObject, Component, Transform and
// MonoBehaviour, with only the members that the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, any other Object fails the cast, and the
            // rotation is ignored; Unity also clones a component's GameObject and returns the
            // copied component.
            return (T)(Object)Engine.clone((GameObject)(Object)original, position);
        }

        public static void Destroy(Object obj) { Engine.destroyLater(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T g)
                    found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed)
                        found.Add(t);
            }
            return found.ToArray();
        }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.attach(this);
            components.Add(transform);
            Engine.register(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Engine.awaken(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default;
        }

        // Searches this object, then its active children, depth first.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.attach(this);
            components.Add(c);
            Engine.awaken(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        internal void attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

        internal Component copy()
        {
            // Every field is copied, private and non-serialized ones included, and lists or other
            // reference values are shared with the original; Unity's Instantiate copies only
            // serialized fields and gives the copy its own lists.
            Component c = (Component)MemberwiseClone();
            c.destroyed = false;
            if (c is MonoBehaviour mb)
                mb.awoken = mb.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position only adds the parents' local positions, ignoring their scale, unlike
            // Unity, which also applies parent rotation and scale.
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = parentTransform is null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        // Setting the parent keeps the world position, as the engine does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                setParent(value);
                position = world;
            }
        }

        internal void setParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.startCoroutine(this, routine); }
    }
}
