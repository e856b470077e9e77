/*
 * Drives the main guild window, which has a header (name, emblem, members, rank, score, notice and
 * level progress), six content tabs and several popups. Awake looks up and initializes every tab
 * and popup once and subscribes to the guild exit flag. Init can force that setup early and then
 * hides the window. ShowWindow(GuildTab) checks exit state, marks the tab button and requests
 * guild info from GuildData. In that callback it copies the data, hides all tabs, refreshes the
 * header and shows only the chosen tab. Button handlers open popups, leave the guild or send a
 * changed notice.
 */
using UnityEngine;
using UniRx;
using UI.Helper;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

/// <summary>
/// 길드 탭 타입
/// </summary>
public enum GuildTab : int
{
    /// <summary>
    /// Member through Contribute (0 to 3) line up with the four tab buttons, since ShowWindow and
    /// TabButtonClick index tabButton by the enum's int value.
    /// </summary>
    Member = 0,
    Battle,
    Rank,
    Contribute,
    Board,
    Dungeon
}

/// <summary>
/// 길드 UI
/// </summary>
public class GuildWindow : MonoBehaviour
{
    /// <summary>
    /// Guards Awake so the lookups, Init calls and subscription run at most once, whether Init or
    /// Unity calls it first.
    /// </summary>
    private bool awake = false;
    private LocalizeHelper localHelper;
    /// <summary>
    /// One button per child TabGrid/0 to TabGrid/3; Awake looks up only these four.
    /// </summary>
    private TabButtonHelper[] tabButton = new TabButtonHelper[4];
    private GuildTab tapType;

    // 길드 멤버
    public GuildMemberTab memberTab;
    // 길드전
    private GuildBattleTab battleTab;
    // 길드 랭킹
    public GuildRankTab rankTab;
    // 길드 기여도
    private GuildContributeTab contributeTab;
    // 길드 게시판
    public GuildBoardTab boardTab;
    // 길드 던전
    private GuildDungeonTab dungeonTab;

    // 길드 정보
    private UILabel guildNameLab;
    private UITexture guildEmblemTex;
    private UILabel guildMemberLab;
    private UILabel guildRankLab;
    private UILabel guildScoreLab;
    private UIInput guildNoticeInput;
    private GameObject joinManagerButtonObj;
    private GameObject outButtonObj;
    private GameObject outMaskObj;
    // 길드 레벨
    private UILabel guildLevelLab;
    private UISliderExtention guildExpSdr;
    private UILabel guildExpLab;

    /// <summary>
    /// Copied from GuildData.Instance.guildInfoData in ShowWindow's callback and read by
    /// Invalidate_GuildInfo.
    /// </summary>
    public GuildInfoData guildInfoData = new GuildInfoData();

    // 기부 팝업
    public GuildDonationPopup donationPopup { get; private set; }

    // 길드 출석 팝업
    public GuildAttendancePopup attendancePopup { get; private set; }

    // 길드 가입 팝업
    public GuildJoinPopup joinPopup { get; private set; }

    // 길드 히스토리 팝업
    public GuildHistoryPopup historyPopup { get; private set; }

    // 길드원 상세 정보 팝업
    public GuildMemberDetailPopup memberDetailPopup { get; private set; }

    // 길드 던전 랭킹
    public GuildDungeonRankPopup guildDungeonRankPopup { get; private set; }
    // 길드 보상
    public GuildRewardPopup guildRewardPopup { get; private set; }

