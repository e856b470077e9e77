// Replacement for NGUI's NGUITools, NGUIMath and NGUIText helpers: the hierarchy, spring and markup functions the screens call.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab under parent, at the parent's origin and layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static void Destroy(Object obj)
    {
        if (obj is Transform t) obj = t.gameObject;
        Object.Destroy(obj);
    }

    public static void DestroyChildren(Transform t)
    {
        foreach (Transform child in t) Object.Destroy(child.gameObject);
    }

    // The camera that sits on that layer, as the UI camera sits on the UI layer.
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            if (cam.gameObject.layer == layer) return cam;
        return null;
    }
}

public static class NGUIMath
{
    // Velocity decays by e^(-strength * deltaTime); returns the distance it covers meanwhile.
    public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        float keep = Mathf.Exp(-strength * deltaTime);
        Vector2 travel = velocity * ((1f - keep) / strength);
        velocity *= keep;
        return travel;
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Mathf.Lerp(from, to, 1f - Mathf.Exp(-strength * deltaTime));
    }

    // The rectangle the active widgets under root cover, in relativeTo's space (empty when there are none).
    internal static Rect WidgetRect(Transform relativeTo, Transform root)
    {
        bool any = false;
        float x0 = 0f, y0 = 0f, x1 = 0f, y1 = 0f;
        foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
        {
            Vector4 e = w.edges;
            Transform parent = w.transform.parent;
            foreach (Vector3 corner in new[] { new Vector3(e.x, e.y), new Vector3(e.z, e.w) })
            {
                Vector3 p = relativeTo.InverseTransformPoint(parent == null ? corner : parent.TransformPoint(corner));
                x0 = any ? Mathf.Min(x0, p.x) : p.x;
                y0 = any ? Mathf.Min(y0, p.y) : p.y;
                x1 = any ? Mathf.Max(x1, p.x) : p.x;
                y1 = any ? Mathf.Max(y1, p.y) : p.y;
                any = true;
            }
        }
        return new Rect(x0, y0, x1 - x0, y1 - y0);
    }
}

public static class NGUIText
{
    static readonly Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]");

    // The text without NGUI's markup: [rrggbb] colours, [-], [b] [i] [u] [s] [c] [sub] [sup] and [url=...].
    public static string StripSymbols(string text) { return symbols.Replace(text, ""); }
}
