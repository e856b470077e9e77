/*
 * One row of the trade event list. Invalidate binds an EventReward and shows the currency that is
 * owned, four reward icons, the price, and how many trades are left. It masks the button when none
 * are left or the player cannot pay. ButtonClick repeats those checks before a confirmation popup.
 * HaveIt sends the trade and, on success, applies the server update, increments tradeCount and
 * refreshes the shop window.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class TradeEventSlot : MonoBehaviour 
{
	private EventReward data;
	
	private UILabel titleLab;
	
	private UITexture ownGoodsIconTex;
	private UILabel ownGoodsLab;
	private UILabel ownGoodsCountLab;
	
	private const int MAX_REWARD = 4;
	private UI.Helper.RewardIconHelper[] rewards = new UI.Helper.RewardIconHelper[MAX_REWARD];
	private UIGrid grid;
	
	private GoodPointSlot needGoods;
	
	private UILabel buttonLab;
	private GameObject maskObj;

	LocalizeHelper localHelper;

	private bool isInit = false;
	
	private void Init()
	{
		// Invalidate calls Init on every bind; this flag limits the child lookups and localization
		// to the first bind.
		if (isInit == true) return;
		isInit = true;
		
		Transform trans = transform;
		titleLab = trans.Find("Title").GetComponent<UILabel>();

		ownGoodsIconTex = trans.Find("Goods/Icon").GetComponent<UITexture>();
		ownGoodsLab = trans.Find("Goods/Label").GetComponent<UILabel>();
		ownGoodsCountLab = trans.Find("Goods/Count").GetComponent<UILabel>();
		
		for (int i = 0; i < MAX_REWARD; ++i)
		{
			rewards[i] = trans.Find(string.Format("Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
		}
		
		grid = trans.Find("Reward").GetComponent<UIGrid>();
		
		needGoods = trans.Find("Button/Goods").GetComponent<GoodPointSlot>();
		buttonLab = trans.Find("Button/Label").GetComponent<UILabel>();
		maskObj = trans.Find("Button/Mask").gameObject;

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
	
	
	public void Invalidate(EventReward _data)
	{
		Init();
		data = _data;
		titleLab.text = data.title;

		
		Extensions.ItemIcon(ownGoodsIconTex, data.payment.RewardId);

		ownGoodsLab.text =  string.Format("{0}:", localHelper.GetWord(3)); 
		// The owned amount comes from goods points when the payment id is a goods point, and from
		// the item count otherwise. "n0" adds group separators and no decimals, for example 12345
		// becomes 12,345.
		if (GameDataManager.Instance.IsGoodsPoint(data.payment.RewardId))
			ownGoodsCountLab.text = GameDataManager.Instance.GetGoodsPoint(data.payment.RewardId).ToString("n0");
		else
			ownGoodsCountLab.text = ItemDataHelper.Instance.GetItem(data.payment.RewardId).ToString("n0");

		for (int i = 0; i < MAX_REWARD; ++i)
		{
			// data.reward must hold at least MAX_REWARD entries, one for each icon slot.
			rewards[i].Invalidate(data.reward[i]);
		}
		
		grid.repositionNow = true;
		needGoods.Invalidate(data.payment.RewardId, data.payment.count);
		

		// Remaining trades are maxCount minus tradeCount: maxCount 3 with tradeCount 1 shows "2"
		// followed by words 0 and 1. At zero, the label switches to word 2.
		if (data.maxCount - data.tradeCount == 0)
		{
			maskObj.SetActive(true);
			buttonLab.text = localHelper.GetWord(2);
		}
		else if ((GameDataManager.Instance.IsGoodsPoint(data.payment.RewardId) ? GameDataManager.Instance.GetGoodsPoint(data.payment.RewardId) : ItemDataHelper.Instance.GetItem(data.payment.RewardId)) < data.payment.count)
		{	
			maskObj.SetActive(true);
			buttonLab.text = string.Format("{0}{1}{2}", (data.maxCount - data.tradeCount), localHelper.GetWord(0), localHelper.GetWord(1));
		}
		else
		{
			maskObj.SetActive(false);
			buttonLab.text = string.Format("{0}{1}{2}", (data.maxCount - data.tradeCount), localHelper.GetWord(0), localHelper.GetWord(1));
		}
		
	}

	public void ButtonClick()
	{
		// With no trades left, only a message is shown and no payment check or request happens.
		if (data.maxCount - data.tradeCount == 0)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85082);
			return;
		}

		if (data.payment.HaveGoodsPointAndShopPopup(0, 0) == false) 
			return;
		

		PopupData pe = LocalizationData.Instance.GetPopupWord(83005);
		// The confirmation text names only the first reward.
		string content = string.Format(pe.info, LocalizationData.Instance.GetWord(data.reward[0].RewardId));
		BasisPopupUIManager.Instance.selectWindow.ShowPopup(pe.title, content, UIWidget.Pivot.Center, HaveIt);

	}
	
	private void HaveIt(bool isYes)
	{
		if (isYes == true)
		{
			SFSObject sfsObject = SFSObject.NewInstance();
			sfsObject.PutInt("1", EventDataHelper.Instance.GetEventData(evenTab.TradeEvent).eventId); 
			sfsObject.PutInt("2", data.Id); // EventReward.id
			Protocol.TradePaymentEvent.Send(sfsObject, (bool isSuccess, SFSObject res, Protocol code, ReturnCode result) =>
    		{
    			if(isSuccess)
    			{
					if(res.ContainsKey("1"))
                	{
						// Key "1" in the reply holds the goods update, which is applied and then
						// shown as a reward popup.
						GameUpdateData updateData = new GameUpdateData(res.GetSFSObject("1"), false);
						updateData.Renew(false);
						updateData.ShowRewardPopup(false);
	                }

					// Counting the trade here lowers the remaining count on the next Invalidate,
					// and at maxCount it blocks ButtonClick.
					data.tradeCount++;
							
					SpecialShopUIManager.Instance.window.Refresh();
					AdbrixManager.Instance.FirstTimeExperience("BuyFirstEventSpecialSales");
    			}
    		});
			
		}
	}
}
