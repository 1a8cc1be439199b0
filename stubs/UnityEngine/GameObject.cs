// Stands in for Unity's GameObject: components, active state, the GetComponent family, AddComponent, SendMessage.
// A placeholder (an object the engine built for a scene or prefab, see Placeholders.cs) answers GetComponent<T>() and
// GetComponentInChildren<T>() with a blank T made on the spot (on a child of its own for the latter).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool isAsset;      // a template outside the scene (a loaded prefab): never active in the hierarchy
        internal bool placeholder;
        internal bool wasActive;    // has been active in the hierarchy: a component that its prefab held has awoken
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            isAsset = asset;
            m_Transform = new Transform();
            Attach(m_Transform);
            Loop.Live.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !destroyed && ActiveChain && !m_Transform.Root.gameObject.isAsset;
        internal bool ActiveChain => m_Active && (m_Transform.parent is Transform p ? p.gameObject.ActiveChain : true);

        public void SetActive(bool value)
        {
            if (m_Active == value || destroyed) return;
            m_Active = value;
            Loop.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
        }

        // A RectTransform takes the place of the Transform, keeping its place in the hierarchy.
        internal void ReplaceTransform(RectTransform rt)
        {
            rt.CopyFrom(m_Transform);
            components[components.IndexOf(m_Transform)] = rt;
            rt.m_GameObject = this;
            m_Transform.destroyed = true;
            m_Transform = rt;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => AddComponent(componentType, false);

        internal Component AddComponent(Type type, bool fill)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t, fill);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (fill)
            {
                Placeholders.Fill(c, this);
                EngineHost.Placed?.Invoke(c);
            }
            if (c is MonoBehaviour mb) Loop.Refresh(mb);
            return c;
        }

        // A blank component for a placeholder that is asked for one it lacks (null if T cannot be made); a Collider is
        // a BoxCollider, the kind that NGUI's touch areas have. A placeholder that holds another kind of T's class (the
        // two share a base class that is not abstract) is of that kind and answers null, as the game's type tests expect.
        // As the prefab's own, it has awoken if its object has been active (a list's row, hidden as soon as it is made).
        internal Component Blank(Type type)
        {
            var c = placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                && !components.Any(k => Kin(k.GetType(), type))
                    ? AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type, true) : null;
            if (c is MonoBehaviour mb && wasActive && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Loop.Call(mb, "Awake");
            }
            return c;
        }

        static bool Kin(Type a, Type b)
        {
            for (var t = a.BaseType; t != null && t.IsSubclassOf(typeof(MonoBehaviour)); t = t.BaseType)
                if (!t.IsAbstract && b.IsSubclassOf(t)) return true;
            return false;
        }

        // Two kinds of one family: made from the same base, which is not abstract and not one of the general ones made
        // straight from MonoBehaviour (StageEventListItem and StageListItem, from StageListItemBase).
        static bool Siblings(Type a, Type b) =>
            a != b && a.BaseType == b.BaseType && !a.BaseType.IsAbstract && a.BaseType.IsSubclassOf(typeof(MonoBehaviour)) && a.BaseType.BaseType != typeof(MonoBehaviour);

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType) ?? Blank(type);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            yield return this;
            foreach (var child in m_Transform.children.ToList())
                foreach (var go in child.gameObject.Tree(includeInactive)) yield return go;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        internal T GetComponentInChildren<T>(bool includeInactive)
        {
            // A placeholder whose tree holds another kind of T's family holds that kind in T's place, and answers null; so
            // does one whose T (made on a child of its own, below the object as Unity finds it, which has been active if the
            // object has: the record's row item awakes in a row hidden as soon as made) has been hidden. Its own T answers
            // while it is inactive.
            var found = Tree(includeInactive).SelectMany(g => g.components).OfType<T>().FirstOrDefault() ?? components.OfType<T>().FirstOrDefault();
            return found != null ? found : Tree(true).SelectMany(g => g.components).OfType<T>().Any() || Tree(includeInactive).Any(g => g.components.Any(c => Siblings(c.GetType(), typeof(T)))) ? default
                : (T)(object)(placeholder && typeof(Component).IsAssignableFrom(typeof(T)) ? Placeholders.Child(this, typeof(T).Name, wasActive) : this).Blank(typeof(T));
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();

        internal T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.components.OfType<T>().FirstOrDefault() is T found) return found;
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        // Calls the method on every MonoBehaviour of an active object; an error if none has it, with RequireReceiver.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == methodName && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                    if (m == null) continue;
                    received = true;
                    Loop.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                    break;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var root in Loop.Live.Where(g => g.activeInHierarchy && g.transform.parent == null && g.m_Name == parts[0]))
                    if (root.transform.FindExisting(parts[1]) is Transform t && t.gameObject.activeInHierarchy) return t.gameObject;
                return null;
            }
            return Loop.Live.FirstOrDefault(g => g.activeInHierarchy && g.m_Name == name);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
