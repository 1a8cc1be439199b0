// Stands in for Unity's player: the part of the engine that a host program drives. The host names, for each
// scene and prefab path, the game classes on its root by type name; it runs the player loop frame by frame.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Scene name → types of the components on its root object; null for a scene the host does not know.</summary>
        public static Func<string, Type[]> SceneTable;

        /// <summary>Prefab path (as given to Resources.Load) → types of the components on its root; null if unknown.</summary>
        public static Func<string, Type[]> PrefabTable;

        /// <summary>Called after each scene load with the scene's name.</summary>
        public static Action<string> SceneLoaded;

        /// <summary>Called with each scene or prefab root the engine builds (placeholders filled), before its Awake.</summary>
        public static Action<GameObject> Built;

        /// <summary>Called with each component that the engine makes as a placeholder (its fields filled), before its Awake:
        /// what the scenes and prefabs hold in every component of a kind.</summary>
        public static Action<Component> Placed;

        /// <summary>(field type, field path) → the kind of component that the scenes hold in such a field, a subclass of the
        /// field's type, or null for the field's type. The path is the field's name after those of the plain classes
        /// that hold it, space-separated: "dataPageEventMission scrollList".</summary>
        public static Func<Type, string, Type> Kind;

        /// <summary>A list or array field that the code leaves empty → how many blank elements the scenes hold in it (null
        /// or 0: none). An array that the code sized holds a blank in each place without asking.</summary>
        public static Func<System.Reflection.FieldInfo, int?> Elements;

        /// <summary>A component type → whether it is a scene's root class (a screen's manager), which a part of that scene
        /// refers to above it and a prefab holds none of (the code hands it on).</summary>
        public static Func<Type, bool> Root;

        /// <summary>A component field → whether the object's own Awake sets it from an object it made (the scenes hold none there).</summary>
        public static Func<System.Reflection.FieldInfo, bool> SetInAwake;

        /// <summary>A prefab (a template outside the scene) with these components, filled with placeholders: where a host's
        /// rule says what kind of prefab a scene holds.</summary>
        public static GameObject Prefab(string name, params Type[] types) => Placeholders.Build(name, types, true);

        /// <summary>Script Execution Order (a project setting): a script type → its place in each frame's Start, Update and
        /// LateUpdate calls, lowest first (0, the default, if not set or null).</summary>
        public static Func<Type, int> ExecutionOrder;

        /// <summary>The text on the device's clipboard (Android's, through the Java bridge).</summary>
        public static string Clipboard;

        /// <summary>The number of frames run so far.</summary>
        public static int frameCount => Loop.frame;

        /// <summary>Runs one frame of the player loop: Start for new behaviours, Update, coroutines, LateUpdate, then
        /// the destruction of the objects Destroy()ed in it.</summary>
        public static void Frame() => Loop.Frame();
    }
}
