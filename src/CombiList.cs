/*
 * Drives one CUIListView through three tabs of collectable items: heroes, equipment and unique
 * pets. A public refresh call runs Init once, then rebuilds that tab's backing list from the
 * matching data helper, skipping entries already in the collection. It also points the list view
 * at the tab's template and callbacks, resets the sort and calls InvalidateTab. InvalidateTab
 * sorts heroes and equipment, rebuilds the view and shows a localized message when the list is
 * empty. The view pulls rows through OnGetItemCount and OnUpdateItem, which index the current
 * backing list, and the sort buttons flip eSort and call InvalidateTab again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UI.Helper;

public class CombiList : MonoBehaviour
{
    #region × Fields
    /// <summary>
    /// Row templates by tab: index 0 for heroes, 1 for equipment and 2 for pets; the Set*List
    /// methods assign one to ItemList.m_Item.
    /// </summary>
    public GameObject[] items;
    public CUIListView ItemList;

    public CombinationType type = CombinationType.Hero;
    private List<Hero> HeroDataList = new List<Hero>();
    private List<Equipment> EquipList = new List<Equipment>();
    private List<Pet> petDataList = new List<Pet>();

    /// <summary>
    /// Index 0 is the grade sort button and index 1 the level or strength sort button, in both the
    /// object array and the ToggleButtonHelper array.
    /// </summary>
    GameObject[] toggleButtonObj = new GameObject[2];
    ToggleButtonHelper[] toggleButton = new ToggleButtonHelper[2];

    private UILabel emptyLab;
    private LocalizeHelper localHelper;

    /// <summary>
    /// Shared by both sortable tabs: hero sorts use the Grade and Level values, equipment sorts use
    /// Grade and Strength. Reset to GradeDown on every tab switch.
    /// </summary>
    Sort eSort = Sort.GradeDown;
    #endregion
    
    #region × Methods
    private bool isInit;
    /// <summary>
    /// Guarded so repeated refreshes do not search the hierarchy or localize again; every public
    /// refresh calls it first.
    /// </summary>
    private void Init()
    {
        if (isInit == true)
            return;
        isInit = true;
        
        var t = transform;
        toggleButtonObj[0] = t.Find("SortGrade").gameObject;
        toggleButtonObj[1] = t.Find("SortLevel").gameObject;
        toggleButton[0] = t.Find("SortGrade/Button").GetComponent<ToggleButtonHelper>();
        toggleButton[1] = t.Find("SortLevel/Button").GetComponent<ToggleButtonHelper>();
        emptyLab = t.Find("Label").GetComponent<UILabel>();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Pet rows are not sorted and their sort buttons are hidden. The empty text uses localized
    /// words 5, 6 and 7 for the three tabs and is cleared when the list has entries.
    /// </summary>
    private void InvalidateTab()
    {
        switch (type)
        {
            case CombinationType.Hero:
                toggleButtonObj[0].SetActive(true);
                toggleButtonObj[1].SetActive(true);
                HeroSort();
                ItemList.Init(true);
                emptyLab.text = HeroDataList.Count == 0 ? localHelper.GetWord(5) : string.Empty;
                break;
            case CombinationType.Equip:
                toggleButtonObj[0].SetActive(true);
                toggleButtonObj[1].SetActive(true);
                EquipSort();
                ItemList.Init(true);
                emptyLab.text = EquipList.Count == 0 ? localHelper.GetWord(6) : string.Empty;
                break;
            case CombinationType.Pet:
                toggleButtonObj[0].SetActive(false);
                toggleButtonObj[1].SetActive(false);
                ItemList.Init(true);
                emptyLab.text = petDataList.Count == 0 ? localHelper.GetWord(7) : string.Empty;
                break;
        }
    }

    /// <summary>
    /// Any state other than GradeDown goes to GradeDown, so from a level sort the first click gives
    /// GradeDown and the second gives GradeUp.
    /// </summary>
    public void SortGrade()
    {
        if (eSort == Sort.GradeDown)
            eSort = Sort.GradeUp;
        else
            eSort = Sort.GradeDown;
        InvalidateTab();
    }

    /// <summary>
    /// Same toggle pattern on the second button: Level values for heroes and Strength values for
    /// equipment. On the pet tab eSort is left unchanged, but the view is still rebuilt.
    /// </summary>
    public void SortLevel()
    {
        switch (type)
        {
            case CombinationType.Hero:
                if (eSort == Sort.LevelDown)
                    eSort = Sort.LevelUp;
                else
                    eSort = Sort.LevelDown;
                break;
            case CombinationType.Equip:
                if (eSort == Sort.StrengthDown)
                    eSort = Sort.StrengthUp;
                else
                    eSort = Sort.StrengthDown;
                break;
        }
        InvalidateTab();
    }
    
    private void SetHeroList()
    {
        ItemList.m_Item = items[0];
        // The callbacks read HeroDataList when they run, so the new list that HeroSort assigns is
        // picked up without registering them again.
        ItemList.OnUpdateItem = OnUpdateHeroItem;
        ItemList.OnGetItemCount = OnGetHeroItemCount;

        type = CombinationType.Hero;
        eSort = Sort.GradeDown;
        // Both labels are reset to the ▼ form here; the sort methods only relabel the active
        // button.
        toggleButton[0].SetName(string.Format("{0} ▼", localHelper.GetWord(2)));
        toggleButton[1].SetName(string.Format("{0} ▼", localHelper.GetWord(3)));

        HeroDataList.Clear();
        foreach (var herodata in HeroDataHelper.Instance.GetHeroDic())
        {
            if (herodata.Value.isEquipCollection)
            {
                continue;
            }
            HeroDataList.Add(herodata.Value);
        }

        InvalidateTab();
    }

    /// <summary>
    /// SetHeroList has already rebuilt the list and initialised the view. With isRefrash and at
    /// least 16 rows the view is then refreshed; otherwise Init(true) runs once more. The threshold
    /// is 5 for equipment and 16 for pets.
    /// </summary>
    public void HeroRefrash(bool isRefrash = false)
    {
        Init();
        SetHeroList();
        if (isRefrash)
        {
            if (ItemList.OnGetItemCount() >= 16)
                ItemList.Refresh();
            else
                ItemList.Init(true);
        }
        else
            ItemList.Init(true);
    }

    /// <summary>
    /// index comes from the list view and must be below OnGetHeroItemCount; the rows are UnitIcon
    /// objects built from items[0].
    /// </summary>
    public void OnUpdateHeroItem(int index, GameObject go)
    {
        UnitIcon icon = go.GetComponent<UnitIcon>();
        icon.SetHeroIcon(HeroDataList[index]);
    }

    public int OnGetHeroItemCount()
    {
        return HeroDataList.Count;
    }

    private void SetEquipList()
    {
        ItemList.m_Item = items[1];
        // Equipment rows use EquipCombinationSlot, which also looks up the collection buff for
        // each item.
        ItemList.OnUpdateItem = OnUpdateItemEquip;
        ItemList.OnGetItemCount = OnGetHeroItemCountEquip;

        type = CombinationType.Equip;
        eSort = Sort.GradeDown;
        toggleButton[0].SetName(string.Format("{0} ▼", localHelper.GetWord(2)));
        toggleButton[1].SetName(string.Format("{0} ▼", localHelper.GetWord(4)));

        EquipList.Clear();
        foreach (var equipdata in EquipmentDataHelper.Instance.GetEquipDic())
        {
            if (equipdata.Value.isEquipCollection)
            {
                continue;
            }
            EquipList.Add(equipdata.Value);
        }

        InvalidateTab();
    }

    public void EquipRefrash(bool isRefrash = false)
    {
        Init();
        SetEquipList();
        if (isRefrash)
        {
            if (ItemList.OnGetItemCount() >= 5)
                ItemList.Refresh();
            else
                ItemList.Init(true);
        }
        else
            ItemList.Init(true);
    }

    public void OnUpdateItemEquip(int index, GameObject go)
    {
        Equipment e = EquipList[index];
        EquipCombinationSlot combi = go.GetComponent<EquipCombinationSlot>();
        combi.SetInvalidate(e);
    }

    public int OnGetHeroItemCountEquip()
    {
        return EquipList.Count;
    }

    private void SetPetList()
    {
        ItemList.m_Item = items[2];
        ItemList.OnUpdateItem = OnUpdateItemPet;
        ItemList.OnGetItemCount = OnGetHeroItemCountPet;

        type = CombinationType.Pet;

        petDataList.Clear();
        foreach (var petdata in PetDataHelper.Instance.GetPetDic())
        {
            // Only UNIQUE-grade pets that are not already in the collection are listed.
            if (petdata.Value.curGrade != E_Grade.UNIQUE)
            {
                continue;
            }
            if (petdata.Value.isEquipCollection)
            {
                continue;
            }
            petDataList.Add(petdata.Value);
        }
        InvalidateTab();
    }

    public void PetRefrash(bool isRefrash = false)
    {
        Init();
        SetPetList();
        if (isRefrash)
        {
            if (ItemList.OnGetItemCount() >= 16)
                ItemList.Refresh();
            else
                ItemList.Init(true);
        }
        else
            ItemList.Init(true);
    }

    public void OnUpdateItemPet(int index, GameObject go)
    {
        UnitIcon icon = go.GetComponent<UnitIcon>();
        icon.SetPetIcon(petDataList[index]);
    }

    public int OnGetHeroItemCountPet()
    {
        return petDataList.Count;
    }
    
    /// <summary>
    /// Enable marks which button drives the current order. ▲ sorts descending and ▼ ascending; ties
    /// break on the remaining values in ascending order. GradeUp example: grades 3, 5 and 5, with
    /// levels 10 and 2 on the two grade-5 heroes, give grade 5 Lv2, then grade 5 Lv10, then grade
    /// 3. LINQ ordering is stable, so fully equal heroes keep their dictionary order.
    /// </summary>
    private void HeroSort()
    {
        toggleButton[0].Enable(eSort == Sort.GradeUp || eSort == Sort.GradeDown);
        toggleButton[1].Enable(eSort == Sort.LevelUp || eSort == Sort.LevelDown);
        if (eSort == Sort.GradeUp)
        {
            toggleButton[0].SetName(string.Format("{0} ▲", localHelper.GetWord(2)));
            HeroDataList = HeroDataList.OrderByDescending(h => h.curGrade).ThenBy(h => h.curLevel).ThenBy(h => h.curStrength).ToList();
        }
        else if (eSort == Sort.GradeDown)
        {
            toggleButton[0].SetName(string.Format("{0} ▼", localHelper.GetWord(2)));
            HeroDataList = HeroDataList.OrderBy(h => h.curGrade).ThenBy(h => h.curLevel).ThenBy(h => h.curStrength).ToList();
        }
        else if (eSort == Sort.LevelUp)
        {
            toggleButton[1].SetName(string.Format("{0} ▲", localHelper.GetWord(3)));
            HeroDataList = HeroDataList.OrderByDescending(h => h.curLevel).ThenBy(h => h.curGrade).ThenBy(h => h.curStrength).ToList();
        }
        else if (eSort == Sort.LevelDown)
        {
            toggleButton[1].SetName(string.Format("{0} ▼", localHelper.GetWord(3)));
            HeroDataList = HeroDataList.OrderBy(h => h.curLevel).ThenBy(h => h.curGrade).ThenBy(h => h.curStrength).ToList();
        }
    }

    /// <summary>
    /// Same scheme for equipment with only two keys: grade then strength, or strength then grade.
    /// </summary>
    private void EquipSort()
    {
        toggleButton[0].Enable(eSort == Sort.GradeUp || eSort == Sort.GradeDown);
        toggleButton[1].Enable(eSort == Sort.StrengthUp || eSort == Sort.StrengthDown);
        if (eSort == Sort.GradeUp)
        {
            toggleButton[0].SetName(string.Format("{0} ▲", localHelper.GetWord(2)));
            EquipList = EquipList.OrderByDescending(e => e.curGrade).ThenBy(e => e.curStrength).ToList();
        }
        else if (eSort == Sort.GradeDown)
        {
            toggleButton[0].SetName(string.Format("{0} ▼", localHelper.GetWord(2)));
            EquipList = EquipList.OrderBy(e => e.curGrade).ThenBy(e => e.curStrength).ToList();
        }
        else if (eSort == Sort.StrengthUp)
        {
            toggleButton[1].SetName(string.Format("{0} ▲", localHelper.GetWord(4)));
            EquipList = EquipList.OrderByDescending(e => e.curStrength).ThenBy(e => e.curGrade).ToList();
        }
        else if (eSort == Sort.StrengthDown)
        {
            toggleButton[1].SetName(string.Format("{0} ▼", localHelper.GetWord(4)));
            EquipList = EquipList.OrderBy(e => e.curStrength).ThenBy(e => e.curGrade).ToList();
        }
    }
    #endregion
}
