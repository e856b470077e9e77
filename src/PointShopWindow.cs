/*
 * Runs the point-exchange shop window: five type tabs, eight product slots, five balance slots and
 * a reset button. ShowWindow asks the server for one shop type's list and, on success, stores the
 * products in ShopProductData, works out the next scheduled refresh and draws everything. A
 * half-second repeating timer counts down to that refresh and reloads the window when it passes.
 * shopInfo holds the shown type, the refresh time and the server's reset count; the reset and buy
 * handlers update it from replies and redraw.
 */
using System;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

/// <summary> < 포인트 교환 상점> Window </summary>
public class PointShopWindow : MonoBehaviour
{
    /// <summary>
    /// Set true only after a successful list load, and false by HideWindow.
    /// </summary>
    public bool show;

    /// <summary> Localization Helper </summary>
    private LocalizeHelper localHelper;

    /// <summary> 초기화 여부 </summary>
    private bool awake;

    /// <summary>
    /// Tab i is enabled exactly when goodsList[i] equals the shown type, so this order must match
    /// the TabGrid children 0 to 4.
    /// </summary>
    private readonly ShopType[] goodsList = {ShopType.Charm, ShopType.Dungeon, ShopType.Fishing, ShopType.Equip, ShopType.Guild};
    /// <summary>
    /// Ids drawn into goodPointSlot[i] by index; each may be a goods point or an item id.
    /// </summary>
    private readonly int[] goodPointId = {49320, 49013, 49009, 49001, 49012};

    private ShopInfo shopInfo;
    /// <summary>
    /// Hours of the day at which the list refreshes, kept ascending because RenewShopData takes the
    /// first entry later than the current hour.
    /// </summary>
    private int[] resetTime = { 2, 5, 8, 11, 14, 17, 20, 23 };
    private TabButtonHelper[] tabButton = new TabButtonHelper[5];
    private GoodPointSlot[] goodPointSlot = new GoodPointSlot[5];
    private ProductSlotHelper[] productSlot = new ProductSlotHelper[8];
    
    private UILabel resetTimerLab;
    private GoodPointSlot resetGoodPoint;
    private UILabel resetLab;
    private UILabel freeLab;
    private GameObject resetMaskObj;

    [Serializable]
    public class ShopInfo
    {
        public ShopType type;
        public DateTime timer;
        public int resetNum;
    }

    /// <summary>
    /// Guarded because Init calls Awake directly as well as the engine, so setup, localization and
    /// the popup sound happen once.
    /// </summary>
    private void Awake()
    {
        if (awake)
        {
            return;
        }

        awake = true;

        this.Awake_Shop();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
        SoundManager.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
    }

    public void Init()
    {
        this.Awake();
    }

    public void RefrashWindow()
    {
        // Needs shopInfo from Awake_Shop; it reloads whatever type was last shown.
        this.ShowWindow(shopInfo.type);
    }

