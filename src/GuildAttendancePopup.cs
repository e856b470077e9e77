/*
 * Runs the guild attendance popup: it shows the guild level, yesterday's attendance with its
 * claimable rewards, and today's attendance as a 15-cell gauge with reward tiers at 5, 10 and 15
 * attendees. Opening it takes the guild info, the player's member record and today's count from
 * GuildData, then redraws everything from those. The reward and attendance buttons each send one
 * request and, on success, update the local state and redraw instead of reloading.
 */
using UnityEngine;

public class GuildAttendancePopup : MonoBehaviour
{
	private UILabel levelLab;

	private UILabel yesterdayCountLab;

	private UnityEngine.GameObject yesterdayRewardBtnMaskObj;

	private UnityEngine.GameObject attendBtnMaskObj;

	private UI.Helper.RewardIconHelper[] yesterdayReward = new UI.Helper.RewardIconHelper[3];

	private UITexture[] todayRewardIconTex = new UITexture[3];

	private UISprite[] todayRewardCheckSpr = new UISprite[3];

	private UILabel[] todayRewardCountLab = new UILabel[3];

	private UISprite[] todayCountSpr = new UISprite[15];

	private readonly string BOX_ON_SPRITENAME = "ui_box_gage_001";

	private readonly string BOX_FIVE_SPRITENAME = "ui_box_gage_001_on";

	private readonly string BOX_OFF_SPRITENAME = "ui_base_gage_001";

	private LocalizeHelper localHelper;

	private GuildInfoData data;

	private GuildMemberData mineMember;

	private int currentCount;

	/// <summary>
	/// Has no guard and must run before ShowWindow, because the redraw uses the controls it finds.
	/// </summary>
	public void Init()
	{
		Transform transform = base.transform;
		this.levelLab = transform.Find("Inner1/Label").GetComponent<UILabel>();
		this.yesterdayCountLab = transform.Find("Inner2/Day").GetComponent<UILabel>();
		for (int i = 0; i < 3; i++)
		{
			this.yesterdayReward[i] = transform.Find(string.Format("Inner2/Reward{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
			this.yesterdayReward[i].Init();
		}
		this.yesterdayRewardBtnMaskObj = transform.Find("Inner2/RewardBtn/Mask").gameObject;
		for (int j = 0; j < 3; j++)
		{
			this.todayRewardIconTex[j] = transform.Find(string.Format("Inner3/Reward{0}/Icon", j)).GetComponent<UITexture>();
			this.todayRewardCheckSpr[j] = transform.Find(string.Format("Inner3/Reward{0}/Check", j)).GetComponent<UISprite>();
			this.todayRewardCountLab[j] = transform.Find(string.Format("Inner3/Reward{0}/Label", j)).GetComponent<UILabel>();
		}
		for (int k = 0; k < 15; k++)
		{
			this.todayCountSpr[k] = transform.Find(string.Format("Inner3/Grid/{0}", k)).GetComponent<UISprite>();
		}
		this.attendBtnMaskObj = transform.Find("Inner3/AttendanceBtn/Mask").gameObject;
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowWindow()
	{
		base.gameObject.SetActive(true);
		this.RenewWindow();
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	private void RenewWindow()
	{
		this.data = GuildData.Instance.guildInfoData;
		this.mineMember = GuildData.Instance.MineMemberData;
		this.currentCount = GuildData.Instance.CurrentAttendanceCount;
		this.Invalidate();
	}

	private void Invalidate()
	{
		this.levelLab.text = string.Format("{0} Lv.{1}", this.localHelper.GetWord(0), this.data.level);
		this.yesterdayCountLab.text = string.Format("[FFBF78]{0}:[-] {1}", LocalizationData.Instance.GetWord(84013), this.data.yesterdayAttendanceCount);
		// The yesterday reward button is masked once claimed or while yesterday's count is below
		// 5, the first tier.
		this.yesterdayRewardBtnMaskObj.SetActive(this.mineMember.attendanceRewarded || this.data.yesterdayAttendanceCount < 5);
		this.attendBtnMaskObj.SetActive(this.mineMember.onAttendance);
		this.Invalidate_Reward();
		this.Invalidate_Attendance();
	}

	private void Invalidate_Reward()
	{
		Reward[] array = new Reward[3];
		// Tiers are fetched by guild level and attendee threshold 5, 10 or 15; only the first
		// reward entry of each tier is shown.
		array[0] = RewardDataHelper.Instance.GetReward(RewardCategoryType.GuildAttendance, this.data.level, new int?(5));
		array[1] = RewardDataHelper.Instance.GetReward(RewardCategoryType.GuildAttendance, this.data.level, new int?(10));
		array[2] = RewardDataHelper.Instance.GetReward(RewardCategoryType.GuildAttendance, this.data.level, new int?(15));
		for (int i = 0; i < 3; i++)
		{
			RewardSimpleData rewardData = array[i].rewardData[0];
			this.yesterdayReward[i].Invalidate(rewardData, 0);
			// Tier i has threshold (i+1)*5: with 8 yesterday and 12 today, yesterday's tier 0 is
			// unmasked and tiers 1 and 2 masked, while today's checks show on tiers 0 and 1 only.
			this.yesterdayReward[i].Invalidate_Mask(this.data.yesterdayAttendanceCount < (i + 1) * 5);
			this.todayRewardIconTex[i].ItemIcon(rewardData.RewardId);
			this.todayRewardCountLab[i].text = string.Format("X{0}", rewardData.count);
			this.todayRewardCheckSpr[i].enabled = (this.currentCount >= (i + 1) * 5);
		}
	}

	private void Invalidate_Attendance()
	{
		for (int i = 0; i < 15; i++)
		{
			if (i < this.currentCount)
			{
				// Cells 4, 9 and 14 are the 5th, 10th and 15th attendees and use the tier sprite
				// once reached; with a count of 7, cells 0 to 6 are lit and cell 4 uses the tier
				// sprite.
				if (i == 4 || i == 9 || i == 14)
				{
					this.todayCountSpr[i].spriteName = this.BOX_FIVE_SPRITENAME;
				}
				else
				{
					this.todayCountSpr[i].spriteName = this.BOX_ON_SPRITENAME;
				}
			}
			else
			{
				this.todayCountSpr[i].spriteName = this.BOX_OFF_SPRITENAME;
			}
		}
	}

	public void RewardButtonClick()
	{
		Protocol.GetGuildAttendanceReward.Send(null, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				// Reward contents are shown only when the reply has key 1; the claimed flag is set
				// after any successful reply.
				if (sfsObject.ContainsKey("1"))
				{
					GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
					gameUpdateData.Renew(false);
					gameUpdateData.ShowRewardPopup(false, -1);
				}
				this.mineMember.attendanceRewarded = true;
				this.Invalidate();
			}
		});
	}

	public void AttendanceButtonClick()
	{
		Protocol.GuildAttendance.Send(null, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				this.mineMember.onAttendance = true;
				// The count is raised locally by one, so the gauge and tier checks move without a
				// refetch.
				this.currentCount++;
				this.Invalidate();
			}
		});
	}

	public void CloseButtonClick()
	{
		this.HideWindow();
	}
}
