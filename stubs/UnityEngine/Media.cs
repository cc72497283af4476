// Stand-in for the Unity engine's animation, audio and particles. Legacy Animation plays clips
// whose names, lengths and events come from prefab data ("clips": [{"name","length","loop",
// "events":[{"time","functionName","stringParameter"}]}]); time runs on the frame loop. Animator
// records the triggers set and the states played. AudioSource holds its state and ParticleSystem
// its duration; the sounds the game plays are listed in AudioSource.PlayLog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Animation builds its states from the clips array on first use, advances the playing one in
    /// Update by Time.deltaTime times speed, sends each event crossed in that step and samples
    /// Transform curves; Animator and AudioSource only record calls.
    /// </summary>
    public enum WrapMode { Once = 1, Loop = 2, ClampForever = 8 }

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
            // The type argument is ignored here; Unity uses it to pick the component the property
            // belongs to.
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
        internal bool playing;
        internal AnimationState(AnimationClip clip) { this.clip = clip; }
        public AnimationClip clip { get; }
        public string name => clip.name;
        public float length => clip.length;
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public WrapMode wrapMode { get; set; }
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
                    states.Add(new AnimationState(new AnimationClip { name = d.name, length = d.length, wrapMode = d.loop ? WrapMode.Loop : WrapMode.Once, events = d.events }) { wrapMode = d.loop ? WrapMode.Loop : WrapMode.Once });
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
            states.Add(new AnimationState(c) { wrapMode = c.wrapMode });
        }
        public bool isPlaying => States().Any(s => s.playing);

        public bool Play() => clip != null && Play(clip.name);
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
        /// <summary>
        /// Only clears the playing flags and leaves each state's time as it was; Unity's Stop also
        /// rewinds the stopped animations to their start.
        /// </summary>
        public void Stop() { foreach (var s in States()) s.playing = false; }
        /// <summary>
        /// Empty in this stub; Unity's Sample applies the current state of the playing clips to the
        /// object at once.
        /// </summary>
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

    public struct AnimatorStateInfo
    {
    }


    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Records the triggers set and the states played; a state entered runs its
    /// StateMachineBehaviours' OnStateEnter.</summary>
    public sealed class Animator : Behaviour
    {
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        /// <summary>States played and triggers set, in order.</summary>
        public readonly List<string> Played = new List<string>();

        /// <summary>
        /// Play and SetTrigger only record names and start no transition; Play calls OnStateEnter
        /// on every behaviour at once with an empty AnimatorStateInfo and layer 0, while Unity
        /// calls it during its update for the entered state's behaviours.
        /// </summary>
        public void SetTrigger(string name) => Played.Add(name);
        public void Play(string stateName)
        {
            Played.Add(stateName);
            foreach (var b in behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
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
        public bool loop, mute, playOnAwake = true;
        bool playing;
        float playTime;
        public bool isPlaying => playing;

        public void Play() { playing = true; playTime = 0; if (!mute && clip != null) PlayLog.Add(clip.name); }
        public void PlayOneShot(AudioClip c, float volumeScale) { if (!mute && c != null) PlayLog.Add(c.name); }
        public void Stop() { playing = false; playTime = 0; }
        void Awake() { }
        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        void Update()
        {
            if (!isPlaying || clip == null) return;
            playTime += Time.deltaTime * pitch;
            if (playTime >= clip.length) { if (loop) playTime -= clip.length; else Stop(); }
        }
    }

    /// <summary>Holds its duration.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            /// <summary>
            /// Read-only here; in Unity MainModule.duration can also be set.
            /// </summary>
            public float duration => ps.duration;
        }

        public float duration = 1;

        public MainModule main => new MainModule(this);
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
