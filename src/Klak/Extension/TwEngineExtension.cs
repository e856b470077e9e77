/*
 * Converts between Unity's Quaternion and Vector4 by copying x, y, z and w one for one, with an
 * option to normalize the four-vector first.
 */
using UnityEngine;

namespace Klak.Extension {

static class Vector4Extension
{
    public static Quaternion ToQuaternion(this Vector4 v)
    {
        return new Quaternion(v.x, v.y, v.z, v.w);
    }

    public static Quaternion ToNormalizedQuaternion(this Vector4 v)
    {
        // Normalizing first turns a four-vector that arithmetic has scaled off unit length back
        // into a valid rotation.
        v = Vector4.Normalize(v);
        return new Quaternion(v.x, v.y, v.z, v.w);
    }
}

static class QuaternionExtension
{
    public static Vector4 ToVector4(this Quaternion q)
    {
        return new Vector4(q.x, q.y, q.z, q.w);
    }
}

} // namespace Klak.Extension
