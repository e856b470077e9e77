/*
 * Lists the reputation entries from ReputationDataHelper in a scrolling list, with an optional
 * dimming mask behind it. SetActive and SetReputation run Awake themselves if it has not run yet,
 * so the list callbacks and mask are ready even when the object starts inactive. SetReputation
 * then refills ReputationList and re-initialises the list, which reads its rows back through
 * OnUpdateItem and OnGetItemCount.
 */
using System.Collections.Generic;

using UnityEngine;

using Sfs2X.Entities.Data;


using Script.Data.Enum;

public class ReputationWindow : MonoBehaviour
{
    private bool isAwake = false;

    public CUIListView ItemList;

    private UISprite maskSpr;

    #region Localize
    private LocalizeHelper localHelper;
    #endregion

    private List<Reputation> ReputationList = new List<Reputation>();

    #region Awake
    void Awake()
    {
        this.isAwake = true;

        this.ItemList.OnUpdateItem = OnUpdateItem;
        this.ItemList.OnGetItemCount = OnGetItemCount;

        this.maskSpr = transform.Find("Mask").GetComponent<UISprite>();

        #region Localize
        this.localHelper = GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
        #endregion
    }
    #endregion

    public void SetActive(bool state)
    {
        if (!this.isAwake)
            Awake();

        this.gameObject.SetActive(state);
    }

    #region Invalidate
    public void SetReputation(bool mask = true)
    {
        if (!isAwake)
            Awake();

        // A mask alpha of 0.7 dims what lies behind the window; false makes the mask fully
        // transparent.
        this.maskSpr.alpha = (mask) ? 0.7f : 0.0f;

        SetActive(true);
        // Rebuilt from the data helper on every call, in the helper's index order.
        this.ReputationList.Clear();

        int count = ReputationDataHelper.Instance.GetCount();
        for (int i = 0; i < count; ++i)
        {
            Reputation repu = ReputationDataHelper.Instance.GetReputationByIndex(i);
            ReputationList.Add(repu);
        }

        this.ItemList.Init(true);
    }
    #endregion

    public void OnUpdateItem(int index, GameObject go)
    {
        ReputationItem item = go.GetComponent<ReputationItem>();
        item.Init(this.ReputationList[index]);
    }

    public int OnGetItemCount()
    {
        return ReputationList.Count;
    }

    public void ExitButton()
    {
        this.SetActive(false);
    }

    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73010);
    }
}
