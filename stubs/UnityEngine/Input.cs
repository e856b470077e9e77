// Stand-in for the Unity engine's input and handheld parts (Input, Touch, KeyCode, Handheld): no keys, mouse buttons or touches arrive.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27, A = 97, D = 100, S = 115 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return default(Touch); }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public enum AndroidActivityIndicatorStyle { InversedSmall = 3 }

    public static class Handheld
    {
        public static void Vibrate() { }
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
