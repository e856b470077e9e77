/*
 * Drives the town's main HUD. Awake finds its menu panels and badge objects by hierarchy path
 * once. Other code then calls the Invalidate, InLobby and RenewNew methods, which switch icons and
 * "new" badges on or off from singleton game data. Button handlers open windows through UI manager
 * singletons, and many of them also walk the player to a matching town NPC through GoNPC;
 * ReleaseNPC later stops that NPC. Some checks read state that earlier steps set: CheckLeftAll
 * reads the left badges set just before it, and AchieveInvaildate reads whether the secret shop
 * icon is active, so call order matters. Entering town also joins a chat room over the server
 * protocol, and the component reacts to guild exit notices.
 */
using Script.Data;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;
using SealServerCommon;
using Script.Data.Enum;
using UniRx;

/// <summary>
/// 필드 UI
/// </summary>
public class TownWindow : MonoBehaviour, INewRenewableUI
{
    private bool isInLobby = true;

    private Transform topMenuTran;
    private Transform leftMenuTran;
    private Transform rightMenuTran;
    private Transform bottomMenuTran;

    /// <summary>
    /// Bottom menu badges, filled in Awake_New: 0 hero, 1 trade, 2 inventory, 3 mission, 4
    /// adventure. Each Check method clears its own slot and may then turn it back on.
    /// </summary>
    private GameObject[] bottomNewObj = new GameObject[5];
    /// <summary>
    /// Only index 0 is assigned, the summon button badge, and CheckNewSummon drives it.
    /// </summary>
    private GameObject[] rightNewObj = new GameObject[2];
    /// <summary>
    /// Left side menu badges: 0 sits on the toggle button and sums up the others; 1 is online
    /// reward, 2 is achievement, 3 is daily bonus and 4 is package purchase, each set by its own
    /// Check method.
    /// </summary>
    private GameObject[] leftNewObj = new GameObject[5];
    /// <summary>
    /// Mail (0) and friend (1) badges. They live in the TopMenuWindow found under this object's
    /// parent, not under this object.
    /// </summary>
    private GameObject[] topNewObj = new GameObject[2];
    /// <summary>
    /// Badges on the Achieve_1 and Achieve_2 buttons. Both follow the level-up reward flag in
    /// CheckAchieveEvent.
    /// </summary>
    private GameObject[] leftAchieveNewObj = new GameObject[2];

    private GameObject worldBossIconObj;
    public GameObject fishingButtonObj;
    private GameObject firstPaymentObj;

    private LocalizeHelper localHelper;
    private Blur cameraBlur;

    /// <summary>
    /// Set by the first Awake run, so a manual Awake call from ShowChallangeMode and Unity's own
    /// call never both run the setup.
    /// </summary>
    private bool isAwake;

    // 퀘스트 슬롯
    private SimpleQuestSlot simpleQuestSlot;

    // 비밀 상점
    private GameObject secretShopObj;
    private UILabel secretShopTimeLab;

    /// <summary>
    /// 현재 선택된 NPC
    /// </summary>
    private TownNPCController selectedNPC;

    /// <summary>
    /// 서브 메뉴 애니메이션
    /// </summary>
    private Animation sideAni;

    /// <summary>
    /// 서브 메뉴 버튼의 화살표
    /// </summary>
    private UISprite sideButtonArrow;

    /// <summary>
    /// 서브 메뉴가 보여지는가
    /// </summary>
    private bool isSideShow;

    /// <summary>
    /// 이벤트 메뉴 버튼
    /// </summary>
    private GameObject achieveObj1;
    private GameObject achieveObj2;

    /// <summary>
    /// Hours of the day that CheckNewBuy compares with the current hour. The values must stay
    /// ascending, because the code searches from the end and wraps from the last entry to the
    /// first.
    /// </summary>
    private int[] resetTime = { 2, 5, 8, 11, 14, 17, 20, 23 };

    /// <summary>
    /// Unlike ShowWindow, showing through this method also tells NetworkManager to enter town;
    /// hiding only deactivates the object.
    /// </summary>
    public void SetActive(bool state)
    {
        gameObject.SetActive(state);

        if(state)
            NonCreateSingleton<NetworkManager>.Instance.EnterTown(false);
    }

    public void Invalidate_EnterTown()
    {
        // The secret shop icon is updated first because AchieveInvaildate reads its active state.
        // Invalidate_FirstPayment runs last and calls AchieveInvaildate again, with both inputs
        // current.
        InvaildateBySecretShopIcon();
        InvaildateByWorldBossIcon();
        TownUIManager.Instance.topMenuWindow.SetGuildBuffInfo();

        ChattingRoom();//채팅방에 접속한다.
        Invalidate_FirstPayment();
    }

