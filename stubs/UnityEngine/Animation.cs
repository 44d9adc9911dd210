// Stand-in for the Unity engine: Animation and Animator. A clip is only a length and its events;
// as it plays, each event whose time it passes is sent to the object as SendMessage does. Which
// clips an Animation holds, and an Animator's states, are given by the host, as Unity's assets are.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal interface IAnimated
    {
        void Advance(float deltaTime);
    }

    public enum WrapMode { Once, Loop }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Once;
        public AnimationEvent[] events = new AnimationEvent[0];

        public void AddEvent(AnimationEvent evt) { events = events.Concat(new[] { evt }).ToArray(); }

        /// <summary>Sends the events passed between the two times, in either direction.</summary>
        internal void Fire(GameObject target, float from, float to, bool inclusive)
        {
            foreach (AnimationEvent e in events.OrderBy(e => from <= to ? e.time : -e.time))
            {
                bool passed = from <= to
                    ? (e.time > from || inclusive && e.time == from) && e.time <= to
                    : (e.time < from || inclusive && e.time == from) && e.time >= to;
                if (passed && target.activeInHierarchy) target.SendMessage(e.functionName);
            }
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing, fromStart;
        public float time;
        public float speed = 1f;
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return time / clip.length; } set { time = value * clip.length; } }
    }

    public class Animation : Behaviour, IAnimated
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;

        public void AddClip(AnimationClip newClip, string newName)
        {
            newClip.name = newName;
            states.Add(new AnimationState { clip = newClip });
            if (clip == null) clip = newClip;
        }

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying { get { return states.Any(s => s.playing); } }

        public bool Play() { return Play(clip.name); }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState other in states.Where(s => s != state)) other.playing = false;
            if (!state.playing) state.fromStart = true;
            state.playing = true;
            return true;
        }

        /// <summary>Stopping rewinds, as in Unity.</summary>
        public void Stop()
        {
            foreach (AnimationState s in states) Stop(s.name);
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            state.playing = false;
            state.time = 0f;
        }

        void IAnimated.Advance(float deltaTime)
        {
            foreach (AnimationState s in states.Where(s => s.playing).ToList())
            {
                float from = s.time, to = s.time + deltaTime * s.speed;
                bool inclusive = s.fromStart;
                s.fromStart = false;
                // On a frame where a looping clip wraps past its end or start, this stub only
                // moves the time and sends none of the events passed, whereas Unity sends a
                // looping clip's events on every cycle.
                if (s.clip.wrapMode == WrapMode.Loop && (to > s.length || to < 0))
                {
                    to = s.speed > 0 ? to - s.length : to + s.length;
                    s.time = to;
                    continue;
                }
                bool ended = to >= s.length && s.speed > 0 || to <= 0 && s.speed < 0;
                to = Mathf.Clamp(to, 0f, s.length);
                s.time = ended ? 0f : to;
                if (ended) s.playing = false;
                s.clip.Fire(gameObject, from, to, inclusive);
            }
        }

        internal override Component CloneFor(GameObject target)
        {
            Animation copy = (Animation)base.CloneFor(target);
            copy.states = states.Select(s => new AnimationState { clip = s.clip, speed = s.speed }).ToList();
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Bool and int parameters; a state declared by the host is entered when its parameter
    /// takes its value (a bool as 1 or 0), or by Play, and is left when its clip ends.</summary>
    public class Animator : Behaviour, IAnimated
    {
        class State { public string name, parameter; public int value; public AnimationClip clip; }

        readonly List<State> states = new List<State>();
        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        State current, next;
        float time;
        bool fromStart;

        public void AddState(string name, AnimationClip clip, string parameter, int value)
        {
            states.Add(new State { name = name, clip = clip, parameter = parameter, value = value });
        }

        public void SetBool(string name, bool value) { Set(name, value ? 1 : 0); }
        public void SetInteger(string name, int value) { Set(name, value); }
        /// <summary>
        /// Parameters need no declaration in this stub: an unknown name reads as 0 and setting it
        /// creates it, where Unity warns that the parameter does not exist.
        /// </summary>
        public int GetInteger(string name) { int v; return parameters.TryGetValue(name, out v) ? v : 0; }

        void Set(string name, int value)
        {
            if (GetInteger(name) == value) return;
            parameters[name] = value;
            State entered = states.FirstOrDefault(s => s.parameter == name && s.value == value);
            if (entered != null && entered != current) next = entered;
        }

        public void Play(string stateName)
        {
            // An unknown state name throws InvalidOperationException from First in this stub,
            // where Unity only logs a warning that the state could not be found.
            current = states.First(s => s.name == stateName);
            time = 0f;
            fromStart = true;
        }

        /// <summary>
        /// The layer index is ignored; every layer reports the same single state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = current != null ? current.name : null };
        }

        public string currentState { get { return current != null ? current.name : null; } }

        void IAnimated.Advance(float deltaTime)
        {
            if (next != null)
            {
                Play(next.name);
                next = null;
            }
            if (current == null) return;
            State playing = current;
            float from = time;
            bool inclusive = fromStart;
            fromStart = false;
            time = Mathf.Clamp(time + deltaTime, 0f, playing.clip.length);
            // When the clip ends, the stub leaves every state and the current state becomes null,
            // whereas Unity's Animator always stays in some state.
            if (time >= playing.clip.length) current = null;
            playing.clip.Fire(gameObject, from, time, inclusive);
        }
    }
}
