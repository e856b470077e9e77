using UnityEngine;

/// <summary>
/// Camera post effect that darkens the screen edges for the spotlight shot; the camera only
/// switches it on and off.
/// </summary>
public class KinoVignetteEffect : MonoBehaviour
{
}
