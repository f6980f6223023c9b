// Stand-in for Unity's legacy animation: clip states advance by Time.deltaTime*speed, wrap or end by wrap mode, fire clip events.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        // The one argument Unity would hand to the receiver (null when the event carries none).
        internal object Argument
        {
            // Unity passes the parameter that matches the receiver's signature; here the first one
            // set among string, object, float and int wins, so a float or int of 0 sends nothing.
            get
            {
                if (!string.IsNullOrEmpty(stringParameter)) return stringParameter;
                if (!ReferenceEquals(objectReferenceParameter, null)) return objectReferenceParameter;
                if (floatParameter != 0f) return floatParameter;
                if (intParameter != 0) return intParameter;
                return null;
            }
        }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        /// <summary>
        /// Unity derives a clip's read-only length from its curves; here it is a plain settable
        /// value.
        /// </summary>
        public AnimationClip() { length = 1f; }

        // No animation data here: a clip is as long as this says (1 s unless set).
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events.Clear(); if (value != null) m_Events.AddRange(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt != null) m_Events.Add(evt);
        }
    }

    public sealed class AnimationState
    {
        internal Animation m_Owner;
        internal bool m_Fresh;        // just started or moved: an event exactly at the current time still fires
        private float m_Time;
        private List<Transform> m_Mixing = new List<Transform>();

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Owner = owner;
            this.clip = clip;
            this.name = name;
            speed = 1f;
            wrapMode = clip.wrapMode;
        }

        internal AnimationState CloneFor(Animation owner)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.m_Owner = owner;
            s.m_Mixing = new List<Transform>(m_Mixing);
            return s;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; }
        public int layer { get; set; }
        public float length { get { return clip.length; } }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; m_Fresh = true; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : 0f; }
            set { time = value * length; }
        }

        public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
        /// <summary>
        /// The recursive flag is ignored and the list limits nothing, unlike Unity, where mixing
        /// transforms restrict which bones this state animates.
        /// </summary>
        public void AddMixingTransform(Transform mix, bool recursive) { if (!ReferenceEquals(mix, null)) m_Mixing.Add(mix); }

        internal WrapMode EffectiveWrapMode
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (m_Owner.wrapMode != WrapMode.Default) return m_Owner.wrapMode;
                return WrapMode.Once;
            }
        }

        internal void Stop()
        {
            enabled = false;
            weight = 0f;
            m_Time = 0f;
        }

        internal void Advance(float dt)
        {
            float len = length;
            float prev = m_Time;
            float cur = prev + dt * speed;
            bool inclusive = m_Fresh;
            m_Fresh = false;
            WrapMode mode = EffectiveWrapMode;

            // PingPong wraps back to 0 like Loop here, unlike Unity, where the time runs back and
            // forth.
            if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f)
            {
                if (cur >= len)
                {
                    Fire(prev, len, inclusive, true);
                    cur -= len * (int)(cur / len);
                    Fire(0f, cur, true, true);
                }
                else if (cur < 0f)
                {
                    Fire(0f, prev, true, inclusive);
                    cur += len * (1 + (int)(-cur / len));
                    if (cur >= len) cur = 0f;
                    Fire(cur, len, true, true);
                }
                else
                {
                    FireBetween(prev, cur, inclusive);
                }
                m_Time = cur;
                return;
            }

            bool ended = speed >= 0f ? cur >= len : cur <= 0f;
            if (ended && mode != WrapMode.ClampForever)
            {
                // Once/Default: the last stretch fires, then the state stops and rewinds.
                if (speed >= 0f) Fire(prev, len, inclusive, true);
                else Fire(0f, prev, true, inclusive);
                Stop();
                return;
            }
            FireBetween(prev, cur, inclusive);
            m_Time = cur;
        }

        private void FireBetween(float prev, float cur, bool inclusive)
        {
            if (cur >= prev) Fire(prev, cur, inclusive, true);
            else Fire(cur, prev, true, inclusive);
        }

        // Fires the clip's events whose time lies between lo and hi.
        private void Fire(float lo, float hi, bool loInclusive, bool hiInclusive)
        {
            AnimationEvent[] evts = clip.events;
            if (evts.Length == 0) return;
            GameObject go = m_Owner.gameObject;
            foreach (AnimationEvent e in evts)
            {
                bool afterLo = loInclusive ? e.time >= lo : e.time > lo;
                bool beforeHi = hiInclusive ? e.time <= hi : e.time < hi;
                if (afterLo && beforeHi && !string.IsNullOrEmpty(e.functionName))
                    Runtime.SendMessage(go, e.functionName, e.Argument);
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        // Held in a plain class so that a copy made by Instantiate (which shares it) can tell and take its own.
        private sealed class StateSet
        {
            internal Animation m_Owner;
            internal bool m_AutoPlayed;
            internal readonly List<AnimationState> m_List = new List<AnimationState>();
        }

        private StateSet m_Set;
        private AnimationClip m_Clip;

        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;

        private List<AnimationState> States
        {
            get
            {
                if (m_Set == null || !ReferenceEquals(m_Set.m_Owner, this))
                {
                    StateSet own = new StateSet { m_Owner = this };
                    if (m_Set != null)
                        foreach (AnimationState s in m_Set.m_List) own.m_List.Add(s.CloneFor(this));
                    m_Set = own;
                }
                return m_Set.m_List;
            }
        }

        private AnimationState Find(string name)
        {
            foreach (AnimationState s in States)
                if (s.name == name) return s;
            return null;
        }

        // The default clip; it is also reachable by its name.
        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (!ReferenceEquals(value, null) && Find(value.name) == null) AddClip(value, value.name);
            }
        }

        // The model's clips are not here: a name read through the indexer or GetClip stands for one of them,
        // and gets a blank clip (AnimationClip.length) the first time.
        public AnimationState this[string name]
        {
            // An unknown name gives a new state here, unlike Unity, which returns null.
            get
            {
                AnimationState s = Find(name);
                if (s == null && name != null)
                {
                    AddClip(new AnimationClip { name = name }, name);
                    s = Find(name);
                }
                return s;
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (ReferenceEquals(clip, null) || newName == null)
            {
                Debug.LogError("Animation.AddClip: clip or name is null");
                return;
            }
            RemoveClip(newName);
            States.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName)
        {
            States.RemoveAll(s => s.name == clipName);
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.enabled;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            if (ReferenceEquals(m_Clip, null)) return false;
            return Play(m_Clip.name, mode);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Start(animation, mode);
            return s != null;
        }

        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
        /// <summary>
        /// fadeLength is ignored: the state jumps to full weight at once, unlike Unity, which
        /// blends weights over fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Start(animation, mode); }

        private AnimationState Start(string name, PlayMode mode)
        {
            AnimationState s = Find(name);
            if (s == null)
            {
                Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
                return null;
            }
            foreach (AnimationState o in States)
                if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Stop();
            if (!s.enabled) s.m_Fresh = true;
            s.enabled = true;
            s.weight = 1f;
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in States) s.Stop();
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null) s.Stop();
        }

        // Applies the current pose: nothing to pose here.
        public void Sample() { }

        /// <summary>
        /// cullingType is ignored here, so every enabled state advances on each update.
        /// </summary>
        internal override void EngineUpdate()
        {
            List<AnimationState> states = States;
            if (!m_Set.m_AutoPlayed)
            {
                m_Set.m_AutoPlayed = true;
                if (playAutomatically && !ReferenceEquals(m_Clip, null) && !isPlaying) Play();
            }
            float dt = Time.deltaTime;
            foreach (AnimationState s in states.ToArray())
                if (s.enabled) s.Advance(dt);
        }
    }
}
