/*
 * Lists equipment in a list view, filtered by part through seven tabs and switchable between owned
 * equipment and the hero equipment list. ShowWindow waits for EquipmentDataHelper to load server
 * data, then activates the window and calls RenewWindow. RenewWindow refreshes the new marks,
 * reloads invenDataList for the current part and mode, and redraws. Invalidate repaints the tabs,
 * sort buttons and labels, then sorts invenDataList by eSort and rebuilds the list view, whose
 * callbacks read invenDataList directly. Sort clicks only re-sort the loaded list, while tab
 * clicks reload it first.
 */
using Script.Data.Enum;
using System.Collections.Generic;
using System.Linq;
using UI.Helper;
using UnityEngine;

public class InventoryWindow : MonoBehaviour
{
    public CUIListView invenListView;
    /// <summary>
    /// False lists GetHaveEquipListFromPart's result and true lists GetHeroEquipListFromPart's
    /// result; ToggleEquipmentButton flips it.
    /// </summary>
    bool isHeroEquip = false;

    private List<Equipment> invenDataList = new List<Equipment>();

    /// <summary>
    /// Seven tabs, Tab/0 to Tab/6, in the order All, Weapon, Body, Head, Access, Wing, Relic that
    /// both TabButtonClick and Invalidate use.
    /// </summary>
    private TabButtonHelper[] tabButton = new TabButtonHelper[7];
    private ToggleButtonHelper[] toggleButton = new ToggleButtonHelper[2];

    private E_EquipmentParts curTabType = E_EquipmentParts.All;

    // 강화별 토글 버튼 클릭
    private bool ascStrength = true;

    // 등급별 토글 버튼 클릭
    private bool ascGrade = true;
    private bool gradePriority = true;

    private UILabel countLab;
    private UILabel EquipToggleLab;

    private LocalizeHelper localHelper;

    /// <summary>
    /// Holds the current sort mode, and each sort button toggles between its own Up and Down
    /// values. Until a sort button is clicked it holds the enum's default value.
    /// </summary>
    private Sort eSort;

