using UnityEngine;

// Marks the minimap's origin in a scene; size is the area (x, z) the minimap image covers.
public class MinimapDataHelper : MonoBehaviour
{
    public Vector2 size;
    public Transform cachedTran;
}
