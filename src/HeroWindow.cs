/*
 * Drives the team setup window, which has a scrolling list of owned heroes or pets and a
 * three-seat or five-seat formation with one pet seat. ShowUI opens it through HeroInit, or the
 * tabs use PetInit. Each points the shared list view at the matching row template and callbacks,
 * reloads data from the server, and then redraws the list and the seats through
 * InvalidateSettingHero. A seat change builds a six-entry setting array, with the hero slots first
 * and the pet in entry 5, and sends it with ChangeHeroSetting. Only on success is the change
 * copied into the local team info and seat flags, followed by a refresh. The sort and filter
 * fields, the current tab and teamIndex are shared by every path, so each reload reads whatever
 * the last button left in them.
 */
using Sfs2X.Entities.Data;

using SealServerCommon.DataWraper.Hero;

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 영올 창
/// </summary>
public class HeroWindow : MonoBehaviour
{
    /// <summary>
    /// 탭타입
    /// </summary>
    enum TabType
    {
        /// <summary>
        /// Value 0 matches tab button index 0 and the list template listItem[0]; InvalidateTab
        /// compares each tab index with (int)tabType.
        /// </summary>
        Hero,
        /// <summary>
        /// Value 1 matches tab button 1 and listItem[1], the template that PetInit and PetRefrash
        /// set.
        /// </summary>
        Pet,
    }

    /// <summary>
    /// 영올 포설창 슬롯타입
    /// </summary>
    public enum SeatType
    {
        /// <summary>
        /// Used for teams 0 to 2; ShowUI, Seat3 and Seat5 set it from teamIndex.
        /// </summary>
        Seat3,
        /// <summary>
        /// Used only when teamIndex is 3, and it makes SetHero and SetPet hand off to their
        /// five-seat variants.
        /// </summary>
        Seat5,
    }

    #region Variable
    /// <summary>
    /// 리스트 UI 오브젝트
    /// </summary>
    public GameObject[] listItem;
    /// <summary>
    /// 리스트뷰
    /// </summary>
    public CUIListView listView;
    /// <summary>
    /// 현재 보일 탭타입
    /// </summary>
    TabType tabType;
    /// <summary>
    /// 영웅포설 슬롯 타입
    /// </summary>
    public SeatType seatType = SeatType.Seat3;

    /// <summary>
    /// 영웅 리스트
    /// </summary>
    public List<Hero> HeroList = new List<Hero>();
    /// <summary>
    /// 펫 리스트
    /// </summary>
    public List<Pet> PetList = new List<Pet>();

    //현재 정렬 및 필터 값
    #region Sort, Fillter
    Sort eSort = Sort.GradeUp;
    /// <summary>
    /// These three values are shared by both tabs. FillterInvaildate and FillterInvaildatePet both
    /// write them, and HeroTabButton and PetTabButton reset all three to these defaults.
    /// </summary>
    ClassFillter eClassFillter = ClassFillter.All;
    ElementFillter eElementFillter = ElementFillter.All;
    #endregion

    /// <summary>
    /// 팀1팀2팀3 인덱스
    /// </summary>
    public int teamIndex = 0;

    bool byLevel = false;               //레벨로 정렬했나 체크
    /// <summary>
    /// Starts true, so the first grade-sort click flips it to false and picks Sort.GradeDown;
    /// InvalidateTab shows gradeSortObj while it is true.
    /// </summary>
    bool ascGrade = true;               //등급 정렬 오름차순 체크
    /// <summary>
    /// Toggled by LevelSortButton and shown through levelSortObj; on the pet tab it changes only
    /// that indicator, not eSort.
    /// </summary>
    bool ascLevel = true;               //레벨 정렬 오름차순 체크

    #region UI
    /// <summary>
    /// 탭 버튼 오브젝트
    /// </summary>
    GameObject[] tabButtonObj = new GameObject[2];
    /// <summary>
    /// 현재 보여줄 수량 라벨
    /// </summary>
    UILabel countLab;
    /// <summary>
    /// 등급 정렬 버튼 오브젝트
    /// </summary>
    GameObject gradeSortObj;
    /// <summary>
    /// 레벨 정렬 버튼 오브젝트
    /// </summary>
    GameObject levelSortObj;
    /// <summary>
    /// 팀 버튼 오브젝트들
    /// </summary>
    GameObject[] teamButtonObj = new GameObject[4];
    /// <summary>
    /// 팀 버튼 타이틀
    /// </summary>
    UILabel teamTilte;
    /// <summary>
    /// 전투력
    /// </summary>
    UILabel fightPointLab;
    /// <summary>
    /// 3인용 포설창
    /// </summary>
    GameObject seat3Obj;
    /// <summary>
    /// 영웅 드랍슬롯 오브젝트
    /// </summary>
    GameObject heroDropSlotObj;
    /// <summary>
    /// 영웅 드랍슬롯 3명
    /// </summary>
    DropSlot[] heroDropSlot = new DropSlot[3];
    /// <summary>
    /// 펫 드랍슬롯
    /// </summary>
    DropSlot petDropSlot;
    /// <summary>
    /// 5인용 포설창
    /// </summary>
    GameObject seat5Obj;
    /// <summary>
    /// Five-seat counterparts of heroDropSlotObj, heroDropSlot and petDropSlot, looked up by Init
    /// under the Seat5 branch and given uids by Seat5.
    /// </summary>
    GameObject heroDropSlotObj5;
    DropSlot[] heroDropSlot5 = new DropSlot[5];
    DropSlot petDropSlot5;
    /// <summary>
    /// 팀 버프 슬롯
    /// </summary>
    TeamBuffSlot teambuffSlot;
    /// <summary>
    /// 영웅 선택 오브젝트
    /// </summary>
    GameObject selectHeroObj;
    /// <summary>
    /// 펫 선택 오브젝트
    /// </summary>
    GameObject selectPetObj;
    /// <summary>
    /// 장착해제 버튼 오브젝트
    /// </summary>
    GameObject unEquipButtonObj;
    /// <summary>
    /// 자동편성 버튼 오브젝트
    /// </summary>
    GameObject autoButtonObj;
    /// <summary>
    /// 펫 상점바로가기 버튼 오브젝트
    /// </summary>
    GameObject buyPetButtonObj;
    /// <summary>
    /// 펫 상점 데이터
    /// </summary>
    RubyShop buyPetData;

    /// <summary>
    /// 장비 뉴 스프라이트
    /// </summary>
    UISprite newSpr = null;

    /// <summary>
    /// 펫 New라벨 오브젝트
    /// </summary>
    GameObject petNewObj = null;

    /// <summary>
    /// 리스트가 없을 경우 알려줌
    /// </summary>
    UILabel lblEmpty;
    #endregion

