/*
 * Lets the player place heroes in the three seats and the one pet slot of the selected three-hero
 * team. Each change is sent to the server first, and local data is updated only after the server
 * reports success. ShowUI runs the guarded Awake setup, passes CloseEvent to GameManager.AddUI,
 * and shows the window once the unit list has loaded. SetHero and SetPet read the current team
 * from GameDataManager, build a six-entry setting list and send it through
 * Protocol.ChangeHeroSetting. Their callbacks then update EquipHeroList or EquipPet, the isSeat3
 * flags, UnitIcon.EquipStateEvent listeners, fight points and the seat display, using the
 * selection held in Seat3UIManeger.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using SealServerCommon.DataWraper;
using SealServerCommon.util;
using SealServerCommon.DataWraper.Hero;

public class Seat3Window : Team3, INewRenewableUI
{
    /// <summary>
    /// Set by the first Awake, so ShowUI can run setup on an object Unity has not awakened yet, and
    /// a later Awake from Unity then does nothing.
    /// </summary>
    bool isAwake = false;
    LocalizeHelper localHelper;

    public UnitList unitList;

    public bool isChangeHero;

    /// <summary>
    /// Invoked once with teamIndex when the window returns to town, then cleared.
    /// </summary>
    public Action<int> seatEvent = null;

    void Awake()
    {
        if (isAwake) return;
        isAwake = true;
        Init();
		InitUnit();
        Awake_New();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// An index of -1 refreshes the current seats through InvalidateUnit, and any other value goes
    /// to SetUnit. The object is activated only inside the HeroInit callback, so the window appears
    /// after the unit list has loaded its heroes.
    /// </summary>
    public void ShowUI(int index = -1)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        if (!isAwake) Awake();
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
		TownUIManager.Instance.topMenuWindow.InvalidateNotice();

        unitList.HeroInit(false, () => {
            if (index == -1)
            {
                InvalidateUnit();
            }
            else
            {
                SetUnit(index);
            }
            RenewNew_Hero();
            gameObject.SetActive(true);
        });
    }

    public void HideUI()
    {
        // The team-buff UI is destroyed first when it exists, so it does not outlive this window.
        if (BaseUIManager<TeamBuffUIManager>.IsInstance)
        {
            BaseUIManager<TeamBuffUIManager>.Instance.DestroyUI();
        }
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        gameObject.SetActive(false); 
    }

	void InitUnit()
	{
		unitList = transform.Find ("UnitList").GetComponent<UnitList>();
	}

    /// <summary>
    /// Counts how often id appears across all nine seats of the three teams and returns true as
    /// soon as the count reaches two. Callers run it before the local slot is cleared, so the seat
    /// being vacated still counts. A hero seated only there gives 1 and false; a hero also seated
    /// in another team gives 2 and true, which keeps its isSeat3 flag set.
    /// </summary>
    bool CheckHeroEquip(int id)
    {
        int cnt = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (GameDataManager.Instance.userInfo.teamInfo[i].EquipHeroList[j] == id)
                {
                    ++cnt;
                    if (cnt > 1)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Sends the team with seat index set to the hero selected in Seat3UIManeger, or emptied when
    /// that selection is -1. Local data changes only in the server callback, so a failed request
    /// leaves the seats as they were. The selection's hero ID is compared with each seated hero's
    /// ID to catch a second copy of the same hero.
    /// </summary>
    public void SetHero(int index, Action callback = null)
    {
        SFSObject sendData = SFSObject.NewInstance();

        HeroSettingDataObject Data = new HeroSettingDataObject();
        Data.SettingIdx = (byte)teamIndex;
        // Entries 0 to 2 carry the three seats, 3 and 4 are filled with -1, and 5 carries the
        // current pet, so a hero change also resends the pet.
        Data.SettingIdxList = new int[6];
        for (int i = 0; i < 3; i++)
        {
            Data.SettingIdxList[i] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i];
        }
        Data.SettingIdxList[3] = -1;
        Data.SettingIdxList[4] = -1;
        Data.SettingIdxList[5] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;

        //배치 해제
        if (Seat3UIManeger.Instance.SelectHeroID == -1)
        {
            // The server receives -1 for the cleared seat, while the local list gets 0 in the
            // callback.
            Data.SettingIdxList[index] = -1;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    // Read before the slot is zeroed, so the removed hero's flag can be
                    // recomputed.
                    int unEquipID = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index];
                    HeroDataHelper.Instance.GetHero(unEquipID).isSeat3 = CheckHeroEquip(unEquipID);
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = 0;
                    if (UnitIcon.EquipStateEvent != null)
                    {
                        UnitIcon.EquipStateEvent();
                    }
                    InvalidateFightPoint();
                    SetUnit(teamIndex);
                    unitList.HeroRefrash();
                }
            });
        }
        //배치
        else
        {
            // ID is compared rather than the seat value, so two distinct instances of one hero
            // match even though their seat values differ.
            int selectHeroId = (int)HeroDataHelper.Instance.GetHero(Seat3UIManeger.Instance.SelectHeroID).ID;
            for (int i = 0; i < 3; i++)
            {
                // Empty seats hold 0 and leave check_id at 0.
                int check_id = 0;
                if (GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] != 0)
                {
                    check_id = (int)HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i]).ID;
                }
                //중복된 히어로가 있을경우
                if (selectHeroId == check_id)
                {
                    //중복된게 자리가 바뀐경우
                    if (Data.SettingIdxList[i] == Seat3UIManeger.Instance.SelectHeroID)
                    {
                        // This is a swap. For example, seats [10, 20, 0] with 20 selected for
                        // index 0 send [20, 10, 0, -1, -1, pet] and store 20 and 10 locally. When
                        // i equals index, the selected hero already sits in this seat and nothing
                        // is sent.
                        if (i != index)
                        {
                            Data.SettingIdxList[i] = Data.SettingIdxList[index];
                            Data.SettingIdxList[index] = Seat3UIManeger.Instance.SelectHeroID;
                            sendData.PutSFSObject("6", Data.ToSFSObject());
                            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
                            {
                                if (isSuccess)
                                {
                                    // The method returns right after sending, so i still holds the
                                    // matching seat when this callback reads it.
                                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = Data.SettingIdxList[index];
                                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i] = Data.SettingIdxList[i];
                                    if (UnitIcon.EquipStateEvent != null)
                                    {
                                        UnitIcon.EquipStateEvent();
                                    }
                                    InvalidateFightPoint();
                                    SetUnit(teamIndex);
                                }
                            });
                        }
                    }
                    else
                    {
                        //같은 히어로가 바꼈을경우
                        if (i == index)
                        {
                            // A different instance of the same hero replaces the one in this seat.
                            // The old instance's isSeat3 is recomputed and the new one's is set.
                            int unEquipID = Data.SettingIdxList[index];
                            Data.SettingIdxList[index] = Seat3UIManeger.Instance.SelectHeroID;
                            sendData.PutSFSObject("6", Data.ToSFSObject());
                            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
                            {
                                if (isSuccess)
                                {
                                    HeroDataHelper.Instance.GetHero(unEquipID).isSeat3 = CheckHeroEquip(unEquipID);
                                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = Data.SettingIdxList[index];
                                    HeroDataHelper.Instance.GetHero(Data.SettingIdxList[index]).isSeat3 = true;
                                    if (UnitIcon.EquipStateEvent != null)
                                    {
                                        UnitIcon.EquipStateEvent();
                                    }
                                    InvalidateFightPoint();
                                    SetUnit(teamIndex);
                                }
                            });
                        }
                        else
                        {
                            // Another copy of this hero sits in a different seat, so the change is
                            // refused without contacting the server.
                            BasisPopupUIManager.Instance.ShowMessagePopup(LocalizationData.ID_WORD.중복된_영웅이있습니다);
                        }
                    }
                    // Any ID match ends the method, so only the first matching seat is handled.
                    return;
                }
            }
            //중복된 히어로가 없을 경우
            int unEquipID2 = Data.SettingIdxList[index];
            // unEquipID2 keeps the displaced seat value, so its flag can be recomputed after
            // success.
            Data.SettingIdxList[index] = Seat3UIManeger.Instance.SelectHeroID;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    // The slot was -1 or 0 when empty. Both are skipped here.
                    if (unEquipID2 != -1 && unEquipID2 != 0)
                    {
                        HeroDataHelper.Instance.GetHero(unEquipID2).isSeat3 = CheckHeroEquip(unEquipID2);
                    }
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = Data.SettingIdxList[index];
                    HeroDataHelper.Instance.GetHero(Data.SettingIdxList[index]).isSeat3 = true;
                    if (UnitIcon.EquipStateEvent != null)
                    {
                        UnitIcon.EquipStateEvent();
                    }
                    InvalidateFightPoint();
                    SetUnit(teamIndex);
                    // The callback runs at most once and only after a successful placement;
                    // refused or failed changes never invoke it.
                    if (callback != null)
                    {
                        callback();
                        callback = null;
                    }
                }
            });
        }

    }

    /// <summary>
    /// Uses the same count as CheckHeroEquip, but over the single pet slot of each of the three
    /// teams. It returns true only when id is equipped in at least two teams, counting the slot
    /// about to change.
    /// </summary>
    bool CheckPetEquip(int id)
    {
        int cnt = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GameDataManager.Instance.userInfo.teamInfo[i].EquipPet == id)
            {
                ++cnt;
                if (cnt > 1)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Works like SetHero on slot 5 of the setting list. A SelectPetID of -1 removes the pet, and
    /// any other value equips that pet. Choosing the pet already equipped returns without sending a
    /// request.
    /// </summary>
    public void SetPet()
    {
        SelectPetSetActive(false);
        SFSObject sendData = SFSObject.NewInstance();

        HeroSettingDataObject Data = new HeroSettingDataObject();
        Data.SettingIdx = (byte)teamIndex;

        Data.SettingIdxList = new int[6];
        for (int i = 0; i < 3; i++)
        {
            Data.SettingIdxList[i] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i];
        }
        Data.SettingIdxList[3] = -1;
        Data.SettingIdxList[4] = -1;
        Data.SettingIdxList[5] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;
        //배치 해제
        if (Seat3UIManeger.Instance.SelectPetID == -1)
        {
            Data.SettingIdxList[5] = -1;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    int unEquipID = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;
                    // -1 marks an empty pet slot, so there is no pet flag to update.
                    if (unEquipID != -1)
                    {
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat3 = CheckPetEquip(unEquipID);
                    }
                    // Both the EquipPet field and SetEquipPet receive the new value, which in this
                    // branch is -1.
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet = Seat3UIManeger.Instance.SelectPetID;
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).SetEquipPet(Seat3UIManeger.Instance.SelectPetID);
                    if (UnitIcon.EquipStateEvent != null)
                    {
                        UnitIcon.EquipStateEvent();
                    }
                    InvalidateFightPoint();
                    SetUnit(teamIndex);
                }
            });
        }
        else
        {
            //같은 펫이 바꼈을경우
            if (GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet == Seat3UIManeger.Instance.SelectPetID)
            {
                return;
            }

            int unEquipID = Data.SettingIdxList[5];
            Data.SettingIdxList[5] = Seat3UIManeger.Instance.SelectPetID;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    if (unEquipID != -1 )
                    {
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat3 = CheckPetEquip(unEquipID);
                    }
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet = Data.SettingIdxList[5];
                    PetDataHelper.Instance.GetPet(Data.SettingIdxList[5]).isSeat3 = true;
                    GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).SetEquipPet(Seat3UIManeger.Instance.SelectPetID);
                    if (UnitIcon.EquipStateEvent != null)
                    {
                        UnitIcon.EquipStateEvent();
                    }
                    InvalidateFightPoint();
                    SetUnit(teamIndex);             
                }
            });

        }

    }

    public void SelectHeroSetActive(bool value = false)
    {
        return;
    }

    public void SelectPetSetActive(bool value)
    {
        return;
    }

    public void PlayEquipEffect(int index)
    {
        return;
    }

    public void SetSeat1()
    {
        SetHero(0);
    }
    public void SetSeat2()
    {
        SetHero(1);
    }
    public void SetSeat3()
    {
        SetHero(2);
    }

    public void FiveButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        // The Seat3 manager is destroyed before the six-seat window opens.
        Seat3UIManeger.Instance.Destory();
        Seat6UIManager.Instance.seat6Window.ShowUI();
    }

    public void CombiButtonClick()
    {
        // The tutorial flag is cleared when leaving through this button, as it is in CloseEvent.
        if (Globals.tutorialClickEvent)
        {
            Globals.tutorialClickEvent = false;
        }
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        Seat3UIManeger.Instance.Destory();
        CombiUIManager.Instance.combiWindow.ShowWindow(CombinationType.Hero);
    }

    public void CloseButton()
    {
		NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    /// <summary>
    /// This is the handler passed to GameManager.AddUI in ShowUI. New-item markers are dropped only
    /// while the Seat3 manager still exists, and GoTown then destroys that manager.
    /// </summary>
    void CloseEvent()
    {      
        TownUIManager.Instance.topMenuWindow.SetActive(true);
        if (Globals.tutorialClickEvent)
        {
            Globals.tutorialClickEvent = false;
        }
        if (Seat3UIManeger.IsInstance)
        {
            HeroDataHelper.Instance.RemoveNewHero();
            PetDataHelper.Instance.RemoveNewPet();
        }
        GoTown();
    }

    /// <summary>
    /// 새것표시 빼기
    /// </summary>
    public void RemoveNewHero()
    {
        HeroDataHelper.Instance.RemoveNewHero();
        PetDataHelper.Instance.RemoveNewPet();
        unitList.InvalidateList();
    }

    void GoTown()
    {
        // Clears any server callback left on Protocol before the window goes away.
        Protocol.ServerCallbackEvent = null;

        // seatEvent fires once with the team just edited and is then nulled, so a later close does
        // not repeat it.
        if (seatEvent != null)
        {
            seatEvent(teamIndex);
            seatEvent = null;
        }

        if (WorldMapUIManager.IsInstance)
        {
            WorldMapUIManager.Instance.worldMapWindow.Invalidate_StageInfo();
        }
        Seat3UIManeger.Instance.Destory();
    }

    public void HelpButton()
    {
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73011);
    }

    public void ClassTeamBuffButtonClick()
    {
        TeamBuffUIManager.Instance.teamBuffWindow.ShowWindow(1);
    }
    public void ElementTeamBuffButtonClick()
    {
        TeamBuffUIManager.Instance.teamBuffWindow.ShowWindow(2);
    }

    #region New UI

    void Awake_New()
    {
    }

    public void RenewNew_Hero()
    {
        RenewNew();
    }

    public void RenewNew()
    {
        CheckNewHero();
        CheckNewSupport();
    }

    void CheckNewHero()
    {
    }

    void CheckNewSupport()
    {
    }

    /// <summary>
    /// Returns a fixed child for each SelectIconType, along with its world position and local
    /// scale. Callers must pass one of the six listed values; any other leaves obj null, and the
    /// position read then throws.
    /// </summary>
    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        GameObject obj = null;
        switch (sit)
        {
            case SelectIconType.UI_Hero:
                obj = transform.Find("Seat/Hero 0").gameObject;
                break;
            case SelectIconType.UI_Hero2:
                obj = transform.Find("Seat/Hero 2").gameObject;
                break;
            case SelectIconType.UI_HeroBack2:
            	obj = transform.Find("Seat/Hero Back 2").gameObject;
            	break;
            case SelectIconType.UI_HeroSlot:
                obj = transform.Find("UnitList/Scroll View/0").gameObject;
                break;
            case SelectIconType.UI_HeroClose:
                obj = transform.Find("Background/Border/Button_Close").gameObject;
                break;
            case SelectIconType.UI_SupportHero:
                obj = transform.Find("Seat/SupportButton").gameObject;
                break;
        }

        pos = obj.transform.position;
        localScale = obj.transform.localScale;
        return obj;
    }

    /// <summary>
    /// Finds the list entry named by index and returns the hero on its UnitIcon. If no entry has
    /// that name, Find returns null and the call throws.
    /// </summary>
    public Hero GetHeroSlot(int index)
    {
        return transform.Find($"UnitList/Scroll/Scroll/{index}").GetComponent<UnitIcon>().hero;
    }

    public void HeroEffect(bool isActive)
    {
    }

    public void PetEffect(bool isActive)
    {
    }
    #endregion New UI
}
