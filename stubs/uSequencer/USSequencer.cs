// Stand-in for WellFired uSequencer's USSequencer: a cutscene timeline whose content is engine assets, so playing it shows nothing.
using UnityEngine;

namespace WellFired
{
    public class USSequencer : MonoBehaviour
    {
        public float Duration { get; set; }

        public float PlaybackRate { get; set; } = 1f;

        public void Play()
        {
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }
    }
}
