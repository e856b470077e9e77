/*
 * Fills one gift-list row from a MailData, shows a countdown to its expiry that refreshes twice a
 * second, and claims the gift when the receive button is clicked. SetSlot is the entry point and
 * runs Awake itself if Unity has not yet done so, so a freshly instantiated row can be filled at
 * once. Claiming either hands hero choice tickets to the hero choice window or sends a
 * ReadMailAndGetGift request. On success that request applies the reply's update data, shows the
 * reward popup and removes the mail from the gift window's lists.
 */
using UI.Helper;
using UnityEngine;
using Sfs2X.Entities.Data;

public class GiftSlotHelper : MonoBehaviour
{
	UITexture userIconTex;
	UILabel userNameLab;
	UILabel timerLab;

	RewardIconHelper rewardIcon;

	System.DateTime expireDate;

	MailData mail;
	LocalizeHelper localHelper;

	/// <summary>
	/// Set by Awake so SetSlot can tell whether the child lookups have already run.
	/// </summary>
	bool awake;

	void Awake()
	{
		awake = true;

		Transform t = transform;

		userIconTex = t.Find("UserIcon/Icon").GetComponent<UITexture>();
		userNameLab = t.Find("Name").GetComponent<UILabel>();
		timerLab = t.Find("Inner/Timer").GetComponent<UILabel>();
		rewardIcon = t.Find("RewardIcon").GetComponent<RewardIconHelper>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void SetSlot( MailData _mw )
	{
		if( awake == false ) Awake();

		mail = _mw;

		userNameLab.text = mail.text;
		rewardIcon.Invalidate( mail.reward, 0 );
		// Runs at once and then every 0.5 seconds. InvokeExpireDate reads mail, so mail must be
		// assigned before this line.
		InvokeRepeating( "InvokeExpireDate", 0.0f, 0.5f );
	}

	void InvokeExpireDate()
	{
		// For example, 2 days 3 hours 15 minutes left shows the day count, the day word, then the
		// hours and minutes. Under one day, only the hours and minutes appear.
		System.TimeSpan time = mail.expireDate - NonCreateSingleton<GameKeyManager>.Instance.CurTime;

		if( time.Days > 0 )
		{
			timerLab.text = string.Format( "{0}{1} {2} {3}", 
											time.Days,
											LocalizationData.Instance.GetWord( Globals.LocalizeIndexes.DAY ),
											Extensions.GetTime( time.Hours, time.Minutes, 0 ), 
											localHelper.GetWord (0) );
		}
		else
		{
			timerLab.text = string.Format( "{0} {1}" , Extensions.GetTime( time.Hours, time.Minutes, 0 ), localHelper.GetWord (0)  );
		}
	}

	public void ReceiptButtonClick()
	{
		// Stops without a message when the inventory check for one item of this reward type fails.
		if( GameDataManager.Instance.CheckInvenSpace(mail.reward.type, 1) == false ) return;

		ItemInfoData itemInfo = ItemDataHelper.Instance.GetItemData( mail.reward.RewardId );

		if( itemInfo != null && itemInfo.item_type == eItemType.HeroChoiceTicket )
		{
			BaseUIManager<HeroChoiceUIManager>.Instance.heroChoiceWindow.ShowWindow( mail, itemInfo.package_id );
			return;
		}

		BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();

		ISFSObject sendObj = SFSObject.NewInstance();
		sendObj.PutInt( "1", mail.index );

		Protocol.ReadMailAndGetGift.Send( sendObj,(isSuccess, sfsObject, code, result ) => 
			{
				if( isSuccess == true )
				{
					BasisPopupUIManager.Instance.spinerWindow.HideSpiner();

					GameUpdateData gud = new GameUpdateData( sfsObject.GetSFSObject("1") );
					gud.Renew();
					
					gud.ShowRewardPopup( false, -1 );

					BaseUIManager<GiftUIManager>.Instance.giftWindow.SubMailData( mail );

					// The first-payment stat, the seven-card renewal and the buy-count renewal run
					// only when the first returned reward is WebRuby. Key "s" is optional, while
					// "r" is read without a check.
					if(gud.rewards != null && gud.rewards[0] != null && gud.rewards[0].type == RewardDataType.WebRuby)
					{
						if(GameDataManager.Instance.GetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE) == 0)
						{
							GameDataManager.Instance.SetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE, 1);
							BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90334, 5);

							//ADBRIX 최초 캐시 획득 이벤트
							NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience ("BuyFirstRubys");
						}

						if(sfsObject.ContainsKey("s"))
						{
							GameDataManager.Instance.RenewSevenCard(sfsObject.GetInt("s"));
						}
						GameDataManager.Instance.RenewBuyCount(sfsObject.GetInt("r"));
					}
				}
			});
	}
}
