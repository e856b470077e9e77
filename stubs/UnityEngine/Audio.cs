// Stand-in for the Unity engine's audio parts (AudioSource, AudioClip, AudioListener): nothing is played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
        public bool UnloadAudioData() { return true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Always false, even after Play, unlike Unity.
        /// </summary>
        public bool isPlaying { get { return false; } }

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour { }
}
