/*
 * Lets the player fill the five hero seats and one pet slot of the single six-slot team in
 * userInfo.teamSixInfo. Each change is sent through Protocol.ChangeHeroSetting, and local data
 * changes only on success. The selected hero and pet come from Seat6UIManager. Each successful
 * change sets or clears isSeat6 on the affected heroes or pets and redraws through Invalidate.
 * Closing returns to whichever dungeon or battle window still exists, and every way out destroys
 * Seat6UIManager.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using SealServerCommon.DataWraper.Hero;

public class Seat6Window : Team6, INewRenewableUI
{
    bool isAwake = false;
    LocalizeHelper localHelper;

	public UnitList unitList;

    public System.Action seatEvent = null;

	void Awake()
	{
        // Same guard as in the three-seat window: ShowUI may call Awake before Unity does, and the
        // second call returns at once.
        if (isAwake) return;
        isAwake = true;
        Init();
		InitUnit();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
	}

	/// <summary>
	/// Unlike the three-seat window, this one is activated and redrawn before the unit list loads,
	/// and HeroInit gets no callback.
	/// </summary>
	public void ShowUI()
	{
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        if (!isAwake) Awake();

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
		gameObject.SetActive (true);
		TownUIManager.Instance.topMenuWindow.InvalidateNotice();
		Invalidate ();
		unitList.HeroInit(false, null);
	}

	public void HideUI()
	{
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
		gameObject.SetActive(false);
	}

	void InitUnit()
	{
		unitList = transform.Find ("UnitList").GetComponent<UnitList>();
	}

    /// <summary>
    /// Builds the setting list from the current team, with entries 0 to 4 as seats and 5 as the
    /// pet, and sends it with setting index 3 rather than a team index. A SelectHeroID of -1
    /// empties the seat at index; otherwise the selection is placed, swapped or refused as in the
    /// three-seat window.
    /// </summary>
    public void SetHero(int index, System.Action callback = null)
    {
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject Data = new HeroSettingDataObject();
        Data.SettingIdx = 3;
        Data.SettingIdxList = new int[6];
        for (int i = 0; i < 5; i++)
        {
            Data.SettingIdxList[i] = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i];
        }
        Data.SettingIdxList[5] = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;

        int targetTeam = index;

        if (Seat6UIManager.Instance.SelectHeroID == -1)
        {
            Data.SettingIdxList[targetTeam] = -1;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    int unEquipID = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index];
                    // Only one six-slot team is involved, so the removed hero's isSeat6 is cleared
                    // without counting other seats.
                    HeroDataHelper.Instance.GetHero(unEquipID).isSeat6 = false;
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = 0;
                    Invalidate();
                }
            });
        }
        else
        {
            int selectid = (int)HeroDataHelper.Instance.GetHero(Seat6UIManager.Instance.SelectHeroID).ID;
            for (int i = 0; i < 5; i++)
            {
                int id = 0;
                // Empty seats are skipped before the ID comparison, so they never count as a
                // duplicate.
                if (GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] != 0)
                {
                    id = (int)HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i]).ID;

                    if (selectid == id)
                    {
                        // The same instance is already seated. For example, seats [5, 7, 0, 0, 0]
                        // with 7 selected for index 0 send [7, 5, 0, 0, 0, pet]. When i equals
                        // index, nothing is sent.
                        if (GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] == Seat6UIManager.Instance.SelectHeroID)
                        {
                            if (i != index)
                            {
                                int tempIndex = i;
                                Data.SettingIdxList[tempIndex] = Data.SettingIdxList[targetTeam];
                                Data.SettingIdxList[targetTeam] = Seat6UIManager.Instance.SelectHeroID;
                                sendData.PutSFSObject("6", Data.ToSFSObject());
                                Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
                                {
                                    if (isSuccess)
                                    {
                                        GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = Seat6UIManager.Instance.SelectHeroID;
                                        // tempIndex and i hold the same seat. The method returns
                                        // right after sending, so i does not change before the
                                        // callback runs.
                                        GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] = Data.SettingIdxList[tempIndex];
                                        Invalidate();
                                    }
                                });
                            }
                        }
                        else
                        {
                            if (i == index)
                            {
                                // Another instance of the same hero in this seat is replaced. The
                                // new instance is flagged as seated and the old one is cleared.
                                int unEquipID = Data.SettingIdxList[index];
                                Data.SettingIdxList[targetTeam] = Seat6UIManager.Instance.SelectHeroID;
                                sendData.PutSFSObject("6", Data.ToSFSObject());
                                Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
                                {
                                    if (isSuccess)
                                    {
                                        GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = Seat6UIManager.Instance.SelectHeroID;
                                        HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index]).isSeat6 = true;
                                        HeroDataHelper.Instance.GetHero(unEquipID).isSeat6 = false;
                                        Invalidate();
                                    }
                                });
                            }
                            else
                            {
                                // The same hero sits in another seat, so nothing is sent.
                                BasisPopupUIManager.Instance.ShowMessagePopup(LocalizationData.ID_WORD.중복된_영웅이있습니다);
                            }
                        }
                        return;
                    }
                }
            }

            // Saved so the displaced hero can be unflagged after success.
            int unEquipID1 = Data.SettingIdxList[targetTeam];
            Data.SettingIdxList[targetTeam] = Seat6UIManager.Instance.SelectHeroID;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[targetTeam] = Seat6UIManager.Instance.SelectHeroID;
                    HeroDataHelper.Instance.GetHero(Seat6UIManager.Instance.SelectHeroID).isSeat6 = true;
                    // A slot left at 0 after a cleared seat holds no hero, so it is skipped
                    // like -1.
                    if (unEquipID1 != -1 && unEquipID1 != 0)
                    {
                        HeroDataHelper.Instance.GetHero(unEquipID1).isSeat6 = false;
                    }
                    Invalidate();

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
    /// Sets slot 5. A SelectPetID of -1 removes the pet, and selecting the pet already equipped
    /// returns without a request. Any other pet replaces the current one, whose isSeat6 is cleared
    /// unless the slot was -1.
    /// </summary>
    public void SetPet()
    {
        SFSObject sendData = SFSObject.NewInstance();
        HeroSettingDataObject Data = new HeroSettingDataObject();
        Data.SettingIdx = 3;

        Data.SettingIdxList = new int[6];
        for (int i = 0; i < 5; i++)
        {
            Data.SettingIdxList[i] = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i];
        }
        Data.SettingIdxList[5] = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;

        if (Seat6UIManager.Instance.SelectPetID == -1)
        {
            Data.SettingIdxList[5] = -1;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    int unEquipID = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;
                    if (unEquipID != -1)
                    {
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat6 = false;
                    }
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipPet = Seat6UIManager.Instance.SelectPetID;
                    Invalidate();
                }
            });
        }
        else
        {
            if (GameDataManager.Instance.userInfo.teamSixInfo.EquipPet == Seat6UIManager.Instance.SelectPetID)
            {
                return;
            }
            int unEquipID = Data.SettingIdxList[5];
            Data.SettingIdxList[5] = Seat6UIManager.Instance.SelectPetID;
            sendData.PutSFSObject("6", Data.ToSFSObject());
            Protocol.ChangeHeroSetting.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    GameDataManager.Instance.userInfo.teamSixInfo.EquipPet = Data.SettingIdxList[5];
                    PetDataHelper.Instance.GetPet(Data.SettingIdxList[5]).isSeat6 = true;
                    if (unEquipID != -1)
                    {
                        PetDataHelper.Instance.GetPet(unEquipID).isSeat6 = false;
                    }
                    Invalidate();
                }
            });
        }
    }

    /// <summary>
    /// Switches to the three-seat window for the setting named by _index. That window is shown
    /// before this manager is destroyed.
    /// </summary>
    public void SettingButtonClick(string _index)
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        Seat3UIManeger.Instance.seatWindow.ShowUI();
        Seat3UIManeger.Instance.seatWindow.SettingButton(_index);
        Seat6UIManager.Instance.DestoryUI();
    }

    public void CombiButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(false);
        CombiUIManager.Instance.combiWindow.ShowWindow(CombinationType.Hero);
        Seat6UIManager.Instance.DestoryUI();
    }

    public void CloseButton()
    {
		NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    /// <summary>
    /// Reopens the daily dungeon window if its manager exists, or else the battle window if that
    /// manager exists. This window's manager is destroyed in either case.
    /// </summary>
    void CloseEvent()
    {
        if (DailyDungeonUIManager.IsInstance)
        {
            DailyDungeonUIManager.Instance.dailyDungeonWindow.ShowUI();
        }
        else if (Battle6UIManager.IsInstance)
        {
            Battle6UIManager.Instance.battl6Window.ShowUI();
        }
        Seat6UIManager.Instance.DestoryUI();
    }

    public void HelpButton()
    {
        return;
    }

    public void RenewNew()
    {
        return;
    }
}