    public void Invalidate_FirstPayment()
    {
        // A first-payment reward state of -1 hides the icon; any other value shows it.
        firstPaymentObj.SetActive(GameDataManager.Instance.GetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE) == -1 ? false : true);
        AchieveInvaildate();
    }

    private void ChattingRoom()
    {
        // A room is joined only while isJoin is false, so entering town again does not send
        // another join request.
        if (!NonCreateSingleton<ChattingManager>.Instance.isJoin)
        {
            ISFSObject data = new SFSObject();
            // Key "1" sends the stored channel. On success, the channel returned under key "1"
            // replaces it, so the server's choice wins.
            data.PutInt("1", NonCreateSingleton<ChattingManager>.Instance.channel);
            Protocol.JoinChattingRoom.Send(data, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)//보냈는지
                {
                    NonCreateSingleton<ChattingManager>.Instance.isJoin = true;
                    NonCreateSingleton<ChattingManager>.Instance.channel = sfsObject.GetInt("1");//체널을 받음
                    // A non-empty key "2" string is posted to the chat list as a notice; an empty
                    // string adds nothing.
                    if (!sfsObject.GetUtfString("2").Equals(string.Empty))
                    {
                        ChatInfo chatInfo = new ChatInfo(ChatType.Notice);
                        chatInfo.text = sfsObject.GetUtfString("2");//정보저장자
                        NonCreateSingleton<ChattingManager>.Instance.AddChatList(chatInfo);//채팅리스트에 저장
                    }
                    // On every successful join, a system line is added with the channel number
                    // inserted into the localized format text.
                    ChatInfo chatInfoChannel = new ChatInfo(ChatType.System);
                    chatInfoChannel.text = string.Format(LocalizationData.Instance.GetWord(90126), NonCreateSingleton<ChattingManager>.Instance.channel);
                    NonCreateSingleton<ChattingManager>.Instance.AddChatList(chatInfoChannel);
                }
                else
                {
                    //실패
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });
        }
    }
    public void ShowWindow(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    void Awake()
    {
        // Guarded because ShowChallangeMode can call Awake itself before Unity does, and a second
        // run would repeat the lookups and add a second guild exit subscription.
        if (isAwake) return;
        isAwake = true;

        topMenuTran = transform.Find("TopMenu");
        leftMenuTran = transform.Find("LeftMenu");
        rightMenuTran = transform.Find("RightMenu");
        bottomMenuTran = transform.Find("BottomMenu");

        // Transform.Find returns null for a missing child, so these lookups throw if the hierarchy
        // names change.
        worldBossIconObj = topMenuTran.Find("WorldBoss").gameObject;
        firstPaymentObj = rightMenuTran.Find("FirstPayment").gameObject;

        fishingButtonObj = transform.Find("FishingButton").gameObject;

        // These init steps run after the four menu transforms are found, because each one searches
        // under them. All of them finish before any Invalidate method can use the objects they
        // store.
        Awake_Quest();
        Awake_New();
        SecretShopInit();
        Awake_Side();
        AchieveInit();

        // The text is localized once now; OnEnable then subscribes this same method to later
        // language changes.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat(); // 미니챗 팝업

        //튜토리얼 클릭이벤트 초기화
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        // UniRx AddTo(this) disposes the subscription when this component's GameObject is
        // destroyed, so the handler does not outlive the window.
        GuildData.Instance.isExit.Subscribe(isExit => UpdateExitGuild(isExit)).AddTo(this);
    }

    private void UpdateExitGuild(bool isExit)
    {
        // Only a true value opens the popup; false values are ignored.
        if (!isExit)
        {
            return;
        }

        PopupData popupData = LocalizationData.Instance.GetPopupWord(83098);
        // The guild name stored in GuildData is inserted into the popup text.
        string info = string.Format(popupData.info, GuildData.Instance.guildInfoData.name);

        BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, info, popupData.pivot, () =>
        {
            // 가입길드 타운에서 열렸다면
            if (BaseUIManager<GuildTownUIManager>.IsInstance)
            {
                // Inside the guild town, confirming leaves the guild town, loads the lobby town
                // scene and marks Globals.isTown.
                NonCreateSingleton<MultiManager>.Instance.GuildTownExit();
                LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple);
                Globals.isTown = true;
            }
            else
            {
                // Outside the guild town, confirming only closes shortcut UI and refreshes the top
                // menu notices.
                Extensions.DestroyUIForGoShortcut();
                TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
            }
        });
    }

    void OnEnable()
    {
        // 화면 흔들림 효과 삭제.
        if (NonCreateSingleton<GameManager>.IsInatance && NonCreateSingleton<GameManager>.Instance.mainCamera != null)
            NonCreateSingleton<GameManager>.Instance.mainCamera.enabled = true;

        // Added here and removed in OnDisable, so repeated enable and disable cycles never stack
        // duplicate handlers.
        LocalizationData.ChangeLocalizationEvent += localHelper.Localize;
    }

    public void OnDisable()
    {
        // 화면 흔들림 효과 삭제.
        if (NonCreateSingleton<GameManager>.IsInatance && NonCreateSingleton<GameManager>.Instance.mainCamera != null && Application.loadedLevelName != "Lobby_Town_RE")
            NonCreateSingleton<GameManager>.Instance.mainCamera.enabled = false;

        LocalizationData.ChangeLocalizationEvent -= localHelper.Localize;
    }

    public void ShowChallangeMode(bool isTown)
    {
        // Runs Awake by hand in case Unity has not called it yet, so the menu transforms exist
        // before the coroutine uses them.
        if (!isAwake) Awake();

        // StartCoroutine needs an active and enabled behaviour. When the object is inactive, the
        // request is simply dropped and nothing changes.
        if (isActiveAndEnabled)
            StartCoroutine(C_ShowChallangeMode(isTown));
    }
    IEnumerator C_ShowChallangeMode(bool isTown)
    {
        // 화면 흔들림 효과 삭제.
        if (cameraBlur == null)
            cameraBlur = NonCreateSingleton<GameManager>.Instance.mainCamera.GetComponent<Blur>();
        // isTown false turns the blur on and hides all four menu panels; true reverses both.
        cameraBlur.enabled = !isTown;

        if (isTown)
        {
            topMenuTran.gameObject.SetActive(true);
            leftMenuTran.gameObject.SetActive(true);
            rightMenuTran.gameObject.SetActive(true);
            bottomMenuTran.gameObject.SetActive(true);
        }
        else
        {
            topMenuTran.gameObject.SetActive(false);
            leftMenuTran.gameObject.SetActive(false);
            rightMenuTran.gameObject.SetActive(false);
            bottomMenuTran.gameObject.SetActive(false);
        }

        // All the work happens before this single yield, so the changes apply in the same frame
        // the coroutine starts.
        yield return null;
    }

    #region button
    public void HeroButtonClick()
    {
        //튜토리얼 클릭이벤트 초기화
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

		// Opens the hero window at the user's current team index.
		BaseUIManager<HeroUIManager>.Instance.window.ShowUI(GameDataManager.Instance.userInfo.teamIndex);
    }
    public void HeroSummonButtonClick()
    {
        BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.ShowWindow(0);
    }
    public void AchievementsButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        BaseUIManager<MissionUIManager>.Instance.missionWindow.ShowWindow(MissionGroup.Daily);
    }
    public void EncyclopediaButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        BaseUIManager<GuideBookUIManager>.Instance.guideBookWindow.Show();
    }
    public void CombinetionButton()
    {
        // UI튜토리얼 락이 걸린 상태면 넘어간다.
        if (Globals.isUITutorialClickLock)
        {
            return;
        }

        BaseUIManager<CombiUIManager>.Instance.combiWindow.ShowWindow(CombinationType.Hero);
    }
    public void AdventureTeamButton()
    {
        // Unlike GoNPC, this acts on every Explore NPC found, both moving it and playing its talk.
        // It does not store the NPC in selectedNPC, so ReleaseNPC will not stop it.
        TownNPCController[] npcs = GameObject.FindObjectsOfType<TownNPCController>();
        for (int i = 0; i < npcs.Length; i++)
        {
            if (npcs[i].type == TownNPCController.NPCType.Explore)
            {
                npcs[i].GoNPC();
                npcs[i].PlayTalk();
            }
        }
    }
    public void GuildButtonClick()
    {
        //길드 여부에 따른 분기처리
        if (GuildData.Instance.hasGuild == true)
        {
            BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Member);
        }
        else
        {
            BaseUIManager<UnGuildUIManager>.Instance.unGuildWindow.ShowWindow(UnGuildTab.Recommend);
        }

        // The guild NPC is walked to after either window opens, whether or not the user has a
        // guild.
        GoNPC(TownNPCController.NPCType.Guild);
    }

    /// <summary>
    /// 소속길드 등반 진입
    /// </summary>
    public void GoGuild()
    {
        // Without a guild, this opens the guild recommendation window instead of moving.
        if (GuildData.Instance.hasGuild == true)
        {
            // 길드에서 탈퇴된것을 아는데 이동하는경우
            if (GuildData.Instance.IsExitGuild())
            {
                return;
            }

            // Leaves any current guild town before asking the server for guild details.
            NonCreateSingleton<MultiManager>.Instance.GuildTownExit();

            // 서버에 상세정보를 요청
            Protocol.GetMyGuildInfo.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("JoinGuildComplete");

                    // The guild info under key "1" is stored in GuildData before the guild town
                    // scene load starts. A failed request does nothing.
                    ISFSObject guildInfo = sfsObject.GetSFSObject("1");
                    GuildData.Instance.SetGuildInfo(guildInfo);
                    //로딩
                    LoadingManager.Load("guildtown_RE", LoaingType.Simple);
                    Globals.isTown = true;
                }
            });
        }
        else
        {
            BaseUIManager<UnGuildUIManager>.Instance.unGuildWindow.ShowWindow(UnGuildTab.Recommend);
        }
    }

    public void FriendButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;
        // Hides the town menus and turns on the camera blur before the friend window opens.
        ShowChallangeMode(false);

        BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.ShowWindow();
    }
    public void InvenButtonClick()
    {
        BaseUIManager<InvenUIManager>.Instance.window.ShowWindow(InvenTab.Summon);
    }
    public void ChallengeButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        TownUIManager.Instance.challengeModeWindow.ShowWindow();
    }
    public void AdventureButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.goWorldMap(false, false, -1, -1, -1);
    }
    public void OpenWorldButtonClick()
    {
        // Passing onlyGo false makes the open world NPC talk instead of only walking to it.
        GoNPC(TownNPCController.NPCType.Openworld, false);
    }
    public void QuestButtonClick()
    {
        BaseUIManager<QuestUIManager>.Instance.questWindow.ShowWindow();
    }

    public void DailyBonusButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        BaseUIManager<DailyBonusUIManager>.Instance.dailyBonusWindow.ShowWindow(DailyBonusWindow.DailyBonusType.Attendance);
    }
    public void AchieveEventButtonClick()
    {
		BaseUIManager<BonusUIManager>.Instance.window.ShowWindow(BonusTab.AccountLevel);
    }

    public void SpecialShopButtonClick()
    {
		BaseUIManager<SpecialShopUIManager>.Instance.window.ShowWindow(SpecialShopTab.SpecialShop);
    }
    public void JackpotPackageButtonClick()
    {
        BaseUIManager<PackageUIManager>.Instance.window.ShowWindow(PackageTab.Shiltzs);
    }
    public void RubyEventButtonClick()
    {
        BaseUIManager<RubyPackageUIManager>.Instance.window.ShowWindow();
    }
    /// <summary>
    /// When ignoreGo is true, the shop opens without moving to the shop NPC.
    /// </summary>
    public void PointShopButtonClick(bool ignoreGo = false)
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Equip);

        if (!ignoreGo)
            GoNPC(TownNPCController.NPCType.Shop);
    }
    public void TodayBenefitsButtonClick()
    {
        BaseUIManager<EventUIManager>.Instance.eventWindow.ShowWindow();
    }
    public void MadalinMarbleButtonClick()
    {
        BaseUIManager<MarbleUIManager>.Instance.window.ShowWindow();
    }

    public void SummonButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        BaseUIManager<SummonUIManager>.Instance.Window.ShowWindow();
    }
    public void AddRubyButtonClick()
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.RubyShop);
    }

    public void FirstPaymentButtonClick()
    {
        // When IsCBT(true) returns true, the button does nothing.
        if (NonCreateSingleton<GameManager>.Instance.IsCBT(true))
            return;

        BaseUIManager<FirstPaymentUIManager>.Instance.firstPaymentWindow.ShowWindow();
    }

    public void SecretShopButton()
    {
        BaseUIManager<SecretShopUIManager>.Instance.secretShopWindow.ShowWindow();
        GoNPC(TownNPCController.NPCType.Secret);
    }

    public void InstanceDungeonButtonClick(bool ignoreGo = false)
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        // The content is gated on the highest stage reached. For example, with an open level of 30
        // and a max stage of 25, a popup names the required stage and the method returns before
        // any window opens.
        int curStage = GameDataManager.Instance.userInfo.CurrentMaxStage;     
        int openLevel = BasisType.CONTENTS_OPEN_LEVEL.GetInt(6);

        if (curStage < openLevel)
        {
            // The open level value is used as a key into stageDic, so it must be a stage index in
            // that dictionary.
            Stage stage = StageDataHelper.Instance.stageDic[openLevel];
            PopupData popupdata = LocalizationData.Instance.GetPopupWord(83113);
            string info = string.Format(popupdata.info, Extensions.GetStageName(stage.chapterNum - 1, stage.stageNum));
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupdata.title, info);
            return;
        }

        // Past the gate, the menus are hidden and blurred before the world boss window opens; the
        // NPC walk is skipped when ignoreGo is true.
        ShowChallangeMode(false);

        BaseUIManager<WorldBossUIManager>.Instance.worldBossWindow.ShowWindow();

        if (!ignoreGo)
            GoNPC(TownNPCController.NPCType.Worldboss);
    }

    public void ChangeGuildHeroButton()
    {
        // Opens the guild hero window with the hero whose ID matches the user's leader ID.
        BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.ShowWindow(HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID));
    }

    public void DiaryButtonClick()
    {
        BaseUIManager<DiaryUIManager>.Instance.diaryWindow.ShowWindow();
    }
    #endregion

    #region Lobby
    public void InLobby()
    {
        // Entering the lobby refreshes badges and the quest slot, has GameManager recheck world
        // boss and secret shop state, then updates the achieve icons.
        isInLobby = true;

        RenewNew_Town();
        Invalidate_Quest();

        NonCreateSingleton<GameManager>.Instance.InvaildateWorldBoss();
        NonCreateSingleton<GameManager>.Instance.InvaildateSecret();

        AchieveInvaildate();

        // Invoke finds the method by its string name, so renaming getRelation breaks this call.
        // The friend list refresh runs one second later.
        Invoke("getRelation", 1);
    }

    private void getRelation()
    {
        FriendShipDataHelper.Instance.RenewFriendList();
    }
    public void OutLobby()
    {
        isInLobby = false;
    }
    #endregion

    #region Quest
    private void Awake_Quest()
    {
        // The quest slot under LeftMenu/Quest is initialized once here; Invalidate_Quest later
        // redraws it.
        simpleQuestSlot = leftMenuTran.Find("Quest").GetComponent<SimpleQuestSlot>();
        simpleQuestSlot.Init();
    }

    public void Invalidate_Quest()
    {
        simpleQuestSlot.Invalidate();
    }
    #endregion

    #region New
    private void Awake_New()
    {
        // The hierarchy paths below must exist, or the .gameObject access throws during Awake.
        Transform left = transform.Find("BottomMenu/Left");

        bottomNewObj[0] = left.Find("Hero/New").gameObject;
        bottomNewObj[1] = left.Find("Trade/New").gameObject;
        bottomNewObj[2] = left.Find("Inven/New").gameObject;
        bottomNewObj[3] = left.Find("Mission/New").gameObject;
        bottomNewObj[4] = left.Find("Adventure/New").gameObject;

        Transform right = transform.Find("RightMenu");

        rightNewObj[0] = right.Find("Button_Summon/New").gameObject;
        leftAchieveNewObj[0] = right.Find("Achieve_1/New").gameObject;
        leftAchieveNewObj[1] = right.Find("Achieve_2/New").gameObject;

        left = transform.Find("LeftMenu/Window");

        leftNewObj[0] = left.Find("Button/New").gameObject;
        leftNewObj[1] = left.Find("Grid/0/New").gameObject;
        leftNewObj[2] = left.Find("Grid/1/New").gameObject;
        leftNewObj[3] = left.Find("Grid/4/New").gameObject;
        leftNewObj[4] = left.Find("Grid/5/New").gameObject;

        // This path starts at the parent, so the window must sit next to a TopMenuWindow object.
        Transform topTransform = transform.parent.Find("TopMenuWindow/TopMenu");

        topNewObj[0] = topTransform.Find("TopButtonGrid/1_MailButton/New").gameObject;
        topNewObj[1] = topTransform.Find("TopButtonGrid/Friend/New").gameObject;
    }

    public void RenewNew_Town()
    {
        RenewNew();
    }

    public void RenewNew()
    {
        // CheckLeftAll must come after the four checks that set leftNewObj[1] to leftNewObj[4].
        // CheckNewHero only touches bottomNewObj[0], so its delayed callbacks do not affect that
        // summary.
        CheckNewHero();
        CheckNewHeroSummon();
        CheckInven();
        CheckNewMission();
        CheckNewAdventureTeam();
        CheckNewSummon();
        CheckOnlineReward();
        CheckAchieveEvent();
        CheckDailyBonus();
        CheckNewBuy();//구매 확인
        CheckLeftAll();//위치확인을 전부 한다.
        CheckNewGift();//선물확인
        CheckNewFriend();//
    }

    /// <summary>
    /// 영웅 - 영웅 승급 아이템 보유
    /// </summary>
    private void CheckNewHero()
    {
        // Cleared first. The three load callbacks below can only turn the badge on, so it ends up
        // on if any hero, pet or equipment qualifies. Those callbacks may run after this method
        // returns.
        bottomNewObj[0].SetActive(false);

        HeroDataHelper.Instance.LoadServerData(() =>
        {
            Dictionary<int, Hero>.Enumerator hero = HeroDataHelper.Instance.GetHeroDic().GetEnumerator();
            while (hero.MoveNext())
            {
                Hero data = hero.Current.Value;
                // A hero qualifies if it is new or any one of the five upgrade flags is true.
                if (data.isNew || data.CanTrans || data.CanSkillLevelUp1 || data.CanSkillLevelUp2 || data.CanTransLevel || data.CanEvolution)
                {
                    bottomNewObj[0].SetActive(true);
                    break;
                }
            }
        });


        PetDataHelper.Instance.LoadServerData(() =>
        {
            Dictionary<int, Pet>.Enumerator petList = PetDataHelper.Instance.GetPetDic().GetEnumerator();
            while (petList.MoveNext())
            {
                Pet petInfo = petList.Current.Value;
                if (petInfo.isNew)
                {
                    bottomNewObj[0].SetActive(true);
                    break;
                }
            }
        });

        EquipmentDataHelper.Instance.LoadServerData(() =>
        {
            //장비
            Dictionary<int, Equipment>.Enumerator item = EquipmentDataHelper.Instance.GetEquipDic().GetEnumerator();
            while (item.MoveNext())
            {
                Equipment eqInfo = item.Current.Value;
                if (eqInfo.isNew)
                {
                    bottomNewObj[0].SetActive(true);
                    break;
                }
            }
        });
    }

    /// <summary>
    /// 영웅 소환
    /// </summary>
    private void CheckNewHeroSummon()
    {
        // 영웅 재설정
        bottomNewObj[1].SetActive(false);
        // The first hero that can be rebirthed turns the badge on and returns, which skips the
        // lotto check below.
        for (int i = 0; i < HeroRebirthDataHelper.Instance.heroRebirthList.Count; i++)
        {
            HeroRebirthInfoData heroRebirthData = HeroRebirthDataHelper.Instance.heroRebirthList[i];
            if (HeroDataHelper.Instance.IsPossibleRebirthHero(heroRebirthData))
            {
                bottomNewObj[1].SetActive(true);
                return;
            }
        }

        // 영웅 유물뽑기
        int gateLottoHeroCount = GameDataManager.Instance.GetStatData(GameStatKey.GASHA_LOTTO_HERO_COUNT);
        int freeCount = BasisType.HERO_SUMMON_LOTTO_FREE_COUNT.GetInt(-1);
        // Both conditions must hold. For example, with 3 free draws, 2 used and 4 eligible heroes,
        // the badge turns on; with only 3 eligible heroes it stays off.
        if (gateLottoHeroCount < freeCount)
        {
            // 유물이 보유가능한 영웅 정보
            List<Hero> heroList = HeroDataHelper.Instance.GetLottoHeroList(false);
            if (heroList.Count >= 4)
            {
                bottomNewObj[1].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 인벤토리
    /// </summary>
    private void CheckInven()
    {
        bottomNewObj[2].SetActive(false);

        List<HeroInfoData> haveHeroPieceList = ItemDataHelper.Instance.GetHaveHeroPieceList();
        for (int i = 0; i < haveHeroPieceList.Count; i++)
        {
            HeroInfoData heroInfoData = haveHeroPieceList[i];
            int heroPieceCount = ItemDataHelper.Instance.GetItem(heroInfoData.index);
            // A hero piece counts once its owned amount reaches the required piece count; for
            // example, 30 owned with a pieceNum of 30 turns the badge on.
            if (heroPieceCount >= heroInfoData.pieceNum)
            {
                bottomNewObj[2].SetActive(true);
                return;
            }
        }

        List<ItemInfoData> haveSummonTicketList = ItemDataHelper.Instance.GetHaveSummonTicketList();
        for (int i = 0; i < haveSummonTicketList.Count; i++)
        {
            ItemInfoData itemInfo = haveSummonTicketList[i];
            int heroPieceCount = ItemDataHelper.Instance.GetItem(itemInfo.ID);
            // Summon tickets use the same rule as hero pieces, compared against the ticket's own
            // pieceNum.
            if (heroPieceCount >= itemInfo.pieceNum)
            {
                bottomNewObj[2].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// 미션 - 일일미션 보상 보유
    /// </summary>
    private void CheckNewMission()
    {
        // Mirrors the mission helper's isNewMission flag directly.
        bottomNewObj[3].SetActive(MissionDataHelper.Instance.isNewMission);
    }

    /// <summary>
    /// 모험 - 인던,월드맵,챌린지,목표 뱃지
    /// </summary>
    private void CheckNewAdventureTeam()
    {
        //하단 모험
        bottomNewObj[4].SetActive(GameDataManager.Instance.OnNewTraining() || GameDataManager.Instance.OnNewDispatch());
    }

    /// <summary>
    /// 소환
    /// </summary>
    private void CheckNewSummon()
    {
        rightNewObj[0].SetActive(false);

        // The badge shows once the summon gauge reaches the threshold read from
        // SUMMON_NORMAL_GRADE_RANGE.
        if (GameDataManager.Instance.summon_gate_01_gauge >= BasisType.SUMMON_NORMAL_GRADE_RANGE.GetInt(1))
        {
            rightNewObj[0].SetActive(true);
        }
    }

    /// <summary>
    /// 업적 - 온라인보상
    /// </summary>
    private void CheckOnlineReward()
    {
        // Either an attendance reward or a login reward is enough to mark slot 1.
        bool isNew = false;

        //출석보상
        if (RewardDataHelper.Instance.haveAttence)
            isNew = true;
        //로그인보상
        if (RewardDataHelper.Instance.isNewLoginReward)
            isNew = true;

        //뉴 설정
        leftNewObj[1].SetActive(isNew);
    }

    /// <summary>
    /// 업적 - 레벨&상태효과업적 보상 보유
    /// </summary>
    private void CheckAchieveEvent()
    {
        // The level-up reward drives both achieve button badges and left slot 2. The map clear
        // reward only affects left slot 2.
        bool isNew = false;

        //업적 레벨 업적 보상
        bool isLevelUpReward = NonCreateSingleton<GameManager>.Instance.isNewLevelUpReward();
        if (isLevelUpReward)
            isNew = true;
        leftAchieveNewObj[0].SetActive(isLevelUpReward);
        leftAchieveNewObj[1].SetActive(isLevelUpReward);

        //상태효과업적보상
        bool isMapClearReward = NonCreateSingleton<GameManager>.Instance.IsNewMapClearReward();
        if (isMapClearReward)
            isNew = true;

        //뉴 설정
        leftNewObj[2].SetActive(isNew);
    }

    /// <summary>
    /// 업적 - 7카드보상 보유 & 특수(가슴) 이벤트 보상 보유
    /// </summary>
    private void CheckDailyBonus()
    {
        // Slot 3 lights up if there are unclaimed seven cards (count above zero and not yet
        // rewarded) or if the user has paid and RewardDiaFund returns true.
        bool isNew = false;

        //7카드보상
        if (GameDataManager.Instance.SevenCardCount > 0 && GameDataManager.Instance.IsRewardedSevenCard == false)
            isNew = true;

        //특수(가슴) 이벤트 보상
        if (GameDataManager.Instance.IsPaymented() == true && GameDataManager.Instance.RewardDiaFund())
            isNew = true;

        //뉴 설정
        leftNewObj[3].SetActive(isNew);
    }

    private void CheckNewBuy()
    {
        //패키지 뉴
        leftNewObj[4].SetActive(false);

        // Reset times are packed as day*100+hour, so 1514 means day 15 at 14:00. A negative
        // LastResetTime means none is recorded: the badge always shows, and TempResetTime is set
        // to the latest slot at or before the current hour.
        if (Globals.LastResetTime < 0)
        {
            if (resetTime[0] > NonCreateSingleton<GameKeyManager>.Instance.CurTime.Hour)
            {
                // Before the first slot of the day, there is no earlier slot today, so the last
                // slot (23) is used with the current day. At day 15, hour 1, this gives 1523, and
                // the loop below finds nothing to replace it.
                Globals.TempResetTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.Day * 100 + resetTime[resetTime.Length - 1];
            }

            // Searching from the end finds the latest slot at or before the current hour; at day
            // 15, hour 13, this gives 1511.
            for (int i = resetTime.Length - 1; i >= 0; i--)
            {
                if (resetTime[i] <= NonCreateSingleton<GameKeyManager>.Instance.CurTime.Hour)
                {
                    Globals.TempResetTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.Day * 100 + resetTime[i];
                    break;
                }
            }
            leftNewObj[4].SetActive(true);
        }
        else
        {
            // Unpacks the stored value, so 1514 gives day 15 and hour 14.
            int AfterResetDay = Globals.LastResetTime / 100;
            int AfterResetHour = Globals.LastResetTime % 100;
            for (int i = 0; i < resetTime.Length; i++)
            {
                if (resetTime[i] == AfterResetHour)
                {
                    int next0Time;
                    // After the last slot (23), the next slot wraps to the first (2).
                    if (i + 1 >= resetTime.Length)
                    {
                        next0Time = resetTime[0];
                    }
                    else
                    {
                        next0Time = resetTime[i + 1];
                    }

                    // The badge shows when the day has changed or the next slot's hour has been
                    // reached. From 1514, hour 17 on day 15 gives TempResetTime 1517 and the
                    // badge; hour 16 leaves it off. If the stored hour matches no slot, the badge
                    // stays off.
                    if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Day != AfterResetDay || NonCreateSingleton<GameKeyManager>.Instance.CurTime.Hour >= next0Time)
                    {
                        Globals.TempResetTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.Day * 100 + next0Time;
                        leftNewObj[4].SetActive(true);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 소환 우측 탑 버튼 뉴
    /// </summary>
    private void CheckLeftAll()
    {
        // Reads activeSelf on slots 1 to 4, so the toggle badge reflects whatever the earlier
        // checks in RenewNew just set.
        leftNewObj[0].SetActive(false);

        for(int i = 1; i < 5; i++)
        {
            if(leftNewObj[i].activeSelf)
            {
                leftNewObj[0].SetActive(true);
                break;
            }
        }
    }
    /// <summary>
    /// 선물
    /// </summary>
    private void CheckNewGift()
    {
        // The mail badge follows GameDataManager's IsNewMail flag.
        topNewObj[0].SetActive(GameDataManager.Instance.IsNewMail);
    }

    private void CheckNewFriend()
    {
        // The friend badge shows for a pending friend request or an available relationship reward.
        topNewObj[1].SetActive(FriendShipDataHelper.Instance.isNewFriendRequest || FriendShipDataHelper.Instance.IsRelationshipReward());
    }

    #endregion

    #region SelectIcon
    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        // Only the Summon, Hero and UI_WorldMap types pick an object. The chosen button's world
        // position and local scale are returned through the out parameters.
        GameObject obj = null;
        switch (sit)
        {
            case SelectIconType.Summon:
                obj = transform.Find("BottomMenu/Menu/Summon").gameObject;
                break;
            case SelectIconType.Hero:
                obj = transform.Find("BottomMenu/Menu/Hero").gameObject;
                break;
            case SelectIconType.UI_WorldMap:
                obj = transform.Find("BottomMenu/Menu/Adventure").gameObject;
                break;
        }
        pos = obj.transform.position;
        localScale = obj.transform.localScale;
        return obj;
    }
    #endregion
    public void FishingButton()
    {
        // Stops the player hero's movement through GuildTownInit and hides the whole town UI
        // object before the fishing window opens.
        GuildTownInit.Instance.myHeroCont.playerAi.StopMove();
        TownUIManager.Instance.gameObject.SetActive(false);
        BaseUIManager<FishingUIManager>.Instance.fishingWindow.ShowWindow();
    }

    public void ShowFishingButton()
    {
        fishingButtonObj.SetActive(true);
    }
    public void HidefishingButton()
    {
        fishingButtonObj.SetActive(false);
    }

    #region 비밀상점
    void SecretShopInit()
    {
        // Stores the secret shop icon and its timer label; AchieveInvaildate depends on this
        // icon's active state.
        secretShopObj = rightMenuTran.Find("SecretShop").gameObject;
        secretShopTimeLab = rightMenuTran.Find("SecretShop/Time").GetComponent<UILabel>();
    }

    public void InvaildateBySecretShopIcon()
    {
        // The icon shows only while time remains. Minutes and Seconds are TimeSpan components, so
        // 1 h 5 min 30 s shows as "05:30".
        if (NonCreateSingleton<GameManager>.Instance.remainTime.Ticks > 0)
        {
            secretShopObj.SetActive(true);
            secretShopTimeLab.text = string.Format("{0:00}:{1:00}", NonCreateSingleton<GameManager>.Instance.remainTime.Minutes, NonCreateSingleton<GameManager>.Instance.remainTime.Seconds);
        }
        else
        {
            secretShopObj.SetActive(false);
        }
        // Run after the icon changes, so the achieve buttons see its new state.
        AchieveInvaildate();
    }
    #endregion

    public void InvaildateByWorldBossIcon(bool isOpen = false)
    {
        // The world boss icon follows GameManager's OnWorldBoss flag.
        worldBossIconObj.SetActive(NonCreateSingleton<GameManager>.Instance.OnWorldBoss);
    }

    public void GoNPC(TownNPCController.NPCType type, bool onlyGo = true)
    {
        //자동 전투를 취소한다.
        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
            SceneManager.Instance.StopTrainningAttack();

        TownNPCController[] npcs = GameObject.FindObjectsOfType<TownNPCController>();
        for (int i = 0; i < npcs.Length; i++)
        {
            // Only the first NPC of the requested type is used. It is stored in selectedNPC so
            // ReleaseNPC can stop it later; if none is found, the previous selection is kept.
            if (npcs[i].type == type)
            {
                selectedNPC = npcs[i];
                if (onlyGo)
                    selectedNPC.GoNPC();
                else
                    selectedNPC.TalkNPC();
                break;
            }
        }
    }

    public void SetSelectedNPC(TownNPCController cont)
    {
        selectedNPC = cont;
    }

    public void ReleaseNPC()
    {
        // During the OpenWorld or Fish parts of the UI tutorial, the selected NPC is kept and not
        // stopped.
        if (Globals.isUITutorial == true)
        {
            if (Globals.curTutorialPart == UITutorialPart.OpenWorld || Globals.curTutorialPart == UITutorialPart.Fish)
            {
                return;
            }
        }

        // The field is cleared after stopping, so a second call does nothing.
        if (selectedNPC != null)
        {
            selectedNPC.StopNPC();
            selectedNPC = null;
        }
    }

    private void Awake_Side()
    {
        // The side menu animation and its arrow sprite both sit under LeftMenu/Window.
        sideAni = leftMenuTran.Find("Window").GetComponent<Animation>();
        sideButtonArrow = leftMenuTran.Find("Window/Button/Arrow").GetComponent<UISprite>();
    }

    public void SideButtonClick()
    {
        // Clicks are ignored while the clip plays, which keeps isSideShow and the arrow in step
        // with the animation.
        if (sideAni.isPlaying == true)
        {
            return;
        }

        if (isSideShow == false)
        {
            isSideShow = true;
            sideButtonArrow.flip = UIBasicSprite.Flip.Horizontally;
            // Opening plays SideRight forward from its start.
            sideAni["SideRight"].speed = 1f;
            sideAni.Play("SideRight");
        }
        else
        {
            isSideShow = false;
            sideButtonArrow.flip = UIBasicSprite.Flip.Nothing;
            // Closing plays the same clip backward: the speed is set to -1 and the time to the
            // clip's length, so playback runs from the end back to the start.
            sideAni["SideRight"].speed = -1f;
            sideAni["SideRight"].time = sideAni["SideRight"].length;
            sideAni.Play("SideRight");
        }
    }

    private void AchieveInit()
    {
        achieveObj1 = rightMenuTran.Find("Achieve_1").gameObject;
        achieveObj2 = rightMenuTran.Find("Achieve_2").gameObject;
    }

    private void AchieveInvaildate()
    {
        // When the first-payment state is not -1, Achieve_1 is hidden and Achieve_2 shows only
        // while the secret shop icon is hidden. At -1, only Achieve_1 shows.
        if (GameDataManager.Instance.GetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE) != -1)
        {
            achieveObj1.SetActive(false);
            achieveObj2.SetActive(secretShopObj.activeSelf ? false : true);

        }
        else
        {
            achieveObj1.SetActive(true);
            achieveObj2.SetActive(false);
        }
    }

    public void UpdateButtonClick()
    {
        // Shows a simple message window with message 90530.
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90530);
    }
}
