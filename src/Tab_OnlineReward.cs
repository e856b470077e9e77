/*
 * Drives an online play-time reward tab with eight rows. ShowWindow asks the server for elapsed
 * seconds, the next reward order and a list of row ids and states, then stores each row by its
 * order and draws the slots. TimeUpdate runs every 0.5 s; it adds local elapsed time to the
 * server's count, shows the clock, and re-evaluates each slot when the time changes. Claiming,
 * through SlotButtonClick or OnlineSlot.GetButtonClick, sends GetPlayTimeBonus, applies the
 * rewards, and calls ShowWindow again to reload everything.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class OnlineRewardTab : MonoBehaviour
{
	private LocalizeHelper localHelper;

	private OnlineSlot[] slot = new OnlineSlot[8];
	/// <summary>
	/// Rows are placed by each reward's order field, not by their position in the server array.
	/// </summary>
	private LoginReward[] rewardInfo = new LoginReward[8];

	private UILabel timerLab;

	private int time;
	private int gapTime;
	private int rewardOrder;

	/// <summary>
	/// This holds the last TotalMinutes value. Because it is fractional (90 s gives 1.5), it
	/// changes with every whole second, so the slots are redrawn about once a second.
	/// </summary>
	private double beforeMinutes;

	private readonly Color OFF_SLOT_COLOR		= new Color(0.42f, 0.42f, 0.42f, 1.0f);
	private readonly Color ON_SLOT_COLOR		= new Color(0.29f, 0.11f, 0.08f, 1.0f);
	private readonly Color STANDBY_SLOT_COLOR	= new Color(0.39f, 0.55f, 1.0f, 1.0f);

	// Methods
	public void Init()
	{
		this.Init_OnlineReward();

		this.localHelper = this.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowWindow()
	{
		Protocol.PlayTimeBonusInfo.Send( null, ( isSuccess, sfsObject, code, result ) =>
		{
			if ( true == isSuccess)
			{
				this.time = sfsObject.GetInt("1");
				// The local start time is truncated to whole seconds and later subtracted from
				// realtimeSinceStartup to extend the server's count.
				this.gapTime = (int)Time.realtimeSinceStartup;
				this.rewardOrder = sfsObject.GetByte( "2" );

				ISFSArray rewardInfoArr = sfsObject.GetSFSArray( "3" );

				// The flag is reset and then set again if any row comes back with a non-zero
				// state.
				RewardDataHelper.Instance.isNewLoginReward = false;
				for ( int i = 0; i < rewardInfoArr.Count; ++i )
				{
					ISFSObject obj = rewardInfoArr.GetSFSObject( i );

					int id		= obj.GetInt( "1" );
					byte state	= obj.GetByte( "2" );

					LoginReward dailyRewardRowData = RewardDataHelper.Instance.loginRewardDic[ id ];

					int order = dailyRewardRowData.order;
					this.rewardInfo[order] = dailyRewardRowData;
					// A state of 0 means not yet gainable, and any other value marks the row
					// gainable.
					this.rewardInfo[order].isGain = (state == 0 ? false : true);

					if ( 0 != state )
						RewardDataHelper.Instance.isNewLoginReward = true;
				}
				this.Invalidate_OnlineReward();
				BaseUIManager<DailyBonusUIManager>.Instance.dailyBonusWindow.Invaildate_New();
			}
		} );

		// The window turns on at once. The rows fill in when the response arrives.
		this.gameObject.SetActive( true );
	}

	public void HideWindow()
	{
		this.gameObject.SetActive( false );
	}

	private void Init_OnlineReward()
	{
		Transform t = this.transform;

		this.timerLab = t.Find( "Timer/Time" ).GetComponent<UILabel>();
		for ( int i = 0; i < 8; ++i )
		{
			this.slot[i] = t.Find( "Table/" + i ).GetComponent<OnlineSlot>();
		}
	}

	private void Invalidate_OnlineReward()
	{
		// TimeUpdate starts immediately and then repeats every 0.5 s.
		this.InvokeRepeating( "TimeUpdate", 0f, 0.5f );

		for ( int i = 0; i < 8; ++i )
		{
			this.slot[i].Invalidate( this.rewardInfo[i] );

			// Rows before rewardOrder are complete. The row at rewardOrder is claimable only if
			// the server marked it gainable, and every later row waits.
			if ( i < this.rewardOrder )
			{
				this.slot[i].CompleteReward();
			}
			else if ( i == this.rewardOrder && true == this.rewardInfo[i].isGain )
			{
				this.slot[i].CanReward();
			}
			else
			{
				this.slot[i].StayReward();
			}
		}
	}

	private void TimeUpdate()
	{
		// If the server sent 3000, gapTime is 100 and realtimeSinceStartup is 160.7, then sec =
		// 3000 + 60 = 3060, which shows as 0:51:00.
		int sec = this.time + (int)(Time.realtimeSinceStartup - this.gapTime);
		
		System.TimeSpan ts = System.TimeSpan.FromSeconds( sec );

		this.timerLab.text = string.Format( "[FFD400]{0}:[-] [55FF00]{1}[-]", this.localHelper.GetWord( 2 ), Extensions.GetTime(ts.Hours, ts.Minutes, ts.Seconds) );

		if ( this.beforeMinutes != ts.TotalMinutes )
		{
			this.beforeMinutes = ts.TotalMinutes;

			for ( int i = 0; i < 8; ++i )
			{
				this.slot[i].Invalidate( this.rewardInfo[i] );

				if ( i < this.rewardOrder )
				{
					this.slot[i].CompleteReward();
				}
				else if ( i == this.rewardOrder && this.beforeMinutes >= this.rewardInfo[i].minute)
				{
					this.slot[i].CanReward();
				}
				else
				{
					this.slot[i].StayReward();
				}
			}
		}
	}

	public void SlotButtonClick( string _index )
	{
		SFSObject reqObj = SFSObject.NewInstance();
		// The index string is parsed as the row position, and the request carries that row's
		// reward id.
		reqObj.PutInt( "1", this.rewardInfo[int.Parse( _index )].id );

		Protocol.GetPlayTimeBonus.Send( reqObj, ( isSuccess, sfsObject, code, result ) =>
		{
			if ( true == isSuccess)
			{
				GameUpdateData updateData = new GameUpdateData( sfsObject.GetSFSObject("1") );
				updateData.Renew();
				updateData.ShowRewardPopup();

				// rewardOrder takes the reply's value before ShowWindow requests fresh data.
				this.rewardOrder = sfsObject.GetByte( "2" );
				this.ShowWindow();
			}
		} );
	}
}

// ----------- class OnlineSlot ------------- //
public class OnlineSlot : MonoBehaviour
{
	private LocalizeHelper localHelper;

	private UI.Helper.RewardIconHelper[] rewardIcon = new UI.Helper.RewardIconHelper[2];
	private LoginReward rewardData;
	private GameObject maskObj;
	private GameObject getObj;
	private GameObject completeObj;
	private UILabel timeLab;
	private GameObject onObj;

	private bool awake;

	private static NetworkManager.OnSFSEvent bgp;

	private void Awake()
	{
		if ( true == awake )
		{
			return;
		}
		awake = true;

		Transform t = this.transform;

		for ( int i = 0; i < 2; ++i )
			this.rewardIcon[i] = t.Find( string.Format( "RewardIcon {0}", i ) ).GetComponent<UI.Helper.RewardIconHelper>();

		this.maskObj		= t.Find("Button_Get/Mask").gameObject;
		this.getObj			= t.Find("Button_Get").gameObject;
		this.completeObj	= t.Find("Get_Complete").gameObject;
		this.timeLab		= t.Find("Time").GetComponent<UILabel>();

		this.onObj			= t.Find("On").gameObject;

		this.localHelper = this.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	/// <summary>
	/// This uses fields set in Awake, which Invalidate does not call itself.
	/// </summary>
	public void Invalidate( LoginReward ri )
	{
		this.rewardData = ri;

		// The minute value is split into hours and minutes: 135 gives 2 h 15 min.
		int	waittingHour = ri.minute / 60;
		int waittingMin = ri.minute - (waittingHour*60);
		this.timeLab.text = string.Format("[55FF00][{0}][-][FFFFFF]{1}[-]", Extensions.GetTime(waittingHour, waittingMin, 0), this.localHelper.GetWord(0));

		for ( int i = 0; i < 2; ++i )
		{
			this.rewardIcon[i].Invalidate( ri.reward[i] );
		}
	}

	/// <summary>
	/// maskObj is left as it is; it sits under Button_Get, which is hidden here.
	/// </summary>
	public void CompleteReward()
	{
		this.getObj.SetActive(false);
		this.completeObj.SetActive( true );
		this.onObj.SetActive( false );
	}

	public void CanReward()
	{
		this.maskObj.SetActive( false );
		this.getObj.SetActive( true );
		this.completeObj.SetActive( false );
		this.onObj.SetActive( true );
	}

	public void StayReward()
	{
		this.maskObj.SetActive( true );
		this.getObj.SetActive( true );
		this.completeObj.SetActive( false );

		this.onObj.SetActive( false );
	}

	public void GetButtonClick()
	{
		SFSObject reqObj = SFSObject.NewInstance();
		reqObj.PutInt( "1", this.rewardData.id );

		Protocol.GetPlayTimeBonus.Send( reqObj, ( isSuccess, sfsObject, code, result ) =>
		{
			if ( true == isSuccess)
			{
				if ( sfsObject.ContainsKey("1") )
				{
					GameUpdateData updateData = new GameUpdateData( sfsObject.GetSFSObject("1") );
					updateData.Renew();
					updateData.ShowRewardPopup();
				}

				// Reopening the owning window's online tab refreshes every row from the server.
				BaseUIManager<DailyBonusUIManager>.Instance.dailyBonusWindow._onlineReward.ShowWindow();
			}
		} );
	}
}
