/*
 * Drives the mystery shop window: a sorted, scrolling item list, a countdown, and a buy button
 * whose price and remaining count depend on GameManager.Instance.buyCount. It also shows a
 * four-card reveal after a purchase. RenewWindow loads the list, then asks the server for buyCount
 * and redraws the buy section. A purchase raises buyCount, stores up to four rewards in
 * GameManager.Instance.rewards and switches to the card view, which the confirm button turns back
 * into the list view. Init must run first because it fills every widget field.
 */
using System.Collections.Generic;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary> 신비한 상점 Window </summary>
public class SecretShopWindow : MonoBehaviour
{
    public CUIListView secretShopItemListView;

    /// <summary>
    /// Card slot i shows GameManager.Instance.rewards[i].
    /// </summary>
    private SecretItemSlot[] cardItems = new SecretItemSlot[4];
    private List<ISecretShopItem> secretShopItemList = new List<ISecretShopItem>();
    private UILabel timeLab;
    private UILabel msgLab1;
    private UILabel msgLab2;
    private UILabel costLab;
    private UILabel hintLab;
    private GameObject buyBtnObj;
    private GameObject confirmBtnObj;
    private GameObject ScrollObj;
    private GameObject cardObj;
    private UIGrid cardItemGrid;
    private GameObject buyBtnMaskObj;
    private GameObject soldoutObj;
    private LocalizeHelper localHelper;

    public void Init()
    {
        Transform _tr = transform;

        timeLab = _tr.Find("Inner1/Time/Time").GetComponent<UILabel>();
        msgLab1 = _tr.Find("Inner1/Profile/Msg1").GetComponent<UILabel>();
        msgLab2 = _tr.Find("Inner1/Profile/Msg2").GetComponent<UILabel>();
        costLab = _tr.Find("Inner2/BuyBtn/Count").GetComponent<UILabel>();
        buyBtnObj = _tr.Find("Inner2/BuyBtn").gameObject;
        confirmBtnObj = _tr.Find("Inner2/ConfirmBtn").gameObject;
        ScrollObj = _tr.Find("ScrollBg").gameObject;
        cardObj= _tr.Find("Card").gameObject;
        cardItemGrid = _tr.Find("Card").GetComponent<UIGrid>();

        for (int i = 0; i < 4; ++i)
        {
            cardItems[i] = _tr.Find(string.Format("Card/{0}", i)).GetComponent<SecretItemSlot>();
        }

        buyBtnMaskObj = _tr.Find("Inner2/BuyBtn/Mask").gameObject;
        soldoutObj = _tr.Find("ScrollBg/SoldOut").gameObject;
        hintLab = _tr.Find("Inner2/Hint/Label").GetComponent<UILabel>();

        // Localize Helper
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        // The list view pulls rows through these callbacks, so secretShopItemList must be set
        // before it draws.
        secretShopItemListView.OnUpdateItem = OnUpdateSecretShopItem;
        secretShopItemListView.OnGetItemCount = OnGetSecretShopItemCount;
    }