    private void Awake()
    {
        if (awake == true)
        {
            return;
        }
        awake = true;

        var zTf = transform;
        // 탭 버튼
        for (int i = 0; i < 4; i++)
        {
            tabButton[i] = zTf.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
        }
        // 길드 정보
        Init_GuildInfo();

        // 길드 탭
        memberTab = zTf.Find("ContentTab/Member").GetComponent<GuildMemberTab>();
        battleTab = zTf.Find("ContentTab/Battle").GetComponent<GuildBattleTab>();
        rankTab = zTf.Find("ContentTab/Rank").GetComponent<GuildRankTab>();
        contributeTab = zTf.Find("ContentTab/Contribute").GetComponent<GuildContributeTab>();
        boardTab = zTf.Find("ContentTab/Board").GetComponent<GuildBoardTab>();
        dungeonTab = zTf.Find("ContentTab/Dungeon").GetComponent<GuildDungeonTab>();

        memberTab.Init();
        battleTab.Init();
        rankTab.Init();
        contributeTab.Init();
        boardTab.Init();
        dungeonTab.Init();

        // 출석 팝업
        attendancePopup = zTf.Find("AttendancePopup").GetComponent<GuildAttendancePopup>();
        attendancePopup.Init();

        // 기부 팝업
        donationPopup = zTf.Find("DonationPopup").GetComponent<GuildDonationPopup>();
        donationPopup.Init();

        // 길드 히스토리 팝업
        historyPopup = zTf.Find("HistoryPopup").GetComponent<GuildHistoryPopup>();
        historyPopup.Init();

        // 가입 신청 팝업
        joinPopup = zTf.Find("JoinPopup").GetComponent<GuildJoinPopup>();
        joinPopup.Init();

        // 길드원 상세 정보 팝업
        memberDetailPopup = zTf.Find("MemberDetailPopup").GetComponent<GuildMemberDetailPopup>();
        memberDetailPopup.Init();

        // 길드 던전 랭킹 팝업
        guildDungeonRankPopup = zTf.Find("RankPopup").GetComponent<GuildDungeonRankPopup>();
        guildDungeonRankPopup.Init();

        // 길드 보상 팝업
        guildRewardPopup = zTf.Find("RewardPopup").GetComponent<GuildRewardPopup>();
        guildRewardPopup.Init();


        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        // 서버로부터 길드 UI 정보 강제 종료를 받았을 시 예외처리
        GuildData.Instance.isExit.Subscribe(UpdateExitGuild).AddTo(this);
    }

    public void Init()
    {
        if (awake == false)
        {
            // Covers the case where Init runs while the object is still inactive and Unity has not
            // yet called Awake.
            Awake();
        }

        // The window starts hidden; callers open it with ShowWindow(GuildTab).
        HideWindow();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 탭 UI 숨기기
    /// </summary>
    private void HideTab()
    {
        memberTab.Hide();
        battleTab.Hide();
        rankTab.Hide();
        contributeTab.Hide();
        boardTab.Hide();
        dungeonTab.Hide();
    }

    public void ShowWindow(GuildTab type)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        gameObject.SetActive(true);

        // 길드 탈퇴 상태 체크
        if (GuildData.Instance.IsExitGuild() == true)
        {
            return;
        }

        tapType = type;

        // Marks only the button whose index equals the tab's int value; for Board or Dungeon none
        // of the four buttons is marked.
        for (int i = 0; i < 4; i++)
        {
            tabButton[i].Enable(i == (int)type);
        }

        // Everything below waits for the guild info request, so tab contents switch only after
        // fresh data arrives.
        GuildData.Instance.GetGuildInfo(() =>
        {
            guildInfoData = GuildData.Instance.guildInfoData;

            // All six tabs are hidden first so that only the one chosen below stays visible.
            HideTab();
            Invalidate_GuildInfo();

            // 길드 멤버
            if (type == GuildTab.Member)
            {
                memberTab.Invalidate();
            }
            // 길드 배틀
            else if (type == GuildTab.Battle)
            {
                battleTab.Invalidate();
            }
            // 길드 랭킹
            else if (type == GuildTab.Rank)
            {
                rankTab.Invalidate();
            }
            // 길드 기여도
            else if (type == GuildTab.Contribute)
            {
                // Contribute is opened with ShowWindow, while the other tabs are refreshed with
                // Invalidate.
                contributeTab.ShowWindow();
            }
            else if (type == GuildTab.Board)    // 게시판
            {
                boardTab.Invalidate();
            }
            // 길드 던전
            else if (type == GuildTab.Dungeon)
            {
                dungeonTab.Invalidate();
            }
        });
    }

    /// <summary>
    /// 길드 정보 초기화
    /// </summary>
    private void Init_GuildInfo()
    {
        var zTf = transform.Find("GuildInfo");

        guildNameLab = zTf.Find("GuildName/Label").GetComponent<UILabel>();
        guildEmblemTex = zTf.Find("Emblem/Texture").GetComponent<UITexture>();
        guildMemberLab = zTf.Find("Member/Label").GetComponent<UILabel>();
        guildRankLab = zTf.Find("Rank/Label").GetComponent<UILabel>();
        guildScoreLab = zTf.Find("Score/Label").GetComponent<UILabel>();
        guildNoticeInput = zTf.Find("Notice").GetComponent<UIInput>();

        joinManagerButtonObj = zTf.Find("JoinManagerButton").gameObject;     // 가입 관리 버튼
        outButtonObj = zTf.Find("OutGuildButton").gameObject;                // 탈퇴 버튼
        outMaskObj = zTf.Find("OutGuildButton/Mask").gameObject;                // 탈퇴 불가 마스크

        // 길드 레벨
        guildLevelLab = zTf.Find("GuildLevel/Label").GetComponent<UILabel>();
        guildExpSdr = zTf.Find("GuildLevel/Gauge/Bar").GetComponent<UISliderExtention>();
        guildExpLab = zTf.Find("GuildLevel/Gauge/Label").GetComponent<UILabel>();
    }

