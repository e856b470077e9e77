/*
 * Drives the in-battle HUD. It finds its child slots by fixed transform paths and keeps a cooldown
 * record for each skill button. It also keeps an ordered queue of reserved skills, and runs match
 * timers as coroutines that read game state from singletons such as GameManager, HeroManager and
 * SceneManager. Awake, or Init when Awake has not yet run, must build the slots and top-bar
 * objects before any other member touches them; Init then resets the slots and fills the top bar
 * for the current game type. Each frame, Update ticks cooldowns and, while the scene is playing,
 * refreshes the title timer. Gameplay code pushes changes in through the Invalidate methods, the
 * MonsterKill and SetWave setters, and StartTimer; button callbacks pass their slot index as a
 * string that int.Parse turns into a number, throwing on non-numeric text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using UI.InGame;
using UniRx;
using UnityEngine;

public class BattleWindow : MonoBehaviour
{
    /// <summary>
    /// Set at the start of Awake, so Init can tell whether Awake already ran; Init calls it only
    /// when this is still false, which prevents a second lookup and Init pass over the slots.
    /// </summary>
    private bool awake;
    
    public bool show { get; set; }
    /// <summary>
    /// Starts at -1. Init passes it to InvalidateMainMark, which marks the hero helper whose object
    /// name equals this number as text.
    /// </summary>
    public int mainIndex = -1;

    private LocalizeHelper localHelper;
    
    public BattleHeroSlot heroSlot { get; set; }
    public BattleButtonSlot buttonSlot;
    public BattleRaidBossSlot raidBossSlot;
    public BattleFriendSlot friendSlot;
    public BattleDescSlot descSlot;
    public BattleStartSlot startSlot;
    public BattleOpenWorldSlot openWorldSlot { get; private set; }
    public BattleBuffSlot buffSlot { get; private set; }
    public UIPanel buffPanel;
    /// <summary>
    /// One cooldown record per skill button index, where index = playerIndex * 2 + skillIndex; for
    /// example, player 2, skill 1 is entry 5. Update_Skill and InvalidateSkill both loop over
    /// exactly 11 entries, so the array size and those loop bounds must change together.
    /// </summary>
    private SkillCooltimeInfo[] skillCooltimeInfo = new SkillCooltimeInfo[11];

    private void Awake()
    {
        awake = true;
        Awake_Top();
        Awake_Test();

        E_InGameType inGameType = Extensions.InGameType;
        // The mini chat is shown at startup except in WorldBoss and PVP_5v5 games and any mode
        // Globals.IsBattle reports; Init later shows it again without this filter.
        if (inGameType != E_InGameType.WorldBoss && inGameType != E_InGameType.PVP_5v5 && !Globals.IsBattle())
        {
            BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
        }

        var form = transform;

        // Each slot is found by a fixed child name and initialized once here, while Init only
        // resets it. Transform.Find returns null for a missing path, so renaming a child in the
        // prefab makes the GetComponent call throw during Awake.
        heroSlot = form.Find("0_Hero").GetComponent<BattleHeroSlot>();
        heroSlot.Init();
        buttonSlot = form.Find("8_Button").GetComponent<BattleButtonSlot>();
        buttonSlot.Init();
        raidBossSlot = form.Find("3_RaidBoss").GetComponent<BattleRaidBossSlot>();
        raidBossSlot.Init();
        friendSlot = form.Find("4_Friend").GetComponent<BattleFriendSlot>();
        friendSlot.Init();
        descSlot = form.Find("9_Desc").GetComponent<BattleDescSlot>();
        descSlot.Init();
        startSlot = form.Find("10_Start").GetComponent<BattleStartSlot>();
        startSlot.Init();
        openWorldSlot = form.Find("12_OpenWorld").GetComponent<BattleOpenWorldSlot>();
        openWorldSlot.Init();
        buffSlot = form.Find("13_Buff").GetComponent<BattleBuffSlot>();
        buffSlot.Init();
        
        // Filled before the first Update, because Update_Skill reads every entry without a null
        // check.
        for (int i=0; i<skillCooltimeInfo.Length; i++)
        {
            skillCooltimeInfo[i] = new SkillCooltimeInfo();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    private void Update()
    {
        // Cooldowns tick before the playing check, so they keep counting down even when the scene
        // is not playing or the player is in the open world.
        Update_Skill();

        if (!SceneManager.IsInstance || !SceneManager.Instance.isPlaying || NonCreateSingleton<MultiManager>.Instance.isInOpenWorld) return;

        // The title timer below always uses the PVP_3v3 format rule and turns red once elapsed
        // seconds pass the stage's StageTime; with StageTime 180, a current time of 181 shows red
        // and 180 shows white.
        int min = NonCreateSingleton<GameManager>.Instance.GetGameCurTime() / 60;
        int sec = NonCreateSingleton<GameManager>.Instance.GetGameCurTime() % 60;

        titleTopSlot.timerLab.text = Extensions.GetTimeForIngameType(NonCreateSingleton<GameManager>.Instance.GetGameCurTime(),E_InGameType.PVP_3v3);

        titleTopSlot.timerLab.color = NonCreateSingleton<GameManager>.Instance.GetGameCurTime() > NonCreateSingleton<GameManager>.Instance.stage.StageTime ? Color.red : Color.white;

        stageTopSlot.Invalidate();
    }

    public void Init()
    {
        if (!awake)
        {
            // Unity does not call Awake on an object that has never been active, so Init can run
            // first and performs the setup itself.
            Awake();
        }
        
        Init_Top();
        // Only the six slots set up alongside in Awake are reset here; openWorldSlot and buffSlot
        // keep their state, and buffSlot is hidden below in battle modes.
        heroSlot.Reset();
        buttonSlot.Reset();
        raidBossSlot.Reset();
        friendSlot.Reset();
        descSlot.Reset();
        startSlot.Reset();
        if (Extensions.InGameType != E_InGameType.OpenWorld)
        {
            InvalidateMainMark(mainIndex);
        }

        if (Globals.IsBattle())
        {
            buffSlot.gameObject.SetActive(false);
        }
        ShowWindow();
        BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
    }

    /// <summary>
    /// Visibility is switched through the UIPanel components rather than SetActive, so this
    /// MonoBehaviour's Update and its coroutines (timers, cooldowns) keep running while the window
    /// is hidden. HideWindow reverses the same three settings.
    /// </summary>
    public void ShowWindow()
    {
        show = true;
        gameObject.GetComponent<UIPanel>().enabled = true;
        buffPanel.enabled = true;
    }

    public void HideWindow()
    {
        show = false;
        gameObject.GetComponent<UIPanel>().enabled = false;        
        buffPanel.enabled = false;                
    }

    /// <summary>
    /// Refreshes the HP display for one player: the combat HP gauge for the player's side in battle
    /// modes, and that player's hero-slot bar if the player is an own ally.
    /// </summary>
    public void InvalidateHeroHp(PlayerController pc)
    {
        int index = pc.GetPlayerIndex();
        bool isFriend = pc.GetIsFriend();
        float ratio = (float)pc.damageCont.CurHpRatio;
        
        // In the open world only player index 0 has HUD elements, so other players are ignored.
        if (Extensions.InGameType == E_InGameType.OpenWorld && index != 0) return;

        if (Globals.IsBattle())
        {
            Invalidate_CombatHp(pc.GetAllyType());
        }

        // Only allies that are not friend-controlled own a hero-slot entry. GetHeroHelper returns
        // null when the index is beyond the slot's helper array.
        if (!isFriend && pc.GetAllyType() == AllyType.Ally)
        {
            GetHeroHelper(pc.GetAllyType(), index).InvalidateHP(ratio);
        }
    }

    /// <summary>
    /// Mirrors a debuff onto the hero slot and the hero's two skill buttons. It does nothing for
    /// players whose IsRenewBattleUI flag is false, or for players other than index 0 in the open
    /// world.
    /// </summary>
    public void InvalidateDebuff(PlayerController pc, DebuffType type = DebuffType.None, bool isReset = false)
    {
        if (pc.IsRenewBattleUI == false)
            return;


        int index = pc.GetPlayerIndex();
        if (Extensions.InGameType == E_InGameType.OpenWorld && index != 0) return;


        bool isFriend = pc.GetIsFriend();
        // When no type is passed, the debuff currently reported by the player's debuff controller
        // is shown instead.
        var currDebuff = type == DebuffType.None ? pc.debuffCont.GetCurrentDebuffType() : type;
        
        if (!isFriend && pc.GetAllyType() == AllyType.Ally)
        {
            GetHeroHelper(pc.GetAllyType(), index).InvalidateDebuff(currDebuff, isReset);
            //외부출력용으로 그리기
            if (Globals.IsNotActionDebuff(currDebuff))
            {
                // For debuffs that Globals.IsNotActionDebuff accepts, both skill buttons of this
                // hero (index*2 and index*2+1, so hero 1 uses buttons 2 and 3) show the debuff,
                // except in PVP_5v5 and Daily games.
                var inGametype = NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType;
                if (inGametype != E_InGameType.PVP_5v5 && inGametype != E_InGameType.Daily)
                {
                    GetSkillHelper(index * 2).SetActiveDebuff(currDebuff);
                    GetSkillHelper(index * 2 + 1).SetActiveDebuff(currDebuff);
                }
            }

            // A reset clears the debuff on both buttons even in the game types that skip showing
            // it above.
            if (isReset)
            {
                GetSkillHelper(index * 2).SetActiveDebuff(DebuffType.None);
                GetSkillHelper(index * 2 + 1).SetActiveDebuff(DebuffType.None);
            }
        }
    }

    public void InvalidateBuffIcon(PlayerController pc)
    {
    }

    /// <summary>
    /// Walks the ally hero helpers and turns the main-hero mark on only where the helper's
    /// indexTran object name equals the given index as text; for example, an index of 1 marks the
    /// helper whose object is named "1". Helpers that are missing are skipped.
    /// </summary>
    public void InvalidateMainMark(int _playerIndex)
    {
        int heroCount = Extensions.GetHeroCount();
        for (int i = 0; i < heroCount; i++)
        {
            BattleHeroHelper helper = GetHeroHelper(AllyType.Ally, i);

            if (helper != null)
            {
                bool showMark = helper.indexTran.gameObject.name.Equals(_playerIndex.ToString());
                helper.InvalidateMain(showMark);
            }
        }
    }

    /// <summary>
    /// Switches the main hero to the tapped slot, after the tutorial, camera-effect and Siege
    /// guards below.
    /// </summary>
    public void HeroButtonClick(string _index)
    {
        int index = int.Parse(_index);

        if (Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent)
        {
            return;
        }
        // A pending tutorial click flag is consumed here even if a later guard rejects the click.
        if (Globals.tutorialClickEvent)
        {
            Globals.tutorialClickEvent = false;
        }


        if (CameraManager.Instance.onCameraEffect)
        {
            return;
        }

        if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.Siege)
        {
            return;
        }

        // The parsed index is used directly as a playerList position; a null or dead player leaves
        // the current main hero unchanged.
        PlayerController pc = NonCreateSingleton<HeroManager>.Instance.playerList[index];
        if (pc == null || pc.IsDie) return;

        NonCreateSingleton<HeroManager>.Instance.ChangeMainHero(index);
    }

    /// <summary>
    /// The AllyType argument is not consulted: the lookup uses only the index and returns null once
    /// the index reaches heroHelper.Length.
    /// </summary>
    private BattleHeroHelper GetHeroHelper(AllyType at,int index)
    {
        if (index < heroSlot.heroHelper.Length)
        {
            return heroSlot.heroHelper[index];
        }
        return null;
    }

    /// <summary>
    /// Subtracts the frame time from each cooling entry. An entry at 0.02 s with deltaTime 0.033
    /// drops to -0.013, stops cooling and hides its overlay; otherwise the button's cooldown
    /// display is refreshed from the record.
    /// </summary>
    private void Update_Skill()
    {
        for (int i = 0; i < 11; i++)
        {
            if (skillCooltimeInfo[i].isCooling)
            {
                skillCooltimeInfo[i].curTime -= Time.deltaTime;
                if (skillCooltimeInfo[i].curTime < 0f)
                {
                    skillCooltimeInfo[i].isCooling = false;
                    GetSkillHelper(i).SetActiveCooltime(false);
                }
                else
                {
                    GetSkillHelper(i).InvalidateCooltime(skillCooltimeInfo[i]);
                }
            }
        }
    }

    /// <summary>
    /// Called when a skill fires. It starts that button's cooldown, puts every other button on a
    /// short shared lockout, and renumbers the reservation queue.
    /// </summary>
    public void InvalidateSkill(int _playerIndex, int _skillIndex, float _cooltime)
    {
        if (Extensions.InGameType == E_InGameType.OpenWorld && _playerIndex != 0) return;

        // Skipped only when the index is the pet index and is also not below the player count;
        // every other index goes through the dead check.
        if (_playerIndex != Globals.PET_INGAME_INDEX || _playerIndex < NonCreateSingleton<HeroManager>.Instance.playerList.Count)
        {
            //Dead 체크
            PlayerController pc = null;
            if (Extensions.InGameType == E_InGameType.PVP_5v5 || Extensions.InGameType == E_InGameType.WorldBoss)
            {
                // In PVP_5v5 and WorldBoss, playerList holds only equipped heroes, so the slot
                // index is compacted by counting equipped entries before it. With EquipHeroList
                // {5, 0, 7, …}, _playerIndex 2 has one equipped slot before it and maps to
                // playerList[1].
                int plaIdx = 0;
                for(int i = 0; i < _playerIndex; i++) {
                    if(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] > 0) {
                        plaIdx++;
                    }
                }

                pc = NonCreateSingleton<HeroManager>.Instance.playerList[plaIdx];
            }
            else
            {
                pc = NonCreateSingleton<HeroManager>.Instance.playerList[_playerIndex];
            }

            if (pc == null || pc.IsDie) return;
        }

        // Button index for the used skill; for example, player 1, skill 0 gives index 2.
        int skillIndex = _playerIndex * 2 + _skillIndex;
        for (int i = 0; i < 11; i++)
        {
            if (i == skillIndex)
            {
                // A reservation on the skill that just fired is removed before its cooldown
                // starts.
                if (GetSkillHelper(i).isReserved)
                {
                    ReserveSkillCancel(i);
                }
                skillCooltimeInfo[i].SetInfo(_cooltime,false);
                GetSkillHelper(i).SetActiveCooltime(true);
                // The coroutine turns the cooldown display on again one second later, after
                // SetActiveCooltime(true) has already been called here.
                PlayUseEffect(i);
            }
            else//한번 스킬 사용하면 나머지는 잠시 스킬 불가.
            {
                // Each other button gets the shared lockout time only if its remaining cooldown is
                // shorter, so a longer running cooldown is never cut down. The second argument
                // marks the entry as this lockout rather than a full cooldown.
                if (skillCooltimeInfo[i].curTime < Globals.SKILL_ONLY_ONE_COOLTIME)
                {
                    skillCooltimeInfo[i].SetInfo(Globals.SKILL_ONLY_ONE_COOLTIME,true);
                }
            }
        }

        // Renumbers the remaining reservations after a cancel above.
        InvalidateSkillReserve();
    }

    /// <summary>
    /// Toggles a reservation on a skill button. Taps are refused in tutorial drag modes and in
    /// PVP_3v3, and also when the button's hero is dead or, in Siege, not owned by this network
    /// client.
    /// </summary>
    public void SkillButtonClick(string _index)
    {
        if (Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent)
        {
            return;
        }
        if (Globals.tutorialClickEvent)
        {
            Globals.tutorialClickEvent = false;
        }


        if (Extensions.InGameType == E_InGameType.PVP_3v3)
        {
            return;
        }

        int index = int.Parse(_index);

        for(int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; ++i)
        {
            var playerController = NonCreateSingleton<HeroManager>.Instance.playerList[i];
            // The button's hero is found by comparing each player's GetPlayerIndex with index / 2,
            // so button 5 checks the player whose index is 2.
            if(playerController.GetPlayerIndex() == index / 2)
            {
                if(playerController.IsDie == true)
                {
                    return;
                }
                if(NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.Siege
                    && playerController.hero.isNetworkMine == false)
                {
                    return;
                }
            }
        }

        // A tap reserves a free button and cancels an already reserved one; the queue numbers are
        // redrawn afterwards either way.
        if (!GetSkillHelper(index).isReserved)
        {
            ReserveSkill(index);
        }
        else
        {
            ReserveSkillCancel(index);
        }

        InvalidateSkillReserve();
    }

    //죽으면 쿨타임 초기화
    public void SkillCooltimeRemove(int playerIndex)
    {
        // For playerIndex 3 only the first button (index 6) is cleared; any other player has both
        // of its buttons cleared, so player 1 clears buttons 2 and 3.
        GetSkillHelper(playerIndex * 2).CooltimeRemove();
        skillCooltimeInfo[playerIndex * 2].CooltimeRemove();
        if (playerIndex != 3)
        {
            GetSkillHelper(playerIndex * 2 + 1).CooltimeRemove();
            skillCooltimeInfo[playerIndex * 2 + 1].CooltimeRemove();
        }
    }

    /// <summary>
    /// Routes the pet's skill index to the pet helper; every other index goes straight into
    /// heroSlot.skillHelper, so an index outside that array throws.
    /// </summary>
    private IBattleSkill GetSkillHelper(int index)
    {
        BattleUIType uiType = Extensions.GetBattleUIType();

        if (index == Globals.PET_SKILL_INDEX)
        {
            return heroSlot.petHelper;
        }
        else
        {
            return heroSlot.skillHelper[index];
        }
    }

    public void PlayUseEffect(int index)
    {
        StartCoroutine(C_PlayUseEffect(index));
    }

    /// <summary>
    /// Waits one second of scaled time, then turns the button's cooldown display on.
    /// </summary>
    private IEnumerator C_PlayUseEffect(int index)
    {
        yield return new WaitForSeconds(1.0f);
        GetSkillHelper(index).SetActiveCooltime(true);
    }

    public bool CheckPetSkill()
    {
        return true;
    }

    public void PetAutoButtonClick()
    {
        // Flips the global pet-auto flag and pushes the new value to HeroManager, so the two stay
        // in step.
        Globals.usePetAuto = !Globals.usePetAuto;
        NonCreateSingleton<HeroManager>.Instance.SetPetAuto(Globals.usePetAuto);
    }

    //Monster
    private int _MonsterKill = 0;
    /// <summary>
    /// Kill counter for dungeon goals. Writes are ignored once the clear screen is showing or when
    /// the game type is None. In TimeAttack, the label shows "kills / target" and the stage clears
    /// as soon as the count reaches the target, so CountMonster 30 clears on the thirtieth kill;
    /// GetCoin clears at the same count without touching the label.
    /// </summary>
    public int MonsterKill
    {
        get { return _MonsterKill; }
        set
        {
            if (SceneManager.Instance.isShowClear) return;

            if (Extensions.InGameType == E_InGameType.None) return;

            _MonsterKill = value;

            if (NonCreateSingleton<GameManager>.Instance.dungeonInfo != null)
            {
                //34-5 처치 수
                if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.DungeonType == E_DungeonType.TimeAttack)
                {
                    dungeonTopSlot.killLab.text = string.Format("{0} / {1}", _MonsterKill,NonCreateSingleton<GameManager>.Instance.dungeonInfo.CountMonster);

                    if (_MonsterKill >= NonCreateSingleton<GameManager>.Instance.dungeonInfo.CountMonster)
                    {
                        SceneManager.Instance.StageClear(true);
                    }
                }
                //34-11 몬스터 처치 수
                if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.DungeonType == E_DungeonType.GetCoin)
                {
                    if (_MonsterKill >= NonCreateSingleton<GameManager>.Instance.dungeonInfo.CountMonster)
                    {
                        SceneManager.Instance.StageClear(true);
                    }
                }
            }
        }
    }

    //Wave
    private int _SetWave = 0;
    /// <summary>
    /// Stores the wave number and redraws the wave markers, but only in EndureWave and GuardNPC
    /// dungeons.
    /// </summary>
    public int SetWave
    {
        get { return _SetWave; }
        set
        {
            _SetWave = value;

            if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.DungeonType == E_DungeonType.EndureWave || NonCreateSingleton<GameManager>.Instance.dungeonInfo.DungeonType == E_DungeonType.GuardNPC)
            {
                dungeonTopSlot.Invalidate_Wave(_SetWave);
            }
        }
    }
    
    /// <summary>
    /// Builds the dungeon top bar from a transform: title, wave markers, timer, kill and coin
    /// blocks, and an NPC HP bar. Awake must run first, because Init and Invalidate_Wave use the
    /// references it finds.
    /// </summary>
    private class DungeonTopSlot
    {
        public Transform slotTran, titleTran,waveTran, timeTran, killTran, coinTran;
        public UILabel titleLab, timeLab, killLab, coinLab;
        public HpBarHelper npcHpHelper;
        public UILabel[] waveLab = new UILabel[6];
        public UISprite[] waveOffSpr = new UISprite[6];
        
        public void Awake(Transform t)
        {
            slotTran = t;
            titleTran = t.Find("Back");
            waveTran = t.Find("Wave");
            timeTran = t.Find("Time");
            killTran = t.Find("Kill");
            coinTran = t.Find("Coin");

            titleLab = t.Find("Back/Type").GetComponent<UILabel>();
            // Expects child objects named "0" to "5" under Wave, each with an Off child; the two
            // arrays have six slots to match.
            for (int i = 0; i < 6; i++)
            {
                waveLab[i] = t.Find(string.Format("Wave/{0}",i)).GetComponent<UILabel>();
                waveOffSpr[i] = t.Find(string.Format("Wave/{0}/Off", i)).GetComponent<UISprite>();
            }

            timeLab = t.Find("Time/Bar/Label").GetComponent<UILabel>();
            killLab = t.Find("Kill/Bar/Label").GetComponent<UILabel>();
            coinLab = t.Find("Coin/Bar/Label").GetComponent<UILabel>();
            npcHpHelper = t.Find("Bar").GetComponent<HpBarHelper>();
            
            
        }
		
        /// <summary>
        /// Shows the bar only for the game types OnSlot accepts. The NPC HP bar appears only in
        /// GuardNPC, and each block decides its own visibility from the dungeon info.
        /// </summary>
        public void Init(LocalizeHelper lh)
        {
            DungeonInfo di = NonCreateSingleton<GameManager>.Instance.dungeonInfo;

            if (OnSlot(Extensions.InGameType))
            {
                if (di.DungeonType == E_DungeonType.GuardNPC)
                {
                    npcHpHelper.gameObject.SetActive(true);
                    npcHpHelper.Init();
                }
                else
                {
                    npcHpHelper.gameObject.SetActive(false);
                }

                InitTimer(di);
                InitKill(di);
                InitCoin(di);
                InitWave(di);

                if (OnTitle(di))
                {
                    InitTitle(di,lh);
                    titleTran.gameObject.SetActive(true);
                }
                else
                {
                    titleTran.gameObject.SetActive(false);
                }
                
                slotTran.gameObject.SetActive(true);
            }
            else
            {
                slotTran.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// With isStart, the bar shows labels 0 to _wave and shifts left 20 units per wave: a count
        /// of 3 shows four labels at x = -60, with y -30 for GuardNPC and -12 otherwise. _wave is
        /// then set to 0, so every Off sprite is disabled. Without isStart, Off sprites 0 to
        /// _wave-1 are enabled; a wave of 2 enables sprites 0 and 1.
        /// </summary>
        public void Invalidate_Wave(int _wave,bool isStart = false)
        {
            if (isStart)
            {
                for (int i = 0; i < 6; i++)
                {
                    waveLab[i].gameObject.SetActive(i < _wave + 1);
                }

                waveTran.localPosition = NonCreateSingleton<GameManager>.Instance.dungeonInfo.DungeonType == E_DungeonType.GuardNPC ?
                        new Vector3(_wave * -20.0f, -30, 0) : new Vector3(_wave * -20.0f, -12, 0);

                _wave = 0;
            }
            
            for (int i = 0; i < 6; i++)
            {
                waveOffSpr[i].enabled = (i < _wave);
            }
        }
        
        /// <summary>
        /// The bar exists only in Weekly, InfiniteTower, GuildDungeon and WorldBoss games.
        /// </summary>
        private bool OnSlot(E_InGameType type)
        {
            switch (type)
            {
                case E_InGameType.Weekly:
                case E_InGameType.InfiniteTower:
                case E_InGameType.GuildDungeon:
                case E_InGameType.WorldBoss:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// WorldBoss and GuildDungeon have no title line; every other game type keeps it.
        /// </summary>
        private bool OnTitle(DungeonInfo _di)
        {
            switch (_di.IngameType)
            {
                case E_InGameType.WorldBoss:
                case E_InGameType.GuildDungeon:
                    return false;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Places the timer on the left (x -65) for WorldBoss and GuildDungeon and for TimeAttack,
        /// and further right (x -15) for AttackWave, HoldTime and GetCoin. It is hidden for any
        /// other combination.
        /// </summary>
        private void InitTimer(DungeonInfo _di)
        {
            //00-1 월드 보스
            //00-2 길드 던전
            if (_di.IngameType == E_InGameType.WorldBoss || _di.IngameType == E_InGameType.GuildDungeon)
            {
                timeTran.localPosition = new Vector3(-65.0f, -40, 0);
                timeTran.gameObject.SetActive(true);
            }
            //00-5 무한의 탑
            //00-10 주간 파밍
            else if (_di.IngameType == E_InGameType.Weekly || _di.IngameType == E_InGameType.InfiniteTower)
            {
                //34-2 정해진 시간 동안 생존시 웨이브 던전
                //34-9 정해진 시간 동안 버티기 던전
                //34-11 정해진 시간 동안 몬스터 타격 시 코인 획득 던전
                if (_di.DungeonType == E_DungeonType.AttackWave || _di.DungeonType == E_DungeonType.HoldTime || _di.DungeonType == E_DungeonType.GetCoin)
                {
                    timeTran.localPosition = new Vector3(-15.0f, -4, 0);
                    timeTran.gameObject.SetActive(true);
                }
                else if (_di.DungeonType == E_DungeonType.TimeAttack)
                {
                    timeTran.localPosition = new Vector3(-65.0f, -4, 0);
                    timeTran.gameObject.SetActive(true);
                }
                else
                {
                    timeTran.gameObject.SetActive(false);
                }
            }
            else
            {
                timeTran.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Wave markers show only for EndureWave or GuardNPC inside Weekly or InfiniteTower games.
        /// </summary>
        private void InitWave(DungeonInfo _di)
        {
            if (_di.IngameType == E_InGameType.Weekly || _di.IngameType == E_InGameType.InfiniteTower)
            {
                if (_di.DungeonType == E_DungeonType.EndureWave || _di.DungeonType == E_DungeonType.GuardNPC)
                {
                    waveTran.gameObject.SetActive(true);
                }
                else
                {
                    waveTran.gameObject.SetActive(false);
                }
            }
            else
            {
                waveTran.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The kill counter appears only for TimeAttack in Weekly or InfiniteTower games, and
        /// starts at "0 / CountMonster".
        /// </summary>
        private void InitKill(DungeonInfo _di)
        {
            if (_di.IngameType == E_InGameType.Weekly || _di.IngameType == E_InGameType.InfiniteTower)
            {
                if (_di.DungeonType == E_DungeonType.TimeAttack)
                {
                    killLab.text = string.Format("0 / {0}", _di.CountMonster);
                    killTran.gameObject.SetActive(true);
                }
                else
                {
                    killTran.gameObject.SetActive(false);
                }
            }
            else
            {
                killTran.gameObject.SetActive(false);
            }
        }

        //34-11 몬스터 타격시 코인 획득 던전
        private void InitCoin(DungeonInfo _di)
        {
            // The coin block is hidden whatever the dungeon info says.
            coinTran.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the title from a localized pattern by index, using the time limit, the NPC name,
        /// or both time and kill target for TimeAttack. A dungeon type with no case leaves the
        /// previous text unchanged.
        /// </summary>
        private void InitTitle(DungeonInfo _di, LocalizeHelper lh)
        {
            switch (_di.DungeonType)
            {
                case E_DungeonType.AttackWave:
                    titleLab.text = string.Format(lh.GetWord(5),_di.Time);
                    break;
                case E_DungeonType.EndureWave:
                    titleLab.text = lh.GetWord(6);
                    break;
                case E_DungeonType.GetCoin:
                    titleLab.text = string.Format(lh.GetWord(7),_di.Time);
                    break;
                case E_DungeonType.GuardNPC:
                    titleLab.text = string.Format(lh.GetWord(8),_di.NPCname);
                    break;
                case E_DungeonType.HoldTime:
                    titleLab.text = string.Format(lh.GetWord(9),_di.Time);
                    break;
                case E_DungeonType.KillBoss:
                    titleLab.text =string.Format(lh.GetWord(13),_di.Time);
                    break;
                case E_DungeonType.TimeAttack:
                    titleLab.text = string.Format(lh.GetWord(10), _di.Time, _di.CountMonster);
                    break;
            }
        }
    }

    private DamageRecordSlot damageRecordSlot;
    private UnityEngine.GameObject combatObj;
    private UI.InGame.BattleUserSlot combatAllySlot, combatEnemySlot;
    private UnityEngine.GameObject scoreObj;
    private UnityEngine.GameObject testObj;
    private UILabel scoreLab;
    private TitleTopSlot titleTopSlot;
    private BattleDungeonSlot dungeonTopSlot;
    private BattleStageSlot stageTopSlot;
    /// <summary>
    /// Holds name and fight-point labels for the two sides of a battle. Awake must bind the labels
    /// before Init fills them.
    /// </summary>
    private class CombatTopSlot
    {
        public Transform slotTran;
        public UILabel allyNameLab, enemyNameLab;
        public UILabel allyFightLab, enemyFightLab;
        
        public void Awake(Transform t)
        {
            slotTran = t;
            allyNameLab = t.Find("Back/AllyName").GetComponent<UILabel>();
            enemyNameLab = t.Find("Back/EnemyName").GetComponent<UILabel>();
            allyFightLab = t.Find("Back/AllyFight").GetComponent<UILabel>();
            enemyFightLab = t.Find("Back/EnemyFight").GetComponent<UILabel>();
        }
        

        /// <summary>
        /// Shown only in battle modes. Friendly matches read both sides from the friend records;
        /// other battles use the user's team power, with TeamFightPoint in PVP_3v3 and
        /// TeamSixFightPoint otherwise.
        /// </summary>
        public void Init(LocalizeHelper lh)
        {
            E_InGameType type = Extensions.InGameType;

            if (Globals.IsBattle())
            {
                slotTran.gameObject.SetActive(true);
                if (type == E_InGameType.PVPFriendly)
                {
                    allyNameLab.text = GameDataManager.Instance.allyFriend.nickname;
                    allyFightLab.text = string.Format("{0} {1}", lh.GetWord(4), GameDataManager.Instance.allyFriend.fightPoint);
                    enemyNameLab.text = GameDataManager.Instance.enemyFriend.nickname;
                    enemyFightLab.text = string.Format("{0} {1}", lh.GetWord(4), GameDataManager.Instance.enemyFriend.fightPoint);
                }
                else
                {
                    allyNameLab.text = GameDataManager.Instance.userInfo.NicName;
                    allyFightLab.text = string.Format("{0} {1}", lh.GetWord(4), (type == E_InGameType.PVP_3v3) ? GameDataManager.Instance.userInfo.TeamFightPoint.ToString() : GameDataManager.Instance.userInfo.TeamSixFightPoint.ToString());
                    enemyNameLab.text = GameDataManager.Instance.enemyUser.target;
                    enemyFightLab.text = string.Format("{0} {1}", lh.GetWord(4), GameDataManager.Instance.enemyUser.fightPoint.ToString());
                }
            }
            else
            {
                slotTran.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Sets the top title and toggles the round timer for the current game type.
    /// </summary>
    private class TitleTopSlot
    {
        public UILabel titleLab, timerLab;
        private UnityEngine.GameObject timerObj;
        
        public void Awake(Transform t)
        {
            titleLab = t.Find("Title/Label").GetComponent<UILabel>();
            timerLab = t.Find("Timer/Label").GetComponent<UILabel>();

            timerObj = t.Find("Timer").gameObject;
        }

        public void Init()
        {
            E_InGameType type = Extensions.InGameType;

			// The test-map and tutorial titles take precedence over every game type and end the
			// method early.
			if( Globals.isTestMap == true )
			{
				titleLab.text = "정신과 설현의 방";
                return;
			}

            if (Globals.isIngameTutorial == true)
		    {
		        titleLab.text = "튜토리얼";
                return;
		    }
            // The open-world title does not return, so control goes on: OpenWorld is not None, so
            // the else branch hides the timer, and the switch has no OpenWorld case, so the title
            // set here stays.
            if (Extensions.InGameType == E_InGameType.OpenWorld)
            {
                titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.OPENWORLD);
            }
            if (Extensions.InGameType == E_InGameType.PVPFriendly)
            {
                titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_BATTLE);
                return;
            }
            // Story stages get a colored title with a difficulty tag: Normal and Hard get their
            // own tags, and any other balance value is tagged HELL. The chapter is passed one
            // lower, so chapter 3 is looked up as 2.
            if (type == E_InGameType.None)
            {
                int chapter = NonCreateSingleton<GameManager>.Instance.stage.chapterNum;
                int stage = NonCreateSingleton<GameManager>.Instance.stage.stageNum;

                if (NonCreateSingleton<GameManager>.Instance.stage.balance == BalanceType.Normal)
                {
                    titleLab.text = string.Format("[FF7F00]{0}[-] [FFD400][NORMAL][-]", Extensions.GetStageName(chapter - 1, stage));
                }
                else if (NonCreateSingleton<GameManager>.Instance.stage.balance == BalanceType.Hard)
                {
                    titleLab.text = string.Format("[FF7F00]{0}[-] [FF2A00][HARD][-]", Extensions.GetStageName(chapter - 1, stage));
                }
                else
                {
                    titleLab.text = string.Format("[FF7F00]{0}[-] [FF2A00][HELL][-]", Extensions.GetStageName(chapter - 1, stage));
                }

                timerLab.gameObject.SetActive(true);
                timerObj.SetActive(true);
            }
            else
            {
                timerObj.SetActive(false);
                // Game types with no case below keep whatever title text the label already had.
                switch (type)
                {
                    case E_InGameType.PVP_3v3:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT3);
                        break;
                    case E_InGameType.PVP_5v5:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COMBAT6);
                        break;
                    case E_InGameType.InfiniteTower:
                        DungeonInfo di = NonCreateSingleton<GameManager>.Instance.dungeonInfo;
                        titleLab.text = string.Format("{0}-{1}", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.INFINITY_TOWER), di.Level);
                        break;
                    case E_InGameType.Daily:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAILY_DUNGEON);
                        break;
                    case E_InGameType.Siege:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SIEGE);
                        break;
                    case E_InGameType.Weekly:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WEEKLY_DUNGEON);
                        break;
                    case E_InGameType.WorldBoss:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.WORLDBOSS);
                        break;
                    case E_InGameType.GuildBattle:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.GUILD_BATTLE);
                        break;
                    case E_InGameType.GuildDungeon:
                        // Guild dungeons use the dungeon ID itself as the localization key.
                        titleLab.text = LocalizationData.Instance.GetWord(NonCreateSingleton<GameManager>.Instance.dungeonInfo.ID);
                        break;
                    case E_InGameType.Occupation:
                        titleLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.OCCUPATION);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Binds the top-bar objects under 7_Top/Top. Init_Top, Update and the timers use these
    /// references, so this must run first, and Awake calls it before the slots are set up.
    /// </summary>
    private void Awake_Top()
    {
        var top = transform.Find("7_Top/Top");

        titleTopSlot = new TitleTopSlot();
        titleTopSlot.Awake(top);
        // The title block is hidden entirely in one-hero settings.
        top.Find("Title").gameObject.SetActive(!Extensions.IsOneHeroSetting);
        dungeonTopSlot = top.Find("Dungeon").GetComponent<BattleDungeonSlot>();
        combatObj = top.Find("Combat").gameObject;
        combatAllySlot = top.Find("Combat/Ally").GetComponent<UI.InGame.BattleUserSlot>();
        combatEnemySlot = top.Find("Combat/Enemy").GetComponent<UI.InGame.BattleUserSlot>();
        stageTopSlot = top.Find("Stage").GetComponent<BattleStageSlot>();
        damageRecordSlot = top.Find("DamageRecord").GetComponent<DamageRecordSlot>();
        scoreObj = top.Find("Score").gameObject;
        scoreLab = top.Find("Score/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// Starts the timer or wave display that fits the current game type; AttackWave, GetCoin,
    /// HoldTime and TimeAttack count up to the dungeon's time, while Siege, guild dungeons and
    /// battles count down.
    /// </summary>
    public void StartTimer()
    {
        //34-10 시즈전
        E_InGameType inGameType = Extensions.InGameType;

        // This is a separate if, so a Siege game also falls through the else-if chain below.
        if (inGameType == E_InGameType.Siege)
        {
            StartTimer(180.0f, true);
        } 
        if (inGameType == E_InGameType.InfiniteTower || inGameType == E_InGameType.Weekly)
        {
            // EndureWave and GuardNPC run no timer; they set up the wave markers instead, and
            // GuardNPC also spawns its protected NPC. KillBoss starts nothing.
            DungeonInfo di = NonCreateSingleton<GameManager>.Instance.dungeonInfo;
            switch (di.DungeonType)
            {
                //34-2 정해진 시간 동안 생존시 웨이브 던전
                case E_DungeonType.AttackWave:
                    StartTimer(di.Time);
                    break;
                //34-9 정해진 시간 동안 버티기 던전
                case E_DungeonType.EndureWave:
                    StartCoroutine(C_InitWave());
                    break;
                //34-11 정해진 시간 동안 몬스터 타격 시 코인 획득 던전
                case E_DungeonType.GetCoin:
                    StartTimer(di.Time);
                    break;
                //34-13 NPC 보호
                case E_DungeonType.GuardNPC:
                    StartCoroutine(C_InitWave());
                    NPCGenerator.Instance.CreateNPC("Aster", di.NPC);
                    break;
                //34-9 정해진 시간 동안 버티기 던전
                case E_DungeonType.HoldTime:
                    StartTimer(di.Time);
                    break;
                //34-14 수호자 등장
                case E_DungeonType.KillBoss:
                    break;
                //34-5 처치 수
                case E_DungeonType.TimeAttack:
                    StartTimer(di.Time);
                    break;
            }
        }
        else if (inGameType == E_InGameType.GuildDungeon)
        {
            // Guild dungeon, WorldBoss and Daily lengths come from the instant dungeon table keyed
            // by the current dungeon ID, not from dungeonInfo directly; the guild dungeon counts
            // down and the other two count up.
            DungeonInfo di = DungeonDataHelper.Instance.dungeonInstantDic[NonCreateSingleton<GameManager>.Instance.dungeonInfo.ID];
            StartTimer(di.playTime, true);
        }
        else if (inGameType == E_InGameType.WorldBoss || inGameType == E_InGameType.Daily)
        {
            DungeonInfo di = DungeonDataHelper.Instance.dungeonInstantDic[NonCreateSingleton<GameManager>.Instance.dungeonInfo.ID];
            StartTimer(di.playTime);
        }
        else if (Globals.IsBattle())
        {
            // Battles show the versus panel, count down from the Battletime parameter, and seed
            // both sides with leader, name, fight point and the sum of living HP.
            combatObj.SetActive(true);

            int _playTime = Script.Data.Enum.CalcParamType.Battletime.GetInt();

            StartTimer(_playTime, true);

            if (inGameType == E_InGameType.PVPFriendly)
            {
                NetworkUserInfo allyInfo = GameDataManager.Instance.allyFriend;
                NetworkUserInfo enemyInfo = GameDataManager.Instance.enemyFriend;

                combatAllySlot.Invalidate(allyInfo.leaderHeroId, allyInfo.nickname, allyInfo.fightPoint, GetHeroHpSum(AllyType.Ally));
                combatEnemySlot.Invalidate(enemyInfo.leaderHeroId, enemyInfo.nickname, enemyInfo.fightPoint, GetHeroHpSum(AllyType.Enemy));
            }
            else
            {
                UserInfo allyInfo = GameDataManager.Instance.userInfo;
                EnemyBattle enemyInfo = GameDataManager.Instance.enemyUser;

                // Occupation games take the ally fight point from the occupation data instead of
                // TeamBattleFightPoint.
                if (Extensions.InGameType == E_InGameType.Occupation)
                {
                    combatAllySlot.Invalidate(allyInfo.LeaderHeroID, allyInfo.NicName, HeroOccupationDataHelper.Instance.GetOccupationFightPoint(), GetHeroHpSum(AllyType.Ally));
                    combatEnemySlot.Invalidate(enemyInfo.leaderHeroId, enemyInfo.target, enemyInfo.fightPoint, GetHeroHpSum(AllyType.Enemy));
                }
                else
                {
                    combatAllySlot.Invalidate(allyInfo.LeaderHeroID, allyInfo.NicName, allyInfo.TeamBattleFightPoint, GetHeroHpSum(AllyType.Ally));
                    combatEnemySlot.Invalidate(enemyInfo.leaderHeroId, enemyInfo.target, enemyInfo.fightPoint, GetHeroHpSum(AllyType.Enemy));
                }
            }
        }
    }

    /// <summary>
    /// Resets the top bar for a new round.
    /// </summary>
    private void Init_Top()
    {
        // The backing fields are reset directly, so the setters' label updates and clear checks do
        // not run.
        _MonsterKill = 0;
        _SetWave = 0;

        titleTopSlot.Init();
        dungeonTopSlot.Init();
        stageTopSlot.Init();

        // The title timer starts at 0, formatted for the current game type.
        titleTopSlot.timerLab.text = Extensions.GetTimeForIngameType(0,
            NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType);

        if (Extensions.InGameType == E_InGameType.GuildDungeon)
        {
            damageRecordSlot.gameObject.SetActive(true);
            scoreObj.SetActive(true);

            // In guild dungeons, every change to total damage refreshes the score label.
            // AddTo(this) disposes the subscription when this component's GameObject is destroyed.
            SceneManager.Instance.damageRecord.totalDamage.Subscribe(UpdageTotalDamage).AddTo(this);
        }
        else if (Extensions.InGameType != E_InGameType.OpenWorld)
        {
            damageRecordSlot.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The damage value pushed in is not read; the label shows GameManager's current guild-dungeon
    /// score with thousands separators (1234567 → "1,234,567" under a culture that uses commas).
    /// </summary>
    void UpdageTotalDamage(ObscuredLong damage)
    {
        scoreLab.text = string.Format("{0:n0}", NonCreateSingleton<GameManager>.Instance.GetCurGuildDungeonScore());
    }

    /// <summary>
    /// Moves the damage meter to y = -166 (-110 - 56) and gives it its own panel at depth 12.
    /// </summary>
    public void ShowDamegeMeter()
    {
        damageRecordSlot.transform.localPosition = new Vector3(0, -110.0f - 56.0f, 0);
        damageRecordSlot.gameObject.AddComponent<UIPanel>().depth = 12;
        damageRecordSlot.OpenButton();
        // Turning the object off and on again makes it run its disable and enable handling after
        // the move.
        damageRecordSlot.gameObject.SetActive(false);
        damageRecordSlot.gameObject.SetActive(true);
        
        // Re-emits the current total so every subscriber, including the score label, redraws even
        // though the value has not changed.
        SceneManager.Instance.damageRecord.totalDamage.SetValueAndForceNotify(SceneManager.Instance.damageRecord.totalDamage.Value);
    }

    private void Invalidate_CombatHp(AllyType at)
    {
        if (at == AllyType.Ally)
        {
            combatAllySlot.Invalidate_Gauge(GetHeroHpSum(AllyType.Ally));
        }
        else
        {
            combatEnemySlot.Invalidate_Gauge(GetHeroHpSum(AllyType.Enemy));
        }
    }

    /// <summary>
    /// Sums the current HP of living players on one side; null and dead entries add nothing, so an
    /// empty or fully dead side gives 0.
    /// </summary>
    private float GetHeroHpSum(AllyType at)
    {
        float sum = 0f;
        List<PlayerController> playerList = at == AllyType.Ally ? NonCreateSingleton<HeroManager>.Instance.playerList : NonCreateSingleton<HeroManager>.Instance.enemyList;
        for (int i = 0; i < playerList.Count; i++)
        {
            PlayerController pc = playerList[i];
            if (pc == null || pc.IsDie) continue;

            sum += (float)pc.damageCont.CurHp;
        }

        return sum;
    }

    /// <summary>
    /// Sets isTime before starting the coroutine. StopTimer clears the flag, and the running
    /// coroutine then exits at its next frame without any end-of-time handling; every running timer
    /// shares this one flag.
    /// </summary>
    private void StartTimer(float timer, bool reverse = false)
    {
        isTime = true;
        StartCoroutine(C_StartTimer(timer, reverse));
    }

    private bool isTime;
    public void StopTimer()
    {
        isTime = false;
    }

    /// <summary>
    /// Counts elapsed time each frame up to timer seconds. With reverse it shows the remaining time
    /// instead, turning red at 10 seconds or less. When the time runs out it freezes all AI and
    /// decides the round by dungeon or game type.
    /// </summary>
    private IEnumerator C_StartTimer(float timer, bool reverse)
    {
        float endTime = timer;
        float startTime = 0.0f;

        E_InGameType ingameType = NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType;

        dungeonTopSlot.timeLab.text = Extensions.GetTimeForIngameType(startTime, ingameType);
        float curTime = 0f;

        // Elapsed time does not start until the scene reports that it is playing.
        while (SceneManager.Instance != null && !SceneManager.Instance.isPlaying)
        {
            yield return null;
        }

        while(startTime < timer)
        {
            yield return null;
            

            // Checked after each frame's yield, so a StopTimer call takes effect at the next
            // frame.
            if (!isTime)
            {
                yield break;
            }
            startTime += Time.deltaTime;

            if (reverse)
            {
                // Counting down from 180, after 172.5 s this shows 7.5 s in red; Math.Max keeps it
                // from going below 0 on the last frame.
                curTime = Math.Max(0f, endTime - startTime);
                dungeonTopSlot.timeLab.text = Extensions.GetTimeForIngameType(curTime, ingameType);

                if (curTime <= 10f)
                {
                    dungeonTopSlot.timeLab.color = Color.red;
                }
                else
                {
                    dungeonTopSlot.timeLab.color = Color.white;
                }
            }
            else 
            {
                curTime = startTime;
                dungeonTopSlot.timeLab.text = Extensions.GetTimeForIngameType(curTime, ingameType);
                dungeonTopSlot.timeLab.color = Color.white;
            }

            // The guild boss bar receives curTime / endTime; counting down, 90 s left of 180 gives
            // 0.5.
            if (ingameType == E_InGameType.GuildDungeon)
            {
                raidBossSlot.BossTimer(dungeonTopSlot.timeLab.text, curTime / endTime);               
            }
        }

        dungeonTopSlot.timeLab.text = Extensions.GetTimeForIngameType(curTime, ingameType);
        
        // All monster, player and pet AI is switched off before the result is sent.
        if (NonCreateSingleton<MonsterGenerator>.Instance != null) NonCreateSingleton<MonsterGenerator>.Instance.SetActiveAllMonsterAI(false);
        
        NonCreateSingleton<HeroManager>.Instance.SetActiveAllPlayerAI(false);
        NonCreateSingleton<PetManager>.Instance.SetActivePetAI(false);

        //34-2 정해진 시간 안에 생존하기
        //34-5 처치 수
        //34-6 제한 시간 던전
        //34-9 정해진 시간 동안 버티기 던전
        //34-11  정해진 시간 동안 몬스터 처치
        E_DungeonType dt = NonCreateSingleton<GameManager>.Instance.dungeonInfo.DungeonType;

        // HoldTime always clears when time runs out. TimeAttack and GetCoin clear only if the kill
        // count is strictly above CountMonster; otherwise a failed result is sent.
        if (dt == E_DungeonType.HoldTime)
        {
            SceneManager.Instance.StageClear(true);
        }
        else if (dt == E_DungeonType.TimeAttack)
        {
            if (MonsterKill > NonCreateSingleton<GameManager>.Instance.dungeonInfo.CountMonster)
            {
                SceneManager.Instance.StageClear(true);
            }
            else
            {
                BattleUIManager.Instance.stageClearWindow.SendGameResult(false);
            }
        }
        else if (dt == E_DungeonType.GetCoin)
        {
            if (MonsterKill > NonCreateSingleton<GameManager>.Instance.dungeonInfo.CountMonster)
            {
                SceneManager.Instance.StageClear(true);
            }
            else
            {
                BattleUIManager.Instance.stageClearWindow.SendGameResult(false);
            }
        }
        else if(ingameType == E_InGameType.GuildDungeon)
        {
            // Guild dungeons always send a positive result at time-out, while WorldBoss, Daily and
            // other non-friendly types send a failed one.
            BattleUIManager.Instance.stageClearWindow.SendGameResult(true);
        }
        else if (ingameType == E_InGameType.WorldBoss || ingameType == E_InGameType.Daily)
        {
            BattleUIManager.Instance.stageClearWindow.SendGameResult(false);
        }
        else if (ingameType != E_InGameType.PVPFriendly)
        {
            BattleUIManager.Instance.stageClearWindow.SendGameResult(false);
        }

        // Clears the shared flag so isTime no longer reads as running once this timer has
        // finished.
        if (isTime == true)
        {
            isTime = false;
            yield break;
        }
    }

    //34-9 정해진 시간 동안 버티기 던전
    private IEnumerator C_InitWave()
    {
        // Waits two frames before reading the monster generator's WaveCount, so the value read is
        // the one present after those frames rather than at the StartTimer call.
        yield return null;
        yield return null;

        dungeonTopSlot.Invalidate_Wave(NonCreateSingleton<MonsterGenerator>.Instance.WaveCount,true);
    }

    public void InvalidateNpcHp(float ratio)
    {
    }

    public void StageClearButtonbyEditor()
    {
    }

    //Test
    private void Awake_Test()
    {
        // Binds the test button object; SetActiveTest only toggles it.
        var tran = transform.Find("11_Test");

        testObj = tran.Find("Top/Test").gameObject;
    }

    public void SetActiveTest(bool active)
    {
        testObj.SetActive(active);
    }

    /// <summary>
    /// Test button 0 clears all hero and pet cooldowns and 1 resets monster HP; any other index
    /// does nothing.
    /// </summary>
    public void TestButtonClick(string _index)
    {
        switch(int.Parse(_index))
        {
            case 0:
                ResetSkillCooltime();
                break;
            case 1:
                ResetMonsterHp();
                break;
        }
    }

    //Test - Button
    private void ResetSkillCooltime()
    {
        // Each player controller, and the pet controller when one exists, removes its own
        // cooldowns.
        for(int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; ++i)
        {
            var playerController = NonCreateSingleton<HeroManager>.Instance.playerList[i];
            playerController.ApplyCooltimeRemove();
        }

        if(NonCreateSingleton<PetManager>.Instance.petCont != null)
        {
            NonCreateSingleton<PetManager>.Instance.petCont.ApplyCooltimeRemove();
        }
    }

    private void ResetMonsterHp()
    {
        for(int i = 0; i < NonCreateSingleton<MonsterGenerator>.Instance.monsterList.Count; ++i)
        {
            var monsterController = NonCreateSingleton<MonsterGenerator>.Instance.monsterList[i];
            monsterController.ResetHp();
        }
    }

    //Skill Reserve : 쿨타임 예약
    //스킬 버튼 클릭시 예약/예약 해제
    private List<int> reservedSkillList = new List<int>();
    /// <summary>
    /// reservedSkillList is a queue in tap order: the first entry is the next reserved skill. A
    /// duplicate reserve or a cancel of an absent index does nothing, so the button overlay and the
    /// list stay in step.
    /// </summary>
    private void ReserveSkill(int _index)
    {
        if (reservedSkillList.Contains(_index)) return;

        GetSkillHelper(_index).SetActiveReserve(true);

        reservedSkillList.Add(_index);
    }

    private void ReserveSkillCancel(int _index)
    {
        if (!reservedSkillList.Contains(_index)) return;

        GetSkillHelper(_index).SetActiveReserve(false);

        reservedSkillList.Remove(_index);
    }

    /// <summary>
    /// Numbers reserved buttons from 1 in queue order: a list of [5, 2] shows 1 on button 5 and 2
    /// on button 2.
    /// </summary>
    public void InvalidateSkillReserve()
    {
        for (int i = 0; i < reservedSkillList.Count; i++)
        {
            GetSkillHelper(reservedSkillList[i]).InvalidateReserve(i + 1);
        }
    }

    /// <summary>
    /// Returns -1 when nothing is reserved.
    /// </summary>
    public int GetFirstReservedSkillIndex()
    {
        return reservedSkillList.Count == 0 ? -1 : reservedSkillList[0];
    }

    /// <summary>
    /// Drops both reservations of a dead hero and renumbers the rest; index 3 is skipped.
    /// </summary>
    public void ReserveSkillCancelForDie(int _playerIndex)
    {
        if (_playerIndex == 3)
            return;
        
        int index1 = _playerIndex * 2;
        int index2 = _playerIndex * 2 + 1;

        ReserveSkillCancel(index1);
        ReserveSkillCancel(index2);
        
        InvalidateSkillReserve();
    }

    #region TestFloorMap

    /// <summary>
    /// Returns the HUD object for a select-icon type by fixed child path, along with its world
    /// position and local scale through the out parameters.
    /// </summary>
    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        GameObject returnObj = null;

        switch (sit)
        {
            case SelectIconType.Hero1:
                returnObj = transform.Find("0_Hero/Hero/0").gameObject;
                break;
            case SelectIconType.Hero2:
                returnObj = transform.Find("0_Hero/Hero/1").gameObject;
                break;
            case SelectIconType.Hero3:
                returnObj = transform.Find("0_Hero/Hero/2").gameObject;
                break;
            case SelectIconType.Pet:
                returnObj = transform.Find("0_Hero/Pet/Skill").gameObject;
                break;
            case SelectIconType.Skill1:
                returnObj = transform.Find("1_Skill/Skill/Hero0/Skill0").gameObject;
                break;
            case SelectIconType.Skill2:
                returnObj = transform.Find("1_Skill/Skill/Hero1/Skill1").gameObject;
                break;
            case SelectIconType.Auto:
                returnObj = transform.Find("8_Button/Auto").gameObject;
                break;
        }

        pos = returnObj.transform.position;
        localScale = returnObj.transform.localScale;

        return returnObj;
    }

    #endregion TestFloorMap

    /// <summary>
    /// Shows a skill's description for three seconds. It does nothing in battle modes and hides any
    /// description already shown by this method first.
    /// </summary>
    private void ShowSkillDescForUse(int index)
    {
        E_InGameType type = NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType;

        if (Globals.IsBattle()) return;

        if (onSkillDesc)
        {
            StopSkillDescForUse();
        }

        // Button index 5 means player 2, skill 1; the pet's player index shows the pet's skill
        // instead.
        int playerIndex = index / 2;
        int skillIndex = index % 2;

        if (playerIndex == Globals.PET_INGAME_INDEX)
        {
            Pet pet = Extensions.GetIngamePet();
            descSlot.skillDesc.Invalidate(pet);
        }
        else
        {
            Hero hero = Extensions.GetIngameHero(playerIndex);
            if (hero != null)
            {
                descSlot.skillDesc.Invalidate(hero, skillIndex);
            }
        }

        onSkillDesc = true;

        descSlot.skillDesc.ShowWindow();

        // The reference is kept so StopSkillDescForUse can clear it.
        skillDescEnum = C_ShowSkillDescForUse();
        StartCoroutine(skillDescEnum);
    }

    /// <summary>
    /// Tap-to-show description, skipped in the open world; it stays open until HideSkillDesc is
    /// called.
    /// </summary>
    public void ShowSkillDesc(string _index)
    {
        if (Extensions.InGameType == E_InGameType.OpenWorld) return;

        int index = int.Parse(_index);

        int playerIndex = index / 2;
        int skillIndex = index % 2;
        if (playerIndex == Globals.PET_INGAME_INDEX)
        {
            Pet pet = Extensions.GetIngamePet();
            descSlot.skillDesc.Invalidate(pet);
        }
        else
        {
            Hero hero = null;
            if (Extensions.InGameType == E_InGameType.OpenWorld)
            {
                hero = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont().hero;
            }
            else
            {
                hero = Extensions.GetIngameHero(playerIndex);
            }

            if (hero != null)
            {
                descSlot.skillDesc.Invalidate(hero, skillIndex);
            }
        }
        descSlot.skillDesc.ShowWindow();
    }

    public void HideSkillDesc()
    {
        descSlot.skillDesc.HideWindow();
    }

    /// <summary>
    /// Hides the panel and resets the flag that ShowSkillDescForUse checks.
    /// </summary>
    private void StopSkillDescForUse()
    {
        descSlot.skillDesc.HideWindow();
        onSkillDesc = false;

        if (skillDescEnum != null)
        {
            skillDescEnum = null;
        }
    }


    private IEnumerator skillDescEnum;
    private bool onSkillDesc = false;
    /// <summary>
    /// Waits three seconds of scaled time, then hides the description.
    /// </summary>
    private IEnumerator C_ShowSkillDescForUse()
    {
        yield return new WaitForSeconds(3.0f);
        StopSkillDescForUse();
    }

    private IEnumerator skillDescIenum;
    /// <summary>
    /// Press-and-hold help, disabled in both PVP modes. Index 3 shows the pet, and any other index
    /// shows hero index / 2, skill index % 2. The panel opens only after a 0.3 s hold.
    /// </summary>
    public void SkillDescButtonPress(string _index)
    {
        E_InGameType type = NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType;
        if ( type == E_InGameType.PVP_3v3 || type == E_InGameType.PVP_5v5)
        {
            return;
        }

        int index = int.Parse(_index);

        int playerIndex = index / 2;
        int skillIndex = index % 2;

        if (playerIndex == 3)
        {
            Pet pet = Extensions.GetIngamePet();
            descSlot.skillDesc.Invalidate(pet);
        }
        else
        {
            Hero hero = Extensions.GetIngameHero(playerIndex);

            if (hero != null)
            {
                descSlot.skillDesc.Invalidate(hero, skillIndex);
            }
        }

        skillDescIenum = C_ShowSkillDesc();
        StartCoroutine(skillDescIenum);
    }

    private IEnumerator C_ShowSkillDesc()
    {
        yield return new WaitForSeconds(0.3f);
        descSlot.skillDesc.ShowWindow();
    }

    /// <summary>
    /// Stops the pending 0.3 s coroutine, so a release before it fires never shows the panel, and
    /// then hides it either way.
    /// </summary>
    public void SkillDescButtonRelease()
    {
        if (skillDescIenum != null)
        {
            StopCoroutine(skillDescIenum);
        }

        descSlot.skillDesc.HideWindow();
    }
}
