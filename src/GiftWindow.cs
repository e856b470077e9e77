/*
 * Holds the mailbox. ShowWindow fetches every mail from the server into totalMailList, and
 * mailList is the subset for the current tab's MailType, which the list view draws through
 * OnUpdateGift and OnGetGiftCount. InvalidateGift is the shared refresh path: it highlights the
 * selected tab, rebuilds mailList and the per-tab new badges, updates the count label and
 * reinitializes the list. Receive-all works as a chain: GetGift requests the first mail in
 * receiveMail, and C_Receipt merges the reply's first reward into rewardDic, drops that mail and
 * calls GetGift again one frame later. When the queue is empty, the merged rewards are shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UI.Helper;

public class GiftWindow : MonoBehaviour
{
	bool awake;
	
	public CUIListView giftListView;
	
	LocalizeHelper localHelper;
	
	/// <summary>
	/// Every mail returned by GetMailList, across all tabs.
	/// </summary>
	List<MailData> totalMailList = new List<MailData>();
	/// <summary>
	/// Mails of the selected tab only. Its indexes are the list view's row indexes.
	/// </summary>
	List<MailData> mailList = new List<MailData>();

    MailType type;
    
	TabButtonHelper[] tabButton = new TabButtonHelper[3];
	GameObject allBtnObj;
	UILabel countLab;
	UISprite countSpr;

	/// <summary>
	/// Queue for receive-all, consumed from the front. mailAllCount records its starting size, and
	/// rewardDic sums the counts per reward id.
	/// </summary>
	List<MailData> receiveMail = new List<MailData>();
	int mailAllCount;
	Dictionary<int, RewardSimpleData> rewardDic;

	void Awake()
	{
        awake = true;

        Transform t = transform;

		Awake_Gift( t );

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
    }
    
	public void Init()
	{
		if( awake == false ) 
			Awake(); 

		gameObject.SetActive( false );
	}
	
	public void ShowWindow()
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect( "Sound_Popup" );		

		Protocol.GetMailList.Send( null, (isSuccess, sfsObject, code, result ) =>
						{
			if( isSuccess == true )
			{
				totalMailList.Clear();

				ISFSArray mailArray = sfsObject.GetSFSArray( "1" );

				for( int i=0; i<mailArray.Count; ++i )
				{
					ISFSObject sfsData = mailArray.GetSFSObject( i );
				
					MailData mw = new MailData();
					mw.SetMailData( sfsData );
					totalMailList.Add( mw );
				}

				InvalidateGift();

                gameObject.SetActive( true );
			}
		});
	}

	public void SubMailData( MailData item )
	{
		totalMailList.Remove( item );
		InvalidateGift();
	}

    public void HideWindow()
	{
		//보상받기 전부 함.
		if( totalMailList.Count == 0 )
		{
			// The new-mail flag is cleared only once every mail has been received.
			GameDataManager.Instance.IsNewMail = false;
		}

		gameObject.SetActive( false );
	}

	void Awake_Gift(Transform t)
	{
		for( int i = 0; i < 3; ++i )
		{
			tabButton[i] = t.Find( string.Format( "TabGrid/{0}", i) ).GetComponent<TabButtonHelper>();
		}
		allBtnObj = t.Find("ItemCount/AllBtn").gameObject;
		countLab = t.Find("ItemCount/Count").GetComponent<UILabel>();
		countSpr = t.Find("ItemCount/Bg").GetComponent<UISprite>();

		giftListView.OnUpdateItem = OnUpdateGift;
		giftListView.OnGetItemCount = OnGetGiftCount;
		giftListView.Init();
	}

	void InvalidateNewTab()
	{
		// Counts per tab in the order Gift, System, Summon. For example, 2 gift mails and no
		// others give a badge of 2 on the first tab only.
		int[] types = new int[3];
		types.Initialize();

		for(int i = 0; i < totalMailList.Count; ++i)
		{
			MailData data = totalMailList[i];
			if(data.mailType == MailType.Gift)
				types[0]++;
			else if(data.mailType == MailType.System)
				types[1]++;
			else if(data.mailType == MailType.Summon)
				types[2]++;
		}

		for(int i = 0; i < 3; ++i)
		{
			tabButton[i].Invalidate_New( types[i] > 0, types[i] );
		}
	}

    void RenewGiftData()
    {
        mailList.Clear();

		for( int i=0; i<totalMailList.Count; ++i )
		{
			if( totalMailList[i].mailType == type )
			{
				mailList.Add( totalMailList[i] );
			}
         }

		InvalidateNewTab();
   }
    
	void InvalidateGift()
    {
		for( int i=0; i<3; ++i )
		{
			// System is shown on tab 1. The other types are matched to the tab index by their
			// numeric value.
			if( type == MailType.System )
				tabButton[i].Enable( i == 1 );
			else
				tabButton[i].Enable( i == (int)type );
		}

		RenewGiftData();

		countLab.text = mailList.Count.ToString();

		// Reinitializing makes the view ask OnGetGiftCount again and redraw its rows from the new
		// mailList.
		giftListView.Init();
    }

    public void OnUpdateGift( int index, GameObject go )
    {
       GiftSlotHelper giftSlot = go.GetComponent<GiftSlotHelper>();
		giftSlot.SetSlot(  mailList[index] );
    }

    public int OnGetGiftCount()
    {
        return mailList.Count;
    }

	public void CloseButtonClick()
	{
		if(Globals.tutorialClickEvent)
		{
			Globals.tutorialClickEvent = false;
		}

		//보상받기 전부 함.
		if( totalMailList.Count == 0 )
		{
			GameDataManager.Instance.IsNewMail = false;
		}
		BaseUIManager<GiftUIManager>.Instance.DestroyUI();

		if(!NoticeUIManager.isNoticeOnShow)
		{
			GameDataManager.Instance.ShowNotice(true, true, true);
		}
	}

	public void HelpButtonClick()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73010);
	}

    public void TabButtonClick( string _index )
	{
        switch( int.Parse( _index ) )
        {
            case 0:
                type = MailType.Gift;
                break;
            case 1:
                type = MailType.System;
                break;
            case 2:
                type = MailType.Summon;
                break;
        }

        InvalidateGift();
	}

	public void AllReceiptButtonClick()
	{
		//영웅 획득 보상은 보이지 않게수정및 일괄수신에서 빼기.
		if(type == MailType.Summon) return;

		receiveMail.Clear();
		// Hero, pet and equipment rewards are left for receiving one at a time.
		for(int i = 0; i < mailList.Count; ++i)
		{
			if(mailList[i].reward.type == RewardDataType.Hero || mailList[i].reward.type == RewardDataType.Pet || mailList[i].reward.type == RewardDataType.Equipment)
				continue;

			receiveMail.Add(mailList[i]);
		}
		
		mailAllCount = receiveMail.Count;

		if( mailAllCount == 0 ) return;

		BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();

		if( rewardDic == null )
			rewardDic = new Dictionary<int, RewardSimpleData>();

		rewardDic.Clear();

		GetGift();
	}

	IEnumerator C_Receipt(RewardSimpleData reward)
	{
		// Merges by reward id. For example, two mails each giving 100 of id 5 leave one entry with
		// count 200. The first reward object is stored and its count is then changed in place.
		if(rewardDic.ContainsKey(reward.RewardId))
		{
			rewardDic[reward.RewardId].count += reward.count;
		}
		else
		{
			rewardDic.Add(reward.RewardId, reward);
		}
		// receiveMail[0] is the mail just claimed, because GetGift always sends the front entry.
		totalMailList.Remove(receiveMail[0]);
		mailList.Remove(receiveMail[0]);
		receiveMail.Remove(receiveMail[0]);

		if(receiveMail.Count == 0)
		{
			// The list is refreshed once, when the last queued mail is done.
			InvalidateGift();
		}

		// Waits one frame before the next request.
		yield return null;

		GetGift();
	}

	public void RemoveGift( MailData gift )
	{
		if( totalMailList.Contains( gift ) == true )
			totalMailList.Remove( gift );

		if( mailList.Contains( gift ) == true )
			mailList.Remove( gift );

		if( receiveMail.Contains( gift ) == true )
			receiveMail.Remove( gift );

		InvalidateGift();
	}

	void GetGift()
	{
		if( receiveMail.Count > 0 )
		{
			ISFSObject sendObj = SFSObject.NewInstance();
			sendObj.PutInt( "1", receiveMail[0].index );

			Protocol.ReadMailAndGetGift.Send( sendObj, (isSuccess, sfsObject, code, result ) => 
				{
					if( isSuccess == true )
					{
						GameUpdateData gud = new GameUpdateData( sfsObject.GetSFSObject("1") );
						gud.Renew();
						
						StartCoroutine(C_Receipt(gud.rewards[0]));
					}
				});
		}
		else
		{
			BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
			// Copies the merged rewards into an array for the notification window, in the
			// dictionary's enumeration order.
			RewardSimpleData[] rweards = new RewardSimpleData[rewardDic.Count];
			rewardDic.Values.CopyTo(rweards, 0);

			BaseUIManager<PopupUIManager>.Instance.rewardNotificationScrollWindow.ShowUI( rweards, false );
		}
	}
}
