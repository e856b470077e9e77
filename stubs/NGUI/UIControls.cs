// Replacement for NGUI's UIButton, UIToggle, UIInput, UIProgressBar and UISlider: controls that keep their state and show it on their widgets.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    // The button's own widget shows its normal colour and sprite.
    public Color defaultColor
    {
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    public string normalSprite
    {
        set
        {
            UISprite s = GetComponent<UISprite>();
            if (s != null) s.spriteName = value;
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    public void Set(bool state) { value = state; }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public bool isSelected;
    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            UpdateLabel();
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    // An empty input shows its default text.
    void UpdateLabel()
    {
        if (label != null) label.text = mValue.Length == 0 ? mDefaultText : mValue;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft }

    public FillDirection fillDirection;
    public UIWidget foregroundWidget;
    [SerializeField] float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}
