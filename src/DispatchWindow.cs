/*
 * Main dispatch screen, where the player picks one of seven chapters, places up to three heroes,
 * and then starts an expedition, finishes it early or collects its reward. ShowWindow first loads
 * equipment data from the server. It then registers the close handler, resets defaults (chapter 1,
 * grade sort) and calls RenewWindow. RenewWindow recomputes and sorts the hero list and reloads
 * every chapter's progress into GameDataManager.curDispatchState. When that data arrives,
 * Invalidate redraws the list, slots, timer, rewards and area buttons, and from then on Update
 * refreshes the slots and timers once a second. Start, instant-complete and reward requests each
 * end with RenewWindow, so the screen is rebuilt from fresh server data.
 */
using static Protocol;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DispatchWindow : MonoBehaviour
{
    private LocalizeHelper localHelper;

    private UILabel mapLab;
    private UISliderExtention fightPointSld;
    private UILabel fightPointLab;
    private UILabel timerLab;
    private UILabel startLab;
    private UILabel rewardLab;

    private UnityEngine.GameObject levelSortOnObj;
    private UnityEngine.GameObject gradeSortOnObj;
    private UnityEngine.GameObject heroMaskObj;
    private UnityEngine.GameObject startMaskObj;
    private UISprite trainingNewSpr;

    /// <summary>
    /// Slot i shows selectedHero[i] for an idle chapter, or the server's hero i for a running one.
    /// </summary>
    private UnitIconSlot[] heroIcon = new UnitIconSlot[3];
    /// <summary>
    /// One button per chapter; curDispatchState also has seven entries, reset in RenewWindow.
    /// </summary>
    private DispatchAreaHelper[] areaHelper = new DispatchAreaHelper[7];
    private UI.Helper.RewardIconHelper[] rewardIcon = new UI.Helper.RewardIconHelper[4];

    public CUIListView heroListView;
    private List<Hero> heroList;

    /// <summary>
    /// One-based chapter number, where 0 means no chapter is selected. CurState reads
    /// curDispatchState[selectedChapter - 1].
    /// </summary>
    private int selectedChapter;
    private bool ascLevel;
    private bool ascGrade;
    private bool byLevel;
    /// <summary>
    /// Heroes the player placed for a chapter that has not started. A placed hero gets onIngredient
    /// set to true; NullHero and OnDisable set it back to false.
    /// </summary>
    private Hero[] selectedHero = new Hero[3];
    /// <summary>
    /// Keeps Update idle until RenewWindow gets its first successful response. SetInitialData
    /// clears it again each time the window opens.
    /// </summary>
    private bool receivedDispatchData = false;
    private float renewTimer;
    /// <summary>
    /// Sum of the shown heroes' fight points, recomputed in Invalidate_Hero and checked by
    /// StartButtonClick.
    /// </summary>
    private int curFightPoint;

    public int SelectedChapter { get { return selectedChapter; } }
    private DispatchState CurState { get { if (selectedChapter == 0) return null; else return GameDataManager.Instance.curDispatchState[selectedChapter - 1]; } }
    /// <summary>
    /// Chapter n needs CurrentMaxStage of at least n*10; for example, chapter 3 needs 30. With no
    /// chapter selected this is false.
    /// </summary>
    private bool GoPossible
    {
        get
        {
            if (this.selectedChapter != 0)
                return GameDataManager.Instance.userInfo.CurrentMaxStage >= this.selectedChapter * 10;
            else
                return false;
        }
    }

    /// <summary>
    /// Once the data has arrived, redraws the hero slots and timers at most once per second.
    /// </summary>
    private void Update()
    {
        if(receivedDispatchData)
        {
            if (Time.time > renewTimer)
            {
                renewTimer = Time.time + 1f;                
                Invalidate_Hero();
                Invalidate_Timer();
            }
        }        
    }

    /// <summary>
    /// Clears the onIngredient flags but keeps the array entries.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (selectedHero[i] != null)
                selectedHero[i].onIngredient = false;
        }
    }

    public void Init()
    {
        this.localHelper = base.GetComponent<LocalizeHelper>();

        Transform thisTransform = this.transform;

        for (int i = 0; i < 3; ++i)
            heroIcon[i] = thisTransform.Find(string.Format("Main/HeroGrid/{0}", i)).GetComponent<UnitIconSlot>();

        mapLab = thisTransform.Find("Background/Window1/Label").GetComponent<UILabel>();
        fightPointSld = thisTransform.Find("Main/Gauge/Bar").GetComponent<UISliderExtention>();
        fightPointLab = thisTransform.Find("Main/Gauge/Label").GetComponent<UILabel>();
        timerLab = thisTransform.Find("Time/Timer/Label").GetComponent<UILabel>();       
        startLab = thisTransform.Find("Time/StartBtn/Label").GetComponent<UILabel>();
        rewardLab = thisTransform.Find("Reward/Label").GetComponent<UILabel>();

        for (int i = 0; i < 7; ++i)
            areaHelper[i] = thisTransform.Find(string.Format("Area/Scroll/Grid/{0}", i)).GetComponent<DispatchAreaHelper>();

        for (int i = 0; i < 4; ++i)
            rewardIcon[i] = thisTransform.Find(string.Format("Reward/Grid/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();

        levelSortOnObj = thisTransform.Find("HeroList/LevelSortBtn/Button/On").gameObject;
        gradeSortOnObj = thisTransform.Find("HeroList/GradeSortBtn/Button/On").gameObject;
        heroMaskObj = thisTransform.Find("Main/Mask").gameObject;
        startMaskObj = thisTransform.Find("Time/StartBtn/Mask").gameObject;
        trainingNewSpr = thisTransform.Find("HeroList/GoTrainingBtn/Button/New").GetComponent<UISprite>();

        // The list view gets its rows and row count from heroList through these callbacks.
        this.heroListView.OnUpdateItem = OnUpdateHeroList;
        this.heroListView.OnGetItemCount = OnGetHeroListCount;
    }

    public void ShowWindow()
    {
        // Everything runs in the callback, so the window appears only after the equipment data has
        // loaded.
        EquipmentDataHelper.Instance.LoadServerData(delegate()
        {
            NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

            this.localHelper.Localize();

            this.gameObject.SetActive(true);

            // SetInitialData must run first, because RenewWindow reads heroList and the sort flags
            // it sets.
            SetInitialData();
            RenewWindow();
        });
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }
    
    public void RenewWindow()
    {
        // Fight points are recomputed with the Dispatch setting before sorting, so the sort and
        // the slot totals use current values.
        for (int i = 0; i < heroList.Count; ++i)
            heroList[i].ForceRenewFinalStat(HeroSettingType.Dispatch);

        heroList.Sort(new HeroSortList(byLevel, ascLevel, ascGrade, HeroSortType.Dispatch));

        GetAdventureProgressInfo.Send(null, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                // All seven states are reset first, so any chapter missing from the response is
                // shown as idle.
                for (int i = 0; i < 7; ++i)
                    GameDataManager.Instance.curDispatchState[i] = new DispatchState();

                ISFSArray chapters = sfsObject.GetSFSArray("1");

                for (int i = 0; i < chapters.Count; ++i)
                {
                    ISFSObject chapter = chapters.GetSFSObject(i);
                    // Chapter numbers in the response are one-based, so chapter 1 is stored at
                    // index 0.
                    int chapter_num = chapter.GetByte("1");
                    long long_complete_time = chapter.GetLong("2");
                    DateTime complete_time = long_complete_time.ToDateTime();

                    int[] hero = new int[3];
                    int[] responseHero = chapter.GetIntArray("3");
                    // Copied into a fixed three-element array, so with fewer heroes the rest stay
                    // 0; Invalidate_Hero treats 0 as an empty slot.
                    for (int j = 0; j < responseHero.Length; ++j)
                        hero[j] = responseHero[j];

                    // Only a positive completion time marks the chapter as running; otherwise it
                    // keeps the reset state.
                    if (long_complete_time > 0)
                        GameDataManager.Instance.curDispatchState[chapter_num - 1] = new DispatchState(complete_time, hero);
                }

                receivedDispatchData = true;
                renewTimer = Time.time + 1f;
                Invalidate(true);
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    private void Invalidate(bool resetPos = true)
    {
        // The dispatch tutorial starts only once per device, tracked by a PlayerPrefs key.
        if (PlayerPrefs.HasKey("TUTORIAL_DISPATCH") == false)
        {
            PlayerPrefs.SetInt("TUTORIAL_DISPATCH", 1);
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Dispatch);
        }

        // resetPos is false after placing or releasing a hero, so the list keeps its scroll
        // position.
        heroListView.Init(resetPos);

        levelSortOnObj.SetActive(ascLevel);
        gradeSortOnObj.SetActive(ascGrade);

        Invalidate_Hero();
        Invalidate_Timer();
        Invalidate_Reward();

        trainingNewSpr.enabled = GameDataManager.Instance.OnNewTraining();
    }

    private void Invalidate_Hero()
    {
        // With no chapter selected, the slots are hidden and both the hero area and the start
        // button are masked.
        if (selectedChapter == 0)
        {
            for (int i = 0; i < 3; ++i)
                heroIcon[i].gameObject.SetActive(false);

            mapLab.text = LocalizationData.Instance.GetWord(14030);
            fightPointLab.text = string.Empty;
            fightPointSld.value = 0;

            heroMaskObj.SetActive(true);
            startMaskObj.SetActive(selectedChapter == 0);
        }
        else if (CurState.progress)
        {
            curFightPoint = 0;
            for (int i = 0; i < 3; ++i)
            {
                Hero hero = null;

                // A hero index of 0 means an empty slot and is not looked up.
                if (CurState.heroIndexs[i] != 0)
                    hero = HeroDataHelper.Instance.GetHero(CurState.heroIndexs[i]);

                if (hero == null)
                {
                    heroIcon[i].gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    heroIcon[i].gameObject.SetActive(true);                    
                    heroIcon[i].InvalidateHero(hero);
                }

                curFightPoint += (int)hero.FightPoint;
            }

            mapLab.text = string.Format(localHelper.GetWord(0), Extensions.GetStageName(selectedChapter - 1, -1)); ;

            int stdFightPoint = BasisType.ADVENTURE_OPEN_FIGHT.GetInt(this.selectedChapter);

            fightPointLab.text = string.Format("{0}/{1}", curFightPoint, stdFightPoint);
            // The bar shows the ratio of current to required fight points; for example, 1200 of
            // 1500 fills 0.8 of it.
            fightPointSld.value = (float)curFightPoint / stdFightPoint;

            heroMaskObj.SetActive(true);

            bool isComplete = CurState.IsCompleted;
            // Word 3 is shown when the run is complete and word 2 while it is running;
            // StartButtonClick branches on the same condition.
            startLab.text = isComplete ? localHelper.GetWord(3) : localHelper.GetWord(2);
            startMaskObj.SetActive(false);
        }
        else
        {
            curFightPoint = 0;
            for (int i = 0; i < 3; ++i)
            {
                if(selectedHero[i] == null)
                {
                    heroIcon[i].gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    heroIcon[i].gameObject.SetActive(true);
                    heroIcon[i].InvalidateHero(selectedHero[i]);
                }

                curFightPoint += (int)selectedHero[i].FightPoint;
            }

            mapLab.text = string.Format(localHelper.GetWord(0), Extensions.GetStageName(selectedChapter - 1, -1)); ;

            int stdFightPoint = BasisType.ADVENTURE_OPEN_FIGHT.GetInt(this.selectedChapter);
            
            fightPointLab.text = string.Format("{0}/{1}", curFightPoint, stdFightPoint);
            fightPointSld.value = (float)curFightPoint / stdFightPoint;

            startMaskObj.SetActive(false);

            // The branches differ only in the hero mask; the start label is word 1 in both.
            if (GoPossible == false)
            {
                heroMaskObj.SetActive(true);
                startLab.text = localHelper.GetWord(1);
            }
            else
            {                
                heroMaskObj.SetActive(false);
                startLab.text = localHelper.GetWord(1);
            }
        }
        
    }
    
    private void Invalidate_Reward()
    {
        if (selectedChapter == 0)
        {
            for (int i = 0; i < 4; ++i)
                rewardIcon[i].gameObject.SetActive(false);
        }
        else
        {
            // Uses the Explore reward for the chapter. Its first four entries are read, and a
            // RewardId of 0 hides that icon.
            Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.Explore, selectedChapter);
            
            for(int i = 0;i< 4; ++i)
            {
                if(reward.rewardData[i].RewardId == 0)
                {
                    rewardIcon[i].gameObject.SetActive(false);
                    continue;
                }

                rewardIcon[i].gameObject.SetActive(true);
                rewardIcon[i].Invalidate(reward.rewardData[i], 0);
            }
        }
    }

    private void Invalidate_Timer()
    {
        if (selectedChapter == 0)
            timerLab.text = string.Empty;
        else if (CurState.progress)
        {
            if (CurState.IsCompleted)
                timerLab.text = "00:00:00";
            else
            {
                // The remaining time is shown as hours, minutes and seconds, using the TimeSpan
                // parts.
                TimeSpan remain = CurState.completeTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                timerLab.text = string.Format("{0:00}:{1:00}:{2:00}", remain.Hours, remain.Minutes, remain.Seconds);
            }
        }
        else
        {
            // The configured duration is in seconds; for example, 5430 splits into 1 h, 30 min and
            // 30 s and shows "01:30:30".
            int stdTime = BasisType.ADVENTURE_COMPLETE_TIME.GetInt(this.selectedChapter);

            int hour = stdTime / 3600;
            int minute = (stdTime - hour * 3600) / 60;
            int second = stdTime - (hour * 3600) - (minute * 60);

            timerLab.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
        }

        // All seven area buttons are redrawn on every tick, which also keeps their highlight and
        // countdown current.
        for (int i = 0; i < 7; ++i)
            areaHelper[i].RenewHelper(i, GameDataManager.Instance.curDispatchState[i]);
    }

    /// <summary>
    /// Keeps each hero in at most one slot. If the hero already sits in another slot, that slot is
    /// cleared first, and the hero previously in the target slot is released. For example, dropping
    /// the hero from slot 0 onto slot 2 empties slot 0 and fills slot 2.
    /// </summary>
    public void SelectHero(int selectedHeroNetId, int index)
    {
        for (int i = 0; i < selectedHero.Length; ++i)
        {
            if (selectedHero[i] == null)
                continue;

            if ((int)selectedHero[i].NetID == selectedHeroNetId)
            {
                NullHero(i);
                break;
            }
        }

        if (selectedHero[index] != null)
            selectedHero[index].onIngredient = false;

        selectedHero[index] = HeroDataHelper.Instance.GetHero(selectedHeroNetId);
        selectedHero[index].onIngredient = true;

        Invalidate(false);
    }

    /// <summary>
    /// Does nothing on an empty slot, so clicking it causes no redraw.
    /// </summary>
    public void ReleaseHero(int index)
    {
        if (selectedHero[index] != null)
        {
            NullHero(index);
            Invalidate(false);
        }
    }

    /// <summary>
    /// Sets the defaults for each opening: grade ascending, level descending, sort by grade,
    /// chapter 1 selected, and no data received yet.
    /// </summary>
    private void SetInitialData()
    {
        rewardLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(4));

        heroList = HeroDataHelper.Instance.GetHeroListForTraining();
        ascGrade = true;
        ascLevel = false;
        byLevel = false;

        receivedDispatchData = false;
        selectedChapter = 1;
    }

    private void CloseEvent()
    {
        HideWindow();
        BaseUIManager<DispatchUIManager>.Instance.DestoryUI();
    }

    private void OnUpdateHeroList(int index, UnityEngine.GameObject go)
    {
        UnitIconSlot icon = go.GetComponent<UnitIconSlot>();
        icon.InvalidateHero(heroList[index]);
    }

    private int OnGetHeroListCount()
    {
        if (heroList == null)
            return 0;

        return heroList.Count;
    }

    /// <summary>
    /// Selecting the current chapter again clears the selection to 0. Any change also clears the
    /// placed heroes, because picks are kept per selection.
    /// </summary>
    public void SelectArea(int index)
    {
        int newChapterNum = index + 1;

        if (this.selectedChapter == newChapterNum)
            this.selectedChapter = 0;
        else
            this.selectedChapter = newChapterNum;

        AllNullHero();

        Invalidate(true);
    }

    private void AllNullHero()
    {
        for (int i = 0; i < 3; ++i)
            NullHero(i);
    }

    /// <summary>
    /// Releases the hero's onIngredient flag before emptying the slot.
    /// </summary>
    private void NullHero(int i)
    {
        if (selectedHero[i] != null)
        {
            selectedHero[i].onIngredient = false;
            selectedHero[i] = null;
        }
    }

    public void CloseButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73046);
    }

    public void GoTrainingButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);

        BaseUIManager<TrainingUIManager>.Instance.trainingWindow.ShowWindow();
    }

    /// <summary>
    /// Checks in this order: the chapter must be unlocked; then a completed run claims its reward,
    /// a running one opens the instant-complete popup, and an idle one needs a nonzero fight point
    /// total at or above the requirement before the start popup opens.
    /// </summary>
    public void StartButtonClick()
    {       
        if (!GoPossible)
        {
            string msg = string.Format(LocalizationData.Instance.GetWord(85394), Extensions.GetStageName(selectedChapter - 1, -1));
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(msg);
            return;
        }

        if (this.selectedChapter != 0)
        {
            if (CurState.progress)
            {
                if (CurState.IsCompleted)
                    SelectGetReward();
                else
                    BaseUIManager<DispatchUIManager>.Instance.competePopup.ShowWindow(CurState);
            }
            else
            {
                int stdFightPoint = BasisType.ADVENTURE_OPEN_FIGHT.GetInt(this.selectedChapter);

                if (curFightPoint == 0)
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85395);
                    return;
                }

                if (curFightPoint < stdFightPoint)
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85396);
                    return;
                }

                BaseUIManager<DispatchUIManager>.Instance.startPopup.ShowWindow(selectedChapter);
            }
        }
    }

    /// <summary>
    /// Sends the NetIDs of the three slots (0 for an empty slot) with the chapter as a byte. On
    /// success each sent hero is marked as exploring, then released from its slot.
    /// </summary>
    public void SelectStart()
    {
        int[] hero = new int[3];
        for (int i = 0; i < 3; ++i)
            if (selectedHero[i] != null)
                hero[i] = (int)selectedHero[i].NetID;

        SFSObject sendData = SFSObject.NewInstance();
        sendData.PutIntArray("1", hero);
        sendData.PutByte("2", (byte)this.selectedChapter);

        StartAdventure.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (selectedHero[i] != null)
                        selectedHero[i].adventureType = AdventureType.Exploration;
                    NullHero(i);
                }

                RenewWindow();
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }
    
    /// <summary>
    /// The same request as SelectGetReward, except the second byte is 1 here and 0 there.
    /// </summary>
    public void SelectInstantlyComplete()
    {
        SFSObject sendData = SFSObject.NewInstance();
        sendData.PutByte("1", (byte)this.selectedChapter);
        sendData.PutByte("2", (byte)1);

        ComplteAdventure.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                // Applies the update object under key "2" and shows its rewards.
                GameUpdateData update = new GameUpdateData(sfsObject.GetSFSObject("2"), false);
                update.Renew(false);
                update.ShowRewardPopup();

                // Must run before RenewWindow, because it reads this chapter's hero list from
                // CurState before the states are rebuilt.
                ReleaseDispatchHero();

                RenewWindow();
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    private void SelectGetReward()
    {
        SFSObject sendData = SFSObject.NewInstance();
        sendData.PutByte("1", (byte)this.selectedChapter);
        sendData.PutByte("2", (byte)0);

        ComplteAdventure.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                GameUpdateData update = new GameUpdateData(sfsObject.GetSFSObject("2"), false);
                update.Renew(false);
                update.ShowRewardPopup();

                ReleaseDispatchHero();

                RenewWindow();
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    /// <summary>
    /// Puts the returning heroes back into the slots with the same indexes, marks them as placed
    /// and resets their adventure type. Ids that find no hero are skipped.
    /// </summary>
    private void ReleaseDispatchHero()
    {
        int[] selectedHeroId = CurState.heroIndexs;

        for (int i = 0; i < selectedHeroId.Length; ++i)
        {
            Hero hero = HeroDataHelper.Instance.GetHero(selectedHeroId[i]);
            if (hero != null)
            {
                selectedHero[i] = hero;
                selectedHero[i].onIngredient = true;
                selectedHero[i].adventureType = AdventureType.None;
            }
        }
    }

    /// <summary>
    /// Flips the level direction and sorts by level. RenewWindow re-sorts the list and reloads the
    /// progress data.
    /// </summary>
    public void LevelSortButtonClick()
    {
        this.ascLevel = !this.ascLevel;
        this.byLevel = true;

        RenewWindow();
    }

    /// <summary>
    /// Flips the grade direction and sorts by grade, then rebuilds through RenewWindow.
    /// </summary>
    public void GradeSortButtonClick()
    {
        this.ascGrade = !this.ascGrade;
        this.byLevel = false;

        RenewWindow();
    }
}
