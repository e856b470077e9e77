/*
 * Holds the shared popup windows as a persistent singleton. Instance builds the popup prefab on
 * first use, Awake registers the first copy and destroys later ones, and Init binds each window
 * field to its named child. ShowMessagePopup turns a localized popup record into a confirmation, a
 * simple message or a yes/no prompt. For the prompt, it chooses a callback that, on yes, clears
 * shortcut UI and opens a shop tab.
 */
using UnityEngine;

using System;

public class BasisPopupUIManager : MonoBehaviour
{
    public SelectWindow selectWindow;
    public ConfirmationWindow confirmationWindow;
    public FadeWindow fadeWindow;
    public SpinerWindow spinerWindow;
    public SimpleMessageWindow simpleMessageWindow;
    public LanguageWindow languageWindow;
    public NoticeMessageWindow noticeMessageWindow;
    public ChoiceWindow choiceWindow;
    public CheckWindow checkWindow;
    public ExitWindow exitWindow;

    /// <summary>
    /// Set either by Awake or by Instance. OnDestroy clears it only when the copy being destroyed
    /// is the registered one.
    /// </summary>
    private static BasisPopupUIManager _instance;

    public static bool IsInstance
    {
        get
        {
            return _instance != null;
        }
    }

    public static BasisPopupUIManager Instance
    {
        get
        {
            // If the prefab is active, Awake on the new object runs during AddChild, so _instance
            // may already point to it before FindObjectOfType runs. In either case, Init then
            // binds the child windows.
            if (_instance == null)
            {
                NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("BasisPopup UI", false));
                _instance = GameObject.FindObjectOfType<BasisPopupUIManager>();

                _instance.Init();
            }

            return _instance;
        }
    }

    /// <summary>
    /// The first copy claims the static field and is kept across scene loads. Any later copy
    /// destroys its own GameObject, so only one set of popups exists.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    public void Init()
    {
        selectWindow = transform.Find("SelectWindow").GetComponent<SelectWindow>();
        confirmationWindow = transform.Find("ConfirmationWindow").GetComponent<ConfirmationWindow>();
        fadeWindow = transform.Find("FadeWindow").GetComponent<FadeWindow>();
        spinerWindow = transform.Find("SpinerWindow").GetComponent<SpinerWindow>();
        simpleMessageWindow = transform.Find("SimpleMessageWindow").GetComponent<SimpleMessageWindow>();
        languageWindow = transform.Find("LanguageWindow").GetComponent<LanguageWindow>();
        noticeMessageWindow = transform.Find("NoticeMessageWindow").GetComponent<NoticeMessageWindow>();
        choiceWindow = transform.Find("ChoiceWindow").GetComponent<ChoiceWindow>();
        checkWindow = transform.Find("CheckWindow").GetComponent<CheckWindow>();
        exitWindow = transform.Find("ExitWindow").GetComponent<ExitWindow>();
    }

    /// <summary>
    /// Hides five of the windows. The fade, simple message, language, notice and exit windows keep
    /// their current state.
    /// </summary>
    public void InactiveAllPopup()
    {
        selectWindow.gameObject.SetActive(false);
        confirmationWindow.gameObject.SetActive(false);
        spinerWindow.gameObject.SetActive(false);
        choiceWindow.gameObject.SetActive(false);
        checkWindow.gameObject.SetActive(false);
    }

    public void InactiveAllUI()
    {
    }

    /// <summary>
    /// Only the registered copy clears the static field and detaches the spinner's show and hide
    /// handlers from NetworkManager's loading events. A duplicate destroyed in Awake skips this.
    /// </summary>
    void OnDestroy()
    {
        if (_instance != this)
            return;
        _instance = null;
        NonCreateSingleton<NetworkManager>.Instance.OnLoadingStart -= spinerWindow.ShowSpiner;
        NonCreateSingleton<NetworkManager>.Instance.OnLoadingStop -= spinerWindow.HideSpiner;
    }

    /// <summary>
    /// popupData.move picks the window: 0 gives a confirmation, 10 a simple message, and any other
    /// value a yes/no prompt. Example: move 2 sets PopupCallback_Ruby, so yes opens the ruby shop
    /// on its RubyShop tab. An unknown popup index shows an error confirmation that contains the
    /// index.
    /// </summary>
    public void ShowMessagePopup(int popupIndex)
    {
        PopupData popupData = LocalizationData.Instance.GetPopupWord(popupIndex);
        if (popupData == null)
        {
            confirmationWindow.ShowPopup(string.Empty, string.Format("Error! PopupData ID: {0}", popupIndex), UIWidget.Pivot.Center);
            return;
        }

        if (popupData.move == 0)
            confirmationWindow.ShowPopup(popupData.title, popupData.info, popupData.pivot);
        else if (popupData.move == 10)
            simpleMessageWindow.ShowWindow(popupData.info);
        else
        {
            SetPopupCallback(popupData.move);
            selectWindow.ShowPopup(popupData.title, popupData.info, popupData.pivot, messagePopupCallback);
        }
    }

    private Action<bool> messagePopupCallback;

    /// <summary>
    /// Values 5 to 8 share one callback. A move outside 1 to 8 leaves messagePopupCallback as it
    /// was after the previous call.
    /// </summary>
    private void SetPopupCallback(int move)
    {
        switch (move)
        {
            case 1:
                messagePopupCallback = PopupCallback_Shekel;
                break;
            case 2:
                messagePopupCallback = PopupCallback_Ruby;
                break;
            case 3:
                messagePopupCallback = PopupCallback_Key;
                break;
            case 4:
                messagePopupCallback = PopupCallback_Social;
                break;
            case 5:
            case 6:
            case 7:
            case 8:
                messagePopupCallback = PopupCallback_EtcShop;
                break;
        }
    }

    /// <summary>
    /// Each callback does nothing on no. On yes, it runs DestroyUIForGoShortcut before opening the
    /// shop window. The callbacks differ only in which shop and ShopType they open.
    /// </summary>
    private void PopupCallback_Shekel(bool isYes)
    {
        if (isYes)
        {
            Extensions.DestroyUIForGoShortcut();
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Shekel);
        }
    }

    private void PopupCallback_Ruby(bool isYes)
    {
        if (isYes)
        {
            Extensions.DestroyUIForGoShortcut();
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.RubyShop);
        }
    }

    private void PopupCallback_Key(bool isYes)
    {
        if (isYes)
        {
            Extensions.DestroyUIForGoShortcut();
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Energy);
        }
    }

    private void PopupCallback_Social(bool isYes)
    {
        if (isYes)
        {
            Extensions.DestroyUIForGoShortcut();
            BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Honor);
        }
    }

    private void PopupCallback_EtcShop(bool isYes)
    {
        if (isYes)
        {
            Extensions.DestroyUIForGoShortcut();
            BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Equip);
        }
    }
}