    public void Init()
    {
        Transform root = transform;
        for (int i = 0; i < tabButton.Length; i++)
            tabButton[i] = root.Find(string.Format("Tab/{0}", i)).GetComponent<TabButtonHelper>();
        toggleButton[0] = root.Find("StrengthSort/Button").GetComponent<ToggleButtonHelper>();
        toggleButton[1] = root.Find("GradeSort/Button").GetComponent<ToggleButtonHelper>();

        countLab = root.Find("Inner3/Count").GetComponent<UILabel>();
        EquipToggleLab = root.Find("EquipToggle/Button/Label").GetComponent<UILabel>();

        // These are set once here. OnUpdateInventory indexes invenDataList directly, so it relies
        // on the count callback returning exactly that list's Count.
        invenListView.OnUpdateItem = OnUpdateInventory;
        invenListView.OnGetItemCount = OnGetInventoryCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        // 보유중인 장비 정보 불러오기
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1.0f, false, false, false);
        // The window is activated and drawn only inside the load callback, after the server data
        // is in place.
        EquipmentDataHelper.Instance.LoadServerData(() =>
        {
            gameObject.SetActive(true);

            // Both sort labels start with ▲; Invalidate later rewrites only the label of the
            // active sort.
            toggleButton[0].SetName(string.Format("{0} ▲", localHelper.GetWord(0)));
            toggleButton[1].SetName(string.Format("{0} ▲", localHelper.GetWord(1)));

            RenewWindow();
        });
    }

    public void RenewWindow()
    {
        // New marks are checked before Invalidate reads them for the tabs.
        EquipmentDataHelper.Instance.CheckNewMark();
        LoadInvenData();
        Invalidate();
    }

    private void LoadInvenData()
    {
        invenDataList.Clear();
        if (isHeroEquip)
            invenDataList = EquipmentDataHelper.Instance.GetHeroEquipListFromPart(curTabType);
        else
            invenDataList = EquipmentDataHelper.Instance.GetHaveEquipListFromPart(curTabType, true);
    }

    private void Invalidate()
    {
        // New 갱신
        for (int i = 0; i < tabButton.Length; i++)
        {
            // All tabs are deselected and their new marks are read by index i, so the helper's
            // index order must match the tab order.
            tabButton[i].Enable(false);
            tabButton[i].Invalidate_New(EquipmentDataHelper.Instance.GetNewFromIndex(i));
        }

        // 선택된 탭 버튼 갱신
        switch (curTabType)
        {
            case E_EquipmentParts.All:
                tabButton[0].Enable(true);
                break;
            case E_EquipmentParts.Weapon:
                tabButton[1].Enable(true);
                break;
            case E_EquipmentParts.Body:
                tabButton[2].Enable(true);
                break;
            case E_EquipmentParts.Head:
                tabButton[3].Enable(true);
                break;
            case E_EquipmentParts.Access:
                tabButton[4].Enable(true);
                break;
            case E_EquipmentParts.Wing:
                tabButton[5].Enable(true);
                break;
            case E_EquipmentParts.Relic:
                tabButton[6].Enable(true);
                break;
            // A part with no case here leaves no tab selected.
            default:
                break;
        }
        // Only the button of the active sort kind is shown enabled.
        toggleButton[0].Enable(eSort == Sort.StrengthDown || eSort == Sort.StrengthUp);
        toggleButton[1].Enable(eSort == Sort.GradeUp || eSort == Sort.GradeDown);

        // 강화(등급) 오름차순, 내림차순
        switch (eSort)
        {
            case Sort.StrengthUp:
                toggleButton[0].SetName(string.Format("{0} ▲", localHelper.GetWord(0)));
                break;
            case Sort.StrengthDown:
                toggleButton[0].SetName(string.Format("{0} ▼", localHelper.GetWord(0)));
                break;
            case Sort.GradeUp:
                toggleButton[1].SetName(string.Format("{0} ▲", localHelper.GetWord(1)));
                break;
            case Sort.GradeDown:
                toggleButton[1].SetName(string.Format("{0} ▼", localHelper.GetWord(1)));
                break;
        }

        // 획득, 사용한 장비 갯수 + 토글버튼 이름
        if (!isHeroEquip)
            countLab.text = string.Format("{0}/{1}", EquipmentDataHelper.Instance.Count, EquipmentDataHelper.Instance.MaxCount);
        else
            countLab.text = string.Format("{0}", invenDataList.Count);
        // Word 3 is shown in hero mode and word 2 in owned mode.
        EquipToggleLab.text = isHeroEquip ? localHelper.GetWord(3) : localHelper.GetWord(2);

        // Sorting must run before Init, which asks for the count and fills the cells from the
        // sorted list.
        EquipSort();
        invenListView.Init(true);
    }

    void OnUpdateInventory(int index, GameObject go)
    {
        InventoryInfoHelper helper = go.GetComponent<InventoryInfoHelper>();
        helper.RenewSlot(invenDataList[index]);
    }

    int OnGetInventoryCount()
    {
        return invenDataList.Count;
    }

    #region 버튼 이벤트
    public void TabButtonClick(string _index)
    {
        int index = int.Parse(_index);
        // Indexes 0 to 6 map to parts in tab order. Any other value keeps the current part but
        // still reloads.
        switch (index)
        {
            case 0:
                curTabType = E_EquipmentParts.All;
                break;
            case 1:
                curTabType = E_EquipmentParts.Weapon;
                break;
            case 2:
                curTabType = E_EquipmentParts.Body;
                break;
            case 3:
                curTabType = E_EquipmentParts.Head;
                break;
            case 4:
                curTabType = E_EquipmentParts.Access;
                break;
            case 5:
                curTabType = E_EquipmentParts.Wing;
                break;
            case 6:
                curTabType = E_EquipmentParts.Relic;
                break;
        }

        LoadInvenData();
        Invalidate();
    }

    public void CloseButtonClick()
    {
        // New marks are removed before the manager closes the window.
        EquipmentDataHelper.Instance.RemoveNewMark();
        BaseUIManager<InventoryUIManager>.Instance.DestroyUI();
    }

    public void StrengthSortButtonClick()
    {
        gradePriority = false;
        ascStrength = !ascStrength;

        // Each click flips between StrengthUp and StrengthDown, and coming from any grade mode it
        // starts at StrengthUp.
        if (eSort == Sort.StrengthUp)
            eSort = Sort.StrengthDown;
        else
            eSort = Sort.StrengthUp;

        Invalidate();
    }

    public void GradeSortButtonClick()
    {
        gradePriority = true;
        ascGrade = !ascGrade;
        // Each click flips between GradeUp and GradeDown, and coming from any strength mode it
        // starts at GradeUp.
        if (eSort == Sort.GradeUp)
            eSort = Sort.GradeDown;
        else
            eSort = Sort.GradeUp;

        Invalidate();
    }

    public void ToggleEquipmentButton()
    {
        // Switching mode refreshes the new marks and reloads the list for the current part.
        isHeroEquip = !isHeroEquip;

        RenewWindow();
    }

    public void InvenBuyButton()
    {
        // After a purchase only the capacity label is refreshed; the list is left as it is.
        GameDataManager.Instance.InvenBuy(RewardDataType.Equipment, () =>
        {
            countLab.text = string.Format("{0}/{1}", EquipmentDataHelper.Instance.Count, EquipmentDataHelper.Instance.MaxCount);
        });
    }

    /// <summary>
    /// Up modes sort their key descending and Down modes sort it ascending, each breaking ties by
    /// the other key descending. Grades 3, 5, 5 with strengths 2, 7, 1 give (5,7), (5,1), (3,2)
    /// under GradeUp and (3,2), (5,7), (5,1) under GradeDown. Any other eSort leaves the list in
    /// load order.
    /// </summary>
    private void EquipSort()
    {
        if (eSort == Sort.GradeUp)
        {
            invenDataList = invenDataList.OrderByDescending(e => (int)e.curGrade).ThenByDescending(e => (int)e.curStrength).ToList();
        }
        else if (eSort == Sort.GradeDown)
        {
            invenDataList = invenDataList.OrderBy(e => (int)e.curGrade).ThenByDescending(e => (int)e.curStrength).ToList();
        }
        else if (eSort == Sort.StrengthUp)
        {
            invenDataList = invenDataList.OrderByDescending(e => (int)e.curStrength).ThenByDescending(e => (int)e.curGrade).ToList();
        }
        else if (eSort == Sort.StrengthDown)
        {
            invenDataList = invenDataList.OrderBy(e => (int)e.curStrength).ThenByDescending(e => (int)e.curGrade).ToList();
        }
    }
    #endregion
}
