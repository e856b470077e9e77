/*
 * Drives a top bar that shows the player's profile (name, reputation, level, exp gauge, leader
 * icon), the currency counters, the key and friend-point charge panels, a new-mail badge and a
 * buff slot. Awake caches every child widget by hierarchy path. OnEnable subscribes to currency,
 * mail and localization events and pushes the current values at once, and OnDisable removes those
 * handlers. InvalidateNotice checks which UI managers are open and then calls either InLobby,
 * which shows the lobby-only pieces, or OutLobby, which hides them. PointChargeUI holds the labels
 * of one charge panel and must be set up through Awake_Charge before SetGameKey or SetGameHonor
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Script;
using UnityEngine;

public class TopMenuWindow : MonoBehaviour 
{
    UILabel reputationNameLab;
    UILabel userNameLab;
    UILabel vipNameLab;
    UILabel LevelLab;
    /// <summary>
    /// Exp gauge. Its value comes from SystemLevelUpData.GetGage for a total exp amount, not from a
    /// raw fraction computed here.
    /// </summary>
    UISliderExtention expSpr;
    UITexture profileIcon;
    
    UILabel gameKeyCountLab;
    UILabel goldLab;
    UILabel cashLab;
    UILabel friendShipLab;

    GameObject keySlotObj;
    GameObject rubySlotObj;
    GameObject friendShopSlotObj;
    GameObject goldSlotObj;

    UIGrid topSlotGrid;

    /// <summary>
    /// Effect children under the gold and ruby icons. InLobby turns them on and OutLobby turns them
    /// off.
    /// </summary>
    GameObject segelEffectObj;
    GameObject rubyEffectObj;

    /// <summary>
    /// Public, unlike the other cached widgets, but it is still assigned in Awake. A value set in
    /// the inspector is overwritten there.
    /// </summary>
    public GameObject playerInfoObj;
    GameObject topButtonObj;
    GameObject isNewMailObj;
    GameObject wifiObj;

    LocalizeHelper localHelper;

    /// <summary>
    /// Plain nested objects, not components, created in Awake_Charge. They stay null until then, so
    /// SetGameKey, SetGameHonor and the press handlers need Awake to have run first.
    /// </summary>
    PointChargeUI actionPointUI;
    PointChargeUI heartPointUI;

    #region Position
    /// <summary>
    /// Local positions for the top slot grid, used as the pos argument of InvalidateTopSlot.
    /// </summary>
    readonly Vector3 TOWN_TOPBAR_POS	= new Vector3( -200f, -35f, 0 );
    readonly Vector3 UI_TOPBAR_POS		= new Vector3( -165f, -35f, 0 );
    readonly Vector3 WORLDMAP_TOPBAR_POS = new Vector3(  192f, -35f, 0 );
    #endregion

    /// <summary>
    /// Found under TopMenu/13_Buff in GuildBuffInit. InLobby and OutLobby toggle it, so Awake must
    /// run before either of them.
    /// </summary>
    BattleBuffSlot buffSlot;

    public void SetActive( bool state )
    {
        gameObject.SetActive( state );    
    }

    void Awake() 
    {
        // Every Find below assumes the prefab layout. A renamed or missing child makes Find return
        // null and the GetComponent or gameObject call throw, which stops the rest of Awake.
        Transform topMenu = transform.Find("TopMenu");

        // Left
        reputationNameLab = topMenu.Find("PlayerInfo/BackProfile/ReputationName").GetComponent<UILabel>();
        userNameLab = topMenu.Find("PlayerInfo/BackProfile/UserName").GetComponent<UILabel>();
        vipNameLab = topMenu.Find("PlayerInfo/BackProfile/VIPName").GetComponent<UILabel>();
        LevelLab = topMenu.Find("PlayerInfo/BackLevel/Level").GetComponent<UILabel>();
        expSpr = topMenu.Find("PlayerInfo/BackProfile/BackExp").GetComponent<UISliderExtention>();
        profileIcon = topMenu.Find( "PlayerInfo/BackIcon/Icon").GetComponent<UITexture>();

        // Top Btn
        gameKeyCountLab = topMenu.Find("TopGrid/1_Key/Label").GetComponent<UILabel>();
        goldLab = topMenu.Find("TopGrid/4_Gold/Label").GetComponent<UILabel>();
        cashLab = topMenu.Find("TopGrid/3_Ruby/Label").GetComponent<UILabel>();
        friendShipLab = topMenu.Find("TopGrid/2_FriendPoint/Label").GetComponent<UILabel>();

        keySlotObj = topMenu.Find("TopGrid/1_Key").gameObject;
        friendShopSlotObj = topMenu.Find("TopGrid/2_FriendPoint").gameObject;
        rubySlotObj = topMenu.Find("TopGrid/3_Ruby").gameObject;
        goldSlotObj = topMenu.Find("TopGrid/4_Gold").gameObject;

        topSlotGrid = topMenu.Find("TopGrid").GetComponent<UIGrid>();

        segelEffectObj = topMenu.Find("TopGrid/4_Gold/Icon/Effect").gameObject;
        rubyEffectObj = topMenu.Find("TopGrid/3_Ruby/Icon/Effect").gameObject;

        // Btn
        isNewMailObj = topMenu.Find("TopButtonGrid/1_MailButton/New").gameObject;

        // Obj
        playerInfoObj = topMenu.Find("PlayerInfo").gameObject;
        topButtonObj = topMenu.Find("TopButtonGrid").gameObject;

        // SetLevel reads only userInfo and the cached labels, so it can run before localHelper is
        // assigned. Awake_Charge must come before any SetGameKey or SetGameHonor call.
        SetLevel();
        Awake_Charge();

        GuildBuffInit();
        // localHelper is cached here and later passed to the charge panels. It is null if no
        // LocalizeHelper sits on this object.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    void OnEnable()
    {
        UserInfo.SetShekel += SetShekel;
        UserInfo.SetRuby += SetRuby;
        GameDataManager.Instance.IsNewMailEvent += SetNewMail;
        // After subscribing, the current values are pushed at once so the labels are not stale
        // while no change event has fired. The reputation name is only refreshed when the
        // localization event fires or through SetProfile.
        SetShekel(GameDataManager.Instance.userInfo.Shekel);
        SetRuby(GameDataManager.Instance.userInfo.Ruby);
        SetNewMail(GameDataManager.Instance.IsNewMail);
        LocalizationData.ChangeLocalizationEvent += SetReputationName;
    }

    void OnDisable()
    {
        // Unsubscribes the same handlers that OnEnable added. This keeps static events from
        // calling into a disabled or destroyed bar, and stops handlers from stacking up across
        // repeated enables.
        UserInfo.SetShekel -= SetShekel;
        UserInfo.SetRuby -= SetRuby;
        GameDataManager.Instance.IsNewMailEvent -= SetNewMail;
        LocalizationData.ChangeLocalizationEvent -= SetReputationName;
    }

    /// <summary>
    /// Shows "current/max" keys. Once the count reaches or passes max, or no time is left, the
    /// panel shows 00:00. Otherwise it shows the remaining minutes and seconds. Example: 3/10 with
    /// 4m07s left passes min 4, sec 7 and count 10-3-1 = 6.
    /// </summary>
    public void SetGameKey( int actionPoint, int maxActionPoin, TimeSpan time )
    {
        gameKeyCountLab.text = actionPoint + "/" + maxActionPoin;

        if( actionPoint >= maxActionPoin )
        {
            actionPointUI.Invalidate( true, localHelper ); 
        }
        else
        {
            // TimeSpan.Minutes is only the minutes part (0–59). A span of 1h05m shows as 05, not
            // 65.
            if( time.Ticks <= 0 )
                actionPointUI.Invalidate( true, localHelper );
            else
                actionPointUI.Invalidate( time.Minutes, time.Seconds, maxActionPoin - actionPoint - 1, true, localHelper );
        }
    }

    /// <summary>
    /// Same flow as SetGameKey, but for friend points. It passes false so the panel reads
    /// HONOR_COOLTIME instead of KEY_COOLTIME.
    /// </summary>
    public void SetGameHonor( int heartPoint, int maxHeartPoint, TimeSpan time )
    {
        friendShipLab.text = string.Format( "{0}/{1}", heartPoint, maxHeartPoint );

        if( heartPoint >= maxHeartPoint )
        {
            heartPointUI.Invalidate( false, localHelper ); 
        }
        else
        {
            if( time.Ticks <= 0 )
                heartPointUI.Invalidate( false, localHelper );
            else
                heartPointUI.Invalidate( time.Minutes, time.Seconds, maxHeartPoint - heartPoint - 1, false, localHelper );
        }
    }

    #region Player

    public void OptionButtonClick()
    {
        TownUIManager.Instance.optionWindow.ShowWindow( OptionWindow.OptionTab.Account );
    }

    public void ChattingButtonClick()
    {
        BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowBigChat( ChatTab.Channel );
    }

    public void SetReputationName()
    {
        UserInfo user = GameDataManager.Instance.userInfo;
        // The reputation ID is cast to int before the lookup, and the name is formatted through
        // "{0}". The nickname is refreshed in the same call.
        reputationNameLab.text = string.Format( "{0}", ReputationDataHelper.Instance.GetName( ( int )user.ReputationID ) );
        userNameLab.text = user.NicName;
    }

    public void SetLevel()
    {
        UserInfo user = GameDataManager.Instance.userInfo;
        LevelLab.text = user.Level.ToString();
        // The gauge comes from total exp, not exp within the level. SystemLevelUpData maps the
        // total to a fill value.
        expSpr.value = SystemLevelUpData.Instance.GetGage( user.totalExp );
    }

    public void AnimatieLevelUpForUser( int totalExp )
    {
        StartCoroutine( C_AnimateLevelUp(totalExp) );
    }

    /// <summary>
    /// userInfo.totalExp is set to the new value at once, so anything that reads it during the
    /// animation, such as SetLevel, already sees the final amount. Only the gauge and level label
    /// animate.
    /// </summary>
    IEnumerator C_AnimateLevelUp( int totalExp )
    {
        UserInfo user = GameDataManager.Instance.userInfo;

        float beforeExp = user.totalExp;
        user.totalExp = totalExp;
        float afterExp = user.totalExp;

        float curExp = 0f;
        float time = 0;
        // Runs for about one second of frame time. On the last frame time can pass 1, and
        // Mathf.Lerp clamps t, so the final frame shows exactly afterExp. Example: 1000 to 1600
        // exp at time 0.5 shows 1300. The level label updates every frame, so a level-up appears
        // partway through.
        while( time < 1f )
        {
            yield return null;
            time += Time.deltaTime;

            curExp = Mathf.Lerp( beforeExp, afterExp, time );
            expSpr.value = SystemLevelUpData.Instance.GetGage( ( int )curExp );
            LevelLab.text = SystemLevelUpData.Instance.GetLevel( ( int )curExp ).ToString();  
        }
    }

    public void SetProfile()
    {
        // Icon and name are refreshed only after the hero detail request calls back, because
        // SetIcon needs the leader hero that this request provides.
        HeroDataHelper.Instance.GetHeroDetailInfo((int)GameDataManager.Instance.userInfo.LeaderID, delegate {
            SetIcon();
            SetReputationName();
        });
    }

    public void SetIcon()
    {
        Hero hero = HeroDataHelper.Instance.GetHero( (int)GameDataManager.Instance.userInfo.LeaderID );
        // If the leader hero is not available, the previous icon stays as it is.
        if( hero == null )
            return;
        profileIcon.ItemIcon( ( int )hero.ID );
    }

    public void ShowUserInfoButton()
    {
        BaseUIManager<UserInfoUIManager>.Instance.userInfoWindow.ShowWindow();
    }

    public void ShowReputationButton()
    {
        // Clears the tutorial click flag before opening the window, so the flag is consumed by
        // this click.
        if( Globals.tutorialClickEvent )
            Globals.tutorialClickEvent = false; 

        BaseUIManager<UserInfoUIManager>.Instance.userInfoWindow.ShowWindow();
    }

    #endregion

    /// <summary>
    /// Walks the open UI managers in a fixed order, and the first open one whose type differs from
    /// the argument hides the lobby. Example: with type Mission and only MissionUIManager open,
    /// every test fails and InLobby runs. With the default None, any open manager listed here calls
    /// OutLobby. The challenge-mode test reads the window's show flag rather than a manager
    /// instance.
    /// </summary>
    public void InvalidateNotice( UIType type = UIType.None )
    {
        if( type != UIType.Seat3 && BaseUIManager<HeroUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Seat6 && BaseUIManager<Seat6UIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Mission && BaseUIManager<MissionUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.GuideBook && BaseUIManager<GuideBookUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Equipment && BaseUIManager<HeroSelectionUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Guild && BaseUIManager<GuildUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Summon && BaseUIManager<SummonUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.SummonGate && BaseUIManager<SummonGateUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.WorldMap && BaseUIManager<WorldMapUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.WeekDungeon && BaseUIManager<WeekDungeonUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Infinity && BaseUIManager<InfinityUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Siege && BaseUIManager<SiegeUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.DailyDungeon && BaseUIManager<DailyDungeonUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Combat3 && BaseUIManager<Battle3UIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Combat6 && BaseUIManager<Battle6UIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.WorldBoss && BaseUIManager<WorldBossUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.ChallengeMode && TownUIManager.Instance.challengeModeWindow.show )
        {
            OutLobby();
        }
        else if( type != UIType.FriendShip && BaseUIManager<FriendShipUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.DailyBonus && BaseUIManager<DailyBonusUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Combi && BaseUIManager<CombiUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.OnlineReward && BaseUIManager<OnlineRewardUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.HeroSummon && BaseUIManager<HeroSummonUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.PointShop && BaseUIManager<PointShopUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.RubyShop && BaseUIManager<RubyShopUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.GuildDungeon && BaseUIManager<GuildDungeonUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Event && BaseUIManager<EventUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.GuildTown && BaseUIManager<UnGuildUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.RankingBoard && BaseUIManager<RankingBoardUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Dispatch && BaseUIManager<DispatchUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Training && BaseUIManager<TrainingUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.SecretShop && BaseUIManager<SecretShopUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Party && BaseUIManager<PartyUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.GuildHero && BaseUIManager<GuildHeroUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Inventory && BaseUIManager<InventoryUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Infinity && BaseUIManager<InvenUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Bonus && BaseUIManager<BonusUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Package && BaseUIManager<PackageUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.SpecialShop && BaseUIManager<SpecialShopUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.RubyPackage && BaseUIManager<RubyPackageUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Marble && BaseUIManager<MarbleUIManager>.IsInstance )
        {
            OutLobby();
        }
        else if( type != UIType.Openworld && BaseUIManager<OpenworldUIManager>.IsInstance )
        {
            OutLobby();
        }
        else
        {
            InLobby();
        }
    }

    public void InLobby()
    {
        // Lobby pieces are restored only in the town scene. The guild town scene gets back only
        // the buff slot, and any other scene changes nothing.
        if (Extensions.CheckCurrentScene("Lobby_Town_RE"))
        {
            TownUIManager.Instance.townWindow.InLobby();          
            playerInfoObj.SetActive( true );
            topButtonObj.SetActive( true );
            TownUIManager.Instance.townWindow.ShowChallangeMode( true );
            BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();

            buffSlot.gameObject.SetActive( true );

            segelEffectObj.SetActive( true );
            rubyEffectObj.SetActive( true );
        }
        else if (Extensions.CheckCurrentScene("guildtown_RE"))
        {
            buffSlot.gameObject.SetActive( true );
        }
    }

    /// <summary>
    /// Hides the profile, top buttons and currency effects. When isBlur is true, the buff slot is
    /// left as it is and true is passed to ShowChallangeMode. Otherwise both are hidden.
    /// </summary>
    public void OutLobby(bool isBlur = false)
    {     
        TownUIManager.Instance.townWindow.OutLobby();

        if (!isBlur)
        {
            buffSlot.gameObject.SetActive( false );
        }

        playerInfoObj.SetActive( false );
        topButtonObj.SetActive( false );
        TownUIManager.Instance.townWindow.ShowChallangeMode( isBlur );

        segelEffectObj.SetActive( false );
        rubyEffectObj.SetActive( false );
    }

    void SetShekel( int num )
    {
        // "n0" adds group separators with no decimals, following the current culture. Example:
        // 1234567 becomes 1,234,567 under an en-US style culture.
        goldLab.text = num.ToString("n0");
    }

    /// <summary>
    /// Shortens amounts of 1000 or more by counting the group separators in the "n0" text. Example:
    /// 1500 gives "1,500", one comma, so 1500/1000^1 = 1.5 is printed "n1" as 1.5 and followed by
    /// the character 0x40+1, giving "1.5A". The count depends on the culture's separator being ','.
    /// </summary>
    public string GetGoldString( long gold )
    {
        if( gold >= 1000 )
        {
            string goldStr = gold.ToString( "n0" );
            int exp = goldStr.Split( ',' ).Length - 1;

            return ( gold / Mathf.Pow( 1000 , exp ) ).ToString( "n1" ) + ( char )( 0x40 + exp );
        }
        else
        {
            return gold.ToString( "n0" );
        }
    }

    void SetRuby( int num )
    {
        cashLab.text = num.ToString("n0");
    }

    public void AddKeyButtonClick()
    {       
        // Every shop shortcut is ignored while a HeroUIManager exists or the tutorial click lock
        // is set. Otherwise it opens the ruby shop on the matching tab.
        if (BaseUIManager<HeroUIManager>.IsInstance)
            return;

        if( Globals.isUITutorialClickLock )
            return;

        BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow( ShopType.Energy );                       
    }

    public void AddCoinButtonClick()
    {        
        if (BaseUIManager<HeroUIManager>.IsInstance)
            return;

        if( Globals.isUITutorialClickLock )
            return;

        BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow( ShopType.Shekel );                       
    }

    public void AddSocialButtonClick()
    {     
        if (BaseUIManager<HeroUIManager>.IsInstance)
            return;

        if( Globals.isUITutorialClickLock )
            return;
        
        BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow( ShopType.Honor );                       
    }

    public void AddRubyButtonClick()
    {        
        if (BaseUIManager<HeroUIManager>.IsInstance)
            return;

        if( Globals.isUITutorialClickLock )
            return;

        BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow( ShopType.RubyShop );
    }

    public void GiftButtonClick()
    {
        // Opens the gift window and also sends the town to the gift NPC.
        BaseUIManager<GiftUIManager>.Instance.giftWindow.ShowWindow();        
        TownUIManager.Instance.townWindow.GoNPC(TownNPCController.NPCType.Gift);
    }

    void SetNewMail( bool isNew )
    {
        isNewMailObj.SetActive( isNew );
    }

    public void FriendButtonClick()
    {
        if( Globals.tutorialClickEvent )
            Globals.tutorialClickEvent = false; 

        BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.ShowWindow();
    }

    #region Point Charge
    /// <summary>
    /// Both charge panels are children of their top-grid slots. A missing Charge child gives Awake
    /// a null transform, which throws on the first Find.
    /// </summary>
    void Awake_Charge()
    {
        Transform t = transform;
        actionPointUI = new PointChargeUI();
        heartPointUI = new PointChargeUI();

        actionPointUI.Awake( t.Find( "TopMenu/TopGrid/1_Key/Charge" ) );
        heartPointUI.Awake( t.Find( "TopMenu/TopGrid/2_FriendPoint/Charge" ) );    
    }

    /// <summary>
    /// Press and release show and hide the charge panel only while the slot is held. Nothing here
    /// resets it if the release never arrives.
    /// </summary>
    public void ActionPointPress()
    {
        actionPointUI.slotTran.gameObject.SetActive( true );
    }

    public void ActionPointRelease()
    {
        actionPointUI.slotTran.gameObject.SetActive( false );
    }

    public void HeartPointPress()
    {
        heartPointUI.slotTran.gameObject.SetActive( true );
    }

    public void HeartPointRelease()
    {
        heartPointUI.slotTran.gameObject.SetActive( false );
    }

    /// <summary>
    /// All four slots are shown by default. After the slots change their active states, the grid is
    /// moved, enabled and told to Reposition so its layout matches the visible slots.
    /// </summary>
    void InvalidateTopSlot( Vector3 pos, bool onKey = true, bool onFriendShip = true, bool onRuby = true, bool onGold = true )
    {
        keySlotObj.SetActive( onKey );
        friendShopSlotObj.SetActive( onFriendShip );
        rubySlotObj.SetActive( onRuby );
        goldSlotObj.SetActive( onGold );
        topSlotGrid.transform.localPosition = pos;
        topSlotGrid.enabled = true;
        topSlotGrid.Reposition();
    }

    #endregion

    /// <summary>
    /// Must run before InLobby or OutLobby, which access buffSlot.gameObject.
    /// </summary>
    void GuildBuffInit()
    {
        buffSlot = transform.Find( "TopMenu/13_Buff" ).GetComponent<BattleBuffSlot>();
        buffSlot.Init();        
    }

    public void SetGuildBuffInfo()
    {   
    }

    void UpdateGuildBuff()
    {
    }

    public void ShowBuffPopup()
    {
        SetGuildBuffInfo();
    }

    /// <summary>
    /// Plain holder for one charge panel's labels. Its Awake must be called with the panel
    /// transform before Localize or Invalidate.
    /// </summary>
    class PointChargeUI
    {
        public Transform slotTran;
        public UILabel timeLab;
        public UILabel nextLab;
        public UILabel allLab;
        public UILabel nextValueLab;
        public UILabel allValueLab;

        public void Awake( Transform t )
        {
            slotTran = t;
            timeLab = t.Find( "TimeLabel" ).GetComponent<UILabel>();
            nextLab = t.Find( "NextCharge" ).GetComponent<UILabel>();
            allLab = t.Find( "AllCharge" ).GetComponent<UILabel>();
            nextValueLab = t.Find( "NextValue" ).GetComponent<UILabel>();
            allValueLab = t.Find( "AllValue" ).GetComponent<UILabel>();
        }

        /// <summary>
        /// Builds the time label from localized words 1 and 0 around a fixed number in an NGUI
        /// colour tag. The numbers 5 and 30 are literals here, not read from the cooltime data.
        /// </summary>
        public void Localize( bool isAction, LocalizeHelper lh )
        {
            timeLab.text = isAction ? 
                string.Format( "{0} [FFE400]5{1}[-]", lh.GetWord(1), lh.GetWord(0) ) :
                string.Format( "{0} [FFE400]30{1}[-]", lh.GetWord(1), lh.GetWord(0) );
        }

        /// <summary>
        /// Shows 00:00 against the full cooldown. The cooldown is read from the basis data and
        /// divided by 60 with integer division, so 300 becomes 5 and 90 becomes 1.
        /// </summary>
        public void Invalidate( bool isAction, LocalizeHelper lh )
        {
            int time = isAction ? Script.Data.Enum.BasisType.KEY_COOLTIME.GetInt() / 60 : Script.Data.Enum.BasisType.HONOR_COOLTIME.GetInt() / 60;

            nextLab.text = string.Format( "00:00 / {0}{1}", time, lh.GetWord(0) );
        }

        /// <summary>
        /// Pads minutes and seconds to two digits. Example: min 4, sec 7 with a cooldown of 300
        /// gives "04:07 / 5" followed by localized word 0. The count argument does not change the
        /// text.
        /// </summary>
        public void Invalidate( int min, int sec, int count, bool isAction, LocalizeHelper lh )
        {            
            int time = isAction ? Script.Data.Enum.BasisType.KEY_COOLTIME.GetInt() / 60 : Script.Data.Enum.BasisType.HONOR_COOLTIME.GetInt() / 60;

            nextLab.text = string.Format( "{0}:{1} / {2}{3}" , min.ToString( "00" ), sec.ToString( "00" ), time, lh.GetWord(0)  );    
        }
    }
    }
