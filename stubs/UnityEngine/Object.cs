// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the scripts call. The life cycle itself runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return o is null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !Dead(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { Engine.Destroy(o); }

        public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        /// <summary>The components of active objects, in the order in which the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, activeInTree = true, kept;
        internal string scene;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            scene = SceneManagement.SceneManager.GetActiveScene().name;
            Engine.Objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return activeInTree; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Behaviours.Add(mb);
            Engine.Sync(c);
            return c;
        }

        /// <summary>
        /// The new() constraint needs a public parameterless constructor; Unity's
        /// AddComponent&lt;T&gt; only requires T to be a Component.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInTree) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.Tree(includeInactive))
                    yield return g;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledCalled, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                Engine.Sync(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// Translation only: the world position is the parent's plus the local one.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Refresh(go);
        }

        public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
