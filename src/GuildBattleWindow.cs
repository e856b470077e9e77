/*
 * Drives the guild main window. On show it asks the server for the player's guild, stores the
 * reply in GuildData and copies the guild, member and battle data into local fields.
 * RenewGuildInfo then redraws the labels from those fields. Awake looks up the child labels by
 * hierarchy path and wires the member list callbacks, so Init must run, or Unity must call Awake,
 * before any redraw. Buttons either open sibling windows of the guild UI manager or send heart,
 * receive and battle requests, whose success handlers update the cached member list or leave the
 * town for the battle dungeon.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X;
using Script.Data.Enum;
using SealServerCommon.DataWraper.BattleInfo;

public class GuildBattleWindow : MonoBehaviour
{
	#region FIELD
	/// <summary>
	/// Set by Awake so Init can run setup itself when the object has never been active and Unity
	/// has not called Awake yet.
	/// </summary>
	private bool awake;
	private LocalizeHelper localHelper;
	
	public CUIListView guildMemberView;
	
	// 길드 관리 버튼 오브젝트
	private GameObject managerButtonObj;
	
	// 공지
	private UILabel noticeLab;
	
	// 길드 상세정보
	private UILabel guildLevelLab;
	private UILabel guildRankLab;
	private UILabel guildMemberLab;
	private UILabel guildPointLab;
	
	private UILabel guildName;
	private UITexture guildPicTex;
	private UILabel guildScoreLab;
	
	private GameObject enemyGuildObj;
	private UILabel enemyGuildName;
	private UITexture enemyGuildPicTex;
	private UILabel enemyGuildScoreLab;
	
	private UILabel enterCountLab;
	
	/// <summary>
	/// These are replaced by the GuildData copies after each successful info request; until then
	/// the empty instances keep RenewGuildInfo and the list callbacks from reading null.
	/// </summary>
	private GuildInfoData guildInfoData = new GuildInfoData();
	private List<GuildMemberData> memberList = new List<GuildMemberData>();
	private GuildBattleData guildBattleData = new GuildBattleData();
	#endregion
	
	#region MONOBEHAVIOUR_METHOD
	private void Awake()
	{
		awake = true;
		Awake_GuildInfo();
		Awake_GuildBattle();
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}	
	#endregion
	
	#region CUSTOM_METHOD
	public void Init()
	{
		// Awake also sets awake, so calling Init again only hides the window.
		if(!awake) { Awake(); }	
		HideWindow();
	}
	
	// 창(자식 오브젝트) 보여줌
	public void ShowWindow()
	{
		gameObject.SetActive(true);
		// 길드에 없을 경우 
		if(GuildData.Instance.IsExitGuild()) {
			return;
		}
		// 길드 정보 요청
		Protocol.GetMyGuildInfo.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				// Key "1" carries the guild info, "2" the member array and the optional "3" the
				// current battle match.
				ISFSObject guildInfo = sfsObject.GetSFSObject("1");
				GuildData.Instance.SetGuildInfo(guildInfo);
				guildInfoData = GuildData.Instance.guildInfoData;
				
				GuildData.Instance.SetGuildMemberInfo(sfsObject.GetSFSArray("2"));
				memberList = GuildData.Instance.GetGuildMeberList();
				
				// Cleared first so that a reply without key "3" resets a flag left true by an
				// earlier reply.
				GuildData.Instance.isMatching = false;
				if(sfsObject.ContainsKey("3")) {
					GuildData.Instance.isMatching = true;
					GuildData.Instance.SetGuildBattleInfo(sfsObject.GetSFSObject("3"));
					guildBattleData = GuildData.Instance.guildBattleData;
				}
				
				// Labels are redrawn before the member list is rebuilt, and both read the fields
				// just copied above.
				RenewGuildInfo();
				
				// 맴버 초기화
				guildMemberView.Init();
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	
	// 창(자식 오브젝트) 숨김
	public void HideWindow()
	{
		gameObject.SetActive(false);
	}
	
	// 정보 갱신
	public void RenewGuildInfo()
	{
		// 길드 관리 버튼
		managerButtonObj.SetActive(guildInfoData.isMaster);
		
		// 공지
		noticeLab.text = guildInfoData.notice;
		
		// 길드 정보
		guildLevelLab.text = string.Format("Lv.{0}", guildInfoData.level.ToString());
		guildRankLab.text = string.Format("{0}{1}", guildInfoData.rank.ToString(), localHelper.GetWord(0));
		// Capacity comes from GUILD_MEMBER_MAX looked up at the guild's level, giving text such as
		// "12 / 30".
		guildMemberLab.text = string.Format("{0} / {1}", guildInfoData.memberNum.ToString(), BasisType.GUILD_MEMBER_MAX.GetInt(guildInfoData.level));
		guildPointLab.text = guildInfoData.point.ToString();
		
		// 길드 전쟁
		guildName.text = guildInfoData.name;
		guildPicTex.ItemIcon("Guild" + guildInfoData.emblemId);
		
		// With no match the enemy panel is hidden, the score shows the win/lose words with dashes
		// instead of numbers, and the entry counter shows all plays left, such as "5/5".
		if(!GuildData.Instance.isMatching) {	// 첫 길드전 입장일때
			enemyGuildObj.SetActive(false);
			guildScoreLab.text = string.Format("{0} -{1} -{2}", localHelper.GetWord(1), localHelper.GetWord(2), localHelper.GetWord(3));
			int maxCount = BasisType.GUILD_BATTLE_PLAY_MAX.GetInt(-1);
			enterCountLab.text = string.Format("{0}/{1}", maxCount, maxCount);
		} else {
			enemyGuildObj.SetActive(true);
			guildScoreLab.text = string.Format("{0} {1}{2} {3}{4}", localHelper.GetWord(1),
																	guildInfoData.win, localHelper.GetWord(2),
																	guildInfoData.lose, localHelper.GetWord(3));
			enemyGuildName.text = guildBattleData.enemyName;
			enemyGuildPicTex.ItemIcon("Guild" + guildBattleData.enemyEmblemId);
			enemyGuildScoreLab.text = string.Format("{0} {1}{2} {3}{4}", localHelper.GetWord(1),
																			guildBattleData.enemyWin, localHelper.GetWord(2),
																			guildBattleData.enemyLose, localHelper.GetWord(3));
			
			int totalCount = BasisType.GUILD_BATTLE_PLAY_MAX.GetInt(-1);
			// Remaining plays are the maximum minus the battles already fought: with a maximum of
			// 5 and battleCount 2 the label reads "3/5".
			enterCountLab.text = string.Format("{0}/{1}", totalCount - guildBattleData.battleCount, totalCount);
		}
	}
	#endregion
	
	#region GUILD_INFO
	// 길드 정보 초기화
	private void Awake_GuildInfo()
	{
		// Transform.Find returns null for a path the prefab lacks, so renaming any of these
		// children makes the following .gameObject or GetComponent call throw.
		Transform backInfoTran = transform.Find("Back_Info");
		
		managerButtonObj = backInfoTran.Find("Notice/Button_Manage").gameObject;
		noticeLab = backInfoTran.Find("Notice/Info/Label").GetComponent<UILabel>();
		guildLevelLab = backInfoTran.Find("Grid/Container 0/Label").GetComponent<UILabel>();
		guildRankLab = backInfoTran.Find("Grid/Container 1/Label").GetComponent<UILabel>();
		guildMemberLab = backInfoTran.Find("Grid/Container 2/Label").GetComponent<UILabel>();
		guildPointLab = backInfoTran.Find("Grid/Container 3/Label").GetComponent<UILabel>();
		
		// The list view pulls its row count and row contents through these callbacks, so
		// memberList must be assigned before guildMemberView.Init is called.
		guildMemberView.OnUpdateItem = OnUpdateItem;
		guildMemberView.OnGetItemCount = OnGetItemCount;
	}
	
	// 길드 맴버 리스트
	public void OnUpdateItem(int index, GameObject go)
	{
		GuildMemberHelper helper = go.GetComponent<GuildMemberHelper>();
		
	}
	
	// UI 맴버 리스트 갯수 반환
	public int OnGetItemCount()
	{
		// Reads the list copied from GuildData in ShowWindow; it is empty until the first
		// successful request.
		return memberList.Count;
	}
	
	// 길드 공지 수정
	public void ChangeGuildNotice(string notice)
	{
		// Only the local copy and the label change here; this method sends no request.
		guildInfoData.notice = notice;
		noticeLab.text = notice;
	}
	#endregion
	
	#region GUILD_BATTLE
	// 길드 대결 초기화
	private void Awake_GuildBattle()
	{
		Transform backBattleTran = transform.Find("Back_Battle");
		
		guildName = backBattleTran.Find("Info/Guild_Ally/Name/Label").GetComponent<UILabel>();
		guildPicTex = backBattleTran.Find("Info/Guild_Ally/Icon/Texture").GetComponent<UITexture>();
		guildScoreLab = backBattleTran.Find("Info/Guild_Ally/Score/Label").GetComponent<UILabel>();
		
		// The enemy root is kept as a GameObject so RenewGuildInfo can hide the whole panel when
		// no match exists.
		enemyGuildObj = backBattleTran.Find("Info/Guild_Enemy").gameObject;
		enemyGuildName = backBattleTran.Find("Info/Guild_Enemy/Name/Label").GetComponent<UILabel>();
		enemyGuildPicTex = backBattleTran.Find("Info/Guild_Enemy/Icon/Texture").GetComponent<UITexture>();
		enemyGuildScoreLab = backBattleTran.Find("Info/Guild_Enemy/Score/Label").GetComponent<UILabel>();
		
		enterCountLab = backBattleTran.Find("Button_Battle/Count").GetComponent<UILabel>();
	}
	#endregion
	
	#region TOP_BUTTON_ACTION
	// 창 닫기 버튼 이벤트
	public void CloseButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.DestroyUI();
		// After the guild UI is destroyed, the town window is shown again only when the loaded
		// scene is named "Lobby".
		if(Application.loadedLevelName == "Lobby") {
			TownUIManager.Instance.townWindow.SetActive(true);
		}
	}
	
	// 창 설명 버튼 이벤트
	public void HelpButtonClick()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73025);
	}
	#endregion
	
	#region GUILD_INFO_ACTION
	// 길드 관리 버튼 이벤트
	public void GuildManageButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.guildManageWindow.ShowWindow();
	}
	
	// 랭크 버튼 이벤트
	public void RankButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.guildRankWindow.ShowWindow();
	}
	
	// 기부 버튼 이벤트
	public void DonationButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.donationWindow.ShowWindow();
	}
	
	// 게시판 버튼 이벤트
	public void BoardButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.boardWindow.ShowWindow();
	}
	
	// 히스토리 버튼 이벤트
	public void HistoryButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.historyWindow.ShowWindow();
	}
	
	// 모두 보내기 버튼 이벤트
	public void AllSendButtonClick()
	{
		if(GuildData.Instance.IsExitGuild()) {
			return;
		}
		
		// 서버 요청
		ISFSObject sfsObject = new SFSObject();
		sfsObject.PutInt("1", 0);
		sfsObject.PutByte("2", (byte)1);
		
		Protocol.SendHeartToGuildMember.Send(sfsObject, (bool isSuccess, SFSObject sfsObj, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				int heartCount = sfsObj.GetInt("1");
				int totalCount = sfsObj.GetInt("2");
				// Honor is set to the server's total in key "2" and is not computed locally.
				NonCreateSingleton<GameKeyManager>.Instance.SetHonorPoint(totalCount);
				SendHeartToGuildMemberAllComplete();
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	
	// 모두 보내기 성공시 처리
	private void SendHeartToGuildMemberAllComplete()
	{
		int count = memberList.Count;
		for(int i = 0; i < count; i++) {
			// Only members whose cooldown has already expired get a new expiry of now plus
			// GUILD_MEMBER_HONOR_TRADE_COOLTIME seconds. With a 3600-second cooldown and CurTime
			// 10:00, a member at 09:00 moves to 11:00, while one at 10:30 keeps that time.
			if(NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > memberList[i].honorTime.Ticks) {
				memberList[i].honorTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.AddSeconds(BasisType.GUILD_MEMBER_HONOR_TRADE_COOLTIME.GetInt(-1));
			}
		}
		
		// With ten or more members the view refreshes its existing rows; with fewer it is rebuilt
		// through Init.
		if(count >= 10) {
			guildMemberView.Refresh();
		} else {
			guildMemberView.Init();
		}
	}
	
	// 모두 받기 버튼 이벤트
	public void AllReceiveButtonClick()
	{
		// 서버 요청
		ISFSObject sfsObject = new SFSObject();
		sfsObject.PutInt("1", 0);
		sfsObject.PutByte("2", (byte)1);
		
		Protocol.ReceiveHeartFromGuildMember.Send(sfsObject, (bool isSuccess, SFSObject sfsObj, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				int heartCount = sfsObj.GetInt("1");
				int totalCount = sfsObj.GetInt("2");
				NonCreateSingleton<GameKeyManager>.Instance.SetHonorPoint(totalCount);
				ReceiveHeartFromGuildMemberAllComplete();
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	
	// 모두 받기 성공(Heart:완료, Normal:성공)시 처리
	private void ReceiveHeartFromGuildMemberAllComplete()
	{
		int count = memberList.Count;
		for(int i = 0; i < count; i++) {
			// Every cached member is set to honorState 1 whatever its previous state, then the
			// list redraws by the same ten-row rule used after sending.
			memberList[i].honorState = 1;
		}
		
		if(count >= 10) {
			guildMemberView.Refresh();
		} else {
			guildMemberView.Init();
		}
	}
	
	// 버프 버튼 이벤트
	public void BuffButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.guildBuffWindow.ShowWindow();
	}
	#endregion
	
	#region GUILD_BATTLE_ACTION
	// 상점 버튼 이벤트
	public void ShopButtonClick()
	{
		BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Guild);
	}
	
	// 던전 버튼 이벤트
	public void DungeonButtonClick()
	{
		BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Dungeon);
	}
	
	// 길드 대결 버튼 이벤트
	public void GuildBattleButtonClick()
	{
		if(GuildData.Instance.IsExitGuild()) {
			return;
		}
		
		// Before a first match exists the server is not asked; a message popup is shown instead.
		if(!GuildData.Instance.isMatching) {	// 처음 길드전 입장일때
			BasisPopupUIManager.Instance.ShowMessagePopup(83102);
			return;
		}
		
		// Equality with GUILD_BATTLE_PLAY_MAX means no plays remain, the case where
		// RenewGuildInfo's entry counter reads "0/N".
		if(guildBattleData.battleCount == BasisType.GUILD_BATTLE_PLAY_MAX.GetInt(-1)) {
			BasisPopupUIManager.Instance.ShowMessagePopup(83097);
			return;
		}
		
		// 서버 요청
		ISFSObject sfsObject = new SFSObject();
		sfsObject.PutInt("1", guildBattleData.enemyId);
		
		Protocol.StartGuildBattle.Send(sfsObject, (bool isSuccess, SFSObject sfsObj, Protocol code, ReturnCode result) =>
		{
			if(isSuccess) {
				TeamBuffDataHelper.Instance.CheckTeamBuff(-1); //팀버프 셋팅코드
				
				//조합버프 검사
				CombinationBuffDataHelper.Instance.CheckHeroCollection();
				
				PVPUserDataObject userDataObject = new PVPUserDataObject();
				// Key "6" holds the opponent's data, parsed into a PVPUserDataObject and handed to
				// GameDataManager's enemyUser.
				userDataObject.Parse(sfsObj.GetSFSObject("6"));
				GameDataManager.Instance.enemyUser.SetPvPUser(userDataObject);
				
				StartGuildBattleComplete();
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
	
	// 길드 대결 시작 성공시 처리
	private void StartGuildBattleComplete()
	{
		// The multiplayer guild town is left before the game type and the dungeon are set for the
		// new scene.
		NonCreateSingleton<MultiManager>.Instance.GuildTownExit();
		
		NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;
		// 길드 대결 던전 입장 
		NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57800];
		// The guild town, guild and town UIs are all torn down before the map load starts.
		BaseUIManager<GuildTownUIManager>.Instance.DestroyUI();
		BaseUIManager<GuildUIManager>.Instance.DestroyUI();
		TownUIManager.Instance.DestotryUI();
		LoadingManager.Load(NonCreateSingleton<GameManager>.Instance.dungeonInfo.Map, LoaingType.Basic);
	}
	#endregion
}
