/*
 * Shows a play-time bonus board of eight reward slots with a running timer. Init builds the slot
 * views and hides the window. ShowWindow asks the server for the elapsed time, the current reward
 * order and each reward's claim state, then redraws the slots. A repeating TimeUpdate adds the
 * locally elapsed seconds to the server time. Clicking a slot sends that reward's id to claim it,
 * applies the returned update and calls ShowWindow again to reload the board.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

public class OnlineRewardWindow : MonoBehaviour 
{

	/// <summary>
	/// View for one slot: a time label, On/Off overlays and two reward icons with amount labels,
	/// found by fixed child names.
	/// </summary>
	private class RewardSlot
	{
		public UILabel timeLab;
		public Transform onTran, offTran;
		public UITexture[] rewardIconTex = new UITexture[2];
		public UILabel[] rewardAmountLab = new UILabel[2];
		private readonly Color MASK_COLOR = new Color(0.7f, 0.7f, 0.7f, 1f);

		public void Init(Transform t)
		{
			timeLab = t.Find("Time").GetComponent<UILabel>();
			onTran = t.Find("On");
			offTran = t.Find("Off");
			for(int i = 0; i < 2; i++)
			{
				rewardIconTex[i] = t.Find(string.Format("Item{0}", i)).GetComponent<UITexture>();
				rewardAmountLab[i] = t.Find(string.Format("Item{0}/Amount", i)).GetComponent<UILabel>();				
			}
		}
		/// <summary>
		/// Greys out both reward icons and amounts when true, and restores them to white when
		/// false.
		/// </summary>
		public void IsRewardMask(bool mask)
		{
			for(int i = 0; i < 2; i++)
			{
				rewardIconTex[i].color = mask ? MASK_COLOR : Color.white;
				rewardAmountLab[i].color = mask ? MASK_COLOR : Color.white;
			}
		}
		public void Invalidate(LoginReward _ri)
		{
			// Splits the stored minute value into a quotient and remainder by 60. For example, 90
			// gives min 1 and sec 30, which are passed to GetTime as 1, 30, 0.
			int min = _ri.minute / 60;
			int sec = _ri.minute - min * 60;
			timeLab.text = Extensions.GetTime(min, sec, 0);
			Extensions.ItemIcon(rewardIconTex[0], _ri.rewardID1);
			rewardAmountLab[0].text = string.Format("x{0}", _ri.num1);
			Extensions.ItemIcon(rewardIconTex[1], _ri.rewardID2);
			rewardAmountLab[1].text = string.Format("x{0}", _ri.num2);
		}
	}
	private class RewardInfo
	{
		public int time;
		public bool isGain;
		public int[] rewardIndex = new int[2];
		public int[] rewardAmount = new int[2];

		public void SetInfo(int _time, int _rewardIndex0, int _rewardIndex1, int _rewardAmount0, int _rewardAmount1)
		{
			this.time = _time;
			rewardIndex[0] = _rewardIndex0;
			rewardIndex[1] = _rewardIndex1;
			rewardAmount[0] = _rewardAmount0;
			rewardAmount[1] = _rewardAmount1;
		}
	}

	private bool awake;
	/// <summary>
	/// Both arrays have eight entries, indexed by each reward's order, and every loop below assumes
	/// exactly eight slots.
	/// </summary>
	private RewardSlot[] rewardSlot = new RewardSlot[8];
	private LoginReward[] rewardInfo = new LoginReward[8];
	private LocalizeHelper localHelper;

	private UILabel timerLab;
	private int time;
	private int gapTime;
	private int rewardOrder;

	private readonly Color OFF_SLOT_COLOR = new Color(0.42f, 0.42f, 0.42f, 1f);
	private readonly Color ON_SLOT_COLOR = new Color(0.29f, 0.11f, 0.08f, 1f);
	private readonly Color STANDBY_SLOT_COLOR = new Color(0.39f, 0.55f, 1.00f, 1f);


	#region Init_Invalidate
	public void Init()
	{
		// Awake runs only once the GameObject is active, so it is called here by hand if it has
		// not run yet. This ensures localization happens even when Init is called on an inactive
		// window.
		if (!awake) Awake();

		Init_OnlineReward();
		HideWindow();
	}

	private void Awake()
	{
		awake = true;
		this.localHelper = GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowWindow()
	{
		Protocol.PlayTimeBonusInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
	        if (isSuccess)
	        {
				time = sfsObject.GetInt("1");
				// Records, in whole seconds, the moment the server time arrived, so that
				// TimeUpdate can add the seconds elapsed since then.
				gapTime = (int)Time.realtimeSinceStartup;

				rewardOrder = (int)sfsObject.GetByte("2");
				
				ISFSArray list = sfsObject.GetSFSArray("3");
				RewardDataHelper.Instance.isNewLoginReward = false;
				for(int i = 0; i < list.Count; i++)
				{
					ISFSObject dataObject = list.GetSFSObject(i);
					int _id = dataObject.GetInt("1");
					byte _getByte = dataObject.GetByte("2");

					// The indexer throws on an id that is not in loginRewardDic. The reward's
					// order must be 0 to 7, since it indexes the eight-entry rewardInfo array.
					LoginReward data = RewardDataHelper.Instance.loginRewardDic[_id];
					int order = data.order;
					rewardInfo[order] = data;
					rewardInfo[order].isGain = _getByte == 0 ? false : true;

					// isNewLoginReward ends up true if any entry in the reply has a nonzero second
					// byte.
					if(_getByte != 0) RewardDataHelper.Instance.isNewLoginReward = true;
				}
				Invalidate_OnlineReward();
			}
			else LocalizationData.Instance.GetSeverErrorToString(code, result);
		});

		// Activates the window at once, and the slots are filled later when the reply arrives.
		gameObject.SetActive(true);
	}


	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	private void Init_OnlineReward()
	{
		Transform t = transform.Find("Back_Window/Back_Border");
		timerLab = t.Find("Time/Back_Timer/Timer").GetComponent<UILabel>();
		for(int i = 0; i < 8; i++)
		{
			rewardInfo[i] = new LoginReward();
			rewardSlot[i] = new RewardSlot();
			rewardSlot[i].Init(t.Find(string.Format("Slot/Table/{0}", i)));
		}
	}

	private void Renew_OnlineRewardData()
	{
		rewardOrder = 2;
		this.time = 1800;
		gapTime = (int)Time.realtimeSinceStartup;
		for(int i = 0; i < 8; i++)
		{
			LoginReward _base = RewardDataHelper.Instance.loginRewardDic[62001 + i];
			rewardInfo[i] = _base;
			rewardInfo[i].isGain = false;
		}
	}

	private void Invalidate_OnlineReward()
	{
		// Starts TimeUpdate straight away and repeats it every half second.
		InvokeRepeating("TimeUpdate", 0.0f, 0.5f);
		for(int i = 0; i < 8; i++)
		{
			rewardSlot[i].Invalidate(rewardInfo[i]);
			// Slots are picked by rewardOrder. With rewardOrder 2, slots 0 and 1 are shown Off,
			// masked and labelled with word 1. Slot 2 is shown On with word 0 only if its isGain
			// is set. Every other slot keeps its time text from Invalidate and gets the standby
			// colour.
			if(i < rewardOrder)
			{
				rewardSlot[i].onTran.gameObject.SetActive(false);
				rewardSlot[i].offTran.gameObject.SetActive(true);
				rewardSlot[i].timeLab.effectColor = OFF_SLOT_COLOR;
				rewardSlot[i].timeLab.text = localHelper.GetWord(1);
				rewardSlot[i].IsRewardMask(true);
			}
			else if(i == rewardOrder && this.rewardInfo[i].isGain)
			{
				rewardSlot[i].onTran.gameObject.SetActive(true);
				rewardSlot[i].offTran.gameObject.SetActive(false);
				rewardSlot[i].timeLab.effectColor = ON_SLOT_COLOR;
				rewardSlot[i].timeLab.text = localHelper.GetWord(0);
				rewardSlot[i].IsRewardMask(false);
			}
			else
			{
				rewardSlot[i].onTran.gameObject.SetActive(false);
				rewardSlot[i].offTran.gameObject.SetActive(false);
				rewardSlot[i].timeLab.effectColor = STANDBY_SLOT_COLOR;
				rewardSlot[i].IsRewardMask(false);
			}
		}
	}

	private void TimeUpdate()
	{
		// Server time plus local elapsed seconds. For example, time 100, gapTime 50 and a current
		// realtimeSinceStartup of 80 give 130, which shows as 0, 2, 10. TimeSpan.Hours is only the
		// 0–23 hour part.
		int times = this.time + ((int)Time.realtimeSinceStartup - gapTime);
		TimeSpan ts = TimeSpan.FromSeconds(times);
		this.timerLab.text = Extensions.GetTime(ts.Hours, ts.Minutes, ts.Seconds);
	}
	#endregion Init_Invalidate

	#region Button_Method
	public void CloseButtonClick()
	{
		BaseUIManager<OnlineRewardUIManager>.Instance.DestroyUI();
	}

	public void HelpButtonClick()
	{
	}

	public void SlotButtonClick(string _index)
	{
		SFSObject sendObject = SFSObject.NewInstance();
		// int.Parse throws on a non-numeric _index, and its value must be 0 to 7.
		sendObject.PutInt("1", this.rewardInfo[int.Parse(_index)].id); 
        Protocol.GetPlayTimeBonus.Send(sendObject, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
				GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
				gameUpdateData.Renew(false);
				gameUpdateData.ShowRewardPopup(false, -1);

				// Stores the returned order, then ShowWindow refetches the board, which overwrites
				// rewardOrder again from that reply.
				rewardOrder = sfsObject.GetByte("2");
				ShowWindow();
            }
            else LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
	}
	#endregion Button_Method
}
