/*
 * Handles drops of dragged unit icons, either onto a seat or back onto a list, and passes the
 * result to the UI manager that matches dropType: the hero window, Seat3, Seat6 or Occupation.
 * OnDrop first keeps only instantiated copies, whose names contain "Clone". A UnitIconSlot on the
 * dropped object updates the hero window, and a UnitIcon then picks the add or remove path. When
 * isSeat is true, the dropped hero or pet goes to SeatID; otherwise the icon is leaving its seat,
 * so the manager's selection is set to -1 before that seat is refreshed. Init caches the "Effect"
 * child on first use, and OnDisable hides it.
 */
using UnityEngine;
using Script.Data.Enum;


public class DropHelper : MonoBehaviour {
	public DropType dropType;
	public bool isSeat;
    public bool haveEquipEffect;

    /// <summary>
    /// -1 means no seat, and drops onto it are ignored. Heroes are rejected on seat 6 and pets are
    /// accepted only on seat 6, so one slot never takes both.
    /// </summary>
    public int SeatID = -1;
    private GameObject equipEffect;

    /// <summary>
    /// Set by Init so the child lookup runs only once per component.
    /// </summary>
    private bool init;


    void Init()
    {
        if (init)
            return;

        init = true;

        // transform.Find returns null when there is no child named "Effect", and .gameObject would
        // then throw, so haveEquipEffect must only be set on objects that have that child.
        if(haveEquipEffect)
        equipEffect = transform.Find("Effect").gameObject;
    }


    /// <summary>
    /// Turns the equip effect off whenever the slot is disabled; equipEffect is still null if Init
    /// has never run, hence the check.
    /// </summary>
    void OnDisable()
    {
        if (haveEquipEffect)
        {
            if (equipEffect != null)
                equipEffect.SetActive(false);
        }
    }



