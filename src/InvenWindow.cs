/*
 * Shows the summon, hero piece and consume tabs in one shared list view. Invaildate rebinds the
 * view for the current tab. It swaps the count and update callbacks, the slot template and the
 * padding, reloads that tab's list from ItemDataHelper, sorts it where a comparer exists and
 * rebuilds the view. Count callbacks never return less than a per-tab minimum, so update callbacks
 * hand null to slots past the data and those slots draw empty. The new marks on the first two tabs
 * are recomputed after each rebind.
 */
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;

public class InvenWindow : MonoBehaviour
{
    /// <summary>
    /// Minimum cell counts per tab: with 5 tickets the summon tab still shows 24 cells, and with 30
    /// tickets it shows 30.
    /// </summary>
    const int cntSummon = 24;
    const int cntPiece = 24;
    const int cntConsume = 72;

    /// <summary>
    /// Slot templates indexed by tab: 0 is summon, 1 is piece and 2 is consume.
    /// </summary>
    public GameObject[] InvenItem;
    public CUIListView ListView;
    private List<HeroInfoData> havePieceList;
    private List<ItemInfoData> haveSummonList;
    private List<RewardSimpleData> haveConsumeList;
    private TabButtonHelper[] tabButton = new TabButtonHelper[3];
    private InvenTab curTabType;

    private LocalizeHelper localHelper;

    public void Init()
    {
        var trans = transform;
        // Tab buttons are the children TabGrid/0 to 2. Each child's index must equal its InvenTab
        // value, because Invaildate enables the button where (int)curTabType equals i.
        for (int i = 0; i < tabButton.Length; i++)
            tabButton[i] = trans.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(InvenTab type)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1.0f, false, false, false);
        // Resets the top menu notice before the tab is drawn.
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

        curTabType = type;
        Invaildate();
    }

    public void Invaildate()
    {
        for (int i = 0; i < tabButton.Length; i++)
            tabButton[i].Enable((int)curTabType == i);

        switch (curTabType)
        {
            case InvenTab.Summon:
                // The callbacks and template are assigned before Init, which builds the cells with
                // them.
                ListView.OnGetItemCount = OnGetSummonCount;
                ListView.OnUpdateItem = OnUpdateSummon;
                ListView.m_Item = InvenItem[0];
                ListView.m_ItemPadding = new Vector2(-35f, 5f);

                // A fresh list is fetched on each rebind, so counts changed elsewhere show when
                // the tab is redrawn.
                haveSummonList = ItemDataHelper.Instance.GetHaveSummonTicketList();
                haveSummonList.Sort(SummonSort.instance);
                ListView.Init(true);
                break;
            case InvenTab.HeroPiece:
                ListView.OnGetItemCount = OnGetPieceCount;
                ListView.OnUpdateItem = OnUpdatePiece;
                ListView.m_Item = InvenItem[1];
                ListView.m_ItemPadding = new Vector2(8f, 8f);

                havePieceList = ItemDataHelper.Instance.GetHaveHeroPieceList();
                havePieceList.Sort(PieceSort.instance);
                ListView.Init(true);
                break;
            case InvenTab.ConSume:
                ListView.OnGetItemCount = OnGetConsumeCount;
                ListView.OnUpdateItem = OnUpdateConsume;
                ListView.m_Item = InvenItem[2];
                ListView.m_ItemPadding = new Vector2(8f, 8f);

                // Consume entries keep the order in which ItemDataHelper returns them.
                haveConsumeList = ItemDataHelper.Instance.GetHaveConsumeList();
                ListView.Init(true);
                break;
        }

        // 새로운 재료 체크후 신규 표시
        Invalidate_NewAll();
    }

    int OnGetSummonCount()
    {
        return haveSummonList.Count > cntSummon ? haveSummonList.Count : cntSummon;
    }

    void OnUpdateSummon(int index, GameObject go)
    {
        var slot = go.GetComponent<InvenSlot>();
        // Indexes past the data pass a typed null so that the matching overload is chosen and the
        // cell is blanked.
        if (haveSummonList.Count > index)
            slot.Invalidate(haveSummonList[index]);
        else
            slot.Invalidate((ItemInfoData)null);
    }

    int OnGetPieceCount()
    {
        return havePieceList.Count > cntPiece ? havePieceList.Count : cntPiece;
    }

    void OnUpdatePiece(int index, GameObject go)
    {
        var slot = go.GetComponent<InvenSlot>();
        if (havePieceList.Count > index)
            slot.Invalidate(havePieceList[index]);
        else
            slot.Invalidate((HeroInfoData)null);
    }

    int OnGetConsumeCount()
    {
        return haveConsumeList.Count > cntConsume ? haveConsumeList.Count : cntConsume;
    }

    void OnUpdateConsume(int index, GameObject go)
    {
        var slot = go.GetComponent<InvenSlot>();
        if (haveConsumeList.Count > index)
            slot.Invalidate(haveConsumeList[index]);
        else
            slot.Invalidate((RewardSimpleData)null);
    }

    public void Invalidate_NewAll()
    {
        // Both marks are cleared first. Each helper then turns its tab's mark back on as soon as
        // one entry's owned count reaches pieceNum.
        tabButton[0].Invalidate_New(false);
        tabButton[1].Invalidate_New(false);

        Invalidate_SummonNew();
        Invalidate_PieceNew();
    }

    void Invalidate_SummonNew()
    {
        // Reads its own list rather than haveSummonList, which is filled only once the summon tab
        // has been drawn.
        var cachedHaveList = ItemDataHelper.Instance.GetHaveSummonTicketList();

        for (int i = 0; i < cachedHaveList.Count; i++)
        {
            var item = cachedHaveList[i];
            var count = ItemDataHelper.Instance.GetItem(item.ID);

            if (count >= item.pieceNum)
            {
                tabButton[0].Invalidate_New(true);
                break;
            }
        }
    }

    void Invalidate_PieceNew()
    {
        List<HeroInfoData> cachedHaveList = ItemDataHelper.Instance.GetHaveHeroPieceList();

        for (int i = 0; i < cachedHaveList.Count; i++)
        {
            var heroData = cachedHaveList[i];
            var count = ItemDataHelper.Instance.GetItem(heroData.index);

            if (count >= heroData.pieceNum)
            {
                tabButton[1].Invalidate_New(true);
                break;
            }
        }
    }

    #region 버튼 이벤트
    /// <summary>
    /// The string argument is the tab number set on the button, so "1" selects the InvenTab whose
    /// value is 1; int.Parse throws on text that isn't a number.
    /// </summary>
    public void TabButtonClick(string _index)
    {
        var type = Constant.ToEnum<InvenTab>(int.Parse(_index));

        // Clicking the tab that is already open does nothing, so the list is not rebuilt.
        if (curTabType == type)
            return;
        curTabType = type;
        Invaildate();
    }

    public void CloseButtonClick()
    {
        BaseUIManager<InvenUIManager>.Instance.DestroyUI();
    }
    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73044);
    }
    #endregion
}