    /// <summary>
    /// Taken from this object in Init; InvalidateTab reads the team title from it by teamIndex, so
    /// Init must have run before any tab redraw.
    /// </summary>
    private LocalizeHelper localHelper = null;

    /// <summary>
    /// Makes Init run its child lookups and Localize once, however often ShowUI is called.
    /// </summary>
    bool isInit = false;
    #endregion


    /// <summary>
    /// Ui 초기화
    /// </summary>
    void Init()
    {
        if (isInit) return;

        isInit = true;
        Transform btraTransform = transform;

        // Child indices 0 and 1 match the TabType values; only each tab's On child is kept, so it
        // can be toggled.
        for (int i = 0; i < 2; i++)
        {
            tabButtonObj[i] = btraTransform.Find(string.Format("BottomAnchor/Inner/Tab/{0}/On", i)).gameObject;
        }
        countLab = btraTransform.Find("BottomAnchor/Inner/Count/Label").GetComponent<UILabel>();
        gradeSortObj = btraTransform.Find("BottomAnchor/Inner/Grade/On").gameObject;
        levelSortObj = btraTransform.Find("BottomAnchor/Inner/Level/On").gameObject;

        // Four team buttons, one for each teamIndex from 0 to 3, including the five-seat team.
        for (int i = 0; i < 4; i++)
        {
            teamButtonObj[i] = btraTransform.Find(string.Format("TopAnchor/TeamButtons/{0}/On", i)).gameObject;
        }
        teamTilte = btraTransform.Find("TopAnchor/TeamTitle/Label").GetComponent<UILabel>();
        fightPointLab = btraTransform.Find("TopAnchor/FightPoint/Point").GetComponent<UILabel>();
        seat3Obj = btraTransform.Find("CenterAnchor/Seat3").gameObject;
        heroDropSlotObj = btraTransform.Find("CenterAnchor/Seat3/Hero").gameObject;
        for (int i = 0; i < 3; i++)
        {
            // The child order 0, 1, 2 is the seat index that SetHero receives and that Seat3 fills
            // from EquipHeroList.
            heroDropSlot[i] = btraTransform.Find(string.Format("CenterAnchor/Seat3/Hero/{0}", i)).GetComponent<DropSlot>();
        }
        petDropSlot = btraTransform.Find("CenterAnchor/Seat3/Pet").GetComponent<DropSlot>();
        seat5Obj = btraTransform.Find("CenterAnchor/Seat5").gameObject;
        heroDropSlotObj5 = btraTransform.Find("CenterAnchor/Seat5/Hero").gameObject;
        for (int i = 0; i < 5; i++)
        {
            heroDropSlot5[i] = btraTransform.Find(string.Format("CenterAnchor/Seat5/Hero/{0}", i)).GetComponent<DropSlot>();
        }
        petDropSlot5 = btraTransform.Find("CenterAnchor/Seat5/Pet").GetComponent<DropSlot>();
        teambuffSlot = btraTransform.Find("BottomAnchor/Buff").GetComponent<TeamBuffSlot>();
        // Both selection highlights are looked up only under the Seat3 layout.
        selectHeroObj = btraTransform.Find("CenterAnchor/Seat3/SelectHero").gameObject;
        selectPetObj = btraTransform.Find("CenterAnchor/Seat3/SelectPet").gameObject;
        unEquipButtonObj = btraTransform.Find("BottomAnchor/Inner/UnEquipButton").gameObject;
        autoButtonObj = btraTransform.Find("BottomAnchor/Inner/AutoButton").gameObject;
        buyPetButtonObj = btraTransform.Find("BottomAnchor/Inner/BuyPetButton").gameObject;
        // Looked up once here; a dictionary indexer throws KeyNotFoundException when the key is
        // absent, which would stop Init partway.
        buyPetData = RubyShopDataHelper.Instance.rubyShopDic[21];

        newSpr = btraTransform.Find("TopAnchor/EquipButton/New").GetComponent<UISprite>();
        petNewObj = btraTransform.Find("BottomAnchor/Inner/Tab/1/New").gameObject;
        lblEmpty = btraTransform.Find("BottomAnchor/Drag/lblEmpty").GetComponent<UILabel>();
        localHelper = GetComponent<LocalizeHelper>();
        // Runs only on the first Init because of the isInit guard.
        localHelper.Localize();
    }

    /// <summary>
    /// Ui 보여주기
    /// </summary>
    public void ShowUI(int index = 0)
    {
        // Repeated ShowUI calls skip the lookups and only reset the state below.
        Init();
        //현재 플레이중인 게임을 잠시 멈추고 내가 띄운 UI를 보여줘
        GameManager.Instance.AddUI(CloseEvent, false);
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        // Each open starts on the hero tab, while the sort and filter fields are not reset here.
        tabType = TabType.Hero;
        teamIndex = index;
        // Index 3 is the five-seat team: ShowUI(1) opens team 1 with three seats and ShowUI(3)
        // opens the five-seat team.
        if (index == 3)
            seatType = SeatType.Seat5;
        else
            seatType = SeatType.Seat3;
        // teamIndex and the seat type are set first because HeroInit reaches
        // InvalidateSettingHero, which reads teamIndex.
        HeroInit();
        InvaildateEquipNew();
    }

    /// <summary>
    /// 펫 New 나올지 표시
    /// </summary>
    void InvaildatePetNew()
    {
        // Hidden first, so it stays off when no pet is new or the dictionary is empty; the loop
        // stops at the first new pet it finds.
        petNewObj.SetActive(false);
        var petDic = PetDataHelper.Instance.GetPetDic();
        foreach (var item in petDic)
        {
            if (item.Value.isNew)
            {
                petNewObj.SetActive(true);
                break;
            }
        }
    }



    /// <summary>
    /// 장비 New표시 나올지
    /// </summary>
    void InvaildateEquipNew()
    {
        // Same pattern as the pet marker: off by default and turned on by the first new equipment
        // entry.
        newSpr.enabled = false;
        var equipDic = EquipmentDataHelper.Instance.GetEquipDic();
        foreach (var item in equipDic)
        {
            if (item.Value.isNew)
            {
                newSpr.enabled = true;
                break;
            }
        }
    }

