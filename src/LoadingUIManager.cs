/*
 * Manages a persistent loading overlay with three layouts: a basic screen with a progress gauge,
 * random background and tip, and two simple variants. On first access, Instance adds the Loading
 * UI prefab under the UI root and then finds the component. Awake keeps the first instance across
 * scene loads, destroys later duplicates and caches the child objects. Callers pick a layout with
 * ShowLoading, drive the gauge with LoadingBar or its coroutine form, and tear down with
 * DestoryUI.
 */
using UnityEngine;
using System.Collections;

public class LoadingUIManager : MonoBehaviour
{
    private static LoadingUIManager _instance;
    public static bool IsInatance {
        get { return _instance != null; }
    }
    public static LoadingUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("Loading UI"));
                // The component is looked up scene-wide after instantiation, not taken from
                // AddChild's return value.
                _instance = FindObjectOfType<LoadingUIManager>();
            }
            return _instance;
        }
    }

    //Simple Loading
    private GameObject simpleLoadingObj;

    //Basic Loading
    private GameObject basicLoadingObj;
    private UISliderExtention loadingSli;
    private UITexture loadingTex;
    private UILabel tooltipLab;
    private GameObject logoObj;
    private GameObject logoTwObj;
    
    private GameObject simple2LoadingObj;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
            Destroy(gameObject);        

        Transform tr = transform;
        simpleLoadingObj = tr.Find("Simple").gameObject;

        basicLoadingObj = tr.Find("Basic").gameObject;
        loadingSli = tr.Find("Basic/Gauge").GetComponent<UISliderExtention>();
        loadingTex = tr.Find("Basic/Tex").GetComponent<UITexture>();
        tooltipLab = tr.Find("Basic/Tooltip").GetComponent<UILabel>();
        logoObj = tr.Find("Basic/Logo").gameObject;
        logoTwObj = tr.Find("Basic/Logo_Tw").gameObject;
        simple2LoadingObj = tr.Find("Simple2").gameObject;
    }

    public void ShowLoading(LoaingType type = LoaingType.Basic)
    {
        if (type == LoaingType.Basic)
        {
            basicLoadingObj.SetActive(true);
            SetTexture();
            // The TW language code, compared after ToUpper, gets its own logo, and every other
            // code shows the default logo.
            if (Globals.GetLanguageCode().ToUpper().Equals("TW"))
            {
                logoTwObj.SetActive(true);
                logoObj.SetActive(false);
            }
            else
            {
                logoTwObj.SetActive(false);
                logoObj.SetActive(true);
            }
        }
        else if (type == LoaingType.Simple)
        {
            simpleLoadingObj.SetActive(true);
        }
        else
        {
            simple2LoadingObj.SetActive(true);
        }
    }

    public void LoadingBar(float percent)
    {
        loadingSli.value = percent;
    }
    public IEnumerator C_LoadingBar(float percent)
    {
        loadingSli.value = percent;
        // Yields one frame so the gauge can redraw before the caller continues.
        yield return null;
    }

    public void SetTexture()
    {
        //Set Texture
        int random = Random.Range(0, 12);
        Texture tex = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("loading{0}", random + 1));
        loadingTex.mainTexture = tex;

        //Set Tooltip
        int tooltip = Random.Range(89001, 89052);
        tooltipLab.text = string.Format("[FFBB00]Tip.[-] {0}", LocalizationData.Instance.GetString(tooltip));
    }

    public void DestoryUI()
    {
        // Stops the platform activity spinner along with the overlay.
        Handheld.StopActivityIndicator();
        _instance = null;
        Destroy(gameObject);
    }
}
