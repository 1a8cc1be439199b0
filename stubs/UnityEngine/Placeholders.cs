// Stands in for what Unity's scenes and prefabs would hold, and for Instantiate's copy. The scenes and prefabs are not
// written: an object the engine builds has each serialized field that holds no value filled with a blank placeholder
// (a GameObject, Transform or component of the field's type on a child named after the field, unless the inspector
// hides the field; a [Serializable] plain class, filled in turn, as is one that the code made already; an empty string;
// a list or array with the blank elements the host says, and a blank in each place of an array that the code sized). A
// reference back to the component being filled is that component; a component that the code makes from its prefab field
// stays null. Instantiate copies the tree and its components' serialized fields, pointing references inside the copied
// tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Type[] engineOwn = { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

        // A plain class or struct of the game's that Unity serializes in place ([Serializable], not a library type).
        internal static bool IsPlain(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum && t != typeof(string)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        internal static bool CanSerialize(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlain(t)) return true;
            if (t.IsValueType && t.Assembly == engine) return true;
            if (element) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), true);
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0], true);
        }

        // A new plain object: through its parameterless constructor if it has one.
        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))
            && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && CanSerialize(f.FieldType);

        static IEnumerable<FieldInfo> Declared(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // The fields that Unity serializes, of the game's own types (what placeholders and JsonUtility fill).
        internal static FieldInfo[] Of(Type type)
        {
            if (!fields.TryGetValue(type, out var list))
                fields[type] = list = Declared(type).Where(f => f.DeclaringType.Assembly != engine && IsSerialized(f)).ToArray();
            return list;
        }

        // The fields that Instantiate copies: the serialized ones and auto-property backing fields of the game's types,
        // and the state of the engine's own state holders.
        internal static FieldInfo[] Copied(Type type)
        {
            if (!copied.TryGetValue(type, out var list))
                copied[type] = list = Declared(type).Where(f => f.DeclaringType.Assembly == engine
                    ? !engineOwn.Contains(f.DeclaringType) && !f.IsInitOnly
                    : !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && CanSerialize(f.FieldType)
                      && (IsSerialized(f) || f.Name.EndsWith(">k__BackingField"))).ToArray();
            return list;
        }
    }

    internal static class Placeholders
    {
        static readonly List<Type> chain = new List<Type>();   // the types being filled, to stop at a cycle

        internal static GameObject Build(string name, Type[] types, bool asset)
        {
            var go = new GameObject(name, true) { placeholder = true };
            foreach (var t in types) go.AddComponent(t, true);
            EngineHost.Built?.Invoke(go);
            if (!asset)
            {
                go.isAsset = false;
                Loop.Refresh(go);
            }
            return go;
        }

        // A prefab written as JSON, one object: {"components": ["SSController", "UnityEngine.Animator"], "children":
        // {"C_effect": {…}}, "lists": {"partList": ["C_effect"]}}. components: type names (full or short) of its
        // components; children: its child objects by name, each written alike; lists: a list or array field of one of
        // its components, filled with the named descendants (a path under it), each as the field's element type
        // (the GameObject, its Transform or its component of that type); fields: a component's serialized values by its
        // type name, as JsonUtility reads them, where a reference to an asset (not a component) written {} is a blank one
        // ({"fields": {"SSTRData": {"length": 1, "controller": {}}}}). Fields it does not name get placeholders.
        internal static GameObject Prefab(string name, string json)
        {
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            var go = Build(name, Types(doc.RootElement), true);
            Parts(go, doc.RootElement);
            return go;
        }

        static void Parts(GameObject go, System.Text.Json.JsonElement e)
        {
            if (e.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateObject())
                {
                    // A child that a component's field holds already (its placeholder, named after the field) is the one written.
                    var child = go.transform.FindExisting(c.Name)?.gameObject ?? Child(go, c.Name);
                    foreach (var t in Types(c.Value)) if (!child.components.Any(t.IsInstanceOfType)) child.AddComponent(t, true);
                    Parts(child, c.Value);
                }
            if (e.TryGetProperty("fields", out var values))
                foreach (var v in values.EnumerateObject())
                {
                    var c = go.GetComponent(Named(v.Name)) ?? throw new ArgumentException($"{go.name} has no {v.Name}");
                    JsonUtility.FromJsonOverwrite(v.Value.GetRawText(), c);
                    foreach (var f in Serialized.Of(c.GetType()).Where(f => typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Component).IsAssignableFrom(f.FieldType)
                        && f.FieldType != typeof(GameObject) && v.Value.TryGetProperty(f.Name, out _)))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
                }
            if (!e.TryGetProperty("lists", out var lists)) return;
            foreach (var l in lists.EnumerateObject())
            {
                var owner = go.components.FirstOrDefault(c => c.GetType().GetField(l.Name) != null) ?? throw new ArgumentException($"no component of {go.name} has {l.Name}");
                var f = owner.GetType().GetField(l.Name);
                var element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                var items = l.Value.EnumerateArray().Select(p => go.transform.FindExisting(p.GetString()) ?? throw new ArgumentException($"{go.name} has no {p}"))
                    .Select(t => element == typeof(GameObject) ? t.gameObject : element == typeof(Transform) ? t : (object)t.gameObject.GetComponent(element)).ToList();
                var value = f.FieldType.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(f.FieldType);
                for (int i = 0; i < items.Count; i++) if (value is Array a) a.SetValue(items[i], i); else value.Add(items[i]);
                f.SetValue(owner, value);
            }
        }

        static readonly Dictionary<string, Type> named = new Dictionary<string, Type>();
        internal static Type Named(string name)
        {
            if (!named.TryGetValue(name, out var t))
                named[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(y => y != null); } })
                    .Where(y => typeof(Component).IsAssignableFrom(y)).OrderBy(y => y.FullName == name ? 0 : 1).FirstOrDefault(y => y.FullName == name || y.Name == name)
                    ?? throw new ArgumentException($"no component type {name}");
            return t;
        }

        static Type[] Types(System.Text.Json.JsonElement e) =>
            e.TryGetProperty("components", out var c) ? c.EnumerateArray().Select(x => Named(x.GetString())).ToArray() : new Type[0];

        internal static GameObject Child(GameObject parent, string name, bool wasActive = false)
        {
            var go = new GameObject(name) { placeholder = true, wasActive = wasActive };
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // The kind of component a field of type t holds: t, or what the host says the scenes hold there (EngineHost.Kind,
        // given the field's name after the names of the plain classes that hold it).
        static Type Kind(Type t, string path)
        {
            var k = EngineHost.Kind?.Invoke(t, path) ?? t;
            return k.IsAbstract ? null : k;
        }

        // A blank value of type t for a field or element named name: "" for a string, a GameObject, Transform or component
        // on a child of that name, a plain class filled in turn; null for what cannot be made.
        static object Blank(Type t, string name, GameObject owner, string path)
        {
            if (t == typeof(string)) return "";
            if (t == typeof(GameObject)) return Child(owner, name);
            if (t == typeof(Transform)) return Child(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(t)) return Kind(t, path.TrimEnd()) is Type k && !chain.Contains(k) ? Child(owner, name).AddComponent(k, true) : null;
            if (!Serialized.IsPlain(t) || t.IsValueType || chain.Contains(t)) return null;
            var blank = Serialized.New(t);
            Fill(blank, owner, path);
            return blank;
        }

        // The elements of a list or array field: an empty one holds as many blanks as the host says the scenes hold there
        // (EngineHost.Elements), none if it says nothing; an array that the code sized holds a blank in each place (the
        // debug unit page's five type labels, one for each of a unit's five types).
        // Gives the new list or array, or null to leave the field as it is.
        static IList Elements(FieldInfo f, IList v, GameObject owner, string path)
        {
            var e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            bool made = e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e) && Kind(e, path + f.Name) != null || Serialized.IsPlain(e) && !e.IsValueType;
            int n = v == null || v.Count == 0 ? (made ? EngineHost.Elements?.Invoke(f) ?? 0 : 0)
                : made && v.Cast<object>().All(x => x == null || x is Object o && !o) ? v.Count : -1;
            if (n < 0) return null;
            var list = f.FieldType.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(f.FieldType);
            for (int i = 0; i < n; i++)
            {
                var blank = Blank(e, f.Name + i, owner, path + f.Name + " ");
                if (list is Array a) a.SetValue(blank, i); else list.Add(blank);
            }
            return list;
        }

        static Component Above(GameObject owner, Type t) =>
            owner.components.FirstOrDefault(t.IsInstanceOfType) ?? (owner.transform.parent is Transform p ? Above(p.gameObject, t) : null);

        internal static void Fill(object target, GameObject owner, string path = "")
        {
            if (chain.Count > 12) return;
            chain.Add(target.GetType());
            try
            {
                var fields = Serialized.Of(target.GetType());
                foreach (var f in fields)
                {
                    // A reference that the inspector hides is none that a scene's author set: it stays as the code left it.
                    if (f.IsDefined(typeof(HideInInspector)) && typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(target);
                    // A component that the code makes from the prefab beside it (field X, GameObject XPrefab) is not in
                    // the scene (a Transform there is the place the code puts it); a reference to a component being
                    // filled, or to a scene's root, is that component, on the object or one above it (a list's manager);
                    // a prefab holds no scene's root.
                    if (v == null && typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform) && fields.Any(p => p.Name == f.Name + "Prefab" && p.FieldType == typeof(GameObject))) continue;
                    // Nor is one that the object's own Awake sets.
                    if (v == null && typeof(Component).IsAssignableFrom(f.FieldType) && EngineHost.SetInAwake?.Invoke(f) == true) continue;
                    if (v == null && (chain.Contains(f.FieldType) || EngineHost.Root?.Invoke(f.FieldType) == true))
                    {
                        f.SetValue(target, Above(owner, f.FieldType));
                        continue;
                    }
                    var t = f.FieldType;
                    // A plain class that the code made already (a field initializer) is filled inside, as the scene would.
                    if (v != null && Serialized.IsPlain(v.GetType()) && !v.GetType().IsValueType && !chain.Contains(v.GetType())) Fill(v, owner, path + f.Name + " ");
                    if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (Elements(f, (IList)v, owner, path) is IList filled) f.SetValue(target, filled);
                        continue;
                    }
                    if (v != null && !(v is Object o && !o)) continue;
                    var blank = Blank(t, f.Name, owner, path + f.Name + " ");
                    if (blank != null) f.SetValue(target, blank);
                }
            }
            finally { chain.RemoveAt(chain.Count - 1); }
        }
    }

    internal static class Clone
    {
        internal static Object Instantiate(Object original, Transform parent, bool world, (Vector3 pos, Quaternion rot)? pose)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var copy = original.ShallowCopy();
                if (original is ScriptableObject)   // its serialized lists and plain classes are its own
                    foreach (var f in Serialized.Copied(original.GetType())) f.SetValue(copy, Map(f.GetValue(original), map, 0));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CopyTree(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from)
                    foreach (var f in Serialized.Copied(from.GetType())) f.SetValue(pair.Value, Map(f.GetValue(from), map, 0));
            root.name = source.name + "(Clone)";
            if (pose != null)
            {
                root.transform.localPosition = pose.Value.pos;
                root.transform.localRotation = pose.Value.rot;
            }
            if (parent != null) root.transform.SetParent(parent, world);
            root.isAsset = false;
            Loop.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, parent == null) { placeholder = source.placeholder, layer = source.layer, m_Active = source.m_Active };
            if (source.transform is RectTransform) go.ReplaceTransform(new RectTransform());
            var t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) t.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = t;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, t, map);
            return go;
        }

        static object Map(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return v;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map, depth), i);
                    return array;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) newList.Add(Map(item, map, depth));
                    return newList;
            }
            var type = v.GetType();
            if (type.IsValueType || !Serialized.IsPlain(type)) return v;
            if (depth >= 10) return null;
            var plain = Serialized.New(type);
            // An engine's own (an AnimationCurve's keys) has its public fields copied, as JsonUtility reads them.
            foreach (var f in type.Assembly == typeof(Object).Assembly ? type.GetFields(BindingFlags.Instance | BindingFlags.Public) : Serialized.Of(type))
                f.SetValue(plain, Map(f.GetValue(v), map, depth + 1));
            return plain;
        }
    }
}
