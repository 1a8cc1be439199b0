// Stands in for Unity's Object, Component, Behaviour and ScriptableObject: names, instance ids, Instantiate as a deep
// copy, Destroy at the end of the frame, and `==`/bool that treat a destroyed object as null, as Unity does.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class UnityException : Exception { }

    public class Object
    {
        static int lastId;
        int id;
        internal string m_Name = "";
        internal bool destroyed;
        public HideFlags hideFlags { get; set; }

        public Object() { }

        // A component shares the name of its GameObject.
        public string name
        {
            get => this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
            set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = 0;
            copy.destroyed = false;
            return copy;
        }

        public int GetInstanceID() => id != 0 ? id : (id = ++lastId);

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static Object Instantiate(Object original) => Clone.Instantiate(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Clone.Instantiate(original, parent, false, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone.Instantiate(original, null, true, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Instantiate(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone.Instantiate(original, null, true, (position, rotation));

        public static void Destroy(Object obj) => Loop.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Loop.Destroy(obj, t);
        public static void DestroyObject(Object obj) => Loop.Destroy(obj, 0f);
        public static void DestroyImmediate(Object obj) => Loop.DestroyNow(obj);
        /// <summary>
        /// The flag is ignored and the object is always destroyed, whereas Unity refuses to destroy
        /// an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Loop.DestroyNow(obj);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
        // The array's runtime type is the asked type, so callers may cast it (as Unity's is).
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Loop.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
            var array = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array[i] = found[i];
            return array;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb) Loop.Refresh(mb); }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        internal static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Loop.Call(so, "Awake");
            Loop.Call(so, "OnEnable");
            return so;
        }
    }
}
