// Stand-in for Unity's standard image effects: camera post-effects that only draw, so they change nothing here and are only switched on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        public int iterations = 3;
        public float blurSpread = 0.6f;
    }

    public class MotionBlur : MonoBehaviour
    {
    }

    public class SepiaTone : MonoBehaviour
    {
    }

    public class Grayscale : MonoBehaviour
    {
    }

    public class Twirl : MonoBehaviour
    {
    }
}
