/*
 * Drives a ranked 3v3 PvP window. Awake wires the list views and caches labels, then ShowUI or
 * Invaildate registers the close handler and picks team slot 2, and the tab switch asks the server
 * for either the ranking or the match history. Server replies land in SetBattle and SetRecored,
 * which fill combatInfoList or historyInfoList and rebuild the list views. A ranking reply also
 * stores myData, tier, season and ticket state before Invalidate_Battle redraws the header. The
 * battle buttons check the team and the ticket count, then SearchBattleTarget fetches an opponent
 * and opens the start popup, whose StartGame call loads the map.
 */
using Script.Data.Enum;
using SealServerCommon.util;
using SealServerCommon.DataWraper.BattleInfo;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI.Helper;
using CodeStage.AntiCheat.ObscuredTypes;

public class Battl3Window : Team3
{    
    /// <summary>
    /// Set at the top of Awake, so a second call returns before Init, handler wiring and lookups
    /// repeat. The second call can come from Unity after ShowUI already ran Awake, or the other way
    /// round.
    /// </summary>
    private bool isAwake = false;
    LocalizeHelper localHelper;
    /// <summary>
    /// Holds a key into HeroDataHelper.heroDic; LeftButtonClick and RightButtonClick read index
    /// from the entry of visitList they land on.
    /// </summary>
    public class VisitSlot
    {
        public int index;

        public VisitSlot(int _index)
        {
            index = _index;
        }
    }

    void Awake()
    {
        if (isAwake)
            return;

        isAwake = true;
        Init();
        // Awake_Tab must run before Invalidate_Tab, which toggles the Combat and Record objects it
        // finds.
        Awake_Tab();

        // The list views pull data through these callbacks: the row count is the list size and
        // each row is filled from the entry at its index, so each list must be filled before Init
        // is called on its view.
        combatListView.OnUpdateItem = OnUpdateCombat;
        combatListView.OnGetItemCount = OnGetChatCount;

        recordListView.OnUpdateItem = OnUpdateRecord;
        recordListView.OnGetItemCount = OnGetRecordCount;


        // Paths are relative to this window; if a child is missing, Find returns null and the
        // GetComponent call on it throws.
        seasonLab = transform.Find("Tier/Season").GetComponent<UILabel>();
        tierLab = transform.Find("Victory/Tier").GetComponent<UILabel>();
        pointLab = transform.Find("Victory/Point").GetComponent<UILabel>();
        continuityLab = transform.Find("Victory/Continuity").GetComponent<UILabel>();
        ratioLab = transform.Find("Victory/Ratio").GetComponent<UILabel>();
        countLab = transform.Find("Center/BattleCount").GetComponent<UILabel>();
        reawrdMaskObj = transform.Find("Center/RewardButton/Mask").gameObject;

        tierSpr = transform.Find("Tier/Icon").GetComponent<UISprite>();
        myDataSlot = transform.Find("Combat/MySlot").GetComponent<CombatSlotHelper>();

        // Invalidate_Battle and Update_Time read their header words from this helper by word index
        // 0 to 5.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }    

    /// <summary>
    /// Opens the window in this order: first-time tutorial, notice refresh, popup sound, lazy
    /// Awake, close handler registration, team slot 2, then a tab refresh that sends the server
    /// request for the current tab.
    /// </summary>
    public void ShowUI()
    {
        // The key is written before the tutorial starts, so the tutorial is offered only while the
        // key is absent, even if it is left halfway.
        if (!PlayerPrefs.HasKey("TUTORIAL_BATTLE3"))
        {							   
			PlayerPrefs.SetInt("TUTORIAL_BATTLE3", 1);
		    BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Battle3);
		}	

		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1, false, false);
        // If the object was never active, Unity has not called Awake yet; calling it here readies
        // the cached labels and list callbacks before SetUnit and Invalidate_Tab use them.
        if (!isAwake)
            Awake();

        // CloseButtonClick does not call CloseEvent itself; it goes through GameManager.BackUI,
        // which receives CloseEvent here.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);

