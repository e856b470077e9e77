// Stand-in for UniWebView: a native web view, which there is none of here, so it shows nothing; its insets are only kept.
using UnityEngine;

public class UniWebViewEdgeInsets
{
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
    }
}

public class UniWebView : MonoBehaviour
{
    public UniWebViewEdgeInsets insets;
}

public static class UniWebViewHelper
{
    public static int screenHeight { get { return Screen.height; } }

    public static int screenWidth { get { return Screen.width; } }
}
