// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms,
// with only the members the game calls. The host's part that runs them is in Engine.cs.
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

        static bool Dead(Object o) { return o is null || o.destroyed; }
        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (Dead(a) && Dead(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be passed here, and a component throws an
            // InvalidCastException. Unity instead clones the component's GameObject and returns
            // the matching component.
            GameObject clone = ((GameObject)(Object)original).Clone();
            Engine.Join(clone);
            return (T)(Object)clone;
        }

        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

        /// <summary>
        /// This does nothing in this stub, unlike Unity, which keeps the object's root alive across
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InScene { get { Transform t = transform; while (t.parent != null) t = t.parent; return !t.gameObject.asset && !destroyed; } }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (Engine.loaded && InScene && activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy || !Engine.loaded || !InScene) return;
            if (value) Engine.ActivateTree(this); else Engine.DeactivateTree(this);
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        // A copy with its children and components; references inside the copied tree point to the copy.
        internal GameObject Clone()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(map);
            copy.name = name + "(Clone)";
            foreach (Component cc in map.Values.OfType<Component>())
                foreach (FieldInfo f in Engine.Fields(cc.GetType()))
                    if (f.GetValue(cc) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(cc, mapped);
            return copy;
        }

        GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Skip(1))
            {
                Component cc = (Component)memberwiseClone.Invoke(c, null);
                cc.gameObject = copy;
                if (cc is Behaviour b) b.awoken = b.started = b.live = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value && awoken && gameObject.activeInHierarchy && gameObject.InScene) Engine.Activate(this);
                if (!value && live) { live = false; Engine.Send(this, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public static void print(object message) { Debug.Log(message); }
    }

    public enum Space { World, Self }

    // Rotations are kept as Euler angles; world position = parent's position + local position.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity, which applies them to the
            // local position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
        /// <summary>
        /// The world rotation is just the local one in this stub, unlike Unity, which combines it
        /// with the parents' rotations.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children are matched by exact name, so a path with slashes matches nothing,
        /// unlike Unity.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }

        public void Translate(Vector3 translation) { localPosition += translation; }
        /// <summary>
        /// relativeTo is ignored here, unlike Unity, where Space.Self and Space.World turn the
        /// object about different axes.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) { localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers); }
    }
}
