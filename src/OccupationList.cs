/*
 * Lists the player's heroes or pets that can be placed for an occupation, in a CUIListView fed
 * through item callbacks that are swapped per tab. SetOccupationData must be called first, since
 * both list builders read its balance type and chapter. Each Invalidate call reloads server data,
 * rebuilds the list, drops units already in the occupation set and sorts the rest. The sort
 * buttons flip a direction flag and reload the active tab.
 */
using Script.Data.Enum;
using System.Collections.Generic;
using UnityEngine;

public class OccupationList : MonoBehaviour
{
  public OccupationType type;

  public OccupationTab tabType;
  public CUIListView ItemList;

  private OccupationUserInfo data;
  private List<Hero> HeroList;
  private List<Pet> PetList;

  // buttons
  private GameObject[] tabButtonOn = new GameObject[2];
  private GameObject[] tabButtonOff = new GameObject[2];

  private UILabel tabCount;

  private GameObject gradeSortOn;
  private GameObject gradeSortOff;
  private GameObject levelSortOn;
  private GameObject levelSortOff;

  private UILabel infoLab;

  private LocalizeHelper localHelper;

  /// <summary>
  /// byLevel chooses level or grade as the hero sort key. The pet sort uses only ascGrade, so the
  /// level button does not change pet order.
  /// </summary>
  private bool byLevel = false;
  private bool ascGrade = true;
  private bool ascLevel = true;

  private bool isInit;

  private void Init()
  {
    if (isInit)
      return;

    isInit = true;

    for (int i = 0; i < 2; i++)
    {
      this.tabButtonOn[i] = this.transform.Find(string.Format("TabButton/{0}/On", i)).gameObject;
      this.tabButtonOff[i] = this.transform.Find(string.Format("TabButton/{0}/Off", i)).gameObject;
    }

    this.tabCount = this.transform.Find("Count").GetComponent<UILabel>();

    this.gradeSortOn = this.transform.Find("SortGrade/On").gameObject;
    this.gradeSortOff = this.transform.Find("SortGrade/On").gameObject;
    this.levelSortOn = this.transform.Find("SortLevel/On").gameObject;
    this.levelSortOff = this.transform.Find("SortLevel/On").gameObject;

    this.infoLab = this.transform.Find("Label").GetComponent<UILabel>();
  }

  public void InvalidateTab()
  {
    for (int i = 0; i < 2; i++)
    {
      this.tabButtonOn[i].SetActive((int)this.tabType == i);
      this.tabButtonOff[i].SetActive(!((int)this.tabType == i));
    }

    this.gradeSortOn.SetActive(ascGrade);
    this.gradeSortOff.SetActive(!ascGrade);
    this.levelSortOn.SetActive(ascLevel);
    this.levelSortOff.SetActive(!ascLevel);
  }

  public void SetOccupationData(OccupationUserInfo data)
  {
    this.data = data;
  }

  public void InvalidateHeroList(System.Action callBack = null)
  {
    Init();

    // The list is built inside the load callback, after the server data arrives. infoLab shows
    // only when no hero remains after filtering.
    HeroDataHelper.Instance.LoadServerData(() =>
    {
      this.SetHeroList();

      this.ItemList.Init();

      infoLab.enabled = HeroList.Count == 0;

      if (callBack != null)
        callBack();
    });
  }

  private void SetHeroList()
  {
    tabType = OccupationTab.Hero;

    InvalidateTab();

    ItemList.OnUpdateItem = OnUpdateHeroItem;
    ItemList.OnGetItemCount = OnGetHeroItemCount;

    // 소유중인 Hero들
    UnitSetData myHeroSet = HeroOccupationDataHelper.Instance.GetHeroOccupationSet(this.data.balanceType, this.data.chapterNum);

    HeroList = HeroDataHelper.Instance.GetOccupationList(this.data.balanceType, this.data.chapterNum);

    // 출전중인 영웅 Remove
    for (int i = 0; i < 3; i++)
    {
      var h = HeroDataHelper.Instance.GetHero(myHeroSet.heros[i]);
      if (h != null && HeroList.Contains(h))
        HeroList.Remove(h);
    }

    HeroList.Sort(new HeroSortByValue(byLevel, ascLevel, ascGrade));

    // The hero tab shows the filtered count against the maximum, while the pet tab shows
    // PetDataHelper's total count.
    tabCount.text = string.Format("{0}/{1}",
      HeroList.Count, HeroDataHelper.Instance.MaxCount);
  }

  public void HeroRefrash()
  {
    this.SetHeroList();

    // Sixteen or more items refresh the existing list; fewer items rebuild it with Init.
    if (ItemList.OnGetItemCount() >= 16)
      this.ItemList.Refresh();
    else
      this.ItemList.Init();
  }

  public void OnUpdateHeroItem(int index, GameObject go)
  {
    Hero h = this.HeroList[index];
    UnitIcon icon = go.GetComponent<UnitIcon>();

    icon.SetHeroIcon(h);
  }

  public int OnGetHeroItemCount()
  {
    return this.HeroList.Count;
  }

  public void InvalidatePetList()
  {
    Init();

    PetDataHelper.Instance.LoadServerData(() =>
    {
      this.SetPetList();

      this.ItemList.Init();

      infoLab.enabled = false;
    });
  }

  private void SetPetList(bool ignoreEquip = false)
  {
    ItemList.OnUpdateItem = OnUpdatePetItem;
    ItemList.OnGetItemCount = OnGetPetItemCount;

    tabType = OccupationTab.Pet;

    InvalidateTab();

    UnitSetData myHeroSet = HeroOccupationDataHelper.Instance.GetHeroOccupationSet(this.data.balanceType, this.data.chapterNum);

    PetList = PetDataHelper.Instance.GetOccupationList(this.type);

    // The set has a single pet slot, so at most one pet is removed.
    var p = PetDataHelper.Instance.GetPet(myHeroSet.pet);
    if (p != null && PetList.Contains(p))
      PetList.Remove(p);

    PetList.Sort(new PetSortByValue(ascGrade));

    tabCount.text = string.Format("{0}/{1}",
      PetDataHelper.Instance.Count, PetDataHelper.Instance.MaxCount);
  }

  public void OnUpdatePetItem(int index, GameObject go)
  {
    Pet p = this.PetList[index];
    UnitIcon icon = go.GetComponent<UnitIcon>();

    icon.SetPetIcon(p);
  }

  public int OnGetPetItemCount()
  {
    return this.PetList.Count;
  }

  /// <summary>
  /// Each press flips the direction and reloads the current tab from the server.
  /// </summary>
  public void LevelSortButton()
  {
    byLevel = true;
    ascLevel = !ascLevel;

    if (tabType == OccupationTab.Hero)
      InvalidateHeroList();
    else
      InvalidatePetList();
  }

  public void GradeSortButton()
  {
    byLevel = false;
    ascGrade = !ascGrade;

    if (tabType == OccupationTab.Hero)
      InvalidateHeroList();
    else
      InvalidatePetList();
  }
}
