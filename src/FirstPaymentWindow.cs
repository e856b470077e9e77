/*
 * Shows the one-time first-payment reward. Init binds four reward icons, the item-name label and
 * the obtain button's mask. ShowWindow then fills them from the FirstCharge reward and activates
 * the window. The stat FIRST_PAYMENT_REWARD_STATE decides what the obtain button does. At 0, the
 * mask shows, and a click closes everything and calls the top menu's AddRubyButtonClick.
 * Otherwise, a click sends the reward request; on success the stat becomes -1, the town window
 * refreshes, and any returned update is applied and shown.
 */
#region Using
using UnityEngine;
using UI.Helper;
#endregion

/// <summary>
/// 유료 구매 1회 보상 창
/// </summary>
public class FirstPaymentWindow : MonoBehaviour
{
	#region Variables
	private UILabel itemNameLab = null;
	private GameObject buttonMaskObj = null;
	private LocalizeHelper localHelper = null;

	/// <summary>
	/// Fixed at four slots; Init and Invalidate index 0 to 3, so the reward must hold at least four
	/// entries.
	/// </summary>
	private RewardIconHelper[] rewards = new RewardIconHelper[4];
	#endregion

	#region Function
	public void Init()
	{
		var tr = transform;

		for (int i = 0; i < 4; i++)
		{
			rewards[i] = tr.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();
		}

		itemNameLab = tr.Find("ItemName").GetComponent<UILabel>();
		buttonMaskObj = tr.Find("ObtainButton/Mask").gameObject;
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void ShowWindow()
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
		Invalidate();
		gameObject.SetActive(true);
	}

	private void Invalidate()
	{
		var reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.FirstCharge, 0, 0);

		for (int i = 0; i < 4; i++)
		{
			rewards[i].Invalidate(reward.rewardData[i], 0);
		}

		// Lists the four reward names one per line.
		itemNameLab.text = string.Format("{0}\n{1}\n{2}\n{3}", reward.rewardData[0].Name, reward.rewardData[1].Name, reward.rewardData[2].Name, reward.rewardData[3].Name);
		buttonMaskObj.SetActive(GameDataManager.Instance.GetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE) == 0);
	}

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	public void CloseButtonClick()
	{
		HideWindow();

		// Closing also destroys the whole UI manager through GameManager.BackUI.
		BaseUIManager<FirstPaymentUIManager>.Instance.DestroyUI();
	}

	public void ObtainButtonClick()
	{
		// The inventory check for one hero runs before either branch, so a full inventory blocks
		// both paths.
		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1, true)) return;

		if (GameDataManager.Instance.GetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE) == 0)
		{
			CloseButtonClick();
			TownUIManager.Instance.topMenuWindow.AddRubyButtonClick();
		}
		else
		{
			Protocol.FristPaymentReward.Send(null, (isSuccess, sfsObject, code, result) =>
			{
				if (isSuccess)
				{
					GameDataManager.Instance.SetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE, -1);
					TownUIManager.Instance.townWindow.Invalidate_FirstPayment();
					CloseButtonClick();

					// Key "1" carries the update data; when it is absent, nothing beyond the stat
					// change is applied.
					if (sfsObject.ContainsKey("1"))
					{
						GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
						data.Renew(false);
						data.ShowRewardPopup(false, -1);
					}
				}
			});
		}
	}
	#endregion
}
