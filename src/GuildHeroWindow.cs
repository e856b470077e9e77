/*
 * Shows one hero's profile and equipment, and lets the player pick another hero, browse items for
 * one slot or auto-equip. ShowWindow registers CloseEvent with GameManager, stores the hero and
 * clears any selection, then waits for HeroDataHelper's server reload before Invalidate redraws.
 * Every redraw and equipment action goes through the hero property, which is the picked hero once
 * SelectHero runs and the shown hero otherwise. EquipIconButtonClick switches from the hero list
 * panel to the equipment panel, after which Invalidate refreshes that panel instead of the list.
 * AutoEquipButtonClick sends one request for every slot it can improve and updates the hero's
 * slots locally only when the server reports success.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using System.Collections.Generic;
using UI.Helper;

public class GuildHeroWindow : MonoBehaviour {

    /// <summary>
    /// Hero picked from the list by SelectHero; ShowWindow resets it to null so a new window starts
    /// on the shown hero.
    /// </summary>
    public Hero selectedHero { get; private set; }
    /// <summary>
    /// Hero passed to ShowWindow; ChangeButtonClick compares it with selectedHero to detect that
    /// nothing changed.
    /// </summary>
    public Hero data { get; private set; }
    /// <summary>
    /// Example: after ShowWindow(A) this is A; after SelectHero(B) it is B until the next
    /// ShowWindow clears the selection.
    /// </summary>
    public Hero hero { get { return selectedHero == null ? data : selectedHero; } }

    // Equip
    public CUIListView equipListView;
    /// <summary>
    /// Slot shown in the equipment panel, set from the icon index in EquipIconButtonClick and used
    /// to index hero.equipment; until then it holds the enum's zero value.
    /// </summary>
    private E_EquipmentParts curPart;
    /// <summary>
    /// Items for curPart as filled and sorted by Invalidate_Equip; the list view reads it through
    /// OnGetEquipCount and OnUpdateEquip, and it is null before the first Invalidate_Equip
    /// callback.
    /// </summary>
    private List<Equipment> equipList;

    private HeroProfileSlot profileSlot;
    private HeroEquipSlot equipSlot;

    private HeroListSlot listSlot;

    private LocalizeHelper localHelper;

    //--------------
    private GameObject heroObj;
    private GameObject equipObj;

    private EquipmentInfoHelper equipedInfo;
    //--------------

    private float buttonTimer = 0;
    /// <summary>
    /// Scratch list for GetBestEquipByParts, cleared on each call, so its contents hold only until
    /// the next call; it differs from equipList only in letter case.
    /// </summary>
    List<Equipment> EquipList = new List<Equipment>();

    /// <summary>
    /// Must run before ShowWindow: it resolves the child slots and panels by path and hooks the
    /// list view callbacks that every later redraw relies on.
    /// </summary>
    public void Init() {
        Transform trans = transform;

        profileSlot = trans.Find("Profile").GetComponent<HeroProfileSlot>();
        profileSlot.Init();

        equipSlot = trans.Find("Equip").GetComponent<HeroEquipSlot>();
        equipSlot.Init();

        listSlot = trans.Find("HeroObj/HeroList").GetComponent<HeroListSlot>();
        listSlot.Init();

        //--------------
        heroObj = trans.Find("HeroObj").gameObject;
        equipObj = trans.Find("EquipObj").gameObject;

        equipedInfo = trans.Find("EquipObj/Equiped").GetComponent<EquipmentInfoHelper>();
        //--------------

        equipListView.OnUpdateItem = OnUpdateEquip;
        equipListView.OnGetItemCount = OnGetEquipCount;
    }
    
    public void ShowWindow(Hero data) {

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
            
        // CloseEvent is registered here; CloseButtonClick reaches it by calling BackUI on the same
        // GameManager.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        this.data = data;
        // Stats are renewed before any slot or model reads them.
        this.data.RenewFinalStat(HeroSettingType.One);
        // Cleared so that hero resolves to the new data rather than a pick left from an earlier
        // window.
        selectedHero = null;

        localHelper = this.GetComponent<LocalizeHelper>();
        localHelper.Localize();

        gameObject.SetActive(true);

        // The window is already visible, but Invalidate runs only in this callback, so slots are
        // drawn from freshly loaded hero data.
        HeroDataHelper.Instance.LoadServerData(() => {
            Invalidate();
        });
    }

    public void HideWindow() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Renders the model and both slots for hero, then refreshes only the panel that is active; if
    /// neither panel is active, only the model and slots change.
    /// </summary>
    public void Invalidate() {
        NonCreateSingleton<GameManager>.Instance.RenderHero(hero);
        profileSlot.Invalidate(hero);
        equipSlot.Invalidate(hero);

        if (heroObj.activeSelf) {
            listSlot.RenewSlot();
        }
        else if (equipObj.activeSelf) {
            Invalidate_Equip();
        }
    }

    //--------------------------------------------------------------------
    private void Invalidate_Equip() {
        // Everything runs in the load callback so the equipped item and the owned list both come
        // from reloaded equipment data.
        EquipmentDataHelper.Instance.LoadServerData(() => {
            Equipment equip = hero.equipment[(int)curPart];
            // An empty slot hides the equipped-item box instead of showing stale data from another
            // part.
            if (equip == null) {
                equipedInfo.gameObject.SetActive(false);
            }
            else {
                equipedInfo.gameObject.SetActive(true);
                equipedInfo.RenewSlot(equip);
            }

            equipList = EquipmentDataHelper.Instance.GetHaveEquipListFromPart(curPart);
            // Sorted before equipListView.Init so rows are requested in EquipmentSort order.
            equipList.Sort(new EquipmentSort());
            equipListView.Init();
        });
    }
    //--------------------------------------------------------------------

    private void CloseEvent() {
        // When a party room window is open, its user picture is shown again before this UI is
        // destroyed.
        if (BaseUIManager<PartyUIManager>.IsInstance && BaseUIManager<PartyUIManager>.Instance.RoomWindow.gameObject.activeSelf) {
            BaseUIManager<PartyUIManager>.Instance.RoomWindow.SetActiveUserPicture(true);
        }
        BaseUIManager<GuildHeroUIManager>.Instance.DestoryUI();
    }

    /// <summary>
    /// Clears the highlight on every UnitIcon in the scene, then redraws the model, profile and
    /// equip slots for the pick; the list and equipment panels are not refreshed here.
    /// </summary>
    public void SelectHero(Hero h) {
        UnitIcon[] units = FindObjectsOfType<UnitIcon>();
        for (int i = 0; i < units.Length; ++i) {
            units[i].SetActiveSelect(false);
        }

        selectedHero = h;
        NonCreateSingleton<GameManager>.Instance.RenderHero(hero);
        profileSlot.Invalidate(hero);
        equipSlot.Invalidate(hero);
    }

    /// <summary>
    /// Each row gets its candidate item and the hero's current item for curPart, which is null when
    /// that slot is empty.
    /// </summary>
    private void OnUpdateEquip(int index, GameObject go) {
        EquipmentInfoHelper helper = go.GetComponent<EquipmentInfoHelper>();
        Equipment cur = hero.equipment[(int)curPart];
        helper.RenewSlot(equipList[index], cur);
    }

    private int OnGetEquipCount() {
        return equipList.Count;
    }

    public void CloseButtonClick() {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }
    public void HelpButtonClick() {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73034);
    }

    /// <summary>
    /// For each part the first item from GetBestEquipByParts is sent only when the slot is empty or
    /// its FightPoint is strictly higher than the worn item's; otherwise its local is set to null
    /// so the success handler skips that part. Example: worn weapon 500 and best spare 500 gives no
    /// weapon entry, while a spare of 520 adds one. Wing and relic parts are considered only when
    /// the hero's matching flag allows them.
    /// </summary>
    public void AutoEquipButtonClick() {
        // Runs before any check, so new marks are removed even when nothing ends up being sent.
        EquipmentDataHelper.Instance.RemoveNewMark();
               
        SFSObject _data = SFSObject.NewInstance();
        SFSArray _sendEquipArray = new SFSArray();

        Equipment head = GetBestEquipByParts(E_EquipmentParts.Head);
        if (head != null) {
            if (hero.equipment[(int)E_EquipmentParts.Head] == null || head.FightPoint > hero.equipment[(int)E_EquipmentParts.Head].FightPoint) {
                SFSObject d0 = new SFSObject();
                // Each entry carries the part as a byte under key "1" and the item's NetID as an
                // int under key "2".
                d0.PutByte("1", (byte)head.Data.Parts);
                d0.PutInt("2", (int)head.NetID);
                _sendEquipArray.AddSFSObject(d0);
            }
            else {
                head = null;
            }
        }

        Equipment Body = GetBestEquipByParts(E_EquipmentParts.Body);
        if (Body != null) {
            if (hero.equipment[(int)E_EquipmentParts.Body] == null || Body.FightPoint > hero.equipment[(int)E_EquipmentParts.Body].FightPoint) {
                SFSObject d1 = new SFSObject();
                d1.PutByte("1", (byte)Body.Data.Parts);
                d1.PutInt("2", (int)Body.NetID);
                _sendEquipArray.AddSFSObject(d1);
            }
            else {
                Body = null;
            }
        }

        Equipment Weapon = GetBestEquipByParts(E_EquipmentParts.Weapon);
        if (Weapon != null) {
            if (hero.equipment[(int)E_EquipmentParts.Weapon] == null || Weapon.FightPoint > hero.equipment[(int)E_EquipmentParts.Weapon].FightPoint) {
                SFSObject d2 = new SFSObject();
                d2.PutByte("1", (byte)Weapon.Data.Parts);
                d2.PutInt("2", (int)Weapon.NetID);
                _sendEquipArray.AddSFSObject(d2);
            }
            else {
                Weapon = null;
            }
        }

        Equipment Access = GetBestEquipByParts(E_EquipmentParts.Access);
        if (Access != null) {
            if (hero.equipment[(int)E_EquipmentParts.Access] == null || Access.FightPoint > hero.equipment[(int)E_EquipmentParts.Access].FightPoint) {
                SFSObject d3 = new SFSObject();
                d3.PutByte("1", (byte)Access.Data.Parts);
                d3.PutInt("2", (int)Access.NetID);
                _sendEquipArray.AddSFSObject(d3);
            }
            else {
                Access = null;
            }
        }

        // Starts null so the success handler skips wings when the hero cannot equip them.
        Equipment Wing = null;
        if (hero.canEquipWing) {
            Wing = GetBestEquipByParts(E_EquipmentParts.Wing);
            if (Wing != null) {
                if (hero.equipment[(int)E_EquipmentParts.Wing] == null || Wing.FightPoint > hero.equipment[(int)E_EquipmentParts.Wing].FightPoint) {
                    SFSObject d3 = new SFSObject();
                    d3.PutByte("1", (byte)Wing.Data.Parts);
                    d3.PutInt("2", (int)Wing.NetID);
                    _sendEquipArray.AddSFSObject(d3);
                }
                else {
                    Wing = null;
                }
            }
        }

        Equipment Relic_Attack = null;
        if (hero.canEquipAttackRelic) {
            Relic_Attack = GetBestEquipByParts(E_EquipmentParts.Relic_Attack);
            if (Relic_Attack != null) {
                if (hero.equipment[(int)E_EquipmentParts.Relic_Attack] == null || Relic_Attack.FightPoint > hero.equipment[(int)E_EquipmentParts.Relic_Attack].FightPoint) {
                    SFSObject d3 = new SFSObject();
                    d3.PutByte("1", (byte)Relic_Attack.Data.Parts);
                    d3.PutInt("2", (int)Relic_Attack.NetID);
                    _sendEquipArray.AddSFSObject(d3);
                }
                else {
                    Relic_Attack = null;
                }
            }
        }

        Equipment Relic_Defence = null;
        if (hero.canEquipDefendRelic) {
            Relic_Defence = GetBestEquipByParts(E_EquipmentParts.Relic_Defence);
            if (Relic_Defence != null) {
                if (hero.equipment[(int)E_EquipmentParts.Relic_Defence] == null || Relic_Defence.FightPoint > hero.equipment[(int)E_EquipmentParts.Relic_Defence].FightPoint) {
                    SFSObject d3 = new SFSObject();
                    d3.PutByte("1", (byte)Relic_Defence.Data.Parts);
                    d3.PutInt("2", (int)Relic_Defence.NetID);
                    _sendEquipArray.AddSFSObject(d3);
                }
                else {
                    Relic_Defence = null;
                }
            }
        }

        Equipment Relic_Support = null;
        if (hero.canEquipSupportRelic) {
            Relic_Support = GetBestEquipByParts(E_EquipmentParts.Relic_Support);
            if (Relic_Support != null) {
                if (hero.equipment[(int)E_EquipmentParts.Relic_Support] == null || Relic_Support.FightPoint > hero.equipment[(int)E_EquipmentParts.Relic_Support].FightPoint) {
                    SFSObject d3 = new SFSObject();
                    d3.PutByte("1", (byte)Relic_Support.Data.Parts);
                    d3.PutInt("2", (int)Relic_Support.NetID);
                    _sendEquipArray.AddSFSObject(d3);
                }
                else {
                    Relic_Support = null;
                }
            }
        }

        // Nothing better was found, so no request is sent and no fight point snapshot is taken.
        if(_sendEquipArray.Size() == 0) {
            return;
        }

        // Snapshot taken before the change; ShowFightPointChange in the success handler is its
        // counterpart.
        GameDataManager.Instance.SaveBeforeFightPoint();

        ///Send
        _data.PutInt("1", (int)hero.NetID);
        _data.PutSFSArray("2", _sendEquipArray);

        // On failure nothing local changes. On success each part that was sent is swapped locally
        // the same way: the old item is unequipped and cleared, then the new item is bound to the
        // hero, marked equipped and no longer new.
        Protocol.SetHeroEquip.Send(_data,
            (_isSuccess, _sfso, _code, _result) => {
                // hero is read again here when the response arrives, so it reflects whatever is
                // selected at that moment.
                if (_isSuccess) {
                    if (head != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Head] != null) {
                            // Both the helper's record for the old item's NetID and the slot's own
                            // object are marked unequipped before the slot is emptied.
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Head].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Head].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Head] = null;
                        }

                        // HeroId, isEquip and the slot itself are all set so later
                        // GetBestEquipByParts calls skip this item.
                        head.HeroId = (int)hero.NetID;
                        head.isEquip = true;
                        head.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Head] = head;
                    }

                    if (Body != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Body] != null) {
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Body].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Body].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Body] = null;
                        }

                        Body.HeroId = (int)hero.NetID;
                        Body.isEquip = true;
                        Body.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Body] = Body;
                    }

                    if (Weapon != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Weapon] != null) {
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Weapon].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Weapon].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Weapon] = null;
                        }

                        Weapon.HeroId = (int)hero.NetID;
                        Weapon.isEquip = true;
                        Weapon.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Weapon] = Weapon;
                    }

                    if (Access != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Access] != null) {
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Access].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Access].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Access] = null;
                        }

                        Access.HeroId = (int)hero.NetID;
                        Access.isEquip = true;
                        Access.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Access] = Access;
                    }

                    if (Wing != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Wing] != null) {
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Wing].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Wing].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Wing] = null;
                        }

                        Wing.HeroId = (int)hero.NetID;
                        Wing.isEquip = true;
                        Wing.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Wing] = Wing;
                    }

                    if (Relic_Attack != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Relic_Attack] != null) {
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Relic_Attack].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Relic_Attack].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Relic_Attack] = null;
                        }

                        Relic_Attack.HeroId = (int)hero.NetID;
                        Relic_Attack.isEquip = true;
                        Relic_Attack.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Relic_Attack] = Relic_Attack;
                    }

                    if (Relic_Defence != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Relic_Defence] != null) {
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Relic_Defence].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Relic_Defence].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Relic_Defence] = null;
                        }

                        Relic_Defence.HeroId = (int)hero.NetID;
                        Relic_Defence.isEquip = true;
                        Relic_Defence.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Relic_Defence] = Relic_Defence;
                    }

                    if (Relic_Support != null) {
                        if (hero.equipment[(int)E_EquipmentParts.Relic_Support] != null) {
                            EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)E_EquipmentParts.Relic_Support].NetID).isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Relic_Support].isEquip = false;
                            hero.equipment[(int)E_EquipmentParts.Relic_Support] = null;
                        }

                        Relic_Support.HeroId = (int)hero.NetID;
                        Relic_Support.isEquip = true;
                        Relic_Support.isNew = false;
                        hero.equipment[(int)E_EquipmentParts.Relic_Support] = Relic_Support;
                    }

                    // The slots refresh after all parts are swapped, and the equipment panel only
                    // when it is open.
                    equipSlot.Invalidate(hero);

                    if (equipObj.activeSelf) {
                        Invalidate_Equip();
                    }
                    GameDataManager.Instance.ShowFightPointChange();

                    NonCreateSingleton<GameManager>.Instance.RenewHeroEquipEffect(hero);
                }
            }
        );
    }

    /// <summary>
    /// Keeps items in the helper's dictionary that match the part and are neither equipped nor
    /// flagged isEquipCollection, sorts them with EquipmentFightPoinDown and returns the first one;
    /// it returns null when no item qualifies.
    /// </summary>
    private Equipment GetBestEquipByParts(E_EquipmentParts parts) {

        EquipList.Clear();
        foreach (var curEquip in EquipmentDataHelper.Instance.GetEquipDic()) {
            if (curEquip.Value.Data.Parts == parts) {
                if (curEquip.Value.isEquip == false) {
                    if (curEquip.Value.isEquipCollection == false) {
                        EquipList.Add(curEquip.Value);
                    }
                }
            }
        }

        if (EquipList.Count > 0) {
            EquipList.Sort(new EquipmentFightPoinDown());
            return EquipList[0];
        }
        return null;
    }

    /// <summary>
    /// Acts only when a hero other than the shown one is picked, and at most once per second.
    /// Example: an accepted click at 10.2s sets the timer to 11.2, so a click at 10.9 is ignored
    /// and one at 11.3 goes through. The scene context then picks the action; outside the three
    /// handled contexts nothing is sent, though the timer is still advanced.
    /// </summary>
    public void ChangeButtonClick() {
        if (data == selectedHero)
            return;
        if (selectedHero == null)
            return;

        // The timer is set only after the early returns pass, so ignored clicks do not extend the
        // wait.
        if(Time.time < buttonTimer) {
            return;
        }
        buttonTimer = Time.time + 1f;

        SFSObject _data = SFSObject.NewInstance();

        // In the two town scenes, an open party room gets a change request and the method returns
        // with this window still open; otherwise the party search window is told the new hero when
        // one exists, and the window closes.
        if (Extensions.CheckCurrentScene("Lobby_Town_RE") || Extensions.CheckCurrentScene("guildtown_RE")) {

            _data.PutInt("1", (int)selectedHero.NetID);

            if (BaseUIManager<PartyUIManager>.IsInstance) {   // 파티
                if(BaseUIManager<PartyUIManager>.Instance.RoomWindow.gameObject.activeSelf) {
                    Protocol.PartyRoomChangeHero.Send(_data, 0);
                    return;
                }
                else {
                    BaseUIManager<PartyUIManager>.Instance.SearchWindow.ChangeHero((int)selectedHero.NetID);
                }
            }

            CloseButtonClick();
        }
        else if (NonCreateSingleton<MultiManager>.Instance.isInOpenWorld) {
            _data.PutInt("1", (int)selectedHero.NetID);
            Protocol.DungeonRoomChangeHero.Send(_data, 0);
        }
        else if (BaseUIManager<SiegeUIManager>.IsInstance) {
            GameDataManager.Instance.userInfo.LeaderID = selectedHero.NetID;
            PlayerPrefs.SetInt("ONE_HERO_SET", (int)selectedHero.NetID);
            BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.ShowWindow(HeroDataHelper.Instance.GetHero((int)selectedHero.NetID));
            BaseUIManager<SiegeUIManager>.Instance.siegeWindow.Invalidate_Team1();
        }
    }

    //--------------------------------
    //equip
    public void EquipIconButtonClick(string _index) {
        heroObj.SetActive(false);
        equipObj.SetActive(true);


        // The icon's string index is parsed with int.Parse, which throws on non-numeric text; the
        // panel is switched first so later Invalidate calls take the equipment branch.
        curPart = Constant.ToEnum<E_EquipmentParts>(int.Parse(_index));
        Invalidate_Equip();
    }
}
