/*
 * Lists the heroes that can serve as material for one hero's evolution or bust limit. Invaildate
 * picks the row template and hero list for the type, rebuilds the list view, and shows the info
 * text only when the list is empty. The list view reads rows through OnUpdateItem and
 * OnGetItemCount. Closing destroys the window through StuffUIManager.
 */
using Script.Data.Enum;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StuffWindow : MonoBehaviour
{
    public CUIListView ItemList;
    public GameObject[] Items;
    private UILabel infoLab;
    private UILabel countLab;
    /// <summary>
    /// Starts empty, so OnGetItemCount returns 0 before the first Invaildate.
    /// </summary>
    private List<global::Hero> HeroList = new List<global::Hero>();
    private LocalizeHelper localHelper;
    private bool isInit;

    private void Init()
    {
        if (this.isInit)
        {
            return;
        }
        this.isInit = true;
        this.infoLab = base.transform.Find("Background/Info").GetComponent<UILabel>();
        this.countLab = base.transform.Find("Count").GetComponent<UILabel>();
        this.ItemList.OnUpdateItem = new Action<int, GameObject>(this.OnUpdateItem);
        this.ItemList.OnGetItemCount = new Func<int>(this.OnGetItemCount);
        this.localHelper = base.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    /// <summary>
    /// Types other than Evolution and BustLimit keep the previous template, list and text. m_Item
    /// is set before ItemList.Init(true) rebuilds the rows.
    /// </summary>
    public void Invaildate(global::UnitLists type, global::Hero h)
    {
        this.Init();
        if (type == global::UnitLists.Evolution)
        {
            this.ItemList.m_Item = this.Items[0];
            this.HeroList = HeroDataHelper.Instance.GetEvoluteList(h, true);
            this.infoLab.text = LocalizationData.Instance.GetWord(85195);
        }
        else if (type == global::UnitLists.BustLimit)
        {
            this.ItemList.m_Item = this.Items[1];
            this.HeroList = HeroDataHelper.Instance.GetBustLimitList(h, true);
            this.infoLab.text = LocalizationData.Instance.GetWord(85196);
        }
        this.ItemList.Init(true);
        this.infoLab.enabled = this.HeroList.Count == 0;
    }

    /// <summary>
    /// Six or fewer rows are rebuilt with Init(true) and more than six are only refreshed, so a
    /// count of 6 rebuilds and a count of 7 refreshes.
    /// </summary>
    public void ScrollRefrash()
    {
        if (this.ItemList.OnGetItemCount() <= 6)
        {
            this.ItemList.Init(true);
        }
        else
        {
            this.ItemList.Refresh();
        }
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        go.GetComponent<UnitIconSlot>().InvalidateHero(this.HeroList[index]);
    }

    public int OnGetItemCount()
    {
        return this.HeroList.Count;
    }

    private void CloseEvent()
    {
        BaseUIManager<StuffUIManager>.Instance.DestroyUI();
    }

    public void CloseButton()
    {
        BaseUIManager<StuffUIManager>.Instance.DestroyUI();
    }
}