    public void Invalidate_GuildInfo()
    {
        guildNameLab.text = string.Format("[{0}]", guildInfoData.name);
        guildEmblemTex.ItemIcon("Guild" + guildInfoData.emblemId);
        // Shows current members over the member cap for the guild's level, for example (12/30).
        guildMemberLab.text = string.Format("({0}/{1})", guildInfoData.memberNum.ToString(), BasisType.GUILD_MEMBER_MAX.GetInt(guildInfoData.level));
        guildRankLab.text = string.Format("{0}{1}", guildInfoData.rank.ToString(), localHelper.GetWord(0));  // 위
        guildScoreLab.text = string.Format("{0}{1}", guildInfoData.point.ToString(), localHelper.GetWord(1));   // 점
        guildNoticeInput.value = guildInfoData.notice;
        // Only the guild master gets a clickable notice field; the collider is off for everyone
        // else.
        guildNoticeInput.GetComponent<BoxCollider2D>().enabled = guildInfoData.isMaster;

        outButtonObj.SetActive(true);
        // The leave button is always shown, but a master with other members gets the blocking
        // mask. A master alone (memberNum 1) or any non-master can press it.
        outMaskObj.SetActive(guildInfoData.isMaster && guildInfoData.memberNum > 1);    // 길마인 경우, 탈퇴 금지

        int curExp = guildInfoData.curExp;
        // 다음 레벨 필요 경험치(point) 
        int maxExp = BasisType.GUILD_LEVELUP_NEED_POINT.GetInt(guildInfoData.level == BasisType.GUILD_MAX_LEVEL.GetInt() ? guildInfoData.level : guildInfoData.level + 1);

        guildExpLab.text = string.Format("{0}/{1}", curExp, maxExp);
        // The slider shows the fraction of the needed exp reached: 150 of 300 gives 0.5.
        guildExpSdr.value = (float)curExp / (float)maxExp;
        guildLevelLab.text = string.Format("{0} Lv.{1}", localHelper.GetWord(2), guildInfoData.level);    // 길드 Lv.
    }

