// Replacement for NGUI's UILabel and UIFont: a label keeps its text, font, colours and overflow mode, and prints nothing.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public UIFont bitmapFont;
    public Overflow overflowMethod;
    public Color effectColor = Color.black;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    // Nothing is printed, so no [url] link lies under any point.
    public string GetUrlAtPosition(Vector3 worldPos) { return null; }
}

public class UIFont : MonoBehaviour
{
}
