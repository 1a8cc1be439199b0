// Stands in for Unity's legacy Animation, AnimationClip, AnimationState, AnimationEvent, AnimationCurve, Animator and
// ParticleSystem. Curves are kept but not applied (nothing is drawn); a playing clip's time advances with the frames
// and its events are sent to the object, so the game's end-of-clip callbacks run. Particles only keep their state; a
// system that does not loop stops after its duration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    // Named by the game's using-aliases only.
    public enum ParticleSystemScalingMode { }
    public enum ParticleSystemStopAction { }
    public enum ParticleSystemCullingMode { }
    public enum ParticleSystemRenderMode { }
    public enum ParticleSystemTextureMode { }
    public enum LineAlignment { }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
    }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public int intParameter;
        public float floatParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
    }

    public sealed class AnimationClip : Object
    {
        readonly Dictionary<(string, Type, string), AnimationCurve> curves = new Dictionary<(string, Type, string), AnimationCurve>();
        List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public bool legacy { get; set; }
        public float length => curves.Values.SelectMany(c => c.keys).Select(k => k.time).DefaultIfEmpty(0f).Max();
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (curve == null) curves.Remove((relativePath, type, propertyName)); else curves[(relativePath, type, propertyName)] = curve;
        }
        public void ClearCurves() => curves.Clear();
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
        public AnimationEvent[] events { get => m_Events.ToArray(); set => m_Events = value.ToList(); }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        internal string name;
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip.length;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationState this[string name] => states.Find(s => s.name == name);
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
        public int GetClipCount() => states.Count;
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var o in states) o.playing = false;
            s.playing = true;
            return true;
        }
        public bool IsPlaying(string name) => this[name]?.playing == true;
        public void Stop(string name) { var s = this[name]; if (s != null) { s.playing = false; s.time = 0; } }

        // Advances the playing states by dt and sends the events passed, as the player loop does after Update.
        internal void Advance(float dt)
        {
            foreach (var s in states.Where(x => x.playing).ToList())
            {
                float from = s.time, to = from + dt * s.speed, len = s.length;
                bool ends = (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) && to >= len;
                if (ends) to = len;
                s.time = to;
                // A looping or ping-pong clip's time here keeps growing past its length, so each
                // event fires only on the first pass; Unity wraps the time and fires a looping
                // clip's events again on every cycle.
                foreach (var e in s.clip.events.Where(e => e.time >= from && (e.time < to || ends && e.time <= to)).OrderBy(e => e.time))
                    Send(e);
                if (ends && s.playing) { s.playing = false; s.time = 0; }
            }
        }

        void Send(AnimationEvent e)
        {
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                var m = mb.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                var ps = m.GetParameters();
                object arg = ps.Length == 0 ? null : ps[0].ParameterType == typeof(int) ? e.intParameter : ps[0].ParameterType == typeof(float) ? e.floatParameter
                    : ps[0].ParameterType == typeof(string) ? e.stringParameter : ps[0].ParameterType == typeof(AnimationEvent) ? e : e.objectReferenceParameter;
                Loop.Invoke(mb, m, ps.Length == 0 ? null : new[] { arg });
                return;
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>The clips its states play: one blank clip, as a sprite's exported controller holds.</summary>
        public AnimationClip[] animationClips { get; set; } = { new AnimationClip() };
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public static int StringToHash(string name) { uint h = 2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return (int)h; }
        /// <summary>
        /// This stub's Play does nothing, so no state starts, whereas Unity's Animator.Play
        /// switches to the named state at the given normalized time.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { }
    }

    public sealed class ParticleSystem : Component
    {
        bool playing, paused;
        internal int m_MaxParticles = 1000;
        internal bool m_Loop = true, m_PlayOnAwake = true;
        internal float m_StartSize = 1f, m_Duration = 5f;
        internal ParticleSystemSimulationSpace m_Space;
        float playedTime;
        public int particleCount { get; private set; }
        public bool isPlaying => playing && !paused;
        public bool isStopped => !playing && !paused;
        public MainModule main => new MainModule(this);
        /// <summary>
        /// Each read gives a new module that is tied to no system, so setting enabled changes
        /// nothing; in Unity, setting a module property writes through to its particle system.
        /// </summary>
        public TrailModule trails => new TrailModule();
        public void Play() { if (!playing) playedTime = 0; playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void Clear() => particleCount = 0;
        /// <summary>
        /// This stub only pauses the system and advances nothing by t, whereas Unity simulates t
        /// seconds of particles and then leaves the system paused.
        /// </summary>
        public void Simulate(float t) { paused = true; }
        public void Emit(int count) => particleCount = Math.Min(m_MaxParticles, particleCount + count);
        /// <summary>
        /// The emit parameters are ignored here and only the count is added, whereas Unity emits
        /// the particles with the given position, colour and size.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) => Emit(count);

        // Advances a playing system by dt, as the player loop does after Update: one that does not loop stops after its
        // duration.
        internal void Advance(float dt)
        {
            if (isPlaying && !m_Loop && (playedTime += dt) >= m_Duration) Stop();
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get => ps.m_Loop; set => ps.m_Loop = value; }
            public bool playOnAwake { get => ps.m_PlayOnAwake; set => ps.m_PlayOnAwake = value; }
            public int maxParticles { get => ps.m_MaxParticles; set => ps.m_MaxParticles = value; }
            public MinMaxCurve startSize { get => new MinMaxCurve(ps.m_StartSize); set => ps.m_StartSize = value.constant; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.m_Space; set => ps.m_Space = value; }
        }

        public struct MinMaxCurve
        {
            internal MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
        }

        public struct TrailModule
        {
            public bool enabled { get; set; }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Color32 startColor { get; set; }
            public float startSize { get; set; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial { get; set; }
    }
}
