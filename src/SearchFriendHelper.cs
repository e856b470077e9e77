/*
 * Drives one row of the friend search list for a RecommendFriendData. It shows the icon, level,
 * title and name, plus a request button that is masked when the user is already a friend, in
 * either request list, or chat-blocked. RequestFriendButton checks three limits before sending
 * SendFriendRequest. On success it removes the user from the recommend list, refreshes the window
 * and counts the daily request. VisitButtonClick loads the user's play info and opens the visit
 * window.
 */
using Script.Data.Enum;
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Linq;

public class SearchFriendHelper : MonoBehaviour
{
	bool isAwake;

	RecommendFriendData friendData;

	UITexture iconTex;
	UILabel nameLab;

	GameObject mask;
	GameObject icon;
	
	LocalizeHelper localHelper;

	void Awake()
	{
		// This guard makes Awake run only once, because FriendInit may call it before Unity does.
		if( isAwake == true ) return;
		isAwake = true;

		iconTex = transform.Find( "Icon/Texture" ).GetComponent<UITexture>();
		nameLab = transform.Find( "Name" ).GetComponent<UILabel>();

		mask = transform.Find( "Button_Request/Mask" ).gameObject;
		icon = transform.Find( "Button_Request/Icon" ).gameObject;

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void FriendInit( RecommendFriendData data )
	{
		if( isAwake == false ) Awake();

		friendData = data;

		iconTex.ItemIcon( friendData.leaderId );
		nameLab.text = string.Format( "Lv.{0} {1} {2}",
							friendData.level,
							ReputationDataHelper.Instance.GetName( friendData.titleId ),
							friendData.name );


		FriendData friendDataTemp = FriendShipDataHelper.Instance.friendList.FirstOrDefault( x => x.userId == data.userId );
		RequestFriendData askFriendTemp = FriendShipDataHelper.Instance.askFriendList.FirstOrDefault( x => x.userId == data.userId );
		RequestFriendData requestFriendTemp = FriendShipDataHelper.Instance.requestFriendList.FirstOrDefault( x => x.userId == data.userId );

		mask.SetActive( friendDataTemp != null || askFriendTemp != null || requestFriendTemp != null || NonCreateSingleton<ChattingManager>.Instance.chatBlockDic.ContainsKey( data.userId ));
		// The request icon is shown exactly when the mask is hidden.
		icon.SetActive( !mask.activeSelf );
	}

	void SendFriendRequestUI()
	{
		FriendShipDataHelper.Instance.recommendFriendList.Remove( friendData );
		BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.RefrashSearchFriend(); 
		BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.RefreshAsk();
	}

	public void RequestFriendButton()
	{
		// The checks run in order: friend list full, ask list at its cap, daily request count
		// reached. Each one shows its own message and returns before anything is sent.
		if( FriendShipDataHelper.Instance.friendList.Count >= BasisType.FRIEND_MAX.GetInt() )
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow( 110110 );
			return;
		}

		if( FriendShipDataHelper.Instance.askFriendList.Count >= BasisType.FRIEND_REQUEST_MAX_COUNT.GetInt() )
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow( 110112 );
			return;
		}

		if( GameDataManager.Instance.GetStatData(GameStatKey.FRIEND_DAILY_REQUEST_COUNT) >= BasisType.DAY_FRIEND_REQUEST_COUNT.GetInt() )
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow( 110111 );
			return;
		}

		ISFSObject sendObj = SFSObject.NewInstance();
		sendObj.PutInt( "1", friendData.userId );

		Protocol.SendFriendRequest.Send(  sendObj, (isSuccess, sfsObject, code, result ) =>
		{
			if( isSuccess == true)
			{
				SendFriendRequestUI();
				// The daily counter rises only after a successful send, so failed requests are not
				// counted.
				GameDataManager.Instance.AddStatData(GameStatKey.FRIEND_DAILY_REQUEST_COUNT, 1);
			}
			else LocalizationData.Instance.GetSeverErrorToString( code, result );
		});
	}

	public void VisitButtonClick()
	{
		ISFSObject sendObj = SFSObject.NewInstance();
		sendObj.PutInt( "1", friendData.userId );
		sendObj.PutByte( "2", (byte)1 );

		Protocol.GetPlayInfo.Send( sendObj, (isSuccess, sfsObject, code, result ) =>
		{
			if( isSuccess == true )
			{
				VisitUserData visitUser = new VisitUserData();
				// Three hero slots. Slots the reply does not fill stay null; for example, a reply
				// with two heroes leaves heroArray[2] null.
				Hero[] heroArray = new Hero[3];
				ISFSArray heroList = sfsObject.GetSFSArray( "1" );
				heroArray[0] = null;
				heroArray[1] = null;
				heroArray[2] = null;
			
				for( int i=0; i<heroList.Count; ++i )
				{
					ISFSObject tempHero = heroList.GetSFSObject( i );
					heroArray[i] = new Hero();
					heroArray[i].ID = tempHero.GetInt("1");
					heroArray[i].curGrade = tempHero.GetByte("2");
					heroArray[i].curLevel = tempHero.GetByte("3");
					heroArray[i].curStrength = tempHero.GetByte("4");
					heroArray[i].curTranscend = tempHero.GetByte("5"); 
					heroArray[i].NetID = tempHero.GetInt("6");
					// SetHeroData and RenewBasicStat run only after the raw fields have been set
					// from keys "1" to "6".
					heroArray[i].SetHeroData(heroArray[i].ID);
					heroArray[i].RenewBasicStat();
				}

				visitUser.hero = heroArray;
				visitUser.level = sfsObject.GetInt( "2" );
				visitUser.vipLevel = sfsObject.GetByte( "3" );
				visitUser.guildName = sfsObject.GetUtfString( "4" );
				visitUser.fightPoint = sfsObject.GetInt( "5" );
				visitUser.iconId = sfsObject.GetInt( "6" );
				// The name and user id come from the local friend data, not from the reply.
				visitUser.name = friendData.name;
				visitUser.uid = friendData.userId;

				BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow( visitUser, true );
			}
		});
	}
}