    /// <summary>
    /// 탭 갱신
    /// </summary>
    void InvalidateTab()
    {
        for (int i = 0; i < 2; i++)
        {
            // Only the On highlight whose index equals the current tab value is shown.
            tabButtonObj[i].SetActive(i == (int)tabType);
        }
        InvaildatePetNew();
        // The groups in both seat layouts are toggled for the tab whichever layout is visible;
        // Seat3 and Seat5 decide which layout is visible.
        heroDropSlotObj.SetActive(tabType == TabType.Hero);
        petDropSlot.gameObject.SetActive(tabType == TabType.Pet);
        heroDropSlotObj5.SetActive(tabType == TabType.Hero);
        petDropSlot5.gameObject.SetActive(tabType == TabType.Pet);
        autoButtonObj.SetActive(tabType == TabType.Hero);
        buyPetButtonObj.SetActive(tabType == TabType.Pet);
        // The indicators mirror ascGrade and ascLevel, not eSort itself.
        gradeSortObj.SetActive(ascGrade);
        levelSortObj.SetActive(ascLevel);
        for (int i = 0; i < 4; i++)
        {
            teamButtonObj[i].SetActive(i == teamIndex);
        }
        teamTilte.text = localHelper.GetWord(teamIndex);
        // Unequip-all is offered only for teams 0 and 1, which matches the early return in
        // UnEquipButton for teams 2 and 3.
        if (teamIndex == 0 || teamIndex == 1)
        {
            unEquipButtonObj.SetActive(true);
        }
        else if (teamIndex == 2)
        {
            unEquipButtonObj.SetActive(false);
        }
        else
        {
            unEquipButtonObj.SetActive(false);
        }
    }

    /// <summary>
    /// 영웅 초기화
    /// </summary>
    public void HeroInit()
    {
        // Template and callbacks are swapped before any list rebuild so the view never pairs the
        // pet row template with hero callbacks, or the reverse.
        listView.m_Item = listItem[0];
        listView.OnUpdateItem = OnUpdateItem;
        listView.OnGetItemCount = OnGetItemCount;

        // The tab controls redraw at once, while the list and seats wait for the server load
        // callback.
        InvalidateTab();

        // After loading, the list is rebuilt first and the seats second; for teams 0 and 1,
        // InvalidateSettingHero may send one more request before drawing.
        HeroDataHelper.Instance.LoadServerData(() =>
        {
            InvalidateHero();
            InvalidateSettingHero();
        });
    }

    /// <summary>
    /// 새로고침
    /// </summary>
    public void HeroRefrash(bool fightPointChange = false)
    {
        // Wired the same way as HeroInit, but the load callback refreshes the current list instead
        // of filtering it again.
        listView.m_Item = listItem[0];
        listView.OnUpdateItem = OnUpdateItem;
        listView.OnGetItemCount = OnGetItemCount;
        InvalidateTab();
        HeroDataHelper.Instance.LoadServerData(() =>
        {
            InvaildateHeroRefash();
            InvalidateSettingHero();
            // Every caller that passes true first calls SaveBeforeFightPoint, so the change popup
            // compares against the value stored before the edit.
            if (fightPointChange)
                GameDataManager.Instance.ShowFightPointChange(false, false);
        });
    }

    /// <summary>
    /// 데이터 가져와서 리스트뷰에 갱신만 시켜줌
    /// </summary>
    void InvalidateHero()
    {
        HeroList.Clear();
        // Uses the stored sort and filters, so filters chosen through FillterInvaildate survive
        // the reloads done by the team and refresh paths; the last argument is true here and false
        // in FillterInvaildate.
        HeroList = HeroDataHelper.Instance.GetHeroFillter(eSort, eClassFillter, eElementFillter, true);
        listView.Init(true);
        // The label shows the filtered count over capacity, for example 12 matching heroes and
        // capacity 50 give "12/50".
        countLab.text = string.Format("{0}/{1}", HeroList.Count, HeroDataHelper.Instance.MaxCount);

        // The empty-list text clears as soon as at least one row exists.
        lblEmpty.text = HeroList.Count > 0 ? string.Empty : LocalizationData.Instance.GetWord(85344);
    }

    /// <summary>
    /// 새로 고침
    /// </summary>
    void InvaildateHeroRefash()
    {
        // listView.OnGetItemCount is the hero count callback wired just before. With 10 or more
        // rows the view refreshes in place, and with fewer it is rebuilt. HeroList is not fetched
        // again here, so the rows keep the list from the last filter.
        if (listView.OnGetItemCount() >= 10)
            listView.Refresh();
        else
            listView.Init(true);
        countLab.text = string.Format("{0}/{1}", HeroList.Count, HeroDataHelper.Instance.MaxCount);

        lblEmpty.text = HeroList.Count > 0 ? string.Empty : LocalizationData.Instance.GetWord(85344);
    }

    /// <summary>
    /// 필터 초기화
    /// </summary>
    /// <param name="eSort"></param>
    /// <param name="eClassFillter"></param>
    /// <param name="eElementFillter"></param>
    public void FillterInvaildate(Sort eSort = Sort.GradeUp, ClassFillter eClassFillter = ClassFillter.All, ElementFillter eElementFillter = ElementFillter.All)
    {
        // Stored in the shared fields so later reloads reuse them; InvalidatePet reads only the
        // sort from them.
        this.eSort = eSort;
        this.eClassFillter = eClassFillter;
        this.eElementFillter = eElementFillter;
        HeroList = HeroDataHelper.Instance.GetHeroFillter(eSort, eClassFillter, eElementFillter, false);
        listView.Init(true);
        countLab.text = string.Format("{0}/{1}", HeroList.Count, HeroDataHelper.Instance.MaxCount);

        lblEmpty.text = HeroList.Count > 0 ? string.Empty : LocalizationData.Instance.GetWord(85344);
    }

