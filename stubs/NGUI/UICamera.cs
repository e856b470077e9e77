// Replacement for NGUI's UICamera and RealTime: the UI event camera, which here never sees a touch, and the clock that ignores timeScale.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject current, pressed, dragged, last;
    }

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static Vector2 lastEventPosition;
    public static Vector3 lastWorldPosition;

    public LayerMask eventReceiverMask = -1;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