        // Slot 2 matches GetTeamInfo(2) in Battle3BattleStartPopup, which shows the heroes of this
        // same team.
        SetUnit(2);

        Invalidate_Tab();
    }

    /// <summary>
    /// Re-shows the window without the tutorial, sound or server request, reusing the lists and
    /// header that were last loaded.
    /// </summary>
    public void Invaildate()
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
        SetUnit(2);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Marks the season reward as taken so the reward button's mask shows, and redraws the header
    /// without asking the server again.
    /// </summary>
    public void OnWasRewardReceived()
    {
        wasRewarded = true;
        Invalidate_Battle();
    }

    /// <summary>
    /// The reply is handled by the SFSObject overload of SetBattle.
    /// </summary>
    void Invalidate_Challenge()
    {
        SFSObject sendSfs = SFSObject.NewInstance();
        sendSfs.PutByte("1", (byte)6);
        Protocol.GetBattleRanking.Send(sendSfs, SetBattle);
    }

    void Invalidate_Record()
    {
        SFSObject sendSfs = SFSObject.NewInstance();
        sendSfs.PutByte("1", (byte)6);
        Protocol.PvPHistory.Send(sendSfs, SetRecored);
    }

    /// <summary>
    /// Reads myData, curTier and seasonNum, which only a successful ranking reply in SetBattle
    /// fills, so it must run after that reply.
    /// </summary>
    void Invalidate_Battle()
    {
        seasonLab.text = string.Format(localHelper.GetWord(1), seasonNum);
        tierLab.text = string.Format("[FFBF7F]{0}:[-] {1}", localHelper.GetWord(2), curTier.GetTierName());
        tierSpr.spriteName = curTier.GetTierSpriteName();
        pointLab.text = string.Format("[FFBF7F]{0}:[-] {1}", localHelper.GetWord(3), myData.score);
        continuityLab.text = string.Format("[FFBF7F]{0}:[-] {1}", localHelper.GetWord(4), myData.victories);
        // The float cast before dividing avoids integer division, and the guard avoids dividing by
        // zero when no games are recorded. For example, 3 wins and 1 loss give 3 / 4 * 100 = 75,
        // shown as 75.00%.
        float ratio = 0f;
        if (myData.winCount + myData.loseCount > 0)
            ratio = (float)myData.winCount / (myData.winCount + myData.loseCount) * 100;

        ratioLab.text = string.Format("[FFBF7F]{0}:[-] {1:0.00}%,\n({2}{3} {4}{5})", localHelper.GetWord(5), ratio,
            myData.winCount, LocalizationData.Instance.GetWord(84383), myData.loseCount, LocalizationData.Instance.GetWord(84384));

        // The mask covers the reward button once the reward has been taken.
        reawrdMaskObj.SetActive(wasRewarded);

        // At the free maximum there is nothing left to recharge, so the repeating timer is
        // cancelled and the count is shown without a time.
        if (NonCreateSingleton<GameKeyManager>.Instance.battleTicket == BasisType.MAX_3v3_FREE_KEY.GetInt())
        {
            countLab.text = string.Format("[FF7F00]{0}:[-] {1}/{2}", localHelper.GetWord(0),
                NonCreateSingleton<GameKeyManager>.Instance.battleTicket, BasisType.MAX_3v3_FREE_KEY.GetInt());
            CancelInvoke("Update_Time");
            return;
        }

        // Below the maximum, the label shows the recharge time left as minutes and seconds.
        TimeSpan remainTime = NonCreateSingleton<GameKeyManager>.Instance.battleTicketRemainTime;
        countLab.text = string.Format("[FF7F00]{0}:[-] {1}/{2} ({3:00}:{4:00})", localHelper.GetWord(0), NonCreateSingleton<GameKeyManager>.Instance.battleTicket,
            BasisType.MAX_3v3_FREE_KEY.GetInt(), remainTime.Minutes, remainTime.Seconds);

        // Update_Time then refreshes the countdown every second, starting at once.
        InvokeRepeating("Update_Time", 0, 1);
    }

    /// <summary>
    /// While time remains, only the count label changes. At zero it recharges a ticket and reruns
    /// Invalidate_Battle, which stops the timer at the maximum or shows the next countdown.
    /// </summary>
    void Update_Time()
    {
        TimeSpan remainTime = NonCreateSingleton<GameKeyManager>.Instance.battleTicketRemainTime;
        if (remainTime.Ticks > 0)
        {
            countLab.text = string.Format("[FF7F00]{0}:[-] {1}/{2} ({3:00}:{4:00})", localHelper.GetWord(0), NonCreateSingleton<GameKeyManager>.Instance.battleTicket,
            BasisType.MAX_3v3_FREE_KEY.GetInt(), remainTime.Minutes, remainTime.Seconds);
        }
        else
        {
            NonCreateSingleton<GameKeyManager>.Instance.ChargeBattleTicket();
            Invalidate_Battle();
        }
    }

    /// <summary>
    /// Rebuilds historyInfoList from array "1" of the reply, one entry per match, then
    /// reinitialises the record view. On failure the list and the view keep their previous
    /// contents.
    /// </summary>
    void SetRecored(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
    {
        if (isSuccess)
        {
            historyInfoList.Clear();
            ISFSArray history = sfsObject.GetSFSArray("1");
            for (int i = 0; i < history.Count; i++)
            {
                ISFSObject info = history.GetSFSObject(i);
                CombatHistoryInfo temp = new CombatHistoryInfo();
                temp.userId = info.GetInt("1");
                temp.name = info.GetUtfString("2");
                temp.profileIndex = info.GetInt("3");
                temp.level = info.GetInt("4");
                temp.title = ReputationDataHelper.Instance.GetName(info.GetInt("5"));
                temp.fightPoint = info.GetInt("6");
                // Any nonzero byte counts as a win.
                temp.isWin = info.GetByte("7") == 0 ? false : true;
                temp.heroGrade = info.GetByte("9");
                // battleTime is the time elapsed since the match, not its date. For example, a
                // match 90 minutes before CurTime gives 01:30:00.
                DateTime time = default(DateTime).ConvertFromUnixTimestamp(info.GetLong("8"));
                temp.battleTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime - time;
                historyInfoList.Add(temp);
            }

            recordListView.Init(true);
        }
        else
        {
            LocalizationData.Instance.GetSeverErrorToString(code, result);
        }
    }

    /// <summary>
    /// Handles the ranking reply. It builds myData from local user info plus the player's own
    /// result object "1", and updates tickets, the reward flag, tiers and season. It then fills
    /// combatInfoList from array "2" and assigns shared ranks before refreshing both views and the
    /// header.
    /// </summary>
    void SetBattle(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
    {
        if (isSuccess)
        {
            combatInfoList.Clear();
            CombatPlayerInfo temp = new CombatPlayerInfo();
            temp.isMine = true;
            // The icon index and the grade both come from the player's leader hero.
            temp.iconIndex = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;
            temp.title = ReputationDataHelper.Instance.GetName((int)GameDataManager.Instance.userInfo.ReputationID);
            temp.nickname = GameDataManager.Instance.userInfo.NicName;
            temp.fight = GameDataManager.Instance.userInfo.TeamFightPoint;
            temp.heroGrade = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).curGrade;
            temp.level = GameDataManager.Instance.userInfo.Level;

            ISFSObject myResult = sfsObject.GetSFSObject("1");
            temp.rank = myResult.GetInt("1");
            temp.score = myResult.GetInt("4");
            temp.winCount = myResult.GetInt("5");
            temp.loseCount = myResult.GetInt("6");
            temp.victories = myResult.GetInt("7");

            // myData is kept out of combatInfoList. It is shown apart in myDataSlot and read later
            // by Invalidate_Battle and SearchBattleTarget.
            myData = temp;

           // counts
            int counts = myResult.GetByte("2");
            // The ticket count and time from the reply seed GameKeyManager, whose battleTicket and
            // remaining time Invalidate_Battle reads.
            DateTime buyTime = myResult.GetLong("3").ToDateTime();
            NonCreateSingleton<GameKeyManager>.Instance.SetBattleTicket(counts, buyTime);
            wasRewarded = myResult.GetByte("8") == 1;
            // beforeTier is passed together with seasonNum - 1 to the reward receive popup.
            beforeTier = (TierType)myResult.GetByte("9");
			
			// The current tier is derived from the score, not read from the reply.
			curTier = PvPTierDataHelper.Instance.GetTier(myData.score);
            seasonNum = myResult.GetInt("10");

			ISFSArray list = sfsObject.GetSFSArray("2");
            for (int i = 0; i < list.Count; i++)
            {
                ISFSObject info = list.GetSFSObject(i);
                temp = new CombatPlayerInfo();
                temp.isMine = false;
                temp.userId = info.GetInt("2");
                temp.nickname = info.GetUtfString("3");
                temp.iconIndex = info.GetInt("4");
                temp.score = info.GetInt("1");
                temp.heroGrade = info.GetByte("5");
                temp.level = info.GetInt("6");

                combatInfoList.Add(temp);
            }
            // Ranks are shared: equal scores get the rank of the first of them, and the next
            // different score takes its 1-based position. For example, scores 900, 900, 850 get
            // ranks 1, 1, 3. This relies on the sort placing equal scores next to each other.
            int prevRank = 0;
            int prevScore = 0;
            combatInfoList.Sort(CombatPlayerSort.instance);
            for (int i = 0; i < combatInfoList.Count; i++)
            {
                if(prevScore != combatInfoList[i].score)
                {
                    prevScore = combatInfoList[i].score;
                    prevRank = i + 1;
                }
                combatInfoList[i].rank = prevRank;
            }

            // The views are rebuilt only after combatInfoList and myData are complete, since their
            // callbacks read them.
            combatListView.Init(true);
            myDataSlot.Init(myData, E_InGameType.PVP_3v3);
            Invalidate_Battle();
        }
        else
        {
            LocalizationData.Instance.GetSeverErrorToString(code, result);
        }
    }

    /// <summary>
    /// Builds the ranking from a BattleRankingResultDataObject instead of an SFSObject. The
    /// player's entry is added to combatInfoList first. Other entries whose name equals the
    /// player's nickname are skipped, so the player is not listed twice.
    /// </summary>
    public void SetBattle(SealServerCommon.DataWraper.BattleInfo.BattleRankingResultDataObject data)
    {
        combatInfoList.Clear();
        CombatPlayerInfo temp = new CombatPlayerInfo();
        temp.isMine = true;
        temp.iconIndex = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;
        temp.rank = data.MyRank;
        temp.title = ReputationDataHelper.Instance.GetName((int)GameDataManager.Instance.userInfo.ReputationID);
        temp.nickname = GameDataManager.Instance.userInfo.NicName;
        temp.fight = GameDataManager.Instance.userInfo.TeamFightPoint;
        combatInfoList.Add(temp);

        // Names, LeaderHeroBaseIds, Ranks, TitleIds and BattelPoints are read at the same index,
        // so each must have at least Names.Count entries.
        for (int i = 0; i < data.Names.Count; i++)
        {
            if (!data.Names[i].Equals(GameDataManager.Instance.userInfo.NicName))
            {
                temp = new CombatPlayerInfo();
                temp.isMine = false;
                temp.iconIndex = data.LeaderHeroBaseIds[i];
                temp.rank = data.Ranks[i];
                temp.title = ReputationDataHelper.Instance.GetName(data.TitleIds[i]);
                temp.nickname = data.Names[i];
                temp.fight = data.BattelPoints[i];
                combatInfoList.Add(temp);
            }
        }

        combatInfoList.Sort(new BattleUp());            

        myDataSlot.Init(myData, E_InGameType.PVP_3v3);
        combatListView.Init(true);
        // The coroutine scrolls to the player's row once the view is built.
        StartCoroutine(C_SetBattle());
    }

    /// <summary>
    /// Waits one frame so the list view can lay out. It focuses the player's row only at index 4 or
    /// later, so index 6 calls SetFocus(6). With fewer than 4 entries, or with the player among the
    /// first four rows, the view stays at the top.
    /// </summary>
    IEnumerator C_SetBattle()
    {
        yield return null;

        if (combatInfoList.Count < 4)
            yield break;

        for (int i = 0; i < combatInfoList.Count; i++)
        {
            if (combatInfoList[i].isMine)
            {
                if(i < 4)
                    break;

                combatListView.SetFocus(i);
                break;
            }
        }
    }

    /// <summary>
    /// Row callback for combatListView; index is a position in combatInfoList.
    /// </summary>
    public void OnUpdateCombat(int index, GameObject go)
    {
        CombatSlotHelper slot = go.GetComponent<CombatSlotHelper>();
        slot.Init(combatInfoList[index], E_InGameType.PVP_3v3);
    }

    /// <summary>
    /// Count callback for combatListView, not for any chat list.
    /// </summary>
    public int OnGetChatCount()
    {
        return combatInfoList.Count;
    }

    public void OnUpdateRecord(int index, GameObject go)
    {
        CombatRecordHelper slot = go.GetComponent<CombatRecordHelper>();
        slot.Invalidate(historyInfoList[index], E_InGameType.PVP_3v3);
    }

    public int OnGetRecordCount()
    {
        return historyInfoList.Count;
    }

    /// <summary>
    /// Random match flow. It selects dungeon 57980 as current, and refuses with a popup when the
    /// 3v3 team check fails or honor points are below the dungeon's ticket cost. Otherwise it sets
    /// StartGame as the server callback and sends the request without a reply handler.
    /// </summary>
    public void RandomButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57980];
        if (Extensions.CheckNobody(E_InGameType.PVP_3v3, 0))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83071);
            return;
        }
        if (NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < NonCreateSingleton<GameManager>.Instance.dungeonInfo.Ticket)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83041);
            return;
        }

        // StartGame runs when Protocol raises this callback; GoShop clears the same field.
        Protocol.ServerCallbackEvent = StartGame;
        ISFSObject sendSfs = SFSObject.NewInstance();
        sendSfs.PutByte("1", (byte)6);
        Protocol.StartRandomPVPBattle.Send(sendSfs, 0);
    }

    /// <summary>
    /// Tears down the town UI and loads the map of GameManager.dungeonInfo, which the button
    /// handlers set beforehand. Battle3BattleStartPopup also calls this.
    /// </summary>
    public void StartGame()
    {
        TownUIManager.Instance.DestotryUI();
        NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;
        LoadingManager.Load(NonCreateSingleton<GameManager>.Instance.dungeonInfo.Map);
    }

    public void CloseButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// Refreshes the Combat3 notice, destroys the whole Battle3 UI and shows the challenge mode
    /// window.
    /// </summary>
    void CloseEvent()
    {
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Combat3);

        BaseUIManager<Battle3UIManager>.Instance.DestroyUI();
        TownUIManager.Instance.challengeModeWindow.ShowWindow();
    }

    public void HelpButtonClick()
    {
        BaseUIManager<Battle3UIManager>.Instance.helpPopup.ShowWindow();
    }

    public void DescButtonClick()
    {
    }

    public void RewardButtonClick()
    {
        BaseUIManager<Battle3UIManager>.Instance.rewardInfoPopup.ShowWindow();
    }

    public void ReceiveButtonClick()
    {
        // Both arguments are set by the last successful ranking reply in SetBattle.
        BaseUIManager<Battle3UIManager>.Instance.rewardReceivePopup.ShowWindow(seasonNum - 1, beforeTier);
    }

    /// <summary>
    /// Requests an opponent. On success it loads the enemy data, applies the update data, starts
    /// the battle data from myData and curTier, and opens the start popup. On failure nothing
    /// changes.
    /// </summary>
    public void SearchBattleTarget()
    {
        ISFSObject sendSfs = SFSObject.NewInstance();
        sendSfs.PutByte("1", (byte)6);
        Protocol.StartPVPBattle.Send(sendSfs, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                // "c" is optional; when it is absent, randomIndex keeps its earlier value.
                if (sfsObject.ContainsKey("c"))
                {
                    NonCreateSingleton<GameManager>.Instance.randomIndex = sfsObject.GetInt("c");
                }
                //opponent -> 상대
                int teamFP = sfsObject.GetSFSObject("1").GetInt("1");

                //상대방 버프값 
                for (int i = 0; i < 2; ++i)
                {
                    // Both buff slots are reset to id 0 and level 1 first, so an opponent with
                    // fewer buffs does not keep the previous opponent's values.
                    GameDataManager.Instance.enemyUser.teamBuff[i] = 0;
                    GameDataManager.Instance.enemyUser.teamBuffLevel[i] = 1;
                }

                if (sfsObject.ContainsKey("4"))
                {
                    ISFSArray buffArray = sfsObject.GetSFSArray("4");
                    for (int i = 0; i < buffArray.Count; ++i)
                    {
                        ISFSObject buff = buffArray.GetSFSObject(i);
                        GameDataManager.Instance.enemyUser.teamBuff[i] = buff.GetInt("1");
                        // A missing level "2" falls back to 1, the same value as the reset.
                        GameDataManager.Instance.enemyUser.teamBuffLevel[i] = buff.ContainsKey("2") ? buff.GetByte("2") : 1;
                    }
                }

                PVPUserDataObject data = new PVPUserDataObject();
                data.Parse(sfsObject.GetSFSObject("2"));
                GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("3"));
                gameUpdateData.Renew(false);

                GameDataManager.Instance.enemyUser.SetPvPUser(data);
                // Passes the player's streak and score from myData and the opponent's value read
                // from object "1", so a ranking reply must have filled myData first.
                GameDataManager.Instance.InitBattleData(myData.victories, myData.score, teamFP, curTier);
                // The popup shows the player's score against teamFP and later calls StartGame on
                // this window.
                BaseUIManager<PopupUIManager>.Instance.battleStartPopup.ShowWindow(myData.score, teamFP);
                NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID");
            }
        });
    }

    /// <summary>
    /// Sets dungeon 57980 as PVP_3v3 and rejects a failing team check. With no ticket left, it
    /// offers to pay PvP_3v3_RUBY_PRICE with SearchBattleTarget as the confirm action; otherwise it
    /// searches at once.
    /// </summary>
    public void BattleButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57980];
        NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType = E_InGameType.PVP_3v3;

        if (Extensions.CheckNobody(E_InGameType.PVP_3v3, 0))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83071);
            return;
        }

        if (NonCreateSingleton<GameKeyManager>.Instance.battleTicket < 1)
        {
            BaseUIManager<PopupUIManager>.Instance.battleConfirmWindow.ShowPopup(BasisType.PvP_3v3_RUBY_PRICE.GetInt(), SearchBattleTarget);
            return;
        }
        SearchBattleTarget();
    }

    /// <summary>
    /// Same checks as BattleButtonClick, but with a ticket on hand it starts infinite stage repeat
    /// before searching. The no-ticket path goes through the popup and does not turn on repeat.
    /// </summary>
    public void ContinuityBattleButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57980];
        NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType = E_InGameType.PVP_3v3;

        if (Extensions.CheckNobody(E_InGameType.PVP_3v3, 0))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83071);
            return;
        }

        if (NonCreateSingleton<GameKeyManager>.Instance.battleTicket < 1)
        {
            BaseUIManager<PopupUIManager>.Instance.battleConfirmWindow.ShowPopup(BasisType.PvP_3v3_RUBY_PRICE.GetInt(), SearchBattleTarget);
            return;
        }
        NonCreateSingleton<GameManager>.Instance.StartStageRepeat(AutoRepeatType.Infinite);
        SearchBattleTarget();
    }

    public void BattleStartButtonClick(bool isRepeat = false)
    {
    }

    public void ShopButtonClick()
    {
        GoShop();  
	}  
	 
    void GoShop()
    {
        // Clearing the callback drops a StartGame left by RandomButtonClick before the shop opens.
        Protocol.ServerCallbackEvent = null;
        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
    }

    /// <summary>
    /// Steps back one UI level, hides this window and opens the hero window on team slot 2, the
    /// slot SetUnit uses.
    /// </summary>
    public void HeroChangeButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        gameObject.SetActive(false);
        BaseUIManager<HeroUIManager>.Instance.window.ShowUI(2);
    }

    enum TabType
    {
        Challenge = 0,
        Record = 1
    }

    TabButtonHelper[] tabButton = new TabButtonHelper[2];
    List<VisitSlot> visitList = new List<VisitSlot>();

    public List<CombatPlayerInfo> combatInfoList = new List<CombatPlayerInfo>();

    /// <summary>
    /// Caches the two tab panels that Invalidate_Tab toggles.
    /// </summary>
    void Awake_Tab()
    {
        Transform t = transform;
        combatObj = t.Find("Combat").gameObject;
        recordObj = t.Find("Record").gameObject;
    }

    public void TabButtonClick(string _index)
    {
        // int.Parse throws on text that is not a number; 0 selects Challenge and 1 selects Record.
        curTabType = Constant.ToEnum<TabType>(int.Parse(_index));
        Invalidate_Tab();
    }

    /// <summary>
    /// Hides both panels, then shows the chosen one and requests its data, so every tab switch
    /// sends a fresh server request.
    /// </summary>
    void Invalidate_Tab()
    {
        combatObj.SetActive(false);
        recordObj.SetActive(false);
        switch (curTabType)
        {
            case TabType.Challenge:
                combatObj.SetActive(true);
                Invalidate_Challenge();
                break;
            case TabType.Record:
                recordObj.SetActive(true);
                Invalidate_Record();
                break;
        }
    }

    /// <summary>
    /// Steps back through visitList with wrap-around: from index 0 with three entries it moves to
    /// 2.
    /// </summary>
    public void LeftButtonClick()
    {
        visitCount--;
        if (visitCount < 0)
        {
            visitCount = visitList.Count - 1;
        }

        BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(HeroDataHelper.Instance.heroDic[visitList[visitCount].index].tempHero(), true);
    }

    /// <summary>
    /// Steps forward with wrap-around: past the last entry it returns to 0.
    /// </summary>
    public void RightButtonClick()
    {
        visitCount++;
        if (visitCount >= visitList.Count)
        {
            visitCount = 0;
        }

        BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(HeroDataHelper.Instance.heroDic[visitList[visitCount].index].tempHero(), true);
    }

    /// <summary>
    /// Set from the ranking reply and by OnWasRewardReceived.
    /// </summary>
    bool wasRewarded = false;
    TierType curTier;
    TierType beforeTier;
    int seasonNum;

    /// <summary>
    /// Null until the first successful SFSObject ranking reply.
    /// </summary>
    CombatPlayerInfo myData;

    public List<CombatHistoryInfo> historyInfoList = new List<CombatHistoryInfo>();

    public CUIListView combatListView;
    public CUIListView recordListView;

    UILabel seasonLab;
    UILabel tierLab;
    UILabel countLab;
    UILabel pointLab;
    UILabel continuityLab;
    UILabel ratioLab;
    GameObject reawrdMaskObj;

    CombatSlotHelper myDataSlot;
    UISprite tierSpr;

    /// <summary>
    /// Challenge by default, so the first ShowUI requests the ranking.
    /// </summary>
    TabType curTabType = TabType.Challenge;
    GameObject combatObj;
    GameObject recordObj;
    int visitCount;
}

/// <summary>
/// One row of match history filled by SetRecored; battleTime holds the time since the match.
/// </summary>
public class CombatHistoryInfo
{
    public int userId;
    public bool isWin;
    public int profileIndex;
    public int level;
    public string title;
    public string name;
    public int fightPoint;
    public TimeSpan battleTime;
    public int heroGrade;
}
