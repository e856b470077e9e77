// Replacement for NGUI's UIPanel and UIScrollView: they keep their values and draw nothing; nothing scrolls, as no touch ever comes.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;
    public int sortingOrder;
    [SerializeField] float mAlpha = 1f;

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragFinished;

    // The content's extent, from the widgets under the scroll view, in its own space.
    public Bounds bounds
    {
        get
        {
            Rect r = NGUIMath.WidgetRect(transform, transform);
            return new Bounds(r.center, r.size);
        }
    }

    // The content never leaves its start position, since nothing drags it.
    public void ResetPosition()
    {
    }
}
