/*
 * Shows a shop of eight products that refreshes on a schedule. ShowWindow requests the list from
 * the server, stores it in ShopProductData and the reset count in info, then calls RenewWindow.
 * RenewWindow computes the next refresh hour, starts a half-second countdown and calls Invalidate
 * to draw the currency, slots and reset button. When the countdown reaches zero, RenewTime calls
 * ShowWindow again to reload. The reset and buy buttons send server requests and redraw from the
 * reply, and every step reads and writes the shared info.
 */
using System;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;
using BasisType = Script.Data.Enum.BasisType;
using GoodsPointType = Script.Data.Enum.GoodsPointType;

public class SingleSpecialShopWindow : MonoBehaviour
{
	private UILabel resetTimerLab;

	private PointShopWindow.ShopInfo info = new PointShopWindow.ShopInfo();

	private UITexture priceTex;

	private UILabel priceLab;

	private ProductSlotHelper[] productSlot = new ProductSlotHelper[8];

	private GoodPointSlot resetGoodPoint;

	private UILabel resetLab;

	private UILabel freeLab;

	private GameObject resetMaskObj;

	private LocalizeHelper localHelper;

	/// <summary>
	/// Refresh hours of the day in ascending order; RenewWindow depends on that order to pick the
	/// first hour still ahead.
	/// </summary>
	private int[] resetTime = new int[]
	{
		2,
		5,
		8,
		11,
		14,
		17,
		20,
		23
	};

	public void Init()
	{
		Transform mainWindow = base.transform.Find("Back_Shop");
		priceTex = mainWindow.Find("GoodPoints/0/Icon").GetComponent<UITexture>();
		priceLab = mainWindow.Find("GoodPoints/0/Label").GetComponent<UILabel>();
		// The count of 8 matches the productSlot array and the child objects named 0 to 7 under
		// ItemTable.
		for (int i = 0; i < 8; i++)
		{
			productSlot[i] = mainWindow.Find(string.Format("Back_Item/ItemTable/{0}", i)).GetComponent<ProductSlotHelper>();
		}
		resetTimerLab = mainWindow.Find("Reset/Time").GetComponent<UILabel>();
		resetGoodPoint = mainWindow.Find("Reset/Button_Reset/GoodPoint").GetComponent<GoodPointSlot>();
		resetLab = mainWindow.Find("Reset/Button_Reset/Title").GetComponent<UILabel>();
		freeLab = mainWindow.Find("Reset/Button_Reset/FreeLabel").GetComponent<UILabel>();
		resetMaskObj = mainWindow.Find("Reset/Button_Reset/Mask").gameObject;
		localHelper = GetComponent<LocalizeHelper>();
	}

