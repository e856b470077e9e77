/*
 * Shows the player's unequipped equipment in a CUIListView, filtered by part and ordered by grade.
 * ItemInit hooks the view's row and count callbacks and remembers or restores the part filter. It
 * then waits for EquipmentDataHelper to load server data before ShowComplete rebuilds EquipList,
 * sorts it and either resets or refreshes the view. The view pulls rows through OnGetItemCount and
 * OnUpdateItem, which index EquipList directly, so the list must only change inside ShowComplete.
 * GradeSortButton flips the sort direction and reloads with the saved filter, and listRecreated
 * fires after every rebuild.
 */
using UnityEngine;

using System.Collections.Generic;

public class ItemList : MonoBehaviour
{
    public delegate void DelegateListRecreated();
    public DelegateListRecreated listRecreated;

    private bool isAwake = false;

    public CUIListView EquipmentList;
    List<Equipment> EquipList = new List<Equipment>();
    Script.Data.Enum.E_EquipmentParts saveEquipType = Script.Data.Enum.E_EquipmentParts.All;
    Script.Data.Enum.E_Sort SortType = Script.Data.Enum.E_Sort.GradeDown;
    UISprite gradeSortSpr;

    void Awake()
    {
        // ItemInit can call Awake before Unity does, and the flag keeps the child sprite lookup
        // from running twice.
        if (isAwake)
            return;

        isAwake = true;
        gradeSortSpr = transform.Find("SortGrade/Sprite").GetComponent<UISprite>();
    }

    public void ItemInit(Script.Data.Enum.E_EquipmentParts EquipType, bool isRefrash = false)
    {
        if(!isAwake)
            Awake();

        EquipmentList.OnUpdateItem = OnUpdateItem;
        EquipmentList.OnGetItemCount = OnGetItemCount;

        // On a refresh the passed part is ignored in favour of the saved one. Otherwise the passed
        // part is saved so later refreshes and sort changes reuse it.
        if (isRefrash)
        {
            EquipType = saveEquipType;
        }
        else
        {
            saveEquipType = EquipType;
        }
        // The rebuild happens only in the load callback, so until the server data arrives the view
        // keeps its previous rows.
        EquipmentDataHelper.Instance.LoadServerData(() =>
        {
            ShowComplete(EquipType, isRefrash);
        });
    }

    void ShowComplete(Script.Data.Enum.E_EquipmentParts EquipType, bool isRefrash = false)
    {
        EquipList.Clear();

        foreach (var item in EquipmentDataHelper.Instance.GetEquipDic())
        {
            if (item.Value.isEquip)
                continue;

            // 장비타입
            if (EquipType == Script.Data.Enum.E_EquipmentParts.All)
            {
                EquipList.Add(item.Value);
            }
            else if (EquipType == Script.Data.Enum.E_EquipmentParts.Relic)
            {
                // The Relic filter matches the three relic sub-parts rather than an item whose
                // part is Relic itself.
                if (item.Value.Data.Parts == Script.Data.Enum.E_EquipmentParts.Relic_Attack
                    || item.Value.Data.Parts == Script.Data.Enum.E_EquipmentParts.Relic_Defence
                    || item.Value.Data.Parts == Script.Data.Enum.E_EquipmentParts.Relic_Support)
                {
                    EquipList.Add(item.Value);
                }
            }
            else
            {
                Equipment temp = item.Value;
                if (item.Value.Data.Parts == EquipType)
                        EquipList.Add(item.Value);
            }
        }

        // The order comes from EquipmentSort; GradeDown lists the highest grade first.
        EquipList.Sort(new EquipmentSort(true, SortType == Script.Data.Enum.E_Sort.GradeDown, true, false));

        if (isRefrash)
        {
            // 10개 이상 이면 현재 위치 유지, 아니면 처음부터
            if (OnGetItemCount() > 10)
            {
                // With more than ten rows a refresh keeps the scroll position. For example, 11
                // items call Refresh, while 10 items call Init(true) and start again from the top.
                EquipmentList.Refresh();
            }
            else
            {
                EquipmentList.Init(true);
            }
        }
        else
        {

            EquipmentList.Init(true);
        }

        if (listRecreated != null)
            listRecreated();
    }

    public void InvalidateList()
    {
        EquipmentList.Init(true);
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        Equipment eItem = EquipList[index];
        EquipItem Item = go.GetComponent<EquipItem>();
        // Row parity is passed through, so even indexes such as 0 and 2 get true and odd ones get
        // false.
        Item.SetEquipment(eItem, (index % 2).Equals(0));
    }

    public int OnGetItemCount()
    {
        return EquipList.Count;
    }

    public void GradeSortButton()
    {
        EquipmentDataHelper.Instance.RemoveNewMark();

        // Only GradeDown and GradeUp are toggled, and any other SortType is left as it is while
        // the list still reloads.
        if (SortType == Script.Data.Enum.E_Sort.GradeDown)
        {
            SortType = Script.Data.Enum.E_Sort.GradeUp;
            gradeSortSpr.flip = UIBasicSprite.Flip.Vertically;
        }
        else if (SortType == Script.Data.Enum.E_Sort.GradeUp)
        {
            SortType = Script.Data.Enum.E_Sort.GradeDown;
            gradeSortSpr.flip = UIBasicSprite.Flip.Nothing;
        }

        ItemInit(saveEquipType, true);
    }
}
