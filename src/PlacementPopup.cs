/*
 * Fills a scrolling list with the heroes that match a chapter's occupation groups, masking the
 * ones the player does not own. ShowPopup rebuilds HeroList, then hooks the list view's item and
 * count callbacks before calling Init(true). A group listed twice in the chapter data adds its
 * heroes twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlacementPopup : MonoBehaviour
{

    private bool isInit; 
    public CUIListView ItemList;
    private List<Hero> HeroList = new List<Hero>(); 
    public void ShowPopup(OccupationUserInfo data)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);


        // Cleared on each open so earlier chapters' heroes do not pile up.
        HeroList.Clear();
        List<HeroOccupation> heroOccupationList = HeroOccupationDataHelper.Instance.GetHeroOccupationList(data.balanceType, data.chapterNum);
        foreach(var data2 in heroOccupationList)
        {
            foreach(var data1 in HeroDataHelper.Instance.heroDic)
            {
                // Every hero whose group_id matches is added, through GetEnemy with that hero's
                // index.
                if (data1.Value.group_id == data2.heroGroupId)
                {
                    HeroList.Add(HeroDataHelper.Instance.GetEnemy(data1.Value.index));
                }
            }
        }
        // Callbacks are assigned before Init so the list view can ask for the count and items from
        // HeroList.
        ItemList.OnUpdateItem = OnUpdateHeroItem;
        ItemList.OnGetItemCount = OnGetHeroItemCount;
        ItemList.Init(true);
    }
    public void OnUpdateHeroItem(int index, GameObject go)
    {
        var data = HeroList[index];
        var unitIcon = go.GetComponent<UnitIcon>();
        unitIcon.SetHeroIcon(data);
        // The mask is shown when IsHaveHero is false for the hero's ID.
        unitIcon.SetActiveMask(!HeroDataHelper.Instance.IsHaveHero(data.ID));
    }
    public int OnGetHeroItemCount()
    {
        return HeroList.Count;
    }
    /// <summary>
    /// Registered through AddUI, so backing out of the UI stack only hides this popup.
    /// </summary>
    private void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }
    private void Init()
    {
        if (isInit)
            return;
        isInit = true; 
    }
   
}