    void OnDrop(GameObject go)
    {
        Init();
        // Only instantiated copies have "Clone" in their name (DropSlot.StartDragging makes one
        // with NGUITools.AddChild), so dropping an original object does nothing.
        if (go.name.Contains("Clone") == false)
            return;

        UnitIconSlot slot = go.GetComponent<UnitIconSlot>();

        // A UnitIconSlot dropped on a seat goes to the hero window, except on seats -1 and 5.
        // Processing continues, so an object that also has a UnitIcon is handled again below.
        if (slot != null && isSeat && SeatID != -1 && SeatID != 5)
        {
            BaseUIManager<HeroUIManager>.Instance.window.SetHero((int)slot.hero.NetID, SeatID);
        }

        UnitIcon icon = go.GetComponent<UnitIcon>();
        if (icon == null)
            return;


        #region 은신처 6시에 쓰이는 곳

        // Each dropType branch follows the same pattern with its own manager. Seat drops set
        // SelectHeroID or SelectPetID to the icon's NetID and call SetHero(SeatID) or SetPet.
        // Non-seat drops set the selection to -1 and refresh the icon's own seat.
        if (dropType == DropType.General)
        {
            if (isSeat)
            {

                if (icon.UnitIconType == E_UnitIconType.Hero)
                {
                    if (SeatID == -1 || SeatID == 6)
                        return;

                    // Only the Seat3 hero path notifies the tutorial.
                    Globals.CheckTutorialClick();

                    BaseUIManager<Seat3UIManeger>.Instance.SelectHeroID = (int)icon.hero.NetID;
                    BaseUIManager<Seat3UIManeger>.Instance.seatWindow.SetHero(SeatID);
                    BaseUIManager<Seat3UIManeger>.Instance.seatWindow.PlayEquipEffect(SeatID);

                }
                else if (icon.UnitIconType == E_UnitIconType.Pet)
                {
                    if (SeatID == -1 || SeatID != 6)
                        return;

                    //펫인 경우 펫의 num으로 
                    BaseUIManager<Seat3UIManeger>.Instance.SelectPetID = (int)icon.pet.NetID;
                    BaseUIManager<Seat3UIManeger>.Instance.seatWindow.SetPet();
                    BaseUIManager<Seat3UIManeger>.Instance.seatWindow.PlayEquipEffect(3);
                }
            }
            else
            {
                if (icon.UnitIconType == E_UnitIconType.Hero)
                {
                    // icon.SeatID of -1 means the dragged icon was not seated, so there is nothing
                    // to remove.
                    if (icon.SeatID == -1)
                        return;

                    BaseUIManager<Seat3UIManeger>.Instance.SelectHeroID = -1;
                    BaseUIManager<Seat3UIManeger>.Instance.seatWindow.SetHero(icon.SeatID);
                }
                else if (icon.UnitIconType == E_UnitIconType.Pet)
                {
                    if (icon.SeatID == -1)
                        return;

                    BaseUIManager<Seat3UIManeger>.Instance.SelectPetID = -1;
                    BaseUIManager<Seat3UIManeger>.Instance.seatWindow.SetPet();
                }
            }
        }
        else
        if (dropType == DropType.Seat6)
        {
            if (isSeat)
            {

                if (icon.UnitIconType == E_UnitIconType.Hero)
                {
                    if (SeatID == -1 || SeatID == 6)
                        return;

                    BaseUIManager<Seat6UIManager>.Instance.SelectHeroID = (int)icon.hero.NetID;
                    BaseUIManager<Seat6UIManager>.Instance.seat6Window.SetHero(SeatID);

                }
                else if (icon.UnitIconType == E_UnitIconType.Pet)
                {
                    if (SeatID == -1 || SeatID != 6)
                        return;

                    BaseUIManager<Seat6UIManager>.Instance.SelectPetID = (int)icon.pet.NetID;
                    BaseUIManager<Seat6UIManager>.Instance.seat6Window.SetPet();
                }
            }
            else
            {
                if (icon.UnitIconType == E_UnitIconType.Hero)
                {
                    if (icon.SeatID == -1)
                        return;

                    BaseUIManager<Seat6UIManager>.Instance.SelectHeroID = -1;
                    BaseUIManager<Seat6UIManager>.Instance.seat6Window.SetHero(icon.SeatID);
                }
                else if (icon.UnitIconType == E_UnitIconType.Pet)
                {
                    if (icon.SeatID == -1)
                        return;

                    BaseUIManager<Seat6UIManager>.Instance.SelectPetID = -1;
                    BaseUIManager<Seat6UIManager>.Instance.seat6Window.SetPet();
                }
            }
        }
        #endregion
        else if (dropType == DropType.Occupation)
        {
            if (isSeat)
            {

                if (icon.UnitIconType == E_UnitIconType.Hero)
                {
                    if (SeatID == -1 || SeatID == 6)
                        return;

                    BaseUIManager<OccupationUIManager>.Instance.SelectHeroID = (int)icon.hero.NetID;
                    BaseUIManager<OccupationUIManager>.Instance.window.SetHero(SeatID);
                }
                else if (icon.UnitIconType == E_UnitIconType.Pet)
                {
                    if (SeatID == -1 || SeatID != 6)
                        return;

                    BaseUIManager<OccupationUIManager>.Instance.SelectPetID = (int)icon.pet.NetID;
                    BaseUIManager<OccupationUIManager>.Instance.window.SetPet();
                }
                
                // Only the Occupation seat path plays the equip sound and effect here; the Seat3
                // path uses seatWindow.PlayEquipEffect instead. Turning the effect off before on
                // makes it replay even if it is already active.
                if(haveEquipEffect)
                {
                    if (equipEffect != null)
                    {
                        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Effect_HeroEquip");

                        equipEffect.SetActive(false);
                        equipEffect.SetActive(true);
                    }
                }
            }
            else
            {
                if (icon.UnitIconType == E_UnitIconType.Hero)
                {
                    if (icon.SeatID == -1)
                        return;

                    BaseUIManager<OccupationUIManager>.Instance.SelectHeroID = -1;
                    BaseUIManager<OccupationUIManager>.Instance.window.SetHero(icon.SeatID);
                }
                else if (icon.UnitIconType == E_UnitIconType.Pet)
                {
                    if (icon.SeatID == -1)
                        return;

                    BaseUIManager<OccupationUIManager>.Instance.SelectPetID = -1;
                    BaseUIManager<OccupationUIManager>.Instance.window.SetPet();
                }
            }
        }
    }
}