    /// <summary>
    /// Runs every frame; a remaining time at or below zero shows "00:00" instead of negative parts.
    /// </summary>
    private void Update()
    {
        if (GameManager.Instance.remainTime.Ticks > 0L)
        {
            timeLab.text = string.Format("{0:00}:{1:00}", GameManager.Instance.remainTime.Minutes, GameManager.Instance.remainTime.Seconds);
        }
        else
        {
            timeLab.text = "00:00";
        }
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        SoundManager.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
        RenewWindow();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.SecretShop);
        // The notice is refreshed before the manager destroys the UI.
        BaseUIManager<SecretShopUIManager>.Instance.DestroyUI();
    }

    public void RenewWindow()
    {
        secretShopItemList = HeroDataHelper.Instance.GetSecretShopItemList();
        // Sorted before the list view's Init so rows appear in sorted order.
        secretShopItemList.Sort(SecretShopItemSort.instance);
        secretShopItemListView.Init(true);

        Protocol.GetSecretShopInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // Reply key "2" is the purchase count; the buy section is redrawn only when the
                // request succeeds.
                GameManager.Instance.buyCount = sfsObject.GetInt("2");

                // 구매 관련 갱신
                Invalidate();
            }
        });
    }

    /// <summary>
    /// Always returns to the list view, whether or not cards were showing.
    /// </summary>
    private void Invalidate()
    {
        ScrollObj.SetActive(true);
        cardObj.SetActive(false);
        buyBtnObj.SetActive(true);
        confirmBtnObj.SetActive(false);

        // 가격 갱신
        costLab.text = BasisType.SECRETSHOP_BUY_PRICE.GetInt(GameManager.Instance.buyCount).ToString("n0");

        if (GameManager.Instance.buyCount < BasisType.SECRETSHOP_BUY_COUNT.GetInt())
        {
            // 구매 단계
            msgLab1.text = localHelper.GetWord(0);
            // Remaining buys are the limit minus buyCount. For example, a limit of 5 with buyCount
            // 2 shows 3.
            msgLab2.text = string.Format(localHelper.GetWord(1), BasisType.SECRETSHOP_BUY_COUNT.GetInt() - GameManager.Instance.buyCount);
            hintLab.text = string.Format(localHelper.GetWord(2), BasisType.SECRETSHOP_PIECE_NUM.GetInt(GameManager.Instance.buyCount));

            soldoutObj.SetActive(false);
            buyBtnMaskObj.SetActive(false);
        }
        else
        {
            // 품절
            msgLab1.text = localHelper.GetWord(0);
            msgLab2.text = localHelper.GetWord(3);
            hintLab.text = localHelper.GetWord(4);

            soldoutObj.SetActive(true);
            buyBtnMaskObj.SetActive(true);
        }
    }

    private void OnUpdateSecretShopItem(int index, GameObject go)
    {
        SecretShopHelper helper = go.GetComponent<SecretShopHelper>();
        // The index comes from the list view and must be below OnGetSecretShopItemCount.
        helper.RenewHelper(secretShopItemList[index]);
    }

    private int OnGetSecretShopItemCount()
    {
        return secretShopItemList.Count;
    }

    /// <summary>카드 전장으로 비주얼을 전환 </summary>
    private void CardDisplay()
    {
        // 모든 메뉴 비활성화
        ScrollObj.SetActive(false);
        cardObj.SetActive(true);
        buyBtnObj.SetActive(false);

        //카드 뽑기, invalidate
        for (int i = 0; i < 4; ++i)
        {
            // A reward entry may be null when the purchase returned fewer than four rewards.
            cardItems[i].Invalidate(GameManager.Instance.buyCount + 1, GameManager.Instance.rewards[i]);
        }

        // 재정렬
        cardItemGrid.enabled = true;
        // Re-lays the cards after they are shown and filled.
        cardItemGrid.Reposition();
    }

    public void AllOpen()//카드 ALL 버튼
    {
        // Shows only the confirm button; the card slots themselves are not changed here.
        confirmBtnObj.SetActive(true);
    }

    /// <summary> Close 버튼 </summary>
    public void CloseButtonClick()
    {
        HideWindow();
    }

    /// <summary> Help 버튼 </summary>
    public void HelpButtonClick() // 도움말
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73037);
    }

    /// <summary>  구입 버튼</summary>
    public void BuyButtonClick()
    {
        // 리셋 시간일 경우
        if (GameManager.Instance.remainTime.Ticks <= 0L)
        {
            // Purchases are refused while the countdown is at zero, and confirming the popup
            // closes the window.
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(
                string.Empty, LocalizationData.Instance.GetWord(90301), UIWidget.Pivot.Center, // 신비한 상점 정비 중
               () => HideWindow());
            return;
        }

        // 재화 확인 필요
        if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Ruby, BasisType.SECRETSHOP_BUY_PRICE.GetInt(GameManager.Instance.buyCount)))
        {
            // The price check uses the same buyCount-based price shown on the button; the popup is
            // handled by the callee.
            return;
        }

        Protocol.BuySecretShopProduct.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (!isSuccess)
            {
                return;
            }

            // The shared counter of opened cards is cleared before new cards are drawn.
            SecretItemSlot.summonOpenCount = 0;

            // Increased locally instead of reading the reply, so the next Invalidate shows the
            // next step without another info request.
            GameManager.Instance.buyCount++;

            // 구매
            GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
            gameUpdateData.Renew(false);

            // GameManager에 구매 목록 Set
            for (int i = 0; i < 4; ++i)
            {
                // All four entries are filled, and missing rewards are padded with null so earlier
                // rewards don't linger.
                if (i < gameUpdateData.rewards.Length)
                {
                    GameManager.Instance.rewards[i] = gameUpdateData.rewards[i];
                }
                else
                {
                    GameManager.Instance.rewards[i] = null;
                }
            }

            // 카드 뽑기 비주얼로 변경
            this.CardDisplay();

            // 상점 리스트 갱신
            secretShopItemListView.Refresh();
        });
    }

    /// <summary> Confirm 버튼 </summary>
    public void ConfirmButtonClick()
    {
        // 구매 관련 갱신
        Invalidate();
    }
}
