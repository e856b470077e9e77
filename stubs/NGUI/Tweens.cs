// Replacement for NGUI's tweens and TypewriterEffect: nothing animates here, so a tween that plays puts its end value in place at once and a typewriter shows its whole text.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public float duration = 1f;

    // An enabled tween plays by itself; playing finishes it, which disables it.
    void Start() { PlayForward(); }

    public void PlayForward()
    {
        Apply(true);
        enabled = false;
    }

    public void ResetToBeginning() { Apply(false); }

    protected abstract void Apply(bool atEnd);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Apply(bool atEnd) { transform.localPosition = atEnd ? to : from; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.PlayForward();
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Apply(bool atEnd) { transform.localScale = atEnd ? to : from; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void Apply(bool atEnd) { transform.localEulerAngles = atEnd ? to : from; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void Apply(bool atEnd)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = atEnd ? to : from;
    }
}

// Fades the widget or panel on the same object.
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            UIPanel p = GetComponent<UIPanel>();
            return w != null ? w.alpha : p != null ? p.alpha : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            UIPanel p = GetComponent<UIPanel>();
            if (w != null) w.alpha = value;
            if (p != null) p.alpha = value;
        }
    }

    protected override void Apply(bool atEnd) { value = atEnd ? to : from; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        tween.PlayForward();
        return tween;
    }
}

// Types its label's whole text within one frame.
public class TypewriterEffect : MonoBehaviour
{
    bool mFinished = true;

    public bool IsFinish { get { return mFinished; } }

    public void ResetToBeginning() { mFinished = false; }

    public void Finish() { mFinished = true; }

    void Update() { mFinished = true; }
}
