/*
 * Holds the login bonus purchase window. It finds its child widgets once, remembers which BuyType
 * it was opened for, and sends the matching goods point id to the server on the buy button. Init
 * runs Awake only when it has not yet run, so the widget fields exist before other calls.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

/// <summary> < 로그인 보너스 구매 상점> Window </summary>
public class SimpleShopWindow : MonoBehaviour
{
    /// <summary> 초기화 여부 </summary>
    private bool awake;

    /// <summary> Localization Helper </summary>
    private LocalizeHelper localHelper;

    private UILabel titleLab;
    private RewardIconHelper rewardIcon;
    private GoodPointSlot goodPointSlot;
    private UILabel limitLab;
    private GameObject limitMask;
    private GameObject soldOutObj;
    private GameObject buyObj;
    /// <summary>
    /// Coin until ShowWindow sets another type.
    /// </summary>
    private BuyType buyType = BuyType.Coin;

    private void Awake()
    {
        awake = true;
        this.Awake_Buy();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Init()
    {
        if (!awake)
        {
            Awake();
        }
    }

    public void ShowWindow(BuyType _bt)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
        // Stored before InvalidateBuy, and later read by BuyButtonClick.
        this.buyType = _bt;
        this.InvalidateBuy();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    private void Awake_Buy()
    {
        Transform _tr = transform;
        titleLab = _tr.Find("Title").GetComponent<UILabel>();
        rewardIcon = _tr.Find("RewardIcon").GetComponent<RewardIconHelper>();
        goodPointSlot = _tr.Find("Buy/GoodPoint").GetComponent<GoodPointSlot>();
        limitLab = _tr.Find("Buy/BuyButton/Label").GetComponent<UILabel>();
        limitMask = _tr.Find("Buy/BuyButton/Mask").gameObject;
        soldOutObj = _tr.Find("SoldOut").gameObject;
        buyObj = _tr.Find("Buy").gameObject;
    }

    public void InvalidateBuy()
    {
    }

    /// <summary> Close 버튼  </summary>
    public void CloseButtonClick()
    {
        BaseUIManager<SimpleShopUIManager>.Instance.DestroyUI();
    }

    public void BuyButtonClick()
    {
        // A BuyType outside the three cases leaves the id at 0, which is still sent.
        int _id= 0;
        switch (buyType)
        {
            case BuyType.Coin: _id = GoodsPointType.Shekel.ToInt(); break;
            case BuyType.Key: _id = GoodsPointType.Energe.ToInt(); break;
            case BuyType.Social: _id = GoodsPointType.Honor.ToInt(); break;
        }

        SFSObject params_ = SFSObject.NewInstance();
        // The id is sent under key "23".
        params_.PutInt("23", _id);
        Protocol.GetLoginBonusReward.Send(params_, 0);
    }
}
