using UnityEngine;

// Camera post effect that blurs along the motion for the rush shot; the camera only switches it
// on and off.
public class MotionBlurEffect : MonoBehaviour
{
}
