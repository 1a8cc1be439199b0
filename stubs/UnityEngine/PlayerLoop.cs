// Stands in for Unity's player loop and Time: the life-cycle calls (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy), the physics step's trigger messages, the coroutine steps and the end-of-frame destruction, with a
// fixed step of 1/30 s a frame (realtimeSinceStartup also runs on within a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => Step * timeScale;
        public static float time { get; internal set; }
        // Real time: a fixed step a frame, and within a frame the wall-clock time since it began, so that code that
        // works in time slices of a frame (while realtimeSinceStartup < limit) ends its slice as on a device.
        static float frameStart;
        static readonly System.Diagnostics.Stopwatch inFrame = System.Diagnostics.Stopwatch.StartNew();
        public static float realtimeSinceStartup => frameStart + (float)inFrame.Elapsed.TotalSeconds;
        internal static void NextFrame()
        {
            frameStart = Math.Max(frameStart + Step, realtimeSinceStartup);
            inFrame.Restart();
        }
    }

    internal static class Loop
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static bool updating;
        static readonly List<Object> pending = new List<Object>();
        static readonly List<(float at, Object obj)> timed = new List<(float, Object)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        // The parameterless method of that name, of any access, declared on the type or a base (the nearest wins).
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t.Assembly != typeof(Loop).Assembly; t = t.BaseType)
                if ((m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)) != null) break;
            return methods[(type, name)] = m;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static object Call(object target, string name)
        {
            var m = Find(target.GetType(), name);
            return m == null ? null : Invoke(target, m, null);
        }

        // Brings the behaviour's Awake/OnEnable/OnDisable state in line with its object's active state.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (mb.gameObject.activeInHierarchy)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
                }
                if (mb.enabled && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
                else if (!mb.enabled && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            }
            else
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                mb.StopAllCoroutines();
            }
        }

        internal static void Refresh(GameObject go)
        {
            if (go.activeInHierarchy) go.wasActive = true;
            foreach (var c in go.components.ToList()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            if (t > 0f) timed.Add((Time.time + t, obj)); else pending.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                    var mbs = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                    foreach (var mb in mbs) if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                    foreach (var mb in mbs) { mb.StopAllCoroutines(); if (mb.awoken) Call(mb, "OnDestroy"); }
                    go.transform.parent?.children.Remove(go.transform);
                    foreach (var g in tree)
                    {
                        foreach (var c in g.components) c.destroyed = true;
                        g.destroyed = true;
                        Live.Remove(g);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                        b.StopAllCoroutines();
                        if (b.awoken) Call(b, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        // Runs the coroutine until its next yield; an IEnumerator yielded runs nested, to its end, in its place. A WaitUntil
        // or WaitWhile yielded during the Updates suspends it: as in Unity, its delegate is first asked after them.
        internal static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            co.waitingOn = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitUntil or WaitWhile when updating: co.waitingOn = top.Current; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case Coroutine other when other.done: continue;
                    case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; co.waitingOn = w; return;
                    default: co.waitingOn = top.Current; return;
                }
            }
        }

        static bool Ready(Coroutine co) => co.waitingOn switch
        {
            Coroutine other => other.done,
            WaitForSeconds _ => Time.time >= co.resumeAt,
            CustomYieldInstruction wait => !wait.keepWaiting,
            _ => true,
        };

        static List<MonoBehaviour> Running() =>
            Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled)
                .OrderBy(b => EngineHost.ExecutionOrder?.Invoke(b.GetType()) ?? 0).ToList();

        static void Each(List<MonoBehaviour> list, string name, bool needStarted)
        {
            foreach (var mb in list)
                if (!mb.destroyed && mb.isActiveAndEnabled && (!needStarted || mb.started)) Call(mb, name);
        }

        // The physics step's trigger messages: a box collider on an object with a Rigidbody and another box that meets it
        // send OnTriggerEnter (and OnTriggerExit once they part) to both objects. Unity asks either of them to be a
        // trigger; here both must be: the touch areas whose place a scene would give (the blank ones, the common dialogs'
        // and the other pages' buttons and icons) all sit at the origin, over the screen's middle, where a dragged team
        // card's icon would meet them on its way and take one for its target; the boxes the game makes triggers are the
        // cards' icons (ListItemUnitBase), the ones a dragged icon is to meet.
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static void Triggers()
        {
            var boxes = Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            var now = boxes.Where(a => a.gameObject.components.OfType<Rigidbody>().Any())
                .SelectMany(a => boxes.Where(b => b != a && a.isTrigger && b.isTrigger && a.Overlaps(b)).Select(b => (a, b))).ToHashSet();
            foreach (var (a, b) in now.Except(touching)) { a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver); b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver); }
            foreach (var (a, b) in touching.Except(now).Where(p => !p.Item1.destroyed && !p.Item2.destroyed).ToList())
            { a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver); b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver); }
            touching = now;
        }

        internal static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            Time.NextFrame();
            SceneManagement.SceneManager.LoadPending();

            foreach (var mb in Running())
            {
                if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
            }
            Triggers();
            var list = Running();
            updating = true;
            Each(list, "Update", true);
            updating = false;
            foreach (var co in Coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if ((co.lastFrame != frame || co.waitingOn is WaitUntil or WaitWhile) && Ready(co)) Step(co);
            }
            Coroutines.RemoveAll(c => c.done);
            foreach (var a in Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).ToList())
                if (a.enabled && !a.destroyed) a.Advance(Time.deltaTime);
            foreach (var p in Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<ParticleSystem>()).ToList())
                if (!p.destroyed) p.Advance(Time.deltaTime);
            Each(list, "LateUpdate", true);

            var due = timed.Where(x => x.at <= Time.time).ToList();
            timed.RemoveAll(x => x.at <= Time.time);
            var now = pending.ToList();
            pending.Clear();
            foreach (var o in due.Select(x => x.obj).Concat(now)) DestroyNow(o);
        }
    }
}
