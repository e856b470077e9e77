/*
 * Shows the player's heroes in a scrolling list with level and grade sort toggles. Init wires the
 * list view's item and count callbacks and must run before RenewSlot. RenewSlot fetches the hero
 * list, and Invalidate then sorts it, rebuilds the list view and refreshes the toggle markers and
 * the count label.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroListSlot : MonoBehaviour
{
    public enum InitSortType
    {
        Best,
        Worst
    }

    public InitSortType initSort;

    List<Hero> heroList;

    public CUIListView heroListView;

    bool byLevel;
    bool ascLevel;
    bool ascGrade;

    GameObject levelSortOnObj;
    GameObject gradeSortOnObj;

    UILabel countLab;

    public void Init()
    {
        Transform t = transform;
        levelSortOnObj = t.Find("SortLevel/On").gameObject;
        gradeSortOnObj = t.Find("SortGrade/On").gameObject;
        countLab = t.Find("Count/Label").GetComponent<UILabel>();
        byLevel = false;
        // The Best setting starts both sort directions as true and Worst starts both as false;
        // each sort button then flips only its own flag.
        ascLevel = initSort == InitSortType.Best;
        ascGrade = initSort == InitSortType.Best;
        heroListView.OnUpdateItem = OnUpdateHero;
        heroListView.OnGetItemCount = OnGetHeroCount;
    }

    public void RenewSlot()
    {
        heroList = HeroDataHelper.Instance.GetHeroList(HeroDataHelper.GetHeroListType.OneHero);
        
        Invalidate();
    }

    void Invalidate()
    {
        // byLevel picks which key HeroSortByValue uses. Sorting in place before Init(true) makes
        // OnUpdateHero index the sorted order, so row 0 shows the first hero after sorting.
        heroList.Sort(new HeroSortByValue(byLevel, ascLevel, ascGrade));
        heroListView.Init(true);
        levelSortOnObj.SetActive(ascLevel);
        gradeSortOnObj.SetActive(ascGrade);
        countLab.text = string.Format("{0}/{1}", HeroDataHelper.Instance.Count, HeroDataHelper.Instance.MaxCount);
    }

    void OnUpdateHero(int index, GameObject go)
    {
        UnitIcon icon = go.GetComponent<UnitIcon>();
        icon.SetHeroIcon(heroList[index]);
    }

    int OnGetHeroCount()
    {
        return heroList.Count;
    }

    public void LevelSortButtonClick()
    {
        byLevel = true;
        ascLevel = !ascLevel;
        Invalidate();
    }

    public void GradeSortButtonClick()
    {
        byLevel = false;
        ascGrade = !ascGrade;
        Invalidate();
    }
}
