// Stand-in for the Unity engine's animation parts (Animation, AnimationState, AnimationClip, AnimationCurve, Animator): no clips are loaded, nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; } = new AnimationClip();
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float length { get { return clip.length; } }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public bool isPlaying { get { return false; } }

        public AnimationState this[string name]
        {
            get
            {
                // Any name gets a state, made on first use; Unity gives null for a missing clip.
                if (!states.TryGetValue(name, out AnimationState state))
                    states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public AnimationClip GetClip(string name) { return null; }
        public bool Play() { return false; }
        public bool Play(string animation) { return false; }
        public void CrossFade(string animation, float fadeLength) { }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return this[animation]; }
        public AnimationState PlayQueued(string animation) { return this[animation]; }
        public void Stop() { }
        public void Sample() { }
    }

    public class AnimationCurve
    {
        public float Evaluate(float time) { return 0f; }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }
}
