using UnityEngine;

// Camera post effect that darkens the screen edges for the spotlight shot; the camera only
// switches it on and off.
public class KinoVignetteEffect : MonoBehaviour
{
}
