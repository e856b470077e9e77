/*
 * Drives one donation option row. Init shows the points, the reward and the discounted price for
 * its tier, and ContributeButton checks the player's currency before sending the donation. On
 * success it stores the new Shekel and Dia totals from the server, adds key points, records the
 * donation time for this tier in GuildData and masks the button.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class GuildContributeHelper : MonoBehaviour
{
	#region FIELD
	private bool isAwake;
	
	private UILabel scoreLab;
	private UILabel rewardLab;
	
	private UISprite priceSpr;
	private UILabel priceLab;
	
	private GameObject maskObj;
	
	private EventData eventData;
	private int index;
	
	private readonly string SHEKEL_SPRITENAME = "icon_coin_2";
	private readonly string RUBY_SPRITENAME = "icon_ruby_2";
	#endregion
	
	#region CUSTOM_METHOD
	private void Awake()
	{
		if(isAwake) { return; }
		isAwake = true;
		
		scoreLab = transform.Find("Score/Label").GetComponent<UILabel>();
		rewardLab = transform.Find("Reward/Label").GetComponent<UILabel>();
		priceSpr = transform.Find("Title/Icon").GetComponent<UISprite>();
		priceLab = transform.Find("Title/Label").GetComponent<UILabel>();
		maskObj = transform.Find("Button/Mask").gameObject;
	}
	
	public void Init(int idx)
	{
		if(!isAwake) { Awake(); }
		
		eventData = EventDataHelper.Instance.GetEventData(GameEventType.Guild_Donation_Discount);
		// Tiers are 1-based from here on, so list row 0 is tier 1, the only tier priced in Shekel;
		// other tiers use the ruby icon and the Dia word.
		index = idx + 1;
		scoreLab.text = string.Format("[FC4747]{0}[-] {1}", 
		                              BasisType.GUILD_DONATION_POINT.GetInt(index), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.STAT_UP));
		rewardLab.text = string.Format("{0} [FFE400]{1}[-]",
		                               LocalizationData.Instance.GetWord(GoodsPointType.Energe.ToInt()), 
		                               BasisType.GUILD_CONTRIBUTE_REWARD.GetInt(index));
		int buyGoods = BasisType.GUILD_CONTRIBUTE_BUY_GOODS.GetInt(index);
		// The event factor scales the base price and the cast truncates: a base of 999 with a
		// factor of 0.5 becomes 499.
		buyGoods = (int)(buyGoods * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Guild_Donation_Discount));
		priceSpr.spriteName = (index==1) ? SHEKEL_SPRITENAME : RUBY_SPRITENAME;
		priceSpr.MakePixelPerfect();
		priceLab.text = string.Format("{0} {1}", buyGoods, LocalizationData.Instance.GetWord((index==1)?GoodsPointType.Shekel.ToInt():GoodsPointType.Dia.ToInt()));
	}
	
	public void RenewButton(bool isContribute)
	{
		maskObj.SetActive(isContribute);
	}
	#endregion
	
	#region CONTRIBUTE_ACTION
	// 기부/시간 버튼 이벤트
	public void ContributeButton()
	{
		if(GuildData.Instance.IsExitGuild()) {
			return;
		}
		
		int buyGoods = BasisType.GUILD_CONTRIBUTE_BUY_GOODS.GetInt(index);
		// Repeats the price formula from Init so the currency check uses the same discounted
		// amount shown on the label.
		buyGoods = (int)(buyGoods * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Guild_Donation_Discount));
		
		if(index == 1) {	// Only Shekel
			if(GameDataManager.Instance.userInfo.Shekel < buyGoods) {
				BasisPopupUIManager.Instance.ShowMessagePopup(83086);
				return;
			}
		} else {			// Only Ruby
			if(GameDataManager.Instance.userInfo.Ruby < buyGoods) {
				BasisPopupUIManager.Instance.ShowMessagePopup(83087);
				return;
			}
		}

		// 서버 요청
		ISFSObject sfsObject = new SFSObject();
		sfsObject.PutByte("1", (byte)index);
		
		Protocol.GuildContribute.Send(sfsObject, (bool isSuccess, SFSObject sfsObj, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				// Keys "1" and "2" hold new totals that overwrite the local values, while key "3"
				// is added to the current key points.
				GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, sfsObj.GetInt("1"));
				GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Dia, sfsObj.GetInt("2"));
				NonCreateSingleton<GameKeyManager>.Instance.AddKeyPoint(sfsObj.GetInt("3"));
				
				// The date array is 0-based, so tier 1 writes slot 0; RenewButton(true) then
				// covers the button with the mask.
				GuildData.Instance.guildContributeData.date[index - 1] = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
				RenewButton(true);
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	#endregion
}