    /// <summary>
    /// 장착되어있는 데이터를 자동으로 장착시켜줌
    /// </summary>
    public void InvalidateSettingHero()
    {
        // For teams 0 and 1, the user's current team must match before seats are drawn. When
        // userInfo.teamIndex differs, ChangeCurrentHeroSettingIdx is sent and Seat3 runs only in
        // its success callback, so on failure the seats are not redrawn.
        if (teamIndex == 0 || teamIndex == 1)
        {
            //퀘스트특화 - 원정에서 선택한 팀을 편성되도록 한다.
            if (teamIndex != GameDataManager.Instance.userInfo.teamIndex)
            {
                SFSObject sendData = SFSObject.NewInstance();
                // Key "23" carries the team index as a single byte.
                sendData.PutByte("23", (byte)teamIndex);

                Protocol.ChangeCurrentHeroSettingIdx.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
                {
                    if (isSuccess)
                    {
                        GameDataManager.Instance.userInfo.teamIndex = teamIndex;
                        Seat3();
                    }
                });
                // Returns so Seat3 runs once, from the callback, rather than also below.
                return;
            }
        }
        // Team 2 goes straight to the three-seat layout without the current-team request, and team
        // 3 goes to the five-seat layout.
        if (teamIndex != 3)
        {
            Seat3();
        }
        else
        {
            Seat5();
        }
    }

    /// <summary>
    /// Shows the five-seat layout, then asks the helper for the team's setting data; its callback
    /// rebuilds the rendered seats, the slot uids and the fight point total from
    /// userInfo.teamSixInfo.
    /// </summary>
    void Seat5()
    {
        seatType = SeatType.Seat5;
        seat3Obj.SetActive(seatType == SeatType.Seat3);
        seat5Obj.SetActive(seatType == SeatType.Seat5);

        // Reached only when teamIndex is 3, so the helper is asked for that team.
        HeroDataHelper.Instance.GetHeroSettingData(teamIndex, () =>
        {
            HeroDataHelper.Instance.RenewFightPointOfAllHero();

            int newFightPoint = 0;
            // All rendered seat models are removed before re-rendering, so models from the
            // previous team or layout do not stay on screen.
            GameManager.Instance.RemoveAllRenderSeat();
            // Index i is both the list position and the seat, and heroDropSlot5 has five entries,
            // so the list must not be longer than five.
            for (int i = 0; i < GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList.Length; i++)
            {
                Hero hero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i]);
                // A slot whose id gives no hero from GetHero gets uid 0 and adds nothing to the
                // total.
                if (hero != null)
                {
                    heroDropSlot5[i].uid = (int)hero.NetID;
                    GameManager.Instance.RenderHeroSeat5(hero, i);
                    // For example, heroes worth 1200 and 800 and a pet worth 300 put 2300 on
                    // fightPointLab.
                    newFightPoint += hero.FightPoint;
                }
                else
                {
                    heroDropSlot5[i].uid = 0;
                }
                heroDropSlot5[i].InvaildateInfo();
            }
            Pet pet = PetDataHelper.Instance.GetPet(GameDataManager.Instance.userInfo.teamSixInfo.EquipPet);
            if (pet != null)
            {
                petDropSlot5.uid = (int)pet.NetID;
                GameManager.Instance.RenderPetSeat(pet, true);
                newFightPoint += pet.PetFightPoint;
            }
            else
            {
                petDropSlot5.uid = 0;
            }
            fightPointLab.text = newFightPoint.ToString();
            // The team buff panel is hidden for the five-seat team, and Seat3 shows it again.
            teambuffSlot.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Three-seat version of Seat5: it shows the Seat3 layout and, once the team's setting data
    /// arrives, restores the buff panel and rebuilds seats and the total from
    /// GetTeamInfo(teamIndex).
    /// </summary>
    void Seat3()
    {
        seatType = SeatType.Seat3;
        seat3Obj.SetActive(seatType == SeatType.Seat3);
        seat5Obj.SetActive(seatType == SeatType.Seat5);

        HeroDataHelper.Instance.GetHeroSettingData(teamIndex, () =>
        {
            // Shows and refreshes the buff panel for this team, undoing the hide done by Seat5.
            teambuffSlot.gameObject.SetActive(true);
            teambuffSlot.Invalidate(teamIndex);
            HeroDataHelper.Instance.RenewFightPointOfAllHero();

            int newFightPoint = 0;
            GameManager.Instance.RemoveAllRenderSeat();
            // heroDropSlot has three entries indexed by the same i, so the team's list must not be
            // longer than three.
            for (int i = 0; i < GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList.Length; i++)
            {
                Hero hero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i]);
                if (hero != null)
                {
                    heroDropSlot[i].uid = (int)hero.NetID;
                    GameManager.Instance.RenderHeroSeat(hero, i);
                    newFightPoint += hero.FightPoint;
                }
                else
                {
                    heroDropSlot[i].uid = 0;
                }
                heroDropSlot[i].InvaildateInfo();
            }
            Pet pet = PetDataHelper.Instance.GetPet(GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet);
            if (pet != null)
            {
                petDropSlot.uid = (int)pet.NetID;
                GameManager.Instance.RenderPetSeat(pet, true);
                newFightPoint += pet.PetFightPoint;
            }
            else
            {
                petDropSlot.uid = 0;
            }
            fightPointLab.text = newFightPoint.ToString();
        });
    }
    /// <summary>
    /// 아이템 갱신
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void OnUpdateItem(int index, GameObject go)
    {
        // index comes from the list view, which sizes itself with OnGetItemCount, so it stays
        // within HeroList.
        UnitIconSlot slot = go.GetComponent<UnitIconSlot>();
        slot.InvalidateHero(HeroList[index]);
    }

    /// <summary>
    /// 영웅 갯수 가져오기
    /// </summary>
    /// <returns></returns>
    public int OnGetItemCount()
    {
        return HeroList.Count;
    }

    /// <summary>
    /// 영웅 교체
    /// </summary>
    /// <param name="SelectHeroID"></param>
    /// <param name="index"></param>
    public void SetHero5(int SelectHeroID, int index)
    {
        // Clearing a seat (SelectHeroID 0) is refused with a message when
        // Extensions.CheckNobody(PVP_5v5, 1) is true, and no request is sent.
        if (SelectHeroID == 0 && Extensions.CheckNobody(E_InGameType.PVP_5v5, 1))
        {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85078);
            return;
        }
        // Stores the current fight point before the change so HeroRefrash(true) can show the
        // difference afterwards.
        GameDataManager.Instance.SaveBeforeFightPoint(false);
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject settingData = new HeroSettingDataObject();
        // SettingIdx 3 is the five-seat team. Entries 0 to 4 copy its hero slots and entry 5 its
        // pet, so unchanged slots are sent back as they are.
        settingData.SettingIdx = 3;
        settingData.SettingIdxList = new int[6] { 0, 0, 0, 0, 0, 0 };
        for (int i = 0; i < 5; i++)
        {
            settingData.SettingIdxList[i] = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i];
        }
        settingData.SettingIdxList[5] = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;

        // Clearing zeroes only the target slot.
        if (SelectHeroID == 0)
        {
            settingData.SettingIdxList[index] = 0;

            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    // The id is read from the local slot before that slot is zeroed, so the hero
                    // that left loses its isSeat6 flag.
                    int unEquipID = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index];
                    HeroDataHelper.Instance.GetHero(unEquipID).isSeat6 = false;
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = 0;
                    HeroRefrash(true);
                }
            });
            return;
        }
        else
        {
            // ID is the table id that copies of the same hero share, while SelectHeroID and the
            // slot entries identify one owned hero. The loop looks for any seated copy of the same
            // table hero.
            int selectHeroId = HeroDataHelper.Instance.GetHero(SelectHeroID).ID;
            for (int i = 0; i < 5; i++)
            {
                int equipHeroTableId = 0;
                // Only filled slots are compared, so empty ones never match.
                if (GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] > 0)
                {
                    equipHeroTableId = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i]).ID;
                    if (selectHeroId == equipHeroTableId)
                    {
                        // The same owned hero is already seated elsewhere, so the two slots swap.
                        // For example, slots [101,0,205,0,0] with 205 dropped on index 1 send
                        // [101,205,0,0,0]. Dropping it on its own slot sends nothing.
                        if (GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] == SelectHeroID)
                        {
                            if (i != index)
                            {
                                // tempIndex holds i so the callback writes the slot that was
                                // found.
                                int tempIndex = i;
                                settingData.SettingIdxList[tempIndex] = settingData.SettingIdxList[index];
                                settingData.SettingIdxList[index] = SelectHeroID;
                                sendData.PutSFSObject("6", settingData.ToSFSObject());
                                Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
                                {
                                    if (isSuccess)
                                    {
                                        GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = SelectHeroID;
                                        // The old slot takes what the target held before the swap,
                                        // read back from the array that was sent.
                                        GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[tempIndex] = settingData.SettingIdxList[tempIndex];
                                        HeroRefrash(true);
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Another copy of the same table hero is seated, so the new hero may
                            // only replace that copy in its own slot. Any other slot shows popup
                            // 83045 and nothing is sent.
                            if (i == index)
                            {
                                int tempIndex = i;
                                int unEquipID = settingData.SettingIdxList[tempIndex];
                                settingData.SettingIdxList[index] = SelectHeroID;
                                sendData.PutSFSObject("6", settingData.ToSFSObject());
                                Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
                                {
                                    if (isSuccess)
                                    {
                                        GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = SelectHeroID;
                                        HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index]).isSeat6 = true;
                                        HeroDataHelper.Instance.GetHero(unEquipID).isSeat6 = false;
                                        HeroRefrash(true);
                                    }
                                });
                            }
                            else
                            {
                                BasisPopupUIManager.Instance.ShowMessagePopup(83045);
                            }
                        }
                        // Returns after the first matching copy, so the fallback below runs only
                        // when no copy of the table hero is seated.
                        return;
                    }
                }
            }
            //선택한 곳에 영웅이 없는경우
            int unEquipImdex = settingData.SettingIdxList[index];
            // Fallback: the hero goes into the target slot, and on success the previous occupant,
            // if any, loses isSeat6.
            settingData.SettingIdxList[index] = SelectHeroID;
            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = SelectHeroID;
                    HeroDataHelper.Instance.GetHero(SelectHeroID).isSeat6 = true;
                    if (unEquipImdex > 0)
                    {
                        HeroDataHelper.Instance.GetHero(unEquipImdex).isSeat6 = false;
                    }
                    HeroRefrash(true);
                }
            });
        }
    }
    /// <summary>
    /// 3인용 포설창일때 데이터 변경
    /// </summary>
    /// <param name="SelectHeroID"></param>
    /// <param name="index"></param>
    public void SetHero(int SelectHeroID, int index)
    {
        // The five-seat layout is handled entirely by SetHero5; the rest serves teams 0 to 2.
        if (seatType == SeatType.Seat5)
        {
            SetHero5(SelectHeroID, index);
            return;
        }
        //1234팀 하나가 날아가서 생긴 수정
        if (teamIndex == 2 && SelectHeroID == 0 && Extensions.CheckNobody(E_InGameType.PVP_3v3, 1))
        {
                // Only team 2 checks CheckNobody(PVP_3v3, 1) before clearing a seat, so teams 0
                // and 1 can always clear one.
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85078);
            return;
        }
        GameDataManager.Instance.SaveBeforeFightPoint(false);
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject settingData = new HeroSettingDataObject();
        // SettingIdx is the team number. Entries 3 and 4 are sent as 0 for three-seat teams, and
        // entry 5 is the pet.
        settingData.SettingIdx = (byte)teamIndex;
        settingData.SettingIdxList = new int[6] { 0, 0, 0, 0, 0, 0 };
        for (int i = 0; i < 3; i++)
        {
            settingData.SettingIdxList[i] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i];
        }
        settingData.SettingIdxList[3] = 0;
        settingData.SettingIdxList[4] = 0;
        settingData.SettingIdxList[5] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;

        if (SelectHeroID == 0)
        {
            settingData.SettingIdxList[index] = 0;

            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    int unEquipID = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index];
                    // The slot is zeroed only on the next line, so CheckHeroEquip still counts
                    // this seat. isSeat3 stays true only if the hero also sits in another
                    // three-seat team.
                    HeroDataHelper.Instance.GetHero(unEquipID).isSeat3 = CheckHeroEquip(unEquipID);
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = 0;
                    HeroRefrash(true);
                }
            });
            return;
        }
        else
        {
            int selectHeroId = HeroDataHelper.Instance.GetHero(SelectHeroID).ID;
            for (int i = 0; i < 3; i++)
            {
                // Unlike SetHero5, empty slots are compared too, with table id 0.
                int equipHeroTableId = 0;
                if (GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] > 0)
                {
                    equipHeroTableId = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i]).ID;
                }
                if (selectHeroId == equipHeroTableId)
                {
                    // The same owned hero swaps slots as in SetHero5; for example, [101,0,205]
                    // with 205 on index 1 sends [101,205,0].
                    if (settingData.SettingIdxList[i] == SelectHeroID)
                    {
                        if (i != index)
                        {
                            settingData.SettingIdxList[i] = settingData.SettingIdxList[index];
                            settingData.SettingIdxList[index] = SelectHeroID;
                            sendData.PutSFSObject("6", settingData.ToSFSObject());
                            // The callback uses the loop variable i. It keeps its value because
                            // the method returns right after this send, without another loop step.
                            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
                            {
                                if (isSuccess)
                                {
                                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = settingData.SettingIdxList[index];
                                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] = settingData.SettingIdxList[i];
                                    HeroRefrash(true);
                                }
                            });
                        }
                    }
                    else
                    {
                        // A different copy of the same table hero may only be replaced in its own
                        // slot; any other target shows popup 83045.
                        if (i == index)
                        {
                            int unEquipID = settingData.SettingIdxList[index];
                            settingData.SettingIdxList[index] = SelectHeroID;
                            sendData.PutSFSObject("6", settingData.ToSFSObject());
                            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
                            {
                                if (isSuccess)
                                {
                                    // The released copy is checked against every three-seat team
                                    // while its seat still holds it, before its shared flag is cleared.
                                    HeroDataHelper.Instance.GetHero(unEquipID).isSeat3 = CheckHeroEquip(unEquipID);
                                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = settingData.SettingIdxList[index];
                                    // The incoming hero is marked as seated on a three-seat team.
                                    HeroDataHelper.Instance.GetHero(settingData.SettingIdxList[index]).isSeat3 = true;
                                    HeroRefrash(true);
                                }
                            });
                        }
                        else
                        {
                            BasisPopupUIManager.Instance.ShowMessagePopup(83045);
                        }
                    }
                    return;
                }
            }
            //선택한 곳에 영웅이 없는경우
            int unEquipImdex = settingData.SettingIdxList[index];
            // Fallback: the target slot takes the hero, and any previous occupant has its flag
            // recomputed.
            settingData.SettingIdxList[index] = SelectHeroID;
            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    if (unEquipImdex > 0)
                    {
                        // The previous occupant keeps isSeat3 only when CheckHeroEquip finds it
                        // twice across teams 0 to 2, this slot included, since the local slot
                        // changes afterwards.
                        HeroDataHelper.Instance.GetHero(unEquipImdex).isSeat3 = CheckHeroEquip(unEquipImdex);
                    }
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = settingData.SettingIdxList[index];
                    HeroDataHelper.Instance.GetHero(settingData.SettingIdxList[index]).isSeat3 = true;
                    HeroRefrash(true);
                }
            });
        }
    }

    /// <summary>
    /// 5인용 펫 교체
    /// </summary>
    /// <param name="SelectPetID"></param>
    void SetPet5(int SelectPetID)
    {
        // The fight point is saved before the checks below, including the case where the same pet
        // is chosen and nothing is sent.
        GameDataManager.Instance.SaveBeforeFightPoint(false);
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject settingData = new HeroSettingDataObject();
        // Same six-entry layout as SetHero5; only entry 5, the pet, changes here.
        settingData.SettingIdx = 3;
        settingData.SettingIdxList = new int[6] { 0, 0, 0, 0, 0, 0 };
        for (int i = 0; i < 5; i++)
        {
            settingData.SettingIdxList[i] = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i];
        }
        settingData.SettingIdxList[5] = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;

        if (SelectPetID == 0)
        {
            settingData.SettingIdxList[5] = 0;
            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    int unEquipID = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;
                    // Clearing an already empty pet seat changes no pet flag.
                    if (unEquipID > 0)
                    {
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat6 = false;
                    }
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipPet = SelectPetID;
                    PetRefrash(true);
                }
            });
        }
        else
        {
            // Choosing the pet that is already seated sends nothing.
            if (GameDataManager.Instance.userInfo.teamSixInfo.EquipPet == SelectPetID)
            {
                return;
            }
            int unEquipID = settingData.SettingIdxList[5];
            settingData.SettingIdxList[5] = SelectPetID;
            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipPet = settingData.SettingIdxList[5];
                    // The new pet is flagged, and the old one, if there was one, loses its flag.
                    PetDataHelper.Instance.GetPet(settingData.SettingIdxList[5]).isSeat6 = true;
                    if (unEquipID != 0)
                    {
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat6 = false;
                    }
                    PetRefrash(true);
                }
            });
        }
    }


    /// <summary>
    /// 3인용 포설창일때 펫 데이터 변경
    /// </summary>
    /// <param name="SelectPetID"></param>
    /// <param name="callback"></param>
    public void SetPet(int SelectPetID, System.Action callback = null)
    {
        // callback is not passed to SetPet5, so in the five-seat layout it is never invoked.
        if (seatType == SeatType.Seat5)
        {
            SetPet5(SelectPetID);
            return;
        }
        GameDataManager.Instance.SaveBeforeFightPoint(false);
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject settingData = new HeroSettingDataObject();
        settingData.SettingIdx = (byte)teamIndex;
        settingData.SettingIdxList = new int[6] { 0, 0, 0, 0, 0, 0 };
        for (int i = 0; i < 3; i++)
        {
            settingData.SettingIdxList[i] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i];
        }
        settingData.SettingIdxList[3] = 0;
        settingData.SettingIdxList[4] = 0;
        settingData.SettingIdxList[5] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;

        if (SelectPetID == 0)
        {
            settingData.SettingIdxList[5] = 0;
            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    int unEquipID = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;
                    if (unEquipID > 0)
                    {
                        // CheckPetEquip runs before this team's EquipPet changes, so it counts
                        // this team; true means another of teams 0 to 2 also uses the pet.
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat3 = CheckPetEquip(unEquipID);
                    }
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet = SelectPetID;
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).SetEquipPet(SelectPetID);
                    PetRefrash(true);
                    // callback runs only after a successful change; it is skipped on failure and
                    // when the chosen pet is already seated.
                    if (callback != null)
                        callback();
                }
            });
        }
        else
        {
            if (GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet == SelectPetID)
            {
                return;
            }
            int unEquipID = settingData.SettingIdxList[5];
            settingData.SettingIdxList[5] = SelectPetID;
            sendData.PutSFSObject("6", settingData.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, ( isSuccess,  sfsObject,  code,  result) =>
            {
                if (isSuccess)
                {
                    if (unEquipID > 0)
                    {
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat3 = CheckPetEquip(unEquipID);
                    }
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet = settingData.SettingIdxList[5];
                    PetDataHelper.Instance.GetPet(settingData.SettingIdxList[5]).isSeat3 = true;
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).SetEquipPet(SelectPetID);
                    PetRefrash(true);
                    if (callback != null)
                        callback();
                }
            });
        }
    }

    /// <summary>
    /// Counts the slots holding id across teamInfo 0 to 2, three slots each, and returns true as
    /// soon as a second one is found; teamSixInfo is not checked. For example, 205 in team 0 slot 2
    /// and team 2 slot 0 gives true, and a single slot gives false. The loop variable teamIndex
    /// hides the field of the same name.
    /// </summary>
    bool CheckHeroEquip(int id)
    {
        int containCount = 0;
        for (int teamIndex = 0; teamIndex < 3; teamIndex++)
        {
            for (int i = 0; i < 3; i++)
            {
                if (GameDataManager.Instance.userInfo.teamInfo[teamIndex].EquipHeroList[i] == id)
                {
                    containCount++;
                    if (containCount > 1)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same counting over the pet of teams 0 to 2: true only when id is the pet of at least two of
    /// them.
    /// </summary>
    bool CheckPetEquip(int id)
    {
        int containCount = 0;
        for (int teamIndex = 0; teamIndex < 3; teamIndex++)
        {
            if (GameDataManager.Instance.userInfo.teamInfo[teamIndex].EquipPet == id)
            {
                containCount++;
                if (containCount > 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 영웅 선택 오브젝트
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveSelectHero(bool isActive)
    {
        selectHeroObj.SetActive(isActive);
    }

    #region Pet

    /// <summary>
    /// 펫 초기화
    /// </summary>
    public void PetInit()
    {
        // The pet template and callbacks must be in place before InvalidatePet rebuilds the list.
        listView.m_Item = listItem[1];
        listView.OnUpdateItem = OnUpdateItemPet;
        listView.OnGetItemCount = OnGetItemCountPet;

        InvalidateTab();

        PetDataHelper.Instance.LoadServerData(() =>
        {
            InvalidatePet();
            // Seats are redrawn after the pets load, so the pet seat shows current data.
            InvalidateSettingHero();
        });
    }

    /// <summary>
    /// 펫 새로고침
    /// </summary>
    public void PetRefrash(bool fightPointChange = false)
    {
        listView.m_Item = listItem[1];
        listView.OnUpdateItem = OnUpdateItemPet;
        listView.OnGetItemCount = OnGetItemCountPet;
        InvalidateTab();
        PetDataHelper.Instance.LoadServerData(() =>
        {
            // Keeps the current PetList and refreshes or rebuilds the view, then redraws seats; a
            // true flag shows the fight point change.
            InvaildatePetRefrash();
            InvalidateSettingHero();
            if (fightPointChange)
                GameDataManager.Instance.ShowFightPointChange(false, false);
        });
    }

    /// <summary>
    /// 데이터 가져와서 리스트뷰에 갱신만 시켜줌
    /// </summary>
    void InvalidatePet()
    {
        PetList.Clear();
        // The pet list uses the current grade sort (the default one when opened from the tab) with
        // no filters. Filters are applied only through FillterInvaildatePet.
        PetList = PetDataHelper.Instance.GetPetFillter(eSort, ClassFillter.All, ElementFillter.All, true);
        listView.Init(true);
        countLab.text = string.Format("{0}/{1}", PetList.Count, PetDataHelper.Instance.MaxCount);

        lblEmpty.text = PetList.Count > 0 ? string.Empty : LocalizationData.Instance.GetWord(85345);
    }

    /// <summary>
    /// 새로 고침
    /// </summary>
    public void InvaildatePetRefrash()
    {
        // Same threshold of 10 as the hero refresh, counted from PetList through
        // OnGetItemCountPet.
        if (listView.OnGetItemCount() >= 10)
            listView.Refresh();
        else
            listView.Init(true);
        countLab.text = string.Format("{0}/{1}", PetList.Count, PetDataHelper.Instance.MaxCount);

        lblEmpty.text = PetList.Count > 0 ? string.Empty : LocalizationData.Instance.GetWord(85345);
    }

    /// <summary>
    /// 필터 초기화
    /// </summary>
    /// <param name="eSort"></param>
    /// <param name="eClassFillter"></param>
    /// <param name="eElementFillter"></param>
    public void FillterInvaildatePet(Sort eSort = Sort.GradeUp, ClassFillter eClassFillter = ClassFillter.All, ElementFillter eElementFillter = ElementFillter.All)
    {
        // Writes the same fields as the hero filter; a later InvalidatePet reuses only the sort.
        this.eSort = eSort;
        this.eClassFillter = eClassFillter;
        this.eElementFillter = eElementFillter;
        PetList = PetDataHelper.Instance.GetPetFillter(eSort, eClassFillter, eElementFillter, false);
        listView.Init(true);
        countLab.text = string.Format("{0}/{1}", PetList.Count, PetDataHelper.Instance.MaxCount);

        lblEmpty.text = PetList.Count > 0 ? string.Empty : LocalizationData.Instance.GetWord(85345);
    }

    /// <summary>
    /// 아이템 갱신
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void OnUpdateItemPet(int index, GameObject go)
    {
        UnitIconSlot slot = go.GetComponent<UnitIconSlot>();
        slot.InvalidatePet(PetList[index]);
    }

    /// <summary>
    /// 펫 갯수 가져오기
    /// </summary>
    /// <returns></returns>
    public int OnGetItemCountPet()
    {
        return PetList.Count;
    }


    /// <summary>
    /// 펫 선택 오브젝트
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveSelectPet(bool isActive)
    {
        selectPetObj.SetActive(isActive);
    }
    #endregion

    /// <summary>
    /// 새로운 영웅 전송
    /// </summary>
    public void RemoveNewHero()
    {
        HeroDataHelper.Instance.RemoveNewHero();
    }
    /// <summary>
    /// 새로운 펫 전송
    /// </summary>
    public void RemoveNewPet()
    {
        PetDataHelper.Instance.RemoveNewPet();
    }

    /// <summary>
    /// Reloads the current tab completely, including the server load and the seat redraw.
    /// </summary>
    public void InvalidateCurTab()
    {
        if (tabType == TabType.Hero)
            HeroInit();
        else
            PetInit();
    }

    /// <summary>
    /// 펫 상점바로가기 버튼 클릭
    /// </summary>
    public void BuyPetButtonClick()
    {
        // The window is torn down before jumping to the shop shortcut.
        Extensions.DestroyUIForGoShortcut();
        Extensions.GoShortcut("Shop_Item");
    }

    /// <summary>
    /// 팀 버튼 클릭 시
    /// </summary>
    /// <param name="index"></param>
    public void TeamButton(string index)
    {
        if (Globals.isUITutorialClickLock)
            return;
        // int.Parse throws on text that is not a number. The layout follows teamIndex in
        // InvalidateSettingHero, so choosing 3 switches to five seats.
        teamIndex = int.Parse(index);
        if (tabType == TabType.Hero)
        {
            // New marks for the current tab are cleared before the reload.
            RemoveNewHero();
            HeroInit();
        }
        else
        {
            RemoveNewPet();
            PetInit();
        }
    }

    /// <summary>
    /// 영웅 버튼 클릭
    /// </summary>
    public void HeroTabButton()
    {
        if (Globals.isUITutorialClickLock)
            return;
        // Switching tabs resets the shared sort and filters to defaults, while ascGrade and
        // ascLevel keep their values.
        eSort = Sort.GradeUp;
        eClassFillter = ClassFillter.All;
        eElementFillter = ElementFillter.All;

        // New pet marks are cleared only when the pet tab is actually being left.
        if (tabType == TabType.Pet)
            RemoveNewPet();
        tabType = TabType.Hero;
        HeroInit();
    }

    /// <summary>
    /// 펫 버튼 클릭
    /// </summary>
    public void PetTabButton()
    {
        if (Globals.isUITutorialClickLock)
            return;
        eSort = Sort.GradeUp;
        eClassFillter = ClassFillter.All;
        eElementFillter = ElementFillter.All;

        if (tabType == TabType.Hero)
            RemoveNewHero();
        tabType = TabType.Pet;
        PetInit();
    }

    /// <summary>
    /// 닫혔을 때의 이벤트
    /// </summary>
    void CloseEvent()
    {
        // Registered with GameManager in ShowUI. Only the first UI manager found in the order
        // below is refreshed, and when none exists the town notice is updated instead. The hero UI
        // is destroyed last.
        GameManager.Instance.RemoveAllRenderSeat();
        RemoveNewHero();
        RemoveNewPet();
        if (BaseUIManager<WorldMapUIManager>.IsInstance)
        {
            BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.Invalidate_StageInfo();
        }
        else if (BaseUIManager<DailyDungeonUIManager>.IsInstance)
        {
            BaseUIManager<DailyDungeonUIManager>.Instance.dailyDungeonDetailWindow.ShowUI();
        }
        else if (BaseUIManager<WeekDungeonUIManager>.IsInstance)
        {
            BaseUIManager<WeekDungeonUIManager>.Instance.weekDungeonWindow.ShowUI();
        }
        else if (BaseUIManager<InfinityUIManager>.IsInstance)
        {
            BaseUIManager<InfinityUIManager>.Instance.infinityWindow.ShowUI();
        }
        else if (BaseUIManager<Battle3UIManager>.IsInstance)
        {
            BaseUIManager<Battle3UIManager>.Instance.battl3Window.Invaildate();
        }
        else if (BaseUIManager<Battle6UIManager>.IsInstance)
        {
            BaseUIManager<Battle6UIManager>.Instance.battl6Window.Invaildate();
        }
        else if (BaseUIManager<WorldBossUIManager>.IsInstance)
        {
            BaseUIManager<WorldBossUIManager>.Instance.worldBossWindow.ShowWindow();
        }
        else if (BaseUIManager<GuildDungeonUIManager>.IsInstance)
        {
            BaseUIManager<GuildDungeonUIManager>.Instance.guildDungeonWindow.ShowUI();
        }
        else
        {
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Seat3);
        }

        BaseUIManager<HeroUIManager>.Instance.DestroyUI();
    }

    /// <summary>
    /// 닫기 버튼 클릭
    /// </summary>
    public void CloseButton()
    {
        if (Globals.isUITutorialClickLock)
            return;
        GameManager.Instance.BackUI(true);
    }

    /// <summary>
    /// 도움말 버튼 클릭
    /// </summary>
    public void HelpButton()
    {
        if (Globals.isUITutorialClickLock)
            return;
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73011);
    }

    /// <summary>
    /// 클래스팀버프 버튼 클릭
    /// </summary>
    public void ClassTeamBuffButtonClick()
    {
        if (Globals.isUITutorialClickLock)
            return;

        BaseUIManager<TeamBuffUIManager>.Instance.teamBuffWindow.ShowWindow(1);
    }

    /// <summary>
    /// 속성팀버프 버튼 클릭
    /// </summary>
    public void AtrributeTeamBuffButtonClick()
    {
        if (Globals.isUITutorialClickLock)
            return;

        BaseUIManager<TeamBuffUIManager>.Instance.teamBuffWindow.ShowWindow(2);
    }

    /// <summary>
    /// 등급 정렬 버튼 클릭
    /// </summary>
    public void GradeSortButton()
    {
        if (Globals.isUITutorialClickLock)
            return;
        // For example, the first click turns ascGrade from true to false and picks GradeDown, and
        // the next click returns to GradeUp.
        byLevel = false;
        ascGrade = !ascGrade;
        eSort = ascGrade ? Sort.GradeUp : Sort.GradeDown;

        if (tabType == TabType.Hero)
        {
            RemoveNewHero();
            HeroInit();
        }
        else
        {
            RemoveNewPet();
            PetInit();
        }
    }


    /// <summary>
    /// 레벨 정렬 버튼 클릭
    /// </summary>
    public void LevelSortButton()
    {
        if (Globals.isUITutorialClickLock)
            return;

        // On the pet tab only ascLevel flips; eSort keeps its previous value, so the pet list
        // reloads in the same order.
        byLevel = true;
        ascLevel = !ascLevel;

        if (tabType == TabType.Hero)
        {
            eSort = ascLevel ? Sort.LevelUp : Sort.LevelDown;
            RemoveNewHero();
            HeroInit();
        }
        else
        {
            RemoveNewPet();
            PetInit();
        }
    }

    /// <summary>
    /// 장비 버튼 클릭
    /// </summary>
    public void EquipButton()
    {
        if (Globals.isUITutorialClickLock)
            return;
        // The marker is hidden before the inventory opens, without changing any equipment data
        // here.
        newSpr.enabled = false;
        BaseUIManager<InventoryUIManager>.Instance.inventoryWindow.ShowWindow();
    }

    /// <summary>
    /// 조합 버튼 클릭
    /// </summary>
    public void CombinetionButton()
    {
        if (Globals.isUITutorialClickLock)
            return;
        BaseUIManager<CombiUIManager>.Instance.combiWindow.ShowWindow(CombinationType.Hero);
    }


    //영웅백과전서 버튼 클릭
    public void EncyclopediaButtonClick()
    {
        // Does not check the tutorial click lock; it clears the tutorial click flag instead.
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;
        BaseUIManager<GuideBookUIManager>.Instance.guideBookWindow.Show();
    }
    /// <summary>
    /// 자동편성 버튼 클릭
    /// </summary>
    public void AutoSeatButton()
    {
        // Saved first so HeroRefrash(true) can show how the automatic arrangement changed the
        // fight point.
        GameDataManager.Instance.SaveBeforeFightPoint(false);
        // Team 3 uses the five-seat automatic arrangement, and other teams pass their own index.
        if (teamIndex == 3)
        {
            HeroDataHelper.Instance.SetAutoSeat5(() => HeroRefrash(true));
        }
        else
        {
            HeroDataHelper.Instance.SetAutoSeat3(teamIndex, () => HeroRefrash(true));
        }
    }

    /// <summary>
    /// 정렬 버튼 클릭
    /// </summary>
    public void SortButton()
    {
        // Hands the current sort and filters to the filter window, with a flag telling it whether
        // the hero tab is active.
        BaseUIManager<FillterUIManager>.Instance.window.ShowUI(eSort, eClassFillter, eElementFillter, TabType.Hero == tabType);
    }

    /// <summary>
    /// 장착해제 버튼 클릭
    /// </summary>
    public void UnEquipButton()
    {
        // Teams 2 and 3 are ignored, and InvalidateTab also hides the button for them.
        if (teamIndex == 2 || teamIndex == 3) return;
        HeroDataHelper.Instance.UnEquipSeat(teamIndex, () =>
        {
            // Refreshes pass false, so no fight point change is shown after unequipping.
            if (tabType == TabType.Hero)
            {
                HeroRefrash(false);
            }
            else
            {
                PetRefrash(false);
            }
        });
    }

    /// <summary>
    /// 인벤버튼 클릭
    /// </summary>
    public void IvnenBuyButton()
    {
        if (tabType == TabType.Hero)
        {
            // After buying space only the capacity part of the label changes; the list is not
            // reloaded, so the first number stays the current list's count.
            GameDataManager.Instance.InvenBuy(RewardDataType.Hero, () =>
            {
                countLab.text = string.Format("{0}/{1}", HeroList.Count, HeroDataHelper.Instance.MaxCount);
            });
        }
        else
        {
            GameDataManager.Instance.InvenBuy(RewardDataType.Pet, () =>
            {
                countLab.text = string.Format("{0}/{1}", PetList.Count, PetDataHelper.Instance.MaxCount);
            });
        }
    }
}
