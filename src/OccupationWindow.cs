/*
 * Lets the player fill three hero slots and one pet slot for a chapter's occupation set, then
 * launches the challenge battle. ShowUI either sends the player's own occupation to the reward
 * popup or opens this window and loads the hero list. The list then calls InvalidateUnit, which
 * fetches hero details in a coroutine before redrawing. The set lives in HeroOccupationDataHelper
 * and is keyed by balance type and chapter; SetHero and SetPet change it using the ids stored on
 * OccupationUIManager. InvalidateUnit saves it after clearing units that are missing or equipped
 * to a collection. ChallengeButtonClick checks the placed count and the cooldown before
 * StartOccupation sends the request and loads the battle on success.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;

public class OccupationWindow : MonoBehaviour
{
    #region Variable
    private OccupationList occupationList;

    // 네트워크 필요
    private OccupationUserInfo data;

    /// <summary>
    /// Index 0-2 hold the heroes and index 3 holds the pet icon.
    /// </summary>
    private UnitIcon[] heroIcon = new UnitIcon[4];
    private GameObject[] emptyIcon = new GameObject[4];

    private UILabel fightPointLab;
    private TeamBuffSlot teamBuffSlot;

    private GameObject challengeButtonMask;
    private UILabel challengeButtonLabel;
    /// <summary>
    /// Number of hero slots the last InvalidateUnit drew as active; ChallengeButtonClick refuses to
    /// start at zero.
    /// </summary>
    private int count;
    private LocalizeHelper localHelper;
    private bool isInit;
    #endregion

    #region Method
    /// <summary>
    /// Lazy lookup guarded by isInit; ShowUIByPet relies on an earlier ShowUI having done it.
    /// </summary>
    private void Init()
    {
        if (isInit)
            return;

        isInit = true;
        var trans = transform;
        for (int i = 0; i < 4; i++)
        {
            heroIcon[i] = trans.Find(string.Format("Seat/HeroSlot/{0}", i)).GetComponent<UnitIcon>();
            emptyIcon[i] = trans.Find(string.Format("Seat/EmptySlot/{0}", i)).gameObject;
        }

        fightPointLab = trans.Find("Seat/Fight/FightPoint").GetComponent<UILabel>();
        teamBuffSlot = trans.Find("Seat/TeamBuff").GetComponent<TeamBuffSlot>();
        occupationList = trans.Find("OccupationList").GetComponent<OccupationList>();

        challengeButtonMask = trans.Find("Seat/ChallengeButton/Mask").gameObject;
        challengeButtonLabel = trans.Find("Seat/ChallengeButton/Label").GetComponent<UILabel>();
    }

    public void ShowUI(OccupationUserInfo data)
    {
        // Stored before anything else because the list callbacks and InvalidateUnit read this
        // field.
        this.data = data;

        Init();

        // The player's own occupation skips the whole setup: this window stays hidden and only the
        // reward popup opens, without this window registering a CloseEvent.
        if (GameDataManager.Instance.userInfo.NicName.Equals(data.name))
        {
            gameObject.SetActive(false);
            BaseUIManager<OccupationUIManager>.Instance.rewardPopup.ShowPopup(data);
        }
        else
        {
            NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

            NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
            gameObject.SetActive(true);

            occupationList.SetOccupationData(data);
            // Unit slots redraw only after the hero list has loaded.
            occupationList.InvalidateHeroList(() => InvalidateUnit());

        }
        // Runs after either branch, on every ShowUI call.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Does not set data or call Init, so it needs an earlier ShowUI; InvalidateUnit reads
    /// data.balanceType and data.chapterNum.
    /// </summary>
    public void ShowUIByPet()
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);

        occupationList.InvalidatePetList();
        InvalidateUnit();
    }

    public void HideUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The callback below runs only after C_HeroDetail has fetched details for every existing hero.
    /// </summary>
    private void InvalidateUnit()
    {
        UnitSetData unitSet = HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum);

        // count is reset to 0 right away but filled only inside the callback, so it stays 0 until
        // the coroutine finishes.
        count = 0;
        int fightPoint = 0;
        StartCoroutine(C_HeroDetail(unitSet.heros, () =>
        {
            teamBuffSlot.Invalidate(data.balanceType, data.chapterNum);
            // Only the three hero slots are handled here; slot 3 is the pet.
            for (int i = 0; i < 3; i++)
            {
                Hero hero = HeroDataHelper.Instance.GetHero(unitSet.heros[i]);

                // A missing hero just hides its slot, since C_HeroDetail has already cleared its
                // id. A hero equipped to a collection also has its stored id set to -1.
                if ((hero == null) || (hero.isEquipCollection))
                {
                    SetHero(i, false);
                    if(hero !=null)
                        HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[i]  = -1;
                }
                else
                {
                    count++;
                    SetHero(i, true, hero);
                }
            }

            // A pet id that no longer resolves is cleared unless it is already -1. A pet equipped
            // to a collection is also cleared, and either way the pet slot is hidden.
            Pet mPet = PetDataHelper.Instance.GetPet(unitSet.pet);
            if (mPet == null)
            {
                if(unitSet.pet != -1)
                    HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).pet = -1;
                SetPet(false);
            }
            else if(mPet.isEquipCollection)
            {
                HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).pet = -1;
                SetPet(false);
            }
            else
                SetPet(true, mPet);

            // The total comes from HeroOccupationDataHelper rather than from the icons drawn here.
            fightPoint = HeroOccupationDataHelper.Instance.GetOccupationFightPoint();
            fightPointLab.text = string.Format("[FF7F00FF]{0}:[-] [FFD400FF]{1}[-]", LocalizationData.Instance.GetWord(84082), fightPoint);

            // Against the player's own occupation the challenge button is masked and relabelled
            // with word 110016.
            if (GameDataManager.Instance.userInfo.NicName.Equals(data.name))
            {
                challengeButtonMask.SetActive(true);
                challengeButtonLabel.text = LocalizationData.Instance.GetWord(110016);
            }
            else
            {
                challengeButtonMask.SetActive(false);
                challengeButtonLabel.text = LocalizationData.Instance.GetWord(84963);
            }

            // Saving after the cleanups keeps any -1 written above.
            HeroOccupationDataHelper.Instance.SaveHeroOccupationSet();
        }));
    }

    /// <summary>
    /// 콜렉션 미소유 유닛 검사
    /// </summary>
    private IEnumerator C_HeroDetail(int[] ids, System.Action callback)
    {
        // isNext is set false by GetHeroDetailInfo's callback. The loop yields one frame at a time
        // until then, so requests run one hero after another, and the coroutine keeps waiting if a
        // callback never arrives.
        bool isNext = true;

        for (int i = 0; i < 3; i++)
        {
            // 없는 영웅 패스
            if (!HeroDataHelper.Instance.IsContainsKey(ids[i]))
            {
                HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[i] = -1;
                continue;
            }

            HeroDataHelper.Instance.GetHeroDetailInfo(ids[i], () => isNext = false);

            while (isNext) yield return null;

            // Reset before the next hero so its wait starts fresh.
            isNext = true;
        }

        // Reached after all three ids, whether or not any request was sent.
        callback();
    }

    /// <param name="index">변경 슬롯 index</param>
    private void SetHero(int index, bool active, Hero hero = null)
    {
        // Hiding the icon is all a false active does; hero is used only when active is true.
        heroIcon[index].gameObject.SetActive(active);
        if (active)
        {
            heroIcon[index].SetHeroIcon(hero);
        }
    }

    private void SetPet(bool active, Pet mPet = null)
    {
        // The pet always uses the fourth icon.
        heroIcon[3].gameObject.SetActive(active);
        if (active)
        {
            heroIcon[3].SetPetIcon(mPet);
        }
    }

    /// <summary>
    /// Places OccupationUIManager.SelectHeroID into slot index, with -1 clearing the slot. It
    /// compares the .ID of the selected hero with the .ID of each slot's hero; an empty slot gives
    /// 0. An exact id match elsewhere swaps the two slots: with set [7, 9, -1], selecting 7 for
    /// slot 2 gives [-1, 9, 7]. The same ID under a different id replaces it only when it sits in
    /// slot index; otherwise message 83045 is shown and nothing changes.
    /// </summary>
    public void SetHero(int index, System.Action callback = null)
    {
        var set = HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum);
        if (BaseUIManager<OccupationUIManager>.Instance.SelectHeroID == -1)
        {
            HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[index] = -1;
            InvalidateUnit();
            occupationList.HeroRefrash();
            return;
        }
        Hero hero = HeroDataHelper.Instance.GetHero(BaseUIManager<OccupationUIManager>.Instance.SelectHeroID);
        int groupID = hero.ID;
        // group
        for (int i = 0; i < 3; i++)
        {
            // An empty slot (-1) yields 0, so it matches only a selected hero whose ID is 0.
            int groupid = 0;
                    if(HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[i] != -1)
                   groupid = HeroDataHelper.Instance.GetHero(HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[i]).ID;
            if (groupID == groupid)
            {
                if (set.heros[i] == BaseUIManager<OccupationUIManager>.Instance.SelectHeroID) // 같은 아이디가 같은그룹에 있을때
                {
                    if (i != index)// 같은 아이디인데 현재 지정한 슬롯에 있으면 굳이 교환해줄필요가없자낭.
                    {
                        HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[i] = set.heros[index];
                        HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[index] = BaseUIManager<OccupationUIManager>.Instance.SelectHeroID;
                        InvalidateUnit();
                        occupationList.HeroRefrash();
                    }
                    // Returns without a redraw when the hero is already in the chosen slot.
                    return;
                }
                else // 같은 아이디가 있지만 다른 슬롯에 존재 할때
                {
                    if (i == index)
                    {
                        HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[index] = BaseUIManager<OccupationUIManager>.Instance.SelectHeroID;
                        InvalidateUnit();
                        occupationList.HeroRefrash();
                        return;
                    }
                    else
                    {
                        BasisPopupUIManager.Instance.ShowMessagePopup(83045);
                        return;
                    }
                }
            }
        }

        // No slot shares the selected hero's ID, so the hero simply overwrites slot index.
        HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros[index] = BaseUIManager<OccupationUIManager>.Instance.SelectHeroID;
        InvalidateUnit();
        occupationList.HeroRefrash();
    }

    public void SetPet()
    {
        // Picking the pet already in the set returns before the pet list refresh below; every
        // other path refreshes it.
        if (BaseUIManager<OccupationUIManager>.Instance.SelectPetID == -1) // 체크풀기
        {
            HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).pet = -1;
            InvalidateUnit();
        }
        else
        {
            if (HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).pet == BaseUIManager<OccupationUIManager>.Instance.SelectPetID) // 동일펫 패스
                return;

            HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).pet = BaseUIManager<OccupationUIManager>.Instance.SelectPetID;
            InvalidateUnit();
        }
        occupationList.InvalidatePetList();
    }

    private void CloseEvent()
    {
        // Closing this window tears down the whole occupation UI, popups included.
        BaseUIManager<OccupationUIManager>.Instance.Destory();
    }

    // 이벤트
    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }
    public void HelpButton()
    {
    }
    public void RewardButtonClick()
    {
        BaseUIManager<OccupationUIManager>.Instance.rewardPopup.ShowPopup(data);
    }

    /// <summary>
    /// 점령하기 버튼 클릭
    /// </summary>
    public void ChallengeButtonClick()
    {
        // count comes from the last finished InvalidateUnit, so zero placed heroes or a redraw
        // still loading both show message 85078.
        if (count == 0)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85078);
            return;
        }
        //== (간이) 체크로직
        if(HeroOccupationDataHelper.Instance.lastOccupationDate != null)
        {
            // The cooldown is still running while lastOccupationDate plus OCCUPATION_COOLTIME
            // seconds is later than CurTime. Example: a 3600-second cooldown started 1800 seconds
            // ago leaves a positive remainder and opens the popup. Confirming it sends
            // StartOccupation(1); otherwise nothing is sent.
            if (HeroOccupationDataHelper.Instance.lastOccupationDate.Value.AddSeconds(Script.Data.Enum.BasisType.OCCUPATION_COOLTIME.GetInt()).Subtract(GameKeyManager.Instance.CurTime).Ticks > 0)
            {
                BaseUIManager<PopupUIManager>.Instance.occupationCoolTimePopup.ShowPopup((isOK) =>
                {
                    if (isOK)
                        StartOccupation(1);
                });
                return;
            }
        }
        StartOccupation(0);
    }

    /// <summary>
    /// Sends the balance type, chapter, hero ids, pet id, target occupation id and the isDia byte.
    /// Every successful response, in both branches, then sets the Dia balance from key "2".
    /// </summary>
    private void StartOccupation(byte isDia) //isDia -> 시간체크 
    {
        Sfs2X.Entities.Data.SFSObject sfsObj = Sfs2X.Entities.Data.SFSObject.NewInstance();
        sfsObj.PutByte("1", Constant.ToByte(data.balanceType));
        sfsObj.PutByte("2", data.chapterNum);
        sfsObj.PutIntArray("3", HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros);
        sfsObj.PutInt("4", HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).pet);

        sfsObj.PutInt("5", data.id);
        sfsObj.PutByte("6", isDia);


        Protocol.StartChapterOccupation.Send(sfsObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // Key "c", when present, replaces GameManager.randomIndex before either branch
                // runs.
                if (sfsObject.ContainsKey("c"))
                    NonCreateSingleton<GameManager>.Instance.randomIndex = sfsObject.GetInt("c");

                // 작전실패 시
                if (!sfsObject.ContainsKey("1"))
                {
                    HeroOccupationDataHelper.Instance.lastOccupationDate = null; // 실패라 쿨타임 틱톡종료
                    NonCreateSingleton<GameManager>.Instance.BackUI(true);
                    //점령에 실패했습니다.
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(85080), GameDataManager.Instance.userInfo.NicName));

                    // After the failure message the world map is opened. Each hero in the set that
                    // still exists in HeroDataHelper gets adventureType Occupation.
                    BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.goWorldMap();
                    int[] heros = HeroOccupationDataHelper.Instance.GetHeroOccupationSet(data.balanceType, data.chapterNum).heros;
                    for (int i = 0; i < heros.Length; i++)
                    {
                        if (HeroDataHelper.Instance.IsContainsKey(heros[i]))
                        {
                            HeroDataHelper.Instance.GetHero(heros[i]).adventureType = Script.Data.Enum.AdventureType.Occupation;
                        }
                    }
                }
                else
                {
                    // A response with key "1" starts the cooldown from the current server-side
                    // time.
                    HeroOccupationDataHelper.Instance.lastOccupationDate = GameKeyManager.Instance.CurTime;

                    NonCreateSingleton<GameManager>.Instance.SaveStage();

                    #region Get TeamBuff
                    // Both enemy buff entries default to buff 0 at level 1. This covers a response
                    // without key "3" or with fewer entries, and each listed entry without key "2"
                    // also gets level 1.
                    for (int i = 0; i < 2; i++)
                    {
                        GameDataManager.Instance.enemyUser.teamBuff[i] = 0;
                        GameDataManager.Instance.enemyUser.teamBuffLevel[i] = 1;
                    }

                    if (sfsObject.ContainsKey("3"))
                    {
                        Sfs2X.Entities.Data.ISFSArray array = sfsObject.GetSFSArray("3");
                        for (int i = 0; i < array.Count; i++)
                        {
                            Sfs2X.Entities.Data.ISFSObject tmp = array.GetSFSObject(i);
                            GameDataManager.Instance.enemyUser.teamBuff[i] = tmp.GetInt("1");
                            GameDataManager.Instance.enemyUser.teamBuffLevel[i] = tmp.ContainsKey("2") ? tmp.GetByte("2") : (byte)1;
                        }
                    }
                    #endregion

                    // The opponent's PvP data comes from key "1" and becomes GameDataManager's
                    // enemy user for the battle.
                    var dataObj = new SealServerCommon.DataWraper.BattleInfo.PVPUserDataObject();
                    dataObj.Parse(sfsObject.GetSFSObject("1"));
                    GameDataManager.Instance.enemyUser.SetPvPUser(dataObj);
                    
                    // GameType and dungeonInfo must be set before loading, since the map to load
                    // is read from dungeonInfo.
                    NonCreateSingleton<GameManager>.Instance.GameType = Script.Data.Enum.E_GameType.Dungeon;
                    NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[58002];

                    TownUIManager.Instance.DestotryUI();
                    LoadingManager.Load(NonCreateSingleton<GameManager>.Instance.dungeonInfo.Map);
                }

                // 보석소모에 대한 처리
                GameDataManager.Instance.SetGoodsPoint(Script.Data.Enum.GoodsPointType.Dia, sfsObject.GetInt("2"));
            }
        });
    }

    public void ChapterHeroListButton()
    {
        // Opens the list of heroes usable for this chapter.
        BaseUIManager<OccupationUIManager>.Instance.placementPopup.ShowPopup(data);
    }

    public void ClassTeamBuffButtonClick()
    {
        BaseUIManager<TeamBuffUIManager>.Instance.teamBuffWindow.ShowWindow(1);
    }

    public void ElementTeamBuffButtonClick()
    {
        BaseUIManager<TeamBuffUIManager>.Instance.teamBuffWindow.ShowWindow(2);
    }
    #endregion
}
