// Stand-in for the Unity engine's animation, audio and particles. Legacy Animation plays clips
// whose names, lengths and events come from prefab data ("clips": [{"name","length","loop",
// "events":[{"time","functionName","stringParameter"}]}]); time runs on the frame loop. Animator
// records its parameters and the states played. AudioSource and ParticleSystem hold their state;
// the sounds the game plays are listed in AudioSource.PlayLog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, Default = 0, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
    }

    [Serializable]
    public class ClipData
    {
        public string name = "";
        public float length;
        public bool loop;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        internal AnimationEvent[] events = new AnimationEvent[0];
        internal readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();
        /// <summary>A curve on a Transform property (localPosition.x, localEulerAngles.z, localScale.y...).</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(c => c.path == relativePath && c.property == propertyName);
            curves.Add((relativePath, propertyName, curve));
            if (curve.length > 0) length = Math.Max(length, curve.keys.Max(k => k.time));
        }
        public void SampleAnimation(GameObject go, float time)
        {
            foreach (var (path, property, curve) in curves)
            {
                var t = path == "" ? go.transform : go.transform.Find(path);
                var parts = property.Split('.');
                if (t == null || parts.Length != 2) continue;
                int i = parts[1][0] - 'x';
                var v = parts[0] == "localPosition" ? t.localPosition : parts[0] == "localScale" ? t.localScale : t.localEulerAngles;
                v[i] = curve.Evaluate(time);
                if (parts[0] == "localPosition") t.localPosition = v; else if (parts[0] == "localScale") t.localScale = v; else t.localEulerAngles = v;
            }
        }
    }

    public sealed class AnimationState
    {
        internal readonly Animation owner;
        internal bool playing;
        internal AnimationState(Animation owner, AnimationClip clip) { this.owner = owner; this.clip = clip; }
        public AnimationClip clip { get; }
        public string name => clip.name;
        public float length => clip.length;
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float weight { get; set; } = 1;
        public bool enabled { get => playing; set => playing = value; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 1; set => time = value * length; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public ClipData[] clips = new ClipData[0];
        [SerializeField] string defaultClip = "";
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        readonly List<AnimationState> states = new List<AnimationState>();
        /// <summary>The clip names played, in order.</summary>
        public readonly List<string> Played = new List<string>();

        List<AnimationState> States()
        {
            if (states.Count == 0 && clips.Length > 0)
                foreach (var d in clips)
                    states.Add(new AnimationState(this, new AnimationClip { name = d.name, length = d.length, wrapMode = d.loop ? WrapMode.Loop : WrapMode.Once, events = d.events }) { wrapMode = d.loop ? WrapMode.Loop : WrapMode.Once });
            return states;
        }

        public AnimationClip clip
        {
            get => (States().FirstOrDefault(s => s.name == defaultClip) ?? States().FirstOrDefault())?.clip;
            set { if (value != null) { AddClip(value, value.name); defaultClip = value.name; } }
        }
        public AnimationState this[string name] => States().FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => States().ToList().GetEnumerator();
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip c, string name)
        {
            States().RemoveAll(s => s.name == name);
            states.Add(new AnimationState(this, c) { wrapMode = c.wrapMode });
        }
        public bool isPlaying => States().Any(s => s.playing);

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string name, PlayMode mode) => Play(name);
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) { Debug.Log($"The animation state {name} could not be played because it couldn't be found!"); return false; }
            foreach (var o in States()) o.playing = false;
            s.time = 0; s.playing = true;
            Played.Add(name);
            Fire(s, -1, 0);
            if (s.length <= 0) Finish(s);
            return true;
        }
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fade) => Play(name);
        public void Stop() { foreach (var s in States()) s.playing = false; }
        public void Stop(string name) { var s = this[name]; if (s != null) s.playing = false; }
        public void Rewind() { foreach (var s in States()) s.time = 0; }
        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }
        public void Sample() { }

        void Update()
        {
            foreach (var s in States().ToArray())
            {
                if (!s.playing) continue;
                float before = s.time;
                s.time += Time.deltaTime * s.speed;
                Fire(s, before, s.time);
                if (s.time >= s.length)
                {
                    if (s.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop) { s.time -= s.length; Fire(s, -1, s.time); }
                    else { s.clip.SampleAnimation(gameObject, s.length); Finish(s); continue; }
                }
                s.clip.SampleAnimation(gameObject, s.time);
            }
        }

        void Finish(AnimationState s) { s.playing = false; s.time = s.wrapMode == WrapMode.ClampForever ? s.length : 0; }

        void Fire(AnimationState s, float after, float upTo)
        {
            foreach (var e in s.clip.events)
                if (e.time > after && e.time <= upTo && playing(s))
                    gameObject.SendMessage(e.functionName, string.IsNullOrEmpty(e.stringParameter) ? null : e.stringParameter, SendMessageOptions.DontRequireReceiver);
        }
        static bool playing(AnimationState s) => s.playing;

        void Awake() { }
        void OnEnable() { if (playAutomatically && clip != null && Played.Count == 0) Play(); }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed => 1;
        public bool loop => false;
        public int shortNameHash => Animator.StringToHash(name ?? "");
    }


    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Records parameters and the states played; a state entered runs its
    /// StateMachineBehaviours' OnStateEnter.</summary>
    public sealed class Animator : Behaviour
    {
        public float speed = 1;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>States played and triggers set, in order.</summary>
        public readonly List<string> Played = new List<string>();
        string state = "";
        float stateTime;

        public static int StringToHash(string name) => name.Aggregate(17, (h, c) => h * 31 + c);
        public void SetTrigger(string name) { parameters[name] = true; Played.Add(name); }
        public void SetTrigger(int id) => SetTrigger(id.ToString());
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void Play(string stateName) => Play(stateName, 0, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName; stateTime = normalizedTime; Played.Add(stateName);
            foreach (var b in behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
        }
        public void CrossFade(string stateName, float t) => Play(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { name = state, normalizedTime = stateTime, length = 1 };
        public T GetBehaviour<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().FirstOrDefault();
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().ToArray();
        public void Update(float dt) => stateTime += dt;
        void Update() => stateTime += Time.deltaTime * speed;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int frequency => 44100;
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1;
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>Every clip name played (Play or PlayOneShot) by an unmuted source.</summary>
        public static readonly List<string> PlayLog = new List<string>();
        static AudioSource() { Engine.Resetting += () => PlayLog.Clear(); }

        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause, ignoreListenerVolume;
        public int priority = 128;
        bool playing, paused;
        float playTime;
        public bool isPlaying => playing && !paused;
        public float time { get => playTime; set => playTime = value; }

        public void Play() { playing = true; paused = false; playTime = 0; if (!mute && clip != null) PlayLog.Add(clip.name); }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (!mute && c != null) PlayLog.Add(c.name); }
        public void Stop() { playing = false; paused = false; playTime = 0; }
        public void Pause() => paused = true;
        void Awake() { }
        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        void Update()
        {
            if (!isPlaying || clip == null) return;
            playTime += Time.deltaTime * pitch;
            if (playTime >= clip.length) { if (loop) playTime -= clip.length; else Stop(); }
        }
    }


    public struct MinMaxCurve
    {
        public float constant;
        public MinMaxCurve(float c) { constant = c; }
        public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
    }

    public struct MinMaxGradient
    {
        public Color color;
        public MinMaxGradient(Color c) { color = c; }
        public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
    }

    /// <summary>Holds its settings; playing lasts main.duration unless it loops.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.looping; set => ps.looping = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value.constant; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value.constant; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value.constant; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value.color; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emitting; set => ps.emitting = value; }
        }

        public float duration = 1, startLifetime = 1, startSize = 1, startSpeed = 1, simulationSpeed = 1;
        public Color startColor = Color.white;
        public bool looping, playOnAwake = true;
        internal bool emitting = true;
        bool playing, paused;
        float playTime;

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing && !paused && (looping || playTime < duration);
        public float time { get => playTime; set => playTime = value; }

        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; paused = false; playTime = 0; ForChildren(withChildren, p => p.Play(false)); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; ForChildren(withChildren, p => p.Stop(false)); }
        public void Pause() => paused = true;
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { playing = true; playTime += t; }
        public void Simulate(float t, bool withChildren) => Simulate(t);
        public void Simulate(float t, bool withChildren, bool restart) { if (restart) playTime = 0; Simulate(t); }
        /// <summary>Advances the play time on the frame loop.</summary>
        internal void Tick(float dt) { if (playing && !paused) playTime += dt * simulationSpeed; }
        void ForChildren(bool with, Action<ParticleSystem> a) { if (with) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p); }

        static ParticleSystem()
        {
            Engine.AfterUpdate += () => { foreach (var p in Object.FindObjectsOfType<ParticleSystem>()) p.Tick(Time.deltaTime); };
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
