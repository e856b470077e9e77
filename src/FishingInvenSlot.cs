/*
 * Lists the fishing rewards in a CUIListView. Its item count and each item's content come from the
 * fishing window's fishingRewardList, read through the FishingUIManager singleton on every
 * callback. Init must run first to hook these callbacks.
 */
using UnityEngine;
using UI.Helper;

public class FishingInvenSlot : MonoBehaviour
{
    public CUIListView invenListView;
    private LocalizeHelper localHelper = null;

    public void Init()
    {
        invenListView.OnUpdateItem = OnUpdateInven;
        invenListView.OnGetItemCount = OnGetInvenCount;
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        Invalidate();
    }

    /// <summary>
    /// 보상 목록을 갱신합니다.
    /// </summary>
    public void Invalidate()
    {
        // Rebuilds only while active, which is why ShowWindow activates the object before
        // invalidating.
        if (gameObject.activeSelf)
            invenListView.Init(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonClick()
    {
        HideWindow();
    }

    #region UIListView Event
    private void OnUpdateInven(int index, GameObject go)
    {
        var icon = go.GetComponent<RewardIconHelper>();
        // The list view's index maps directly onto fishingRewardList.
        var data = BaseUIManager<FishingUIManager>.Instance.fishingWindow.fishingRewardList[index];

        icon.Invalidate(data, 0);
    }

    private int OnGetInvenCount()
    {
        return BaseUIManager<FishingUIManager>.Instance.fishingWindow.fishingRewardList.Count;
    }
    #endregion
}