	public void ShowWindow(ShopType type)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1, false, false, false);
		SFSObject data = SFSObject.NewInstance();
		// Key "1" carries the shop type as a byte; the reply holds the product array in "1" and
		// the reset count in "2".
		data.PutByte("1", (byte)type);
		Protocol.ShopList.Send(data, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (!isSuccess)
			{
				// On failure only the error text is produced; the window is not activated and info
				// keeps its old data.
				LocalizationData.Instance.GetSeverErrorToString(code, result);
				return;
			}
			info.type = type;
			ISFSArray arr = sfsObject.GetSFSArray("1");
			ShopProductData.Instance.ResetProductList(type, arr);
			info.resetNum = sfsObject.GetByte("2");
			RenewWindow();
			localHelper.Localize();
			base.gameObject.SetActive(true);
		});
	}
	public void HideWindow()
	{
		BaseUIManager<SingleSpecialShopUIManager>.Instance.DestroyUI();
	}
	public void RenewWindow()
	{
		DateTime curTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;

		bool isTimeFind = false;
		// At 13:40 the hour 13 is below 14, so the timer is 14:00 today; at 23:10 no entry is
		// greater, so the fallback below gives 02:00 tomorrow.
		for (int i = 0; i < resetTime.Length; i++)
		{
			if (curTime.Hour < resetTime[i])
			{
				info.timer = new DateTime(curTime.Year, curTime.Month, curTime.Day, resetTime[i], 0, 0);
				isTimeFind = true;
				break;
			}
		}
		if (!isTimeFind)
		{
			info.timer = new DateTime(curTime.Year, curTime.Month, curTime.Day, resetTime[0], 0, 0).AddDays(1);
		}
		// RenewTime is scheduled on every RenewWindow call; RenewTime cancels it before reloading,
		// which stops the repeat until the next RenewWindow.
		InvokeRepeating("RenewTime", 0.0f, 0.5f);

		Invalidate();
	}
	private void Invalidate()
	{
		GoodsPointType gitem = GameDataManager.Instance.GetGoodsTypeFromShopType(info.type);
		priceTex.ItemIcon((int)gitem);
		priceLab.text = GameDataManager.Instance.GetGoodsPoint(gitem).ToString();
		for (int i = 0; i < 8; i++)
		{
			// The row comes from the shop type and the column is the slot position, so slot i
			// always shows product i of this shop.
			productSlot[i].Invalidate(ShopProductData.Instance.shopProduct[ShopProductData.Instance.GetIndexFromGoodsType(info.type), i]);
		}
		// Three reset states: free resets left, paid resets with diamonds, or none left. For
		// example, with 1 free and 3 max, resetNum 1 falls to the paid branch and the label shows
		// 2 remaining.
		if (info.resetNum < BasisType.SHOP_RESET_FREE_NUM.GetInt(-1))
		{
			resetMaskObj.SetActive(false);
			resetGoodPoint.gameObject.SetActive(false);
			freeLab.text = localHelper.GetWord(0);
			resetLab.text = string.Format("{0}({1})", localHelper.GetWord(2), BasisType.SHOP_RESET_FREE_NUM.GetInt(-1) - info.resetNum);
		}
		else if (info.resetNum < BasisType.SHOP_MAX_RESET_NUM.GetInt(-1))
		{
			resetMaskObj.SetActive(false);
			resetGoodPoint.gameObject.SetActive(true);
			resetGoodPoint.Invalidate(Constant.ToInt(GoodsPointType.Dia), BasisType.SHOP_RESET_BUY_PRICE.GetInt(-1), false, string.Empty);
			freeLab.text = string.Empty;
			resetLab.text = string.Format("{0}({1})", localHelper.GetWord(2), BasisType.SHOP_MAX_RESET_NUM.GetInt(-1) - info.resetNum);
		}
		else
		{
			resetMaskObj.SetActive(true);
			resetGoodPoint.gameObject.SetActive(false);
			freeLab.text = localHelper.GetWord(1);
			resetLab.text = string.Format("{0}({1})", localHelper.GetWord(2), 0);
		}
	}
	private void RenewTime()
	{
		DateTime time = info.timer;
		// Measured against the game clock CurTime, the same source RenewWindow used to set the
		// target.
		TimeSpan span = time - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
		resetTimerLab.text = span.GetTimeSpanToString(TimeSpanStringFlag.None);
		// Once the refresh time has passed, the countdown stops and the list is fetched again,
		// which schedules a new countdown.
		if (span.Ticks <= 0L)
		{
			CancelInvoke("RenewTime");
			ShowWindow(info.type);
		}
	}
	public void CloseButtonClick()
	{
		HideWindow();
	}
	public void HelpButtonClick()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73028);
	}
	public void ResetButtonClick()
	{
		// Only the maximum count is checked here; the reset price is left to the server, and the
		// reply's "3" carries the new diamond total.
		if (info.resetNum < BasisType.SHOP_MAX_RESET_NUM.GetInt(-1))
		{
			SFSObject data = SFSObject.NewInstance();
			data.PutByte("1", (byte)info.type);
			Protocol.ShopListReset.Send(data, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					ISFSArray arr = sfsObject.GetSFSArray("1");
					ShopProductData.Instance.ResetProductList(info.type, arr); 
					info.resetNum = sfsObject.GetByte("2");
					GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Dia, sfsObject.GetInt("3"));
                    Invalidate();
                }
				else
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}
	}
	public void BuyButtonClick(string _index)
	{
		// _index is the slot position as text; a non-numeric value makes int.Parse throw.
		int index = int.Parse(_index);
		ShopProductInfo spi = ShopProductData.Instance.shopProduct[ShopProductData.Instance.GetIndexFromGoodsType(info.type), index];
        if (spi.isSoldout)
        {
            return;
        }
        ShopProduct sp = ShopProductData.Instance.shopProductDic[spi.index];
        GoodsPointType type = Constant.ToEnum<GoodsPointType>(sp.needRewardData.RewardId);
        int curPoint = GameDataManager.Instance.GetGoodsPoint(type);

        // Both checks return early when they fail, the currency check first, then inventory space
        // for one item of the reward's type.
        if (!GameDataManager.Instance.HaveGoodsPointAndShowPopup(type, sp.needRewardData.count))
        {
            return;
        }
        if (!GameDataManager.Instance.CheckInvenSpace(sp.rewardData.type, 1, true))
        {
            return;
        }
        bool isBuffItem = ItemDataHelper.Instance.IsBuffItem(sp.rewardData.RewardId);
        PopupData msg = LocalizationData.Instance.GetPopupWord(84933);
        string popupInfo = string.Format(msg.info, LocalizationData.Instance.GetWord(sp.rewardData.RewardId));
        // Buff items use a different confirmation text that does not insert the reward name.
        if (isBuffItem)
        {
            msg = LocalizationData.Instance.GetPopupWord(84934);
            popupInfo = msg.info;
        }
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(msg.title, popupInfo, UIWidget.Pivot.Center, delegate(bool isYes)
        {
            if (isYes)
            {	
                SFSObject data = SFSObject.NewInstance();
                data.PutInt("1", spi.index);
                data.PutByte("2", (byte)info.type);
                Protocol.ShopBuyProduct.Send(data, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
                {
                    if (!isSuccess)
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                        return;
                    }
                    GameUpdateData gud = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    gud.Renew(false);
                    gud.ShowRewardPopup(false, -1);
                    // Non-fixed products sell out after one purchase and fixed ones stay buyable,
                    // but buff items are always marked sold out and applied at once.
                    if (!sp.isFixed)
                    {
                        spi.isSoldout = true;
                    }
                    if (isBuffItem)
                    {
                        spi.isSoldout = true;
                        GameDataManager.Instance.UseBuffItem(sp.rewardData.RewardId);
                    }
                    // Redraws after the sold-out flags are set, so the slot's mask reflects the
                    // purchase.
                    Invalidate();
                    MissionDataHelper.Instance.AddMission(MissionID.BuyShop, 1, false, false);
                    NonCreateSingleton<AdbrixManager>.Instance.Retention("BuyOneTimeShopOpenItemr");

                });
            }
        }, 0, false, string.Empty);
    }
}
