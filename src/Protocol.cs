/*
 * Sets up a fixed registry of server commands. Each static readonly Protocol field is built once
 * during static initialisation. The private constructor stores the field's connector, command
 * number, display name and flags, then files the instance in a shared table keyed by number.
 * GetProtocol turns an incoming command number back into its instance and returns null when no
 * entry uses that number. Send hands the stored connector, number and flags, plus an optional SFS
 * object payload, to NetworkManager.Instance. The second Send overload can first attach a handler
 * in NetworkManager's eventDic. The table must exist before the first entry is constructed.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using System;

/// <summary>
/// 서버와 연결해서 처리할 프로토콜 목록. Request는 보낼때 정보를 주는 명령. Response는 받을때 정보를 준다. 같은 번호의 프로토콜인 경우 사용 방법이 다르니 주의. 
/// </summary>
public sealed class Protocol
{
	/// <summary>
	/// This is the number-to-instance lookup, and only the constructor fills it. It is declared
	/// above every static Protocol field because static field initialisers run in textual order. If
	/// it were moved below them, the first constructor call would find it still null and the
	/// class's static initialisation would throw.
	/// </summary>
	static Dictionary<int, Protocol> ProtocolTable = new Dictionary<int, Protocol>();

	/// <summary>
	/// This field is shared by every protocol rather than held per instance. It starts as null, so
	/// any code that raises it must check for null first.
	/// </summary>
	public static Action ServerCallbackEvent = null;

	/// <summary>
	/// Selects which connection NetworkManager.Send uses for this command. Both Send overloads
	/// forward it unchanged.
	/// </summary>
	public readonly ConnectorType ConType;  // 통신 방식 

	/// <summary>
	/// Used for display only, through ToString. Several entries share the same text (95 and 256,
	/// 116 and 117, 126 and 184, 170 and 171), so use GetCommend wherever commands must be told
	/// apart.
	/// </summary>
	private readonly string Name;           // 프로토콜 이름

	/// <summary>
	/// This number is sent to the server and is also the key in ProtocolTable. Outside code can
	/// read it only through GetCommend.
	/// </summary>
	private readonly int commend;           // 프로토콜 번호

	/// <summary>
	/// Copied from the constructor's isShowLoading argument. Both Send overloads pass it to
	/// NetworkManager.Send on every call.
	/// </summary>
	public readonly bool IsResponseRequired; // 서버 요청에 대한 대기 여부

	public readonly bool IsResponse; // 대기 여부 Response

	/// <summary>
	/// Copied from isUDP. Of all the entries below, only UseBuffItem sets it to true.
	/// </summary>
	public readonly bool IsUDP; // 대기 여부 UDP. 사용하지 않음

	/// <summary>
	/// Copied from isErrorReturn. Only EnterTownRoomWithFriend, GetSecretShopInfo, CheckAuthAccount
	/// and LinkAuthAccount are created with false.
	/// </summary>
	public readonly bool IsErrorReturn; // 에러 리턴이 있는지 여부

	/// <summary>
	/// 서버와 연결해서 처리할 프로토콜 목록을 설정. 프로그램 종료때까지 유지됨
	/// </summary>
	/// <param name="conType">
	/// 전송에 사용할 통신 방식입니다.
	/// </param>
	/// <param name="commend">
	/// 서버에 설정된 프로토콜 번호를 입력해 주세요. 나중에 GetProtocol을 통해 해당 프로토콜을 다시 찾아 사용할 수 있습니다.
	/// </param>
	/// <param name="name">
	/// 기획서에 표시되는 이름을 입력해 주시면 됩니다. 참고로 해당 이름이 변경되어도 시스템상 문제는 없습니다.
	/// </param>
	/// <param name="isShowLoading">
	/// 서버 요청에 대한 응답을 기다릴지 여부입니다.
	/// </param>
	/// <param name="isUDP">
	/// UDP 프로토콜인지 여부입니다. 전송 방식은 Send의 udpOverride로 정해집니다.
	/// </param>
	/// <param name="isErrorReturn">
	/// 서버 플러그인에서 요청에 대한 이상이 있는 경우 이에 대해 응답이 필요한 프로토콜인지에 대한 여부입니다. (대부분 패킷에 버전 체크와 보안 체크가 있으면 true로 설정해 주세요.)
	/// </param>
	private Protocol(ConnectorType conType, int commend, string name, bool isShowLoading = true, bool isUDP = false, bool isErrorReturn = true)
	{
		// The constructor only copies its arguments into readonly fields and registers the
		// instance. It validates nothing, so a zero or negative number or a null name is stored
		// exactly as given.
		ConType = conType;
		this.commend = commend;
		Name = name;
		IsResponseRequired = isShowLoading;
		IsUDP = isUDP;
		IsErrorReturn = isErrorReturn;
		// Duplicate numbers are not rejected. The first instance built with a number stays in the
		// table, and later ones are left out of it but stay usable through their own static field.
		// Without this check, Dictionary.Add would throw on the second duplicate and abort static
		// initialisation of the whole class.
		if (ProtocolTable.ContainsKey(commend) == false)
		{
			ProtocolTable.Add(commend, this);
		}
	}
	// 이하 변수 만들때 이곳에 넣어주시면 됩니다.

	/// <summary>
	/// 서버 연결 통신 확인용 테스트 패킷
	/// Connect to the server check test packet
	/// </summary>
	public static readonly Protocol SendTestTextMessage = new Protocol(ConnectorType.Game, 1, "SendTestTextMessage", false, false, true);
    /// <summary>
    /// This entry and the others numbered 2 to 8 are created with isShowLoading false, so
    /// NetworkManager.Send receives IsResponseRequired false for them. From EnterDungeon (9)
    /// onward, most entries pass true.
    /// </summary>
    public static readonly Protocol RequestGameServerInfo = new Protocol(ConnectorType.Game, 2, "게임 서버 목록", false, false, true);
    public static readonly Protocol REQUEST_PING = new Protocol(ConnectorType.Game, 3, "핑퐁", false, false, true);
    public static readonly Protocol LoginInfo = new Protocol(ConnectorType.Game, 4, "LoginInfo", false, false, true);
    /// <summary>
    /// This is the only entry bound to ConnectorType.Login; every other entry in the table uses
    /// ConnectorType.Game. Both Send overloads therefore route this command through the Login
    /// connector.
    /// </summary>
    public static readonly Protocol LoginServerInfo = new Protocol(ConnectorType.Login, 5, "게임서버 접속 정보", false, false, true);
    public static readonly Protocol NOTICE_MESSAGE = new Protocol(ConnectorType.Game, 6, "NOTICE_MESSAGE", false, false, true);
    public static readonly Protocol ResourceChange = new Protocol(ConnectorType.Game, 7, "리소스 버전 변경", false, false, true);
    public static readonly Protocol GetLoginUserInfo = new Protocol(ConnectorType.Game, 8, "유저 정보", false, false, true);
    /// <summary>
    /// This is the first entry in the table that passes isShowLoading true, so IsResponseRequired
    /// is true whenever it is sent.
    /// </summary>
    public static readonly Protocol EnterDungeon = new Protocol(ConnectorType.Game, 9, "던전 방 접속 요청", true, false, true);
    public static readonly Protocol ExitDungeon = new Protocol(ConnectorType.Game, 10, "던전 방 접속종료 요청", true, false, true);
    public static readonly Protocol UpdateItem = new Protocol(ConnectorType.Game, 11, "업데이트 아이템", true, false, true);
    public static readonly Protocol UpdateKey = new Protocol(ConnectorType.Game, 12, "업데이트 열쇠", true, false, true);
    public static readonly Protocol UserNameChange = new Protocol(ConnectorType.Game, 13, "닉네임 변경 요청", true, false, true);
    public static readonly Protocol ChangeHeroSetting = new Protocol(ConnectorType.Game, 14, "영웅 세팅 변경", true, false, true);
    public static readonly Protocol ChangeCurrentHeroSettingIdx = new Protocol(ConnectorType.Game, 15, "영웅 탭 셋팅 변경", true, false, true);
    public static readonly Protocol ChangeSupportHero = new Protocol(ConnectorType.Game, 16, "ChangeSupportHero", true, false, true);
    public static readonly Protocol UserLevelUp = new Protocol(ConnectorType.Game, 17, "UserLevelUp", true, false, true);
    public static readonly Protocol SetHeroEquip = new Protocol(ConnectorType.Game, 18, "장비 변경", true, false, true);
    /// <summary>
    /// Number 19 breaks the surrounding run: it is registered with isShowLoading false, while 18
    /// and 20 on either side pass true.
    /// </summary>
    public static readonly Protocol ReadMailAndGetGift = new Protocol(ConnectorType.Game, 19, "우편물 받기", false, false, true);
    public static readonly Protocol GetMailList = new Protocol(ConnectorType.Game, 20, "우편물 리스트 요청", true, false, true);
    public static readonly Protocol UserReceivedNewMail = new Protocol(ConnectorType.Game, 21, "UserReceivedNewMail", true, false, true);
    public static readonly Protocol CancelDungeon = new Protocol(ConnectorType.Game, 22, "던전 포기", true, false, true);
    /// <summary>
    /// Number 24 is left unassigned after this entry, so GetProtocol(24) returns null.
    /// </summary>
    public static readonly Protocol CompleteItemPiece = new Protocol(ConnectorType.Game, 23, "조각으로 아이템 교환", true, false, true);
	//protocol Reserve
	public static readonly Protocol ResetConquer = new Protocol(ConnectorType.Game, 25, "ResetConquer", true, false, true);
	/// <summary>
	/// Numbers 25 to 39 form an unbroken run that all pass isShowLoading true, isUDP false and
	/// isErrorReturn true.
	/// </summary>
	public static readonly Protocol ConquerStage = new Protocol(ConnectorType.Game, 26, "소탕", true, false, true);
	public static readonly Protocol SetTitle = new Protocol(ConnectorType.Game, 27, "타이틀 변경", true, false, true);
	public static readonly Protocol PickItem = new Protocol(ConnectorType.Game, 28, "PickItem", true, false, true);
	public static readonly Protocol GetLoginBonusReward = new Protocol(ConnectorType.Game, 29, "로그인보상", true, false, true);
	public static readonly Protocol HeroUpgrade = new Protocol(ConnectorType.Game, 30, "영웅강화", true, false, true);
	public static readonly Protocol ConquerInfinityTower = new Protocol(ConnectorType.Game, 31, "무한의탑 자동반복", true, false, true);
    public static readonly Protocol HeroDecompose = new Protocol(ConnectorType.Game, 32, "영웅분해", true, false, true);
    public static readonly Protocol HeroTranscend = new Protocol(ConnectorType.Game, 33, "영웅초월", true, false, true);
    public static readonly Protocol HeroEvolute = new Protocol(ConnectorType.Game, 34, "영웅진화", true, false, true);
    public static readonly Protocol SetLeaderHero = new Protocol(ConnectorType.Game, 35, "리더 영웅 변경", true, false, true);
    public static readonly Protocol EquipUpgrade = new Protocol(ConnectorType.Game, 36, "장비강화", true, false, true);
    public static readonly Protocol EquipEvolute = new Protocol(ConnectorType.Game, 37, "장비진화", true, false, true);
    public static readonly Protocol EquipDecompose = new Protocol(ConnectorType.Game, 38, "장비분해", true, false, true);
    public static readonly Protocol ResetDaily = new Protocol(ConnectorType.Game, 39, "ResetDaily", true, false, true);
	// Reserve protocol
	public static readonly Protocol RelatedUserDisconnect = new Protocol(ConnectorType.Game, 40, "RelatedUserDisconnect", true, false, true);  // 다중 로그인 발생했을때 사용되는 로직입니다.

	//protocol Reserve
	public static readonly Protocol GetBattleRanking = new Protocol(ConnectorType.Game, 41, "PVP 랭킹 받아오기", true, false, true);
    public static readonly Protocol StartPVPBattle = new Protocol(ConnectorType.Game, 42, "PVP 시작하기", true, false, true);
    public static readonly Protocol StartRandomPVPBattle = new Protocol(ConnectorType.Game, 43, "랜덤 대전 매칭", true, false, true);
    public static readonly Protocol GetUserSettingInfo = new Protocol(ConnectorType.Game, 44, "GetUserSettingInfo", true, false, true);

    /// <summary>
    /// Numbers 45 to 61 continue without gaps, each with the same flags: wait true, UDP false,
    /// error return true.
    /// </summary>
    public static readonly Protocol FinishPVPBattle = new Protocol(ConnectorType.Game, 45, "PVP 결과", true, false, true);
    public static readonly Protocol GetFriendRequestList = new Protocol(ConnectorType.Game, 46, "친구요청 목록 가져오기", true, false, true);
    public static readonly Protocol SendFriendRequest = new Protocol(ConnectorType.Game, 47, "친구 요청하기", true, false, true);
    public static readonly Protocol InviteToBattle = new Protocol(ConnectorType.Game, 48, "InviteToBattle", true, false, true);
    public static readonly Protocol GetFriendList = new Protocol(ConnectorType.Game, 49, "친구 목록 가져오기", true, false, true);
    public static readonly Protocol RespondToFriendRequest = new Protocol(ConnectorType.Game, 50, "친구요청 수락/거절", true, false, true);
    public static readonly Protocol SetSpecialFriend = new Protocol(ConnectorType.Game, 51, "특별 친구 세팅", true, false, true);
    public static readonly Protocol DeleteFriend = new Protocol(ConnectorType.Game, 52, "친구 삭제", true, false, true);
    public static readonly Protocol GetSpecialFriendStatus = new Protocol(ConnectorType.Game, 53, "특별 친구 목록 가져오기", true, false, true);
    public static readonly Protocol GetRecommendedFriendList = new Protocol(ConnectorType.Game, 54, "추천 친구 목록 가져오기", true, false, true);
    public static readonly Protocol SendHeartToFriend = new Protocol(ConnectorType.Game, 55, "명예 보내기(개인)", true, false, true);
    public static readonly Protocol ReceiveHeartFromFriend = new Protocol(ConnectorType.Game, 56, "명예 받기(개인)", true, false, true);
    public static readonly Protocol CancleFriendRequest = new Protocol(ConnectorType.Game, 57, "친구 요청 취소", true, false, true);
    public static readonly Protocol SendHeartToAll = new Protocol(ConnectorType.Game, 58, "명예 모두 보내기", true, false, true);

    public static readonly Protocol SearchForFriend = new Protocol(ConnectorType.Game, 59, "친구 찾기", true, false, true);
    public static readonly Protocol DeleteSpecialFriend = new Protocol(ConnectorType.Game, 60, "특별 친구 삭제", true, false, true);
    public static readonly Protocol GetSpecialFriendReward = new Protocol(ConnectorType.Game, 61, "특수친구 보상받기", true, false, true);


    /// <summary>
    /// Guild commands begin here at 62. The numbers run consecutively through 82, with some blank
    /// lines between groups that skip no numbers.
    /// </summary>
    public static readonly Protocol CreateGuild = new Protocol(ConnectorType.Game, 62, "길드 생성", true, false, true);

    public static readonly Protocol GetGuildList = new Protocol(ConnectorType.Game, 63, "추천 길드 리스트", true, false, true);
    public static readonly Protocol GetMyGuildInfo = new Protocol(ConnectorType.Game, 64, "내 길드 정보", true, false, true);
    public static readonly Protocol GetGuildHistory = new Protocol(ConnectorType.Game, 65, "길드 히스토리 리스트", true, false, true);

    public static readonly Protocol SendGuildJoinRequest = new Protocol(ConnectorType.Game, 66, "길드가입 요청", true, false, true);
    public static readonly Protocol GetMyGuildRequestList = new Protocol(ConnectorType.Game, 67, "가입 신청한 길드 리스트", true, false, true);
    public static readonly Protocol GetGuildRequestList = new Protocol(ConnectorType.Game, 68, "길드 가입신청한 유저 목록", true, false, true);

    public static readonly Protocol SetGuildNotice = new Protocol(ConnectorType.Game, 69, "SetGuildNotice", true, false, true);
    public static readonly Protocol GetGuildMemberList = new Protocol(ConnectorType.Game, 70, "GetGuildMemberList", true, false, true);


    public static readonly Protocol SendHeartToGuildMember = new Protocol(ConnectorType.Game, 71, "길드원에게 하트 보내기", true, false, true);
    public static readonly Protocol ReceiveHeartFromGuildMember = new Protocol(ConnectorType.Game, 72, "길드원에게 하트 수령", true, false, true);
    public static readonly Protocol ReceiveHeartFromGuildMemberAll = new Protocol(ConnectorType.Game, 73, "ReceiveHeartFromGuildMemberAll", true, false, true);


    public static readonly Protocol RespondToGuildRequest = new Protocol(ConnectorType.Game, 74, "길드 가입 요청 수락/거절", true, false, true);
    public static readonly Protocol ExitGuild = new Protocol(ConnectorType.Game, 75, "길드 탈퇴", true, false, true);
    public static readonly Protocol CancelJoinRequest = new Protocol(ConnectorType.Game, 76, "길드 가입신청 취소", true, false, true);

    public static readonly Protocol PromoteToGuildMaster = new Protocol(ConnectorType.Game, 77, "PromoteToGuildMaster", true, false, true);

    public static readonly Protocol WriteToGuildBoard = new Protocol(ConnectorType.Game, 78, "길드 게시판 쓰기", true, false, true);
    public static readonly Protocol GetGuildBoardList = new Protocol(ConnectorType.Game, 79, "길드 게시판 목록 불러오기", true, false, true);
    public static readonly Protocol DeleteGuildBoard = new Protocol(ConnectorType.Game, 80, "DeleteGuildBoard", true, false, true);

    public static readonly Protocol GetGuildRanking = new Protocol(ConnectorType.Game, 81, "길드 랭킹 불러오기", true, false, true);

    public static readonly Protocol GuildContribute = new Protocol(ConnectorType.Game, 82, "길드 기부", true, false, true);

    /// <summary>
    /// Number 83 is unassigned between GuildContribute (82) and this entry (84), so GetProtocol(83)
    /// returns null.
    /// </summary>
    public static readonly Protocol StartGuildBattle = new Protocol(ConnectorType.Game, 84, "길드전 시작", true, false, true);
    public static readonly Protocol FinishGuildBattle = new Protocol(ConnectorType.Game, 85, "길드전 완료", true, false, true);

    public static readonly Protocol SendHeartToGuildMemberAll = new Protocol(ConnectorType.Game, 86, "SendHeartToGuildMemberAll", true, false, true);

    public static readonly Protocol ExpelUserFromGuild = new Protocol(ConnectorType.Game, 87, "ExpelUserFromGuild", true, false, true);  // 길드마스터 강제 탈퇴 시킬수 있음
    public static readonly Protocol DeleteGuild = new Protocol(ConnectorType.Game, 88, "DeleteGuild", true, false, true);

    public static readonly Protocol StartGuildDungeon = new Protocol(ConnectorType.Game, 89, "길드던전 시작", true, false, true);
    public static readonly Protocol EndGuildDungeon = new Protocol(ConnectorType.Game, 90, "길드던전 완료", true, false, true);

	public static readonly Protocol SetGuildOption = new Protocol(ConnectorType.Game, 91, "SetGuildOption", true, false, true);

	/// <summary>
	/// Registered with isShowLoading true, unlike ResourceChange (7), which passes false.
	/// </summary>
	public static readonly Protocol ResourceVersion = new Protocol(ConnectorType.Game, 92, "리소스 버전 체크", true, false, true);

    public static readonly Protocol ShopList = new Protocol(ConnectorType.Game, 93, "상점 리스트", true, false, true);
    public static readonly Protocol ShopListReset = new Protocol(ConnectorType.Game, 94, "상점 품목 리셋", true, false, true);
    public static readonly Protocol ShopBuyProduct = new Protocol(ConnectorType.Game, 95, "상점 품목 구매", true, false, true);

    /// <summary>
    /// Registered with isShowLoading false, while the shop entries 93 to 95 just above it pass
    /// true.
    /// </summary>
    public static readonly Protocol FishinResult = new Protocol(ConnectorType.Game, 96, "낚시 뽑기", false, false, true);

    public static readonly Protocol GetGuildBuffInfo = new Protocol(ConnectorType.Game, 97, "길드 버프 정보받기", true, false, true);
    public static readonly Protocol UpgradeGuildBuff = new Protocol(ConnectorType.Game, 98, "길드 버프 강화하기", true, false, true);

    public static readonly Protocol GetChpaterClearReward = new Protocol(ConnectorType.Game, 99, "월드맵 보상 받기", true, false, true);



    /// <summary>
    /// Numbers 100 to 104 pass isShowLoading true. The two chat entries that follow, 105 and 106,
    /// pass false.
    /// </summary>
    public static readonly Protocol DailyDungeonInfo = new Protocol(ConnectorType.Game, 100, "매일 던전 정보", true, false, true);
    public static readonly Protocol ChallengeModeInfo = new Protocol(ConnectorType.Game, 101, "도전모드 정보", true, false, true);
    public static readonly Protocol ChapterStageList = new Protocol(ConnectorType.Game, 102, "모험모드 정보", true, false, true);
    public static readonly Protocol TutorialProgress = new Protocol(ConnectorType.Game, 103, "튜토리얼 진행", true, false, true);
    public static readonly Protocol GetGuildContributeInfo = new Protocol(ConnectorType.Game, 104, "길드 기부 정보", true, false, true);
    public static readonly Protocol JoinChattingRoom = new Protocol(ConnectorType.Game, 105, "채팅룸 입장", false, false, true);
	/// <summary>
	/// By its name, one number covers both sending and receiving. The class summary warns that one
	/// number can mean a request in one direction and a response in the other.
	/// </summary>
	public static readonly Protocol SendChattingMessage = new Protocol(ConnectorType.Game, 106, "채팅 메세지 보내기& 받기", false, false, true);

    public static readonly Protocol PvPHistory = new Protocol(ConnectorType.Game, 107, "PVP 기록보기", true, false, true);

    public static readonly Protocol WorldBossInfo = new Protocol(ConnectorType.Game, 108, "월드보스 정보", true, false, true);

    public static readonly Protocol StartWorldBossBattle = new Protocol(ConnectorType.Game, 109, "월드보스 전투 시작", true, false, true);
    public static readonly Protocol EndWorldBossBattle = new Protocol(ConnectorType.Game, 110, "월드 보스 전투 종료", true, false, true);

	/// <summary>
	/// Number 111 is registered with isShowLoading false, while its neighbours 110 and 112 pass
	/// true.
	/// </summary>
	public static readonly Protocol EnterTown  = new Protocol(ConnectorType.Game, 111, "마을 입장 (로그인 보너스)", false, false, true);

	public static readonly Protocol PlayTimeBonusInfo = new Protocol(ConnectorType.Game, 112, "접속 보상 정보", true, false, true);
    public static readonly Protocol GetPlayTimeBonus = new Protocol(ConnectorType.Game, 113, "접속 보상 받기", true, false, true);

    public static readonly Protocol GetPlayInfo = new Protocol(ConnectorType.Game, 114, "유저 정보 보기 (상대방)", true, false, true);

    public static readonly Protocol MissionList = new Protocol(ConnectorType.Game, 115, "미션 목록", true, false, true);
    public static readonly Protocol MissionReward = new Protocol(ConnectorType.Game, 116, "미션 완료 보상 받기", true, false, true);
    public static readonly Protocol MissionCompleteReward = new Protocol(ConnectorType.Game, 117, "미션 완료 보상 받기", true, false, true);
    public static readonly Protocol MissionComplete = new Protocol(ConnectorType.Game, 118, "MissionComplete", true, false, true);

    /// <summary>
    /// Numbers 119 and 120 are not registered, so GetProtocol returns null for either. Numbering
    /// resumes here at 121.
    /// </summary>
    public static readonly Protocol MarbleInfo = new Protocol(ConnectorType.Game, 121, "마델린 마블 정보", true, false, true);
    public static readonly Protocol StartMarble = new Protocol(ConnectorType.Game, 122, "마블 던지기", true, false, true);

    public static readonly Protocol ShowHeroBBS = new Protocol(ConnectorType.Game, 123, "영웅 게시판 보기", true, false, true);
    public static readonly Protocol WriteHeroBBS = new Protocol(ConnectorType.Game, 124, "영웅 게시판 작성", true, false, true);
    public static readonly Protocol VoteHeroBBS = new Protocol(ConnectorType.Game, 125, "영웅 게시글 추천", true, false, true);

	/// <summary>
	/// Each guild room command from 126 to 130 passes isShowLoading false.
	/// </summary>
	public static readonly Protocol EnterGuildRoom = new Protocol(ConnectorType.Game, 126, "길드룸 입장", false, false, true);
	public static readonly Protocol JoinGuildRoomUser = new Protocol(ConnectorType.Game, 127, "길드룸 다른 유저 합류", false, false, true);
	public static readonly Protocol MoveGuildRoomUser = new Protocol(ConnectorType.Game, 128, "길드룸 이동 처리", false, false, true);
	public static readonly Protocol BroadCastGuildRoomUser = new Protocol(ConnectorType.Game, 129, "길드룸 유저 브로드캐스트", false, false, true);
	public static readonly Protocol ExitGuildRoomUser = new Protocol(ConnectorType.Game, 130, "길드룸 나가기 처리", false, false, true);


	/// <summary>
	/// Numbers 131 to 142 pass isShowLoading true again, after the guild room block above.
	/// </summary>
	public static readonly Protocol ManageGuild  = new Protocol(ConnectorType.Game, 131, "길드 관리", true, false, true);
	public static readonly Protocol ManageGuildMember  = new Protocol(ConnectorType.Game, 132, "길드원 관리", true, false, true);
	public static readonly Protocol ModifyGuildBBS = new Protocol(ConnectorType.Game, 133, "길드 게시글 수정 / 삭제", true, false, true);

	public static readonly Protocol SerchGuild  = new Protocol(ConnectorType.Game, 134, "길드 찾기", true, false, true);
	public static readonly Protocol GetGuildDungeonInfo  = new Protocol(ConnectorType.Game, 135, "길드 던전 정보", true, false, true);
	public static readonly Protocol GetPvPTierReward  = new Protocol(ConnectorType.Game, 136, "티어 보상 수령", true, false, true);
	public static readonly Protocol ChangeGuildInfo  = new Protocol(ConnectorType.Game, 137, "길드 정보 변경", true, false, true);

	public static readonly Protocol ReceiveAlaramaMessage  = new Protocol(ConnectorType.Game, 138, "채팅 알림메세지 수신", true, false, true);
	public static readonly Protocol ReceiveNoticeMessage  = new Protocol(ConnectorType.Game, 139, "채팅 공지메세지 수신", true, false, true);
	public static readonly Protocol UpdateNoticeMessage  = new Protocol(ConnectorType.Game, 140, "공지메세지 변경", true, false, true);

    public static readonly Protocol SetCombinationBuff = new Protocol(ConnectorType.Game, 141, "조합 버프 설정", true, false, true);

    public static readonly Protocol GetSimpleFriendList = new Protocol(ConnectorType.Game, 142, "친구 동행 팝업 (일반/공성전)", true, false, true);

	//PVP 친선전 프로토콜
    public static readonly Protocol PVPFriendly = new Protocol(ConnectorType.Game, 143, "친선전 요청", true, false, true); 
    /// <summary>
    /// Within the block from 143 to 149, only PVPFriendly (143) passes isShowLoading true. This
    /// entry and the rest through 149 pass false.
    /// </summary>
    public static readonly Protocol PVPFriendlyReceive = new Protocol(ConnectorType.Game, 144, "PVP 친선전 수신", false, false, true); 
	public static readonly Protocol PVPFriendlyCancel = new Protocol(ConnectorType.Game, 145, "친선전 요청 취소", false, false, true); 
    public static readonly Protocol PVPFriendlyAccept = new Protocol(ConnectorType.Game, 146, "친선전 요청 수락", false, false, true); 
    public static readonly Protocol PVPFriendlyReject = new Protocol(ConnectorType.Game, 147, "친선전 요청 거절", false, false, true); 
	public static readonly Protocol PVPFriendlyMatch = new Protocol(ConnectorType.Game, 148, "친선전 매칭완료", false, false, true); 
	public static readonly Protocol PVPFriendlyEnd = new Protocol(ConnectorType.Game, 149, "친선전 종료", false, false, true); 

	//멀티던전 관련 프로토콜
	public static readonly Protocol DungeonLoadComplete = new Protocol(ConnectorType.Game, 150, "멀티던전 로딩완료", true, false, true); 
	/// <summary>
	/// In the block from 150 to 157, only 150, 152 and 157 pass isShowLoading true. This entry and
	/// the others pass false.
	/// </summary>
	public static readonly Protocol DungeonRoomMove = new Protocol(ConnectorType.Game, 151, "멀티던전 이동", false, false, true); 
	public static readonly Protocol OutDungeonRoomUser = new Protocol(ConnectorType.Game, 152, "멀티던전 나가기", true, false, true); 
	public static readonly Protocol DungeonRoomOutResult = new Protocol(ConnectorType.Game, 153, "유저가 던전방에서 나감", false, false, true); 
	public static readonly Protocol DungeonRoomAttack = new Protocol(ConnectorType.Game, 154, "멀티던전 공격", false, false, true); 
	public static readonly Protocol DungeonRoomDotProc = new Protocol(ConnectorType.Game, 155, "던전방 도트 처리", false, false, true); 
	public static readonly Protocol DungeonRoomAIBroadcast = new Protocol(ConnectorType.Game, 156, "던전방 AI Broadcast", false, false, true); 
	public static readonly Protocol DungeonRoomAIChange = new Protocol(ConnectorType.Game, 157, "던전방 AI Change", true, false, true); 

	public static readonly Protocol SettingFriendlyBattle = new Protocol(ConnectorType.Game, 158, "친선전 옵션", false, false, true);

    /// <summary>
    /// Number 159 passes isShowLoading false, like the chat and buff commands 160 to 164 that
    /// follow.
    /// </summary>
    public static readonly Protocol BuyCashShopProduct = new Protocol(ConnectorType.Game, 159, "캐쉬상점 구매", false, false, true);

	public static readonly Protocol SendGuildChat = new Protocol(ConnectorType.Game, 160, "길드 채팅 메세지 보내기& 받기", false, false, true);
    public static readonly Protocol SendWisperChat = new Protocol(ConnectorType.Game, 161, "귓속말 보내기", false, false, true);
    public static readonly Protocol ReceiveWisperChat = new Protocol(ConnectorType.Game, 162, "귓속말 받음", false, false, true);

    public static readonly Protocol SetGuildBuff = new Protocol(ConnectorType.Game, 163, "길드 버프 받기", false, false, true);

	public static readonly Protocol AttackTrainingRabbit = new Protocol(ConnectorType.Game, 164, "훈련소 토끼 공격", false, false, true);

	public static readonly Protocol GetHeroDetailInfo  = new Protocol(ConnectorType.Game, 165, "영웅 정보 상세 보기", true, false, true); 

	public static readonly Protocol ChangeGuildRoomHero  = new Protocol(ConnectorType.Game, 166, "길드룸 내 영웅 변경", true, false, true); 

	public static readonly Protocol BroadCastChangeRoomHero = new Protocol(ConnectorType.Game, 167, "룸내 영웅 변경 알림", true, false, true);

	/// <summary>
	/// Numbers 168 to 176, covering the event and siege entries, all pass isShowLoading true.
	/// </summary>
	public static readonly Protocol GetGameEventList = new Protocol(ConnectorType.Game, 168, "이벤트 정보", true, false, true);
    public static readonly Protocol GetGameEventReward = new Protocol(ConnectorType.Game, 169, "이벤트 완료 보상", true, false, true);
	public static readonly Protocol TradePaymentEvent = new Protocol(ConnectorType.Game, 170, "이벤트 보상 받기 (물물교환)", true, false, true);
	public static readonly Protocol BuyVipPackageEvent = new Protocol(ConnectorType.Game, 171, "이벤트 보상 받기 (물물교환)", true, false, true);

	public static readonly Protocol SiegeMatch = new Protocol(ConnectorType.Game, 172, "공성전 매칭", true, false, true);
	public static readonly Protocol SiegeMatchCancel = new Protocol(ConnectorType.Game, 173, "공성전 매칭 취소", true, false, true);
	public static readonly Protocol SiegeMatchResult = new Protocol(ConnectorType.Game, 174, "공성전 매칭 완료", true, false, true);
	public static readonly Protocol SiegeNext = new Protocol(ConnectorType.Game, 175, "공성전 다음 스탭", true, false, true);
	public static readonly Protocol SiegeEnd = new Protocol(ConnectorType.Game, 176, "공성전 종료", true, false, true);

	/// <summary>
	/// CreateTownRoom (177) passes isShowLoading true. The town room entries 178 to 183 after it
	/// pass false.
	/// </summary>
	public static readonly Protocol CreateTownRoom = new Protocol(ConnectorType.Game, 177, "타운룸 생성", true, false, true);
	public static readonly Protocol EnterTownRoom = new Protocol(ConnectorType.Game, 178, "타운룸 입장", false, false, true);
	public static readonly Protocol JoinTownRoomUser = new Protocol(ConnectorType.Game, 179, "타운룸 다른 유저 합류", false, false, true);
	/// <summary>
	/// Number 181 is skipped after this entry, so GetProtocol(181) returns null.
	/// </summary>
	public static readonly Protocol MoveTownRoomUser = new Protocol(ConnectorType.Game, 180, "타운룸 이동 처리", false, false, true);
	//Reserve
	public static readonly Protocol ExitTownRoomUser = new Protocol(ConnectorType.Game, 182, "타운룸 나가기 처리", false, false, true);
	public static readonly Protocol ReConnectServerInfo = new Protocol(ConnectorType.Game, 183, "서버변경", false, false, true);

	public static readonly Protocol EnterGuildRoomWithKey = new Protocol(ConnectorType.Game, 184, "길드룸 입장", false, false, true);
	public static readonly Protocol HeroSkillLevelUp = new Protocol(ConnectorType.Game, 185, "영웅 스킬 레벨", true, false, true);
	public static readonly Protocol HeroTeamBuffLevelUp = new Protocol(ConnectorType.Game, 186, "팀버프 레벨업", true, false, true);
	/// <summary>
	/// Number 187 passes isShowLoading false, between the waiting entries 186 and 188.
	/// </summary>
	public static readonly Protocol DungeonBattleReadyComplete = new Protocol(ConnectorType.Game, 187, "던전 전투준비 완료", false, false, true);

	/// <summary>
	/// Numbers 188 to 208 form an unbroken run that all pass isShowLoading true.
	/// </summary>
	public static readonly Protocol GetHeroList = new Protocol(ConnectorType.Game, 188, "영웅 목록", true, false, true);
	public static readonly Protocol GetEquipmentsList = new Protocol(ConnectorType.Game, 189, "장비 목록", true, false, true);
	public static readonly Protocol GetHeroInfo = new Protocol(ConnectorType.Game, 190, "영웅 정보", true, false, true);
	public static readonly Protocol GetSettingHeroInfo = new Protocol(ConnectorType.Game, 191, "세팅된 영웅 목록 정보", true, false, true);
	public static readonly Protocol GetTitleList = new Protocol(ConnectorType.Game, 192, "명성 목록", true, false, true);
	public static readonly Protocol UpgradePet = new Protocol(ConnectorType.Game, 193, "펫 성장", true, false, true);
	public static readonly Protocol EvolutePet = new Protocol(ConnectorType.Game, 194, "펫 진화", true, false, true);
	public static readonly Protocol GetPetList = new Protocol(ConnectorType.Game, 195, "펫 목록", true, false, true);
	public static readonly Protocol GetPetInfo = new Protocol(ConnectorType.Game, 196, "펫 정보", true, false, true);
	public static readonly Protocol DecomposePet = new Protocol(ConnectorType.Game, 197, "펫 분해", true, false, true);

	public static readonly Protocol GetSeasonRanking = new Protocol(ConnectorType.Game, 198, "시즌 랭킹 보기", true, false, true);
	public static readonly Protocol GetBeforeSeasonRanking = new Protocol(ConnectorType.Game, 199, "지난 시즌 랭킹 정보", true, false, true);
	public static readonly Protocol GetSeasonRankingReward = new Protocol(ConnectorType.Game, 200, "시즌 랭킹 보상 받기", true, false, true);
	public static readonly Protocol GetSeasonRankingInfo = new Protocol(ConnectorType.Game, 201, "시즌 정보", true, false, true);
	public static readonly Protocol GetBeforeSeasonRankingInfo = new Protocol(ConnectorType.Game, 202, "지난 시즌 정보", true, false, true);

	public static readonly Protocol GetAdventureProgressInfo = new Protocol(ConnectorType.Game, 203, "모험단 진행 정보", true, false, true);
	public static readonly Protocol GetPassiveSkill = new Protocol(ConnectorType.Game, 204, "패시브 스킬 가져오기", true, false, true);
	public static readonly Protocol StartAdventure = new Protocol(ConnectorType.Game, 205, "모험단 시작", true, false, true);
	public static readonly Protocol CancleAdventure = new Protocol(ConnectorType.Game, 206, "모험단 취소", true, false, true);
	public static readonly Protocol ComplteAdventure = new Protocol(ConnectorType.Game, 207, "모험단 완료", true, false, true);
	public static readonly Protocol SelectTraniningPassiveSkill = new Protocol(ConnectorType.Game, 208, "모험단 스킬 선택", true, false, true);

	/// <summary>
	/// Numbers 209 to 215 all pass isShowLoading false.
	/// </summary>
	public static readonly Protocol StartFishing = new Protocol(ConnectorType.Game, 209, "광장 낚시 시작", false, false, true);
	public static readonly Protocol EndFishing = new Protocol(ConnectorType.Game, 210, "광장 낚시 종료", false, false, true);
	public static readonly Protocol SendEmoticon = new Protocol(ConnectorType.Game, 211, "광장 이모티콘 보내기", false, false, true);
	public static readonly Protocol SendRoomChatting = new Protocol(ConnectorType.Game, 212, "타운룸 채팅", false, false, true);
    public static readonly Protocol CheckDamage = new Protocol(ConnectorType.Game, 213, "데미지 체크", false, false, true);

	public static readonly Protocol ChangeRoomHeroStatus = new Protocol(ConnectorType.Game, 214, "광장 영웅 상태 변경 (애니메이션)", false, false, true);

	public static readonly Protocol SettingUserPush = new Protocol(ConnectorType.Game, 215, "SettingUserPush", false, false, true);

	public static readonly Protocol CheckLineAccount = new Protocol(ConnectorType.Game, 216, "Guest계정에서 라인 연동시 기존 라인계정 존제여부 체크", false, false, true);
	/// <summary>
	/// This entry shares 216 with CheckLineAccount, which is initialised first and so keeps the
	/// table slot. GetProtocol(216) therefore returns CheckLineAccount, and this instance is
	/// reached only through its own field.
	/// </summary>
	public static readonly Protocol InvokeCombo = new Protocol(ConnectorType.Game, 216, "콤보 사용", false, false, true);

	/// <summary>
	/// Passes isShowLoading true but isErrorReturn false, a combination shared only with
	/// CheckAuthAccount and LinkAuthAccount.
	/// </summary>
	public static readonly Protocol EnterTownRoomWithFriend = new Protocol(ConnectorType.Game, 217, "광장 입장 (친구)", true, false, false);
	public static readonly Protocol EnterTownRoomWithKey = new Protocol(ConnectorType.Game, 218, "광장 입장 (룸키, 룸이름)", false, false, true);

	public static readonly Protocol DungeonRoomJoin = new Protocol(ConnectorType.Game, 219, "던전방 진입", true, false, true);

	public static readonly Protocol GetSevenDayReward = new Protocol(ConnectorType.Game, 220, "7일카드 보상 받기", true, false, true);
	public static readonly Protocol BuyDiaFund = new Protocol(ConnectorType.Game, 221, "루비펀드 구입", true, false, true);
	public static readonly Protocol RewardDiaFund = new Protocol(ConnectorType.Game, 222, "루비펀드 보상", true, false, true);
	public static readonly Protocol FristPaymentReward = new Protocol(ConnectorType.Game, 223, "첫결제 보상 받기", true, false, true);

	/// <summary>
	/// This is the only entry created with all three flags false: no wait, no UDP and no error
	/// return.
	/// </summary>
	public static readonly Protocol GetSecretShopInfo = new Protocol(ConnectorType.Game, 224, "비밀상점 정보", false, false, false);
	public static readonly Protocol BuySecretShopProduct = new Protocol(ConnectorType.Game, 225, "비밀의상점 구매", true, false, true);
	public static readonly Protocol Gasha = new Protocol(ConnectorType.Game, 226, "소환석 소환", true, false, true);

	public static readonly Protocol ChargeGashaGague = new Protocol(ConnectorType.Game, 227, "소환의문 소환게이지 충전", true, false, true);
	public static readonly Protocol GashaSummonGate = new Protocol(ConnectorType.Game, 228, "소환의문 소환 (영웅)", true, false, true);
	/// <summary>
	/// Number 229 passes isShowLoading false, unlike 227 and 228 just above.
	/// </summary>
	public static readonly Protocol GetGashaSummonGateInfo = new Protocol(ConnectorType.Game, 229, "소환의 문 금주의 영웅정보", false, false, true);

	public static readonly Protocol HeroTransendLevel = new Protocol(ConnectorType.Game, 230, "영웅 레벨 초월", true, false, true);

	public static readonly Protocol GetUserBookHeroInfo = new Protocol(ConnectorType.Game, 231, "획득한 영웅 정보", true, false, true);
	/// <summary>
	/// This entry shares 231 with GetUserBookHeroInfo, the line above, which keeps the table slot.
	/// GetProtocol(231) returns GetUserBookHeroInfo, and this instance is reached only through its
	/// field.
	/// </summary>
	public static readonly Protocol GetUserBookPetInfo = new Protocol(ConnectorType.Game, 231, "획득한 펫 정보", true, false, true);

	public static readonly Protocol DungeonRoomMonsterAIData = new Protocol(ConnectorType.Game, 232, "던전 몬스터 AI 데이터", true, false, true);
	public static readonly Protocol DungeonRoomResurrection = new Protocol(ConnectorType.Game, 233, "던전방 부활", true, false, true);

	public static readonly Protocol GashaLottoHero = new Protocol(ConnectorType.Game, 234, "영웅 복권", true, false, true);
	public static readonly Protocol RebirthHero = new Protocol(ConnectorType.Game, 235, "영웅 환생", true, false, true);

	public static readonly Protocol DungeonRoomChangeHero = new Protocol(ConnectorType.Game, 236, "던전방 영웅변경", true, false, true);
	public static readonly Protocol GetQuestClearReward = new Protocol(ConnectorType.Game, 237, "퀘스트 보상 받기", true, false, true);

	/// <summary>
	/// Number 238 passes isShowLoading false, between the waiting entries 237 and 239's group.
	/// </summary>
	public static readonly Protocol GenerateDeveloperPayload = new Protocol(ConnectorType.Game, 238, "구글 결제 코드 생성", false, false, true);

	public static readonly Protocol PartyRoomCreate = new Protocol(ConnectorType.Game, 239, "파티방 생성", false, false, true);
	public static readonly Protocol PartyRoomOpen = new Protocol(ConnectorType.Game, 240, "파티방 공개 설정", false, false, true);
	public static readonly Protocol PartyRoomChangeHero = new Protocol(ConnectorType.Game, 241, "파티방 영웅변경", false, false, true);
	/// <summary>
	/// In the party room block from 239 to 250, only 242, 243 and 244 pass isShowLoading true.
	/// </summary>
	public static readonly Protocol PartyRoomList = new Protocol(ConnectorType.Game, 242, "파티방 목록조회", true, false, true);
	public static readonly Protocol PartyRoomSearch = new Protocol(ConnectorType.Game, 243, "파티방 검색", true, false, true);
	public static readonly Protocol PartyRoomJoin = new Protocol(ConnectorType.Game, 244, "파티방 진입", true, false, true);
	public static readonly Protocol PartyRoomOut = new Protocol(ConnectorType.Game, 245, "파티방 나가기", false, false, true);
	public static readonly Protocol PartyRoomReady = new Protocol(ConnectorType.Game, 246, "파티방 준비 완료", false, false, true);
	public static readonly Protocol PartyRoomKick = new Protocol(ConnectorType.Game, 247, "파티방 추방", false, false, true);
	public static readonly Protocol PartyRoomInvite = new Protocol(ConnectorType.Game, 248, "파티방 초대", false, false, true);
	public static readonly Protocol PartyRoomInviteReject = new Protocol(ConnectorType.Game, 249, "파티방 초대 거절", false, false, true);
	public static readonly Protocol PartyRoomChat = new Protocol(ConnectorType.Game, 250, "파티방 채팅", false, false, true);
	public static readonly Protocol ChangeServerResult = new Protocol(ConnectorType.Game, 251, "서버 변경 필요", false, false, true);

	public static readonly Protocol GetChapterOccupationInfo = new Protocol(ConnectorType.Game, 252, "챕터 점령자 정보", true, false, true);
	public static readonly Protocol StartChapterOccupation = new Protocol(ConnectorType.Game, 253, "챕터 점령전 시작", true, false, true);
	public static readonly Protocol EndChapterOccupation = new Protocol(ConnectorType.Game, 254, "챕터 점령전 종료", true, false, true);
	public static readonly Protocol AlarmChaperOccupation = new Protocol(ConnectorType.Game, 255, "챕터 점령 알림", true, false, true);
	/// <summary>
	/// Number 257 after this entry is unassigned, so GetProtocol(257) returns null.
	/// </summary>
	public static readonly Protocol RubyShopBuyProduct = new Protocol(ConnectorType.Game, 256, "상점 품목 구매", true, false, true);

	//Reserve protocol ( 예약) ==> 사용해도 무방
	public static readonly Protocol ContinueWinCount = new Protocol(ConnectorType.Game, 258, "연승 유지", true, false, true);

	/// <summary>
	/// Numbers 259 to 261 pass isShowLoading false.
	/// </summary>
	public static readonly Protocol PartyRoomAutoJoin = new Protocol(ConnectorType.Game, 259, "파티방 자동 진입", false, false, true);
	public static readonly Protocol PartyRoomGameStart = new Protocol(ConnectorType.Game, 260, "파티방 게임 시작", false, false, true);
	public static readonly Protocol DungeonRoomMonsterSchedule = new Protocol(ConnectorType.Game, 261, "던전방 몬스터 스케줄 변동", false, false, true);

	public static readonly Protocol LinkLineAccount = new Protocol(ConnectorType.Game, 262, "라인 계정 연동", true, false, true);
	public static readonly Protocol LineFriendInvite = new Protocol(ConnectorType.Game, 263, "LineFriendInvite", true, false, true);
	public static readonly Protocol LineFriendInviteLockList = new Protocol(ConnectorType.Game, 264, "LineFriendInviteLockList", true, false, true);

	/// <summary>
	/// Number 265 passes isShowLoading false, while its neighbours 264 and 266 pass true.
	/// </summary>
	public static readonly Protocol LineTimeLineSend = new Protocol(ConnectorType.Game, 265, "라인 타임라인 등록", false, false, true);

	public static readonly Protocol LineGameFriendList = new Protocol(ConnectorType.Game, 266, "LineGameFriendList", true, false, true);

	public static readonly Protocol GetSpoonDailyReward = new Protocol(ConnectorType.Game, 267, "스푼 매일 보상 받기", true, false, true);


	public static readonly Protocol DungeonRoomQuestReceive = new Protocol(ConnectorType.Game, 268, "던전방 퀘스트 수락", true, false, true);
	/// <summary>
	/// In the quest block from 268 to 272, this entry and 272 pass isShowLoading false. The others
	/// pass true.
	/// </summary>
	public static readonly Protocol DungeonRoomQuestProgress = new Protocol(ConnectorType.Game, 269, "던전방 퀘스트 진행", false, false, true);
	public static readonly Protocol DungeonRoomQuestReward = new Protocol(ConnectorType.Game, 270, "던전방 퀘스트 보상", true, false, true);
	public static readonly Protocol DungeonRoomQuestGiveUp = new Protocol(ConnectorType.Game, 271, "던전방 퀘스트 포기", true, false, true);
	public static readonly Protocol DungeonRoomChangeHeroSpawn = new Protocol(ConnectorType.Game, 272, "던전방 영웅 스폰지점 변경", false, false, true);

	/// <summary>
	/// Numbers 273 to 275 pass isShowLoading false.
	/// </summary>
	public static readonly Protocol DungeonRoomBossMeter = new Protocol(ConnectorType.Game, 273, "던전방 보스 미터기 조회", false, false, true);
	public static readonly Protocol DungeonRoomBossClearReward = new Protocol(ConnectorType.Game, 274, "던전방 보스 처치 보상", false, false, true);
	public static readonly Protocol DungeonRoomMonsterDropItem = new Protocol(ConnectorType.Game, 275, "던전방 몬스터 아이템 드랍", false, false, true);

	public static readonly Protocol ReadMailSelectPackageBoxReward = new Protocol(ConnectorType.Game, 276, "선택권 보상", true, false, true);

	public static readonly Protocol CombackTownRoom = new Protocol(ConnectorType.Game, 277, "마을로 돌아오기", false, false, true);

	public static readonly Protocol GashaFishingPoint = new Protocol(ConnectorType.Game, 278, "물개", true, false, true);

	/// <summary>
	/// This is the only entry created with isUDP true. Its actual transport is still chosen per
	/// call through Send's udpOverride argument.
	/// </summary>
	public static readonly Protocol UseBuffItem = new Protocol(ConnectorType.Game, 279, "버프 아이템 사용", true, true, true);
	public static readonly Protocol DungeonRoomSceneMove = new Protocol(ConnectorType.Game, 280, "던전방 씬 이동", true, false, true);
	/// <summary>
	/// Numbers 281 and 282 pass isShowLoading false, while 280 passes true.
	/// </summary>
	public static readonly Protocol DungeonRoomSceneLeave = new Protocol(ConnectorType.Game, 281, "던전방 떠나기", false, false, true);
	public static readonly Protocol DungeonRoomPartyMemberInfo = new Protocol(ConnectorType.Game, 282, "던전방 파티 정보", false, false, true);

	/// <summary>
	/// From 283 through 298, every entry passes isShowLoading true, isUDP false and isErrorReturn
	/// true.
	/// </summary>
	public static readonly Protocol GetSpoonReward = new Protocol(ConnectorType.Game, 283, "스푼 달성 보상 받기", true, false, true);

	public static readonly Protocol GetBlueToothFriend = new Protocol(ConnectorType.Game, 284, "블루투스 친구 리스트", true, false, true);
	public static readonly Protocol AddBlueToothFriend = new Protocol(ConnectorType.Game, 285, "블루투스 친구 추가", true, false, true);
	public static readonly Protocol GetBlueToothFriendReward = new Protocol(ConnectorType.Game, 286, "블루투스 초대 보상", true, false, true);

	public static readonly Protocol GuildAttendance = new Protocol(ConnectorType.Game, 287, "길드 출석하기", true, false, true);
	public static readonly Protocol GetGuildAttendanceReward = new Protocol(ConnectorType.Game, 288, "길드 출석보상 받기", true, false, true);

	public static readonly Protocol GetNoticeAndEvent = new Protocol(ConnectorType.Game, 289, "채팅창 알림보기", true, false, true);

	public static readonly Protocol GetLevelUpReward = new Protocol(ConnectorType.Game, 290, "계정 레벨업 보상", true, false, true);
	public static readonly Protocol GetMapClearReward = new Protocol(ConnectorType.Game, 291, "챕터 클리어 보상", true, false, true);
	public static readonly Protocol PvPTierUserCount = new Protocol(ConnectorType.Game, 292, "대전 티어 유저 수", true, false, true);
	public static readonly Protocol GetCashShopHistory = new Protocol(ConnectorType.Game, 293, "구매히스토리", true, false, true);
	public static readonly Protocol UseCouponCode = new Protocol(ConnectorType.Game, 294, "쿠폰 사용", true, false, true);

	public static readonly Protocol AddInvenSlot = new Protocol(ConnectorType.Game, 295, "인벤토리 구매", true, false, true);
	public static readonly Protocol ResetStageClearCount = new Protocol(ConnectorType.Game, 296, "모험모드 리셋", true, false, true);

	public static readonly Protocol GetGuildDungeonRank = new Protocol(ConnectorType.Game, 297, "길드던전 랭킹", true, false, true);
	public static readonly Protocol GetGuildDungeonReward = new Protocol(ConnectorType.Game, 298, "길드던전 보상 받기", true, false, true);

	/// <summary>
	/// Numbers 299 and 300, the last in the table, pass isShowLoading true with isErrorReturn
	/// false.
	/// </summary>
	public static readonly Protocol CheckAuthAccount = new Protocol(ConnectorType.Game, 299, "계정연동 체크", true, false, false);
	public static readonly Protocol LinkAuthAccount = new Protocol(ConnectorType.Game, 300, "계정연동", true, false, false);
    
    /// <summary>
    /// $$(0) : 해당 번호의 프로토콜을 찾습니다.
    /// </summary>
    /// <param name="value">찾고자 하는 프로토콜 String number가 아닌 int 번호를 넣어주세요.</param>
    /// <returns>리턴되는 값은 NULL일수 있으니 주의 해주세요.</returns>
    public static Protocol GetProtocol(int value)
	{
		// Calling this before any field has been touched still works, because reading
		// ProtocolTable triggers the class's static initialisation, which builds every entry
		// first. An unused number such as 83 yields null, not an exception. A shared number such
		// as 216 yields the instance that was constructed first.
		if (ProtocolTable.ContainsKey(value))
		{
			return ProtocolTable[value];
		}
		return null;
	}

	/// <summary>
	/// 해당 프로토콜을 서버에 전송하는 코드입니다. 요청은 NetworkManager를 통해 전송됩니다.
	/// </summary>
	/// <param name="data">서버에 보낼 데이터를 적어 주시면 되고 없으면 null을 적어 주시면 됩니다.</param>
	/// <param name="udpOverride">
	/// 전송 방식을 지정합니다.
	/// 1: UDP 방식
	/// 그 외: TCP 방식
	/// 기본은 0입니다.
	/// </param>
	public void Send(ISFSObject data = null, int udpOverride = 0)
	{
		// The fourth argument is always false. Only an udpOverride of exactly 1 selects UDP: 1
		// becomes true, while 0, 2 or -1 become false, which means TCP. The data argument is
		// forwarded as given, including null.
		NetworkManager.Instance.Send(ConType, commend, data, false, IsResponseRequired, IsResponse, (udpOverride == 1 ? true : false));
	}

	/// <summary>
	/// Sends the same request as the overload above, but always over TCP. It can first register a
	/// callback in NetworkManager.Instance.eventDic, keyed by this Protocol instance.
	/// </summary>
	public void Send(ISFSObject data, NetworkManager.OnSFSEvent tempEvent)
	{
		// A null handler skips registration entirely, and the request is sent straight away.
		if(tempEvent != null)
		{
			// eventDic is keyed by the Protocol object, and Protocol does not override Equals or
			// GetHashCode. So CheckLineAccount and InvokeCombo, which share 216, are still
			// separate keys. While a handler for this protocol is registered, a further call logs
			// and returns without sending. This check also keeps Dictionary.Add from throwing on a
			// duplicate key.
			if(NetworkManager.Instance.eventDic.ContainsKey(this))
			{
				// The log shows the command number, not the display name.
				Commons.Log(string.Format("{0} 프로토콜 중복", commend));
				
				return;
			}
			// The handler is added before the send, so it is already registered when
			// NetworkManager.Send runs.
			NetworkManager.Instance.eventDic.Add(this, tempEvent);
		}
		// The last argument is fixed to false, so this overload offers no UDP option.
		NetworkManager.Instance.Send(ConType, commend, data, false, IsResponseRequired, IsResponse, false);
	}

	/// <summary>
	/// 현재 문자열로 나온 프로토콜의 이름을 돌려 줍니다.
	/// </summary>
	public override string ToString()
	{
		// String formatting and logging of a Protocol use this name. It is not unique, so two
		// commands can print identically.
		return Name;
	}

	public int GetCommend()
	{
		// Returns the table key and the number both Send overloads pass on.
		// GetProtocol(p.GetCommend()) returns p, except for an instance whose number was already
		// taken. For InvokeCombo it returns CheckLineAccount.
		return commend;
	}
}