    private void UpdateExitGuild(bool isExit)
    {
        // Only a true value shows the popup; false values pushed through the subscription do
        // nothing.
        if (isExit == true)
        {
            var popupData = LocalizationData.Instance.GetPopupWord(83098);
            string text = string.Format(popupData.info, GuildData.Instance.guildInfoData.name);

            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, text, popupData.pivot, delegate
            {

                // When the guild town UI exists, the player leaves the multiplayer guild town and
                // the regular town scene loads; otherwise only the open UI is closed.
                if (BaseUIManager<GuildTownUIManager>.IsInstance)   // 길드타운에서 나가기 성공
                {
                    // 멀티 길드타운 나가기
                    NonCreateSingleton<MultiManager>.Instance.GuildTownExit(true);

                    // 일반 타운으로 이동
                    LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple);
                    Globals.isTown = true;
                }
                else
                {
                    Extensions.DestroyUIForGoShortcut();
                    TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
                }
            });
        }
    }

    /// <summary>
    /// 길드 UI 닫기
    /// </summary>
    public void CloseButtonClick()
    {
        BaseUIManager<GuildUIManager>.Instance.DestroyUI();
    }

    /// <summary>
    /// 도움말 버튼 클릭
    /// </summary>
    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73025);
    }

    /// <summary>
    /// 탭 버튼 클릭
    /// </summary>
    /// <param name="_index"></param>
    public void TabButtonClick(string _index)
    {
        // The index arrives as a string from the button event; a non-numeric value makes int.Parse
        // throw.
        int index = int.Parse(_index);
        // Clicking the tab that is already marked does nothing, so that tab is not fetched again.
        if (tabButton[index].IsActive() == true)
        {
            return;
        }

        // 길드전 시작 체크
        if (index.ToEnum<GuildTab>() == GuildTab.Battle)
        {
            // The battle tab opens only if GameManager reports the guild battle content as open.
            if (NonCreateSingleton<GameManager>.Instance.IsOpenContent(GameManager.ContentsType.GuildBattle, true) == false)
            {
                return;
            }
        }

        ShowWindow(index.ToEnum<GuildTab>());
    }

    /// <summary>
    /// 길드 히스토리 버튼
    /// </summary>
    public void HistoryButton()
    {
        historyPopup.ShowWindow();
    }

    /// <summary>
    /// 가입 신청 관리 버튼
    /// </summary>
    public void JoinManagerButton()
    {
        joinPopup.ShowWindow();
    }

    /// <summary>
    /// 길드 탈퇴 버튼
    /// </summary>
    public void OutGuildButton()
    {
        var popupData = LocalizationData.Instance.GetPopupWord(83030);
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popupData.title, popupData.info, popupData.pivot, delegate (bool isYes)
        {
            // Answering no closes the popup without sending anything; ExitGuild is sent only after
            // confirmation.
            if (isYes == false)
            {
                return;
            }

            Protocol.ExitGuild.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
            {
                // 길드 탈퇴 성공
                if (isSuccess)
                {
                    // 강제 종료 피라미터 수정
                    GuildData.Instance.guildInfoData.id = -1;
                    GuildData.Instance.guildInfoData.name = string.Empty;

                    // 마지막 길드 탈퇴 시간 저장
                    var timeDateList = GameDataManager.Instance.TimeDateList;
                    // Stores the leave time under LAST_GUILD_EXIT_DATE. It overwrites an existing
                    // entry or adds a new one, so leaving again never calls Add with a key that
                    // already exists.
                    if (timeDateList.ContainsKey(GameDateKey.LAST_GUILD_EXIT_DATE.getCode()))
                    {
                        timeDateList[GameDateKey.LAST_GUILD_EXIT_DATE.getCode()] = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                    }
                    else
                    {
                        TimeDateWrapper newData = new TimeDateWrapper();
                        newData.DateId = GameDateKey.LAST_GUILD_EXIT_DATE.getCode();
                        newData.Date = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                        GameDataManager.Instance.TimeDateList.Add(newData.DateId, newData.Date);
                    }

                    // The guild UI is closed before the hero is rebuilt and before any scene
                    // change.
                    BaseUIManager<GuildUIManager>.Instance.DestroyUI();

                    // 길드 탈퇴 후 히어로 generalID 수정
                    NonCreateSingleton<MultiManager>.Instance.CreateHeroMine(NonCreateSingleton<MultiManager>.Instance.MultiCharDatas[GameDataManager.Instance.userInfo.ID]);

                    // 길드 타운에서 탈퇴할 시 타운으로 강제이동.
                    if (Extensions.IsCurrentScene("guildtown_RE") == true)
                    {
                        // 멀티 길드타운 나가기
                        NonCreateSingleton<MultiManager>.Instance.GuildTownExit();

                        // 일반 타운으로 이동
                        LoadingManager.Load("Lobby_Town_RE", LoaingType.Basic);
                        Globals.isTown = true;
                    }
                }
                else
                {
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });
        }, 0, false);
    }

    /// <summary>
    /// 길드 구매 버튼
    /// </summary>
    public void GuildShopButton()
    {
        attendancePopup.ShowWindow();
    }

    /// <summary>
    /// 길드 던전 버튼
    /// </summary>
    public void GuildDungeonButton()
    {
        donationPopup.ShowWindow();
    }

    /// <summary>
    /// 길드 공지 변경 버튼(인풋 필드 변경)
    /// </summary>
    public void NoticeChangeButtonClick()
    {
        // Deselecting the input ends editing before its value is checked and sent.
        guildNoticeInput.isSelected = false;
        // 공지 변경 처리 (공지 입력값 체크필요)
        if (guildNoticeInput.value.IsRangeString(2, 24) == false)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83101);
            return;
        }

        // 가입 방식 길드일 경우에              
        byte freeJoinStatus = 1;    // 기본값 승인대기
        // ManageGuild carries the join mode along with the notice, so the current mode is resent
        // unchanged: 2 for free join, 1 otherwise. This is the same encoding the guild list
        // parsers read from field 7.
        if (GuildData.Instance.guildInfoData.isFreeJoin == true)
        {
            freeJoinStatus = 2; // 바로가입
        }

        var sfsData = SFSObject.NewInstance();
        sfsData.PutByte("1", freeJoinStatus);
        sfsData.PutUtfString("2", guildNoticeInput.value);

        Protocol.ManageGuild.Send(sfsData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83089);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }
}