    public void ShowWindow(ShopType _st)
    {
        AdbrixManager.Instance.FirstTimeExperience("EnterThePointShopAtFirstTime");
        // Copies the temporary reset time into the last reset time before each load.
        Globals.LastResetTime = Globals.TempResetTime;
        this.Init();

        // Balances are drawn before the request, so they update even if the list request fails.
        this.Invalidate_GoodPoint();

        SFSObject param_ = SFSObject.NewInstance();
        param_.PutByte("1", (byte) _st);
        Protocol.ShopList.Send(param_, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                show = true;
                shopInfo.type = _st;
                for (int i = 0; i < 5; ++i)
                {
                    tabButton[i].Enable(goodsList[i] == _st);
                }

                // Reply key "1" holds the products and key "2" the reset count; both are stored
                // before drawing because InvalidateProduct reads them.
                ISFSArray products = sfsObject.GetSFSArray("1");
                shopInfo.resetNum = sfsObject.GetByte("2");
                ShopProductData.Instance.ResetProductList(shopInfo.type, products);

                // RenewShopData must precede InvalidateShop so the countdown measures against the
                // new refresh time.
                this.RenewShopData();
                this.InvalidateShop();
                this.InvalidateProduct();

                gameObject.SetActive(true);
                TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
            }
        });
    }

    public void HideWindow()
    {
        show = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills every cached reference by child path; a missing child makes Find return null and the
    /// chained GetComponent throw.
    /// </summary>
    private void Awake_Shop()
    {
        shopInfo = new ShopInfo();
        for (int i = 0; i < 5; ++i)
        {
            tabButton[i] = transform.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
        }

        Transform _i = transform.Find("Back_Shop");
        for (int i = 0; i < 8; i++)
        {
            productSlot[i] = _i.Find(string.Format("Back_Item/ItemTable/{0}",i)).GetComponent<ProductSlotHelper>();
        }

        for (int i = 0; i < 5; i++)
        {
            goodPointSlot[i] = _i.Find(string.Format("GoodPoints/Slot {0}", i)).GetComponent<GoodPointSlot>();
        }

        resetTimerLab = _i.Find("Reset/Time").GetComponent<UILabel>();
        resetGoodPoint = _i.Find("Reset/Button_Reset/GoodPoint").GetComponent<GoodPointSlot>();
        resetLab = _i.Find("Reset/Button_Reset/Title").GetComponent<UILabel>();
        freeLab = _i.Find("Reset/Button_Reset/FreeLabel").GetComponent<UILabel>();
        resetMaskObj = _i.Find("Reset/Button_Reset/Mask").gameObject;
    }


    private void Invalidate_GoodPoint()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (GameDataManager.Instance.IsGoodsPoint(goodPointId[i]))
            {
                // The held amount is passed as the count, so Invalidate's comparison for a goods
                // point finds enough and draws it in the first colour.
                this.goodPointSlot[i].Invalidate(goodPointId[i], GameDataManager.Instance.GetGoodsPoint(goodPointId[i]));
            }
            else
            {
                ItemInfoData itemInfo = ItemDataHelper.Instance.GetItemData(goodPointId[i]);
                if (itemInfo != null)
                {
                    this.goodPointSlot[i].Invalidate(itemInfo.ID, itemInfo.GetItemCount());
                }
            }
        }
    }

    private void RenewShopData()
    {
        // Example: at 09:30 the loop stops at 11 and sets today 11:00, while at 23:10 no hour is
        // later and the fallback below applies.
        DateTime time = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        bool isSuccess = false;

        for (int i = 0; i < resetTime.Length; ++i)
        {
            if (time.Hour < resetTime[i])
            {
                shopInfo.timer = new DateTime(time.Year, time.Month, time.Day, resetTime[i], 0, 0);
                isSuccess = true;
                break;
            }
        }

        if (!isSuccess)
        {
            // Past the last hour, the refresh is resetTime[0] tomorrow, e.g. 02:00. AddDays
            // carries month and year ends correctly.
            shopInfo.timer = new DateTime(time.Year, time.Month, time.Day, resetTime[0], 0, 0).AddDays(1.0);
        }
    }

    private void InvalidateShop()
    {
        // Calls RenewTime immediately and then every 0.5 seconds, looked up by method name.
        InvokeRepeating("RenewTime", 0.0f, 0.5f);
    }

    private void RenewTime()
    {
        TimeSpan time = this.shopInfo.timer - GameKeyManager.Instance.CurTime;
        resetTimerLab.text = time.GetTimeSpanToString();

        // When the countdown reaches zero, the timer stops and ShowWindow reloads the list, which
        // sets a new refresh time and starts the timer again.
        if (time.Ticks <= 0L)
        {
            CancelInvoke("RenewTime");
            ShowWindow(shopInfo.type);
        }
    }

    private void InvalidateProduct()
    {
        for (int i = 0; i < 8; ++i)
        {
            // Products are a 2D table: the row is taken from the shop type and the column is slot
            // i of 8.
            productSlot[i].Invalidate(ShopProductData.Instance.shopProduct[ShopProductData.Instance.GetIndexFromGoodsType(shopInfo.type), i]);
        }

        // 초기화 비주얼 갱신                                                 
        if (this.shopInfo.resetNum < BasisType.SHOP_RESET_FREE_NUM.GetInt())
        {
            // Free resets left show no price. For example, with a free limit of 3 and resetNum 1
            // the title reads "(2)".
            resetMaskObj.SetActive(false);
            resetGoodPoint.gameObject.SetActive(false);

            freeLab.text = localHelper.GetWord(0);
            resetLab.text = string.Format("{0}({1})", localHelper.GetWord(2), BasisType.SHOP_RESET_FREE_NUM.GetInt()- shopInfo.resetNum); 
        }
        else if (this.shopInfo.resetNum < BasisType.SHOP_MAX_RESET_NUM.GetInt())
        {
            // Paid resets show the Dia price and count down to the overall maximum. For example,
            // with a maximum of 5 and resetNum 3 the title reads "(2)".
            resetMaskObj.SetActive(false);
            resetGoodPoint.gameObject.SetActive(true);
            resetGoodPoint.Invalidate(GoodsPointType.Dia.ToInt(), BasisType.SHOP_RESET_BUY_PRICE.GetInt());

            freeLab.text = string.Empty;
            resetLab.text = string.Format("{0}({1})", localHelper.GetWord(2),BasisType.SHOP_MAX_RESET_NUM.GetInt()- shopInfo.resetNum); 
        }
        else
        {
            // At the maximum, the mask covers the button and the count shows 0.
            resetMaskObj.SetActive(true);
            resetGoodPoint.gameObject.SetActive(false);

            freeLab.text = localHelper.GetWord(1);
            resetLab.text = string.Format("{0}({1})", localHelper.GetWord(2),0); 
        }
    }

    /// <summary> < 포인트 교환 상점 > 닫기 버튼 </summary>
    public void CloseButtonClick()
    {
        BaseUIManager<PointShopUIManager>.Instance.DestroyUI();
    }

    /// <summary> < 포인트 교환 상점 > 도움말 버튼 </summary>
    public void HelpButtonClick() 
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73028);
    }

    public void TabButtonClick(string _index)
    {
        // The index comes from the button as a string; int.Parse throws FormatException on
        // non-numeric text. Clicking the tab already active does nothing.
        int _idx = int.Parse(_index);
        if (tabButton[_idx].IsActive())
            return;

        ShopType _type = ShopProductData.Instance.GetGoodsTypeFromIndex(_idx);
        
        this.ShowWindow(_type);
    }

    /// <summary> < 포인트 교환 상점 > 목록 초기화 버튼 </summary>
    public void ResetButtonClick()
    {
        // The client only checks the reset limit here; the reply's key "3" then overwrites the Dia
        // balance, and key "2" the reset count.
        if (this.shopInfo.resetNum < BasisType.SHOP_MAX_RESET_NUM.GetInt())
        {
            SFSObject param_ = SFSObject.NewInstance();
            param_.PutByte("1", (byte)this.shopInfo.type);
            Protocol.ShopListReset.Send(param_, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    ISFSArray products = sfsObject.GetSFSArray("1");
                    ShopProductData.Instance.ResetProductList(this.shopInfo.type, products);

                    this.shopInfo.resetNum = sfsObject.GetByte("2");
                    GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Dia, sfsObject.GetInt("3"));

                    this.InvalidateProduct();
                    this.InvalidateShop();

                    AdbrixManager.Instance.FirstTimeExperience("DoInits");
                    // A reset count of 1 to 5 fires a matching one-time event; other counts fire
                    // only "DoInits".
                    switch (shopInfo.resetNum)
                    {
                        case 1: AdbrixManager.Instance.FirstTimeExperience("DoOneTimeInit"); break;
                        case 2: AdbrixManager.Instance.FirstTimeExperience("Do2TimesInit"); break;
                        case 3: AdbrixManager.Instance.FirstTimeExperience("Do3TimesInit"); break;
                        case 4: AdbrixManager.Instance.FirstTimeExperience("Do4TimesInit"); break;
                        case 5: AdbrixManager.Instance.FirstTimeExperience("Do5TimesInit"); break;
                    }

                }
            });
        }
    }

    /// <summary> < 포인트 교환 상점 > 구매 버튼 </summary>
    public void BuyButtonClick(string _index)
    {
        int _i = int.Parse(_index);
        // The slot index selects the column of the shown type's row; sold-out products ignore the
        // click.
        ShopProductInfo spi = ShopProductData.Instance.shopProduct[ShopProductData.Instance.GetIndexFromGoodsType(shopInfo.type), _i];
        if (!spi.isSoldout)
        {
            ShopProduct sp = ShopProductData.Instance.shopProductDic[spi.index];
            // Piece rewards skip the inventory space checks below.
            bool isCount = !sp.rewardData.IsPiece;
            int haveCount = GameDataManager.Instance.GetGoodsPoint(sp.needRewardData.rewardId);

            //구매 팝업 재화 확인
            if (!sp.needRewardData.HaveGoodsPointAndShopPopup())
                return;

            //가격 충분 확인 이후 인벤 확인
            if (isCount)
            {
                if (sp.rewardData.type == RewardDataType.Item)
                {
                    ItemInfoData itemData = ItemDataHelper.Instance.GetItemData(sp.rewardData.RewardId);
                    // Only summon tickets with a guidebook number check space, in the tab given by
                    // GuideBook_Tab; other item rewards skip the check, and non-item rewards check
                    // their own type.
                    if (itemData.item_type == eItemType.SummonTicket && itemData.GuideBook_Num > 0)
                    {
                        if (!GameDataManager.Instance.CheckInvenSpace(Constant.ToEnum<RewardDataType>(itemData.GuideBook_Tab), 1))
                            return;
                    }
                }
                else if (!GameDataManager.Instance.CheckInvenSpace(sp.rewardData.type, 1))
                    return;
            }

            PopupData pd = LocalizationData.Instance.GetPopupWord(84933);
            // The purchase request is sent only if the player answers yes; it carries the product
            // index and shop type.
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(pd.title, string.Format(pd.info, LocalizationData.Instance.GetWord(sp.rewardData.rewardId)), UIWidget.Pivot.Center, (isYes) =>
            {
                if (isYes)
                {
                    SFSObject param_ = SFSObject.NewInstance();
                    param_.PutInt("1", spi.index);
                    param_.PutByte("2", (byte)shopInfo.type);
                    Protocol.ShopBuyProduct.Send(param_, (isSuccess, sfsObject, code, result) =>
                    {
                        if (isSuccess)
                        {
                            SoundManager.Instance.PlayEffect("Sound_Coin", 1f, false, false, false);

                            //미션 처리
                            MissionDataHelper.Instance.AddMission(MissionID.BuyShop, 1, false, false);

                            GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                            gameUpdateData.Renew(false);
                            gameUpdateData.ShowRewardPopup();

                            // Marked sold out locally before the redraw so the slot shows it
                            // without another list request.
                            spi.isSoldout = true;
                            this.Invalidate_GoodPoint();
                            this.InvalidateProduct();
                            this.InvalidateShop();

                            //퀘스트 보상
                            if (gameUpdateData.rewards[0].type == RewardDataType.Equipment)
                                QuestDataHelper.Instance.AddQuestPoint(QuestType.EquipObtain, 1);

                            // Charm purchases fire no event here.
                            switch (shopInfo.type)
                            {
                                case ShopType.Guild:
                                    AdbrixManager.Instance.Retention("BuyOneTimeShopGuildItemr");
                                    break;
                                case ShopType.Dungeon:
                                    AdbrixManager.Instance.Retention("BuyOneTimeShopDungeonItemr");
                                    break;
                                case ShopType.Fishing:
                                    AdbrixManager.Instance.Retention("BuyOneTimeShopFishingItemr");
                                    break;
                                case ShopType.Equip:
                                    AdbrixManager.Instance.Retention("BuyOneTimeShopGoldItemr");
                                    break;
                            }

                        }
                    });

                }
            }, 0);
        }

    }
}
