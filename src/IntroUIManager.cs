/*
 * Keeps a single intro UI manager. Instance builds it on first access from the Intro UI prefab
 * under the UI root and calls Init. Awake keeps the first instance across scene loads and destroys
 * any later duplicate.
 */
using UnityEngine;

public class IntroUIManager : MonoBehaviour
{
    private static IntroUIManager _instance;

    public IntroWindow introWindow;

    public static bool IsInatance { get { return _instance != null; } }
    public static IntroUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject ui = NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("Intro UI"));
                _instance = ui.GetComponentInChildren<IntroUIManager>();
                _instance.Init();
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if(this != _instance)
        {
            Destroy(gameObject);
        }
    }

    public void Init()
    {
        introWindow = GetComponentInChildren<IntroWindow>();
    }

    public void DestoryUI(float time = 0f)
    {
        // The static reference is cleared at once, so Instance builds a new manager even while
        // this object waits up to time seconds to be destroyed.
        introWindow = null;
        _instance = null;
        Destroy(gameObject, time);
    }
}
