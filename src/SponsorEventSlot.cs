/*
 * One row of the sponsor event list. Invalidate binds an EventReward and fills the title, spoon
 * tier icon, four reward icons, price and button state. It also decides whether the button is
 * masked based on tradeCount and the current VIP level. ButtonClick checks the same conditions,
 * then the payment, and then asks for confirmation. HaveIt sends the purchase and, on success,
 * applies the server update, zeroes tradeCount and refreshes the shop window.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class SponsorEventSlot : MonoBehaviour 
{
	private EventReward data;

	private UILabel titleLab;
	private UISprite spoonIconSpr;
	private UILabel spoonLevel;

	private const int MAX_REWARD = 4;
	
	private UI.Helper.RewardIconHelper[] rewards = new UI.Helper.RewardIconHelper[MAX_REWARD];
	private UIGrid grid;

	private GoodPointSlot needGoods;

	private UILabel buttonLab;
	private GameObject maskObj;

	private LocalizeHelper localHelper;

	private string[] SpoonSpriteName = { "ui_icon_spoon_bronz", "ui_icon_spoon_silver", "ui_icon_spoon_gold", "ui_icon_spoon_diamond" };
	
	private bool isInit = false;
	
	private void Init()
	{
		// Invalidate calls Init every time, so the child lookups and localization happen only on
		// the first bind.
		if (isInit == true) return;
		isInit = true;
		
		Transform trans = transform;
		titleLab = trans.Find("Title").GetComponent<UILabel>();

		spoonIconSpr = trans.Find("Info/Icon").GetComponent<UISprite>();
		spoonLevel = trans.Find("Info/Label").GetComponent<UILabel>();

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


		// 스폰서 30 레벨 보상 획득
		titleLab.text =  string.Format("{0} Lv.{1} {2}",localHelper.GetWord(0),data.maxCount,localHelper.GetWord(1));
		// Picks the spoon tier in steps of five levels: maxCount 1..5 gives index 0, 6..10 gives
		// 1, 16..20 gives 3. Above 20 the last sprite name is kept; at 0 or below, the index falls
		// outside the four sprite names.
		spoonIconSpr.spriteName = SpoonSpriteName[Mathf.Min((data.maxCount - 1) / 5, SpoonSpriteName.Length - 1)];
		spoonLevel.text = data.maxCount.ToString();

		for (int i = 0; i < MAX_REWARD; ++i)
		{
			// data.reward needs at least MAX_REWARD entries; each icon slot reads one by index.
			rewards[i].Invalidate(data.reward[i]);
		}
		
		// Asks the grid to lay out the reward icons again after they change.
		grid.repositionNow = true;
		needGoods.Invalidate(data.payment.RewardId, data.payment.count);
		
		// A zero tradeCount keeps the button masked. The label is word 3 once the VIP level
		// reaches maxCount, otherwise word 2.
		if (data.tradeCount == 0)
		{
			if (VIPDataHelper.Instance.GetCurVIP().level >= data.maxCount)
			{	
				maskObj.SetActive(true);
				buttonLab.text = localHelper.GetWord(3);
			}
			else
			{
				maskObj.SetActive(true);
				buttonLab.text = localHelper.GetWord(2);
			}
		}
		else 
		{
			maskObj.SetActive(false);
			buttonLab.text = localHelper.GetWord(2);
		}

	}
	
	public void ButtonClick()
	{
		// Same checks as Invalidate: with a zero tradeCount, only a message is shown and no
		// purchase starts.
		if (data.tradeCount == 0)
		{
			if (VIPDataHelper.Instance.GetCurVIP().level >= data.maxCount)
			{
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85081);
			}
			else
			{
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow("스폰서 레벨 미달성");
			}
			return;
		}

		// Stops here if the payment cannot be covered.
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
			sfsObject.PutInt("1", EventDataHelper.Instance.GetEventData(evenTab.SponserEvent).eventId); 
			sfsObject.PutInt("2", data.Id); // EventReward.id
			Protocol.BuyVipPackageEvent.Send(sfsObject, (bool isSuccess, SFSObject res, Protocol code, ReturnCode result) =>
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

					// Setting tradeCount to zero makes a later Invalidate mask the button and
					// makes ButtonClick stop before buying.
					data.tradeCount = 0;
					
					SpecialShopUIManager.Instance.window.Refresh();
					AdbrixManager.Instance.FirstTimeExperience("BuyFirstEventSpoonPackages");
    			}
    		});
		}
	}
}
