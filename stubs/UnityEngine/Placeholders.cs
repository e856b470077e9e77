// Stand-in for the Unity engine's UnityEngine.UI, UnityEngine.Video and UnityEngine.Networking namespaces: src imports them but uses none of their parts, so each holds one empty class.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }
}

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
