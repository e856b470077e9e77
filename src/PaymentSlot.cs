/*
 * One row of the payment event. Invalidate takes a reward tier, reads the shared payment-event
 * progress from EventDataHelper and sets the button to Complete, Get or Ing. ButtonClick claims
 * the reward only in the Get state, then increments the claimed count and reopens the bonus window
 * so every row redraws.
 */
using System;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

public class PaymentSlot : MonoBehaviour
{
	private ButtonState buttonState;	
	private MissionEventData data;	
	private UILabel rubyLab, titleLab, infoLab;
	private const int MAX_REWARD = 4;
	private RewardIconHelper[] rewards = new RewardIconHelper[MAX_REWARD];
	private UIGrid grid;
	private UILabel buttonLab;
	private GameObject maskObj, onObj;
	private UILabel needLab;
	private LocalizeHelper localHelper;
	private int index;
	private bool isInit;

	private void Init()
	{
		if(this.isInit) return;
		this.isInit = true;

		var t = transform;
		rubyLab = t.Find("Ruby/Label").GetComponent<UILabel>();			
		titleLab = t.Find("Title").GetComponent<UILabel>();			
		infoLab = t.Find("Info").GetComponent<UILabel>();			

		for(int i = 0; i < MAX_REWARD; i ++)
		{
			rewards[i] = t.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();			
		}
		grid = t.Find("Reward").GetComponent<UIGrid>();

		buttonLab = t.Find("Button/Label").GetComponent<UILabel>();
		maskObj = t.Find("Button/Mask").gameObject;
		onObj = t.Find("On").gameObject;
		needLab = t.Find("Button/Need/Label").GetComponent<UILabel>();

		this.localHelper = GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void Invalidate(EventReward2 _data)
	{
		// Init is guarded, so calling it on every Invalidate finds the children only once.
		Init();

		// Progress always comes from payment-event entry 0. _data supplies only the tier index and
		// the reward list.
		data = (MissionEventData) EventDataHelper.Instance.GetEventData(evenTab.PaymentEvent, 0);
		this.index = _data.index;
		for(int i = 0; i < MAX_REWARD; i ++)
		{
			// _data.reward must hold at least MAX_REWARD (four) entries.
			rewards[i].Invalidate(_data.reward[i], 0);			
		}
		grid.repositionNow = true;
		rubyLab.text = data.eventList[index].completeCount.ToString();
		string info = string.Format("[FF6666][{0}][-] [FFFFFF]{1}[-]", data.eventList[index].completeCount, this.localHelper.GetWord(2));
		// Both labels get the same text first. infoLab is then overwritten in both branches below.
		infoLab.text = titleLab.text = info;
		
		// States, with rewardCount being the number of tiers already claimed. Example: with
		// rewardCount 2 and userEventCount 50, a tier needing 30 at index 1 is Complete, the same
		// at index 2 is Get, and at index 3 is Ing. A tier needing 60 is Ing in every case.
		if(data.userEventCount >= data.eventList[index].completeCount)
		{
			if(this.index < data.rewardCount)
			{
				this.buttonState = Script.Data.Enum.ButtonState.Complete;
				this.buttonLab.text = this.localHelper.GetWord(1);
				maskObj.gameObject.SetActive(true);
				onObj.gameObject.SetActive(false);
			}
			else if(this.index == data.rewardCount)
			{
				this.buttonState = Script.Data.Enum.ButtonState.Get;
				this.buttonLab.text = this.localHelper.GetWord(0);
				maskObj.gameObject.SetActive(false);
				onObj.gameObject.SetActive(true);
			}
			else
			{
			
				this.buttonState = Script.Data.Enum.ButtonState.Ing;
				this.buttonLab.text = this.localHelper.GetWord(0);
				maskObj.gameObject.SetActive(true);
				onObj.gameObject.SetActive(false);
			}
			infoLab.text = string.Format("{0}/{0}", data.eventList[index].completeCount);

		}
		else
		{
			infoLab.text = 
				string.Format("[FF6666]{0}[-]/{1}", data.userEventCount,  data.eventList[index].completeCount);
				this.buttonState = Script.Data.Enum.ButtonState.Ing;
			this.buttonLab.text = this.localHelper.GetWord(0);
				maskObj.gameObject.SetActive(true);
				onObj.gameObject.SetActive(false);
		}
	}
		
	public void ButtonClick()
	{
		// Only the single Get row sends a claim request; clicks in the other states are ignored.
		if(this.buttonState != Script.Data.Enum.ButtonState.Get) return;
		var sendObject = SFSObject.NewInstance();
		sendObject.PutInt ("1", data.eventId); 
        
		Protocol.GetGameEventReward.Send(sendObject, (isSuccess, sfsObject, code, result) => 
		{
            if (isSuccess)
            {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Result_Get", 1f, false, false, false);
                if(sfsObject.ContainsKey("1"))
				{
					GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
					gameUpdateData.Renew(false);
					gameUpdateData.ShowRewardPopup(false, -1);
				}
			
				// Advancing rewardCount locally makes the claimed tier Complete and the next
				// reached tier Get when the bonus window redraws.
				this.data.rewardCount++;
				BaseUIManager<BonusUIManager>.Instance.window.ShowWindow(BonusTab.PaymentEvent);
			};
		});
	}
}
