// Replacement for NGUI's UIWidget, UIBasicSprite, UISprite and UITexture: widgets that keep their colour, size, pivot, anchors and picture, and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Top, Center }

    public struct AnchorPoint
    {
        public Transform target;
        public int absolute;
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public bool hideIfOffScreen;
    public AnchorPoint leftAnchor, rightAnchor, bottomAnchor, topAnchor;

    public float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // Edges in the parent's space: left, bottom, right, top.
    internal Vector4 edges
    {
        get
        {
            Vector3 p = transform.localPosition;
            float l = p.x - width * 0.5f, b = p.y - height * (pivot == Pivot.Top ? 1f : 0.5f);
            return new Vector4(l, b, l + width, b + height);
        }
    }

    Vector3 PointOf(Transform t) { return transform.parent == null ? t.position : transform.parent.InverseTransformPoint(t.position); }

    // Anchors all four sides to t at their present distance from it, so the widget follows t.
    public void SetAnchor(Transform t)
    {
        Vector3 p = PointOf(t);
        Vector4 e = edges;
        leftAnchor = new AnchorPoint { target = t, absolute = Mathf.RoundToInt(e.x - p.x) };
        bottomAnchor = new AnchorPoint { target = t, absolute = Mathf.RoundToInt(e.y - p.y) };
        rightAnchor = new AnchorPoint { target = t, absolute = Mathf.RoundToInt(e.z - p.x) };
        topAnchor = new AnchorPoint { target = t, absolute = Mathf.RoundToInt(e.w - p.y) };
        UpdateAnchors();
    }

    // Each anchored side sits at its target's position plus its absolute offset.
    public void UpdateAnchors()
    {
        Vector4 e = edges;
        if (leftAnchor.target != null) e.x = PointOf(leftAnchor.target).x + leftAnchor.absolute;
        if (bottomAnchor.target != null) e.y = PointOf(bottomAnchor.target).y + bottomAnchor.absolute;
        if (rightAnchor.target != null) e.z = PointOf(rightAnchor.target).x + rightAnchor.absolute;
        if (topAnchor.target != null) e.w = PointOf(topAnchor.target).y + topAnchor.absolute;
        width = Mathf.RoundToInt(e.z - e.x);
        height = Mathf.RoundToInt(e.w - e.y);
        float y = pivot == Pivot.Top ? e.w : (e.y + e.w) * 0.5f;
        transform.localPosition = new Vector3((e.x + e.z) * 0.5f, y, transform.localPosition.z);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    public enum AdvancedType { Invisible, Sliced }

    public Type type;
    public Flip flip;
    public AdvancedType leftType = AdvancedType.Sliced;
    public AdvancedType rightType = AdvancedType.Sliced;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    public void GrayScale(bool gray) { }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;

    // The sprite's own pixel size lives in its atlas, which is not here; only the position snaps to whole pixels.
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
