/*
 * Fills a CUIListView with either heroes or pets, filtered by unitListType and sorted by grade or
 * level. HeroInit and PetInit load server data, then rebuild the backing list and point the view's
 * item and count callbacks at the matching methods, so the view reads whichever list was built
 * last. The isHero flag, byLevel and the two ascending flags persist across rebuilds; the sort
 * buttons flip them and rebuild. The static refresh events let other code rebuild every enabled
 * list that subscribed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitList : MonoBehaviour {
	/// <summary>
	/// Lets HeroInit and PetInit run Awake themselves when they are called before Unity has
	/// awakened the object, so the tab and sort references exist first.
	/// </summary>
	private bool isAwake;
	public UnitLists unitListType;
	public bool haveTab = true;
	public bool haveSort = true;
	private List<Hero> _HeroList = new List<Hero>();
	public CUIListView ItemList;
	private List<KeyValuePair<int, Pet>> _PetList = new List<KeyValuePair<int, Pet>>();
	/// <summary>
	/// Index 0 is the hero tab and index 1 the pet tab, found under the children "TabButton/0" and
	/// "TabButton/1".
	/// </summary>
	private UI.Helper.TabButtonHelper[] tabButton = new UI.Helper.TabButtonHelper[2];
	private UILabel[] tabButtonLab = new UILabel[2];
	private bool isHero = true;
	private LocalizeHelper localHelper;
	private bool ascGrade = true;
	private UISprite gradeSortOnSpr;
	private bool ascLevel = true;
	private UISprite levelSortOnSpr;
	/// <summary>
	/// Static, so one invocation reaches every subscribed UnitList instance at once.
	/// </summary>
	public static System.Action HeroRefrashEvent = null;
	public static System.Action PetRefrashEvent;
	/// <summary>
	/// Chooses the sort key passed to the sorters: true sorts by level, false by grade; only the
	/// sort buttons change it.
	/// </summary>
	private bool byLevel;

	private void Awake() {
		isAwake = true;
		if(haveTab) {
			for (int i=0;i<2;i++) {
				tabButton[i] = transform.Find(string.Format("TabButton/{0}",i)).GetComponent<UI.Helper.TabButtonHelper>();
				tabButtonLab[i] = transform.Find(string.Format("TabButton/{0}/Label",i)).GetComponent<UILabel>();
			}
		}
		if(haveSort) {
			gradeSortOnSpr = transform.Find("SortGrade/On").GetComponent<UISprite>();
			levelSortOnSpr = transform.Find("SortLevel/On").GetComponent<UISprite>();
		}
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
	void OnEnable() {
		// Consolidation and Synthesis lists never subscribe, so they change only through explicit
		// init calls; OnDisable mirrors this test so handlers are removed from the static events
		// while the object is disabled.
		if(unitListType != UnitLists.Consolidation && unitListType != UnitLists.Synthesis) {
			HeroRefrashEvent += HeroRefrash;
			PetRefrashEvent += PetRefrash;
		}
	}
	void OnDisable() {
		if(unitListType != UnitLists.Consolidation && unitListType != UnitLists.Synthesis) {
			HeroRefrashEvent -= HeroRefrash;
			PetRefrashEvent -= PetRefrash;
		}
	}
	private void InvalidateTab() {
		if(haveTab == false) return;
		tabButton[0].Enable(isHero);
		tabButton[1].Enable(!isHero);
		// Each "On" sprite is shown while its sort direction is ascending.
		gradeSortOnSpr.enabled = ascGrade;
		levelSortOnSpr.enabled = ascLevel;
	}
	public void HeroInit(bool ignoreEquip = false, System.Action callBack = null) {
		if(isAwake == false) {
			Awake();
		}
		// The list is rebuilt only inside the load callback, and ItemList.Init runs after
		// SetHeroList so the count callback already returns the new count.
		HeroDataHelper.Instance.LoadServerData(()=>{
			SetHeroList(ignoreEquip);
			ItemList.Init(true);
		});
	}
	private void SetHeroList(bool ignoreEquip = false) {
		ItemList.OnUpdateItem = this.OnUpdateHeroItem;
		ItemList.OnGetItemCount = this.OnGetHeroItemCount;
		// These list types force the hero tab to be the active one.
		if(unitListType == UnitLists.Seat3 || unitListType == UnitLists.Seat6 || unitListType == UnitLists.CombiHero
		   || unitListType == UnitLists.GuildHero || unitListType == UnitLists.Dispatch || unitListType == UnitLists.Training) {
			isHero = true;
			InvalidateTab();
		}
		_HeroList.Clear();
		foreach(var item in HeroDataHelper.Instance.GetHeroDic()) {
			// Heroes flagged isEquipCollection are always left out; equipped heroes are left out
			// only when ignoreEquip is true.
			if(item.Value.isEquipCollection == true) continue;
			if(ignoreEquip && item.Value.isEquip == true) continue;
			// Consolidation excludes the hero currently selected in the hero selection window,
			// plus equipped, leader and non-idle heroes.
			if(unitListType == UnitLists.Consolidation) {
				if(item.Value.NetID == BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.NetID) continue;
				if(item.Value.isEquip == true) continue;
				if(item.Value.isLeaderOn == true) continue;
				if(item.Value.adventureType != Adventurer.AdventureType.Idle) continue;
			}
			else if(unitListType == UnitLists.Synthesis || unitListType == UnitLists.Evolution) {
				if(item.Value.NetID == BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.NetID) continue;
				if(item.Value.isEquip == true) continue;
				if(item.Value.isLeaderOn == true) continue;
				if(item.Value.curGrade != BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.curGrade) continue;
				if(item.Value.isMaxLevel == false) continue;
				if((int)item.Value.curStrength != 5) continue;
				if(item.Value.adventureType != Adventurer.AdventureType.Idle) continue;
			}
			else if(unitListType == UnitLists.CombiHero) {
				if(item.Value.isEquip == true) continue;
				if(item.Value.isLeaderOn == true) continue;
				if(item.Value.adventureType != Adventurer.AdventureType.Idle) continue;
			}
			else if(unitListType == UnitLists.Dispatch) {
				if(item.Value.isEquip == true) continue;
				if(item.Value.isLeaderOn == true) continue;
				if(item.Value.adventureType != Adventurer.AdventureType.Idle) continue;
			}
			else if(unitListType == UnitLists.Training) {
				// Heroes with curTranscend below 3 are skipped, so 2 is excluded and 3 is kept.
				if(item.Value.curTranscend < 3) continue;
				if(item.Value.adventureType != Adventurer.AdventureType.Idle) continue;
			}
			_HeroList.Add(item.Value);
		}
		// Evolution stones are appended before sorting so they sort together with the real heroes.
		SetEvolutionHero();
		HeroSortByValue sorter = new HeroSortByValue(byLevel, ascLevel, ascGrade);
		_HeroList.Sort(sorter);
		if(haveTab == true) {
			// Labels read "word(count/max)", e.g. 12 heroes with a maximum of 50 give
			// "word(12/50)"; the hero count is the filtered list, while the pet count comes from
			// PetDataHelper.
			tabButtonLab[0].text = string.Format("{0}({1}/{2})",localHelper.GetWord(0),_HeroList.Count,HeroDataHelper.Instance.MaxCount);
			tabButtonLab[1].text = string.Format("{0}({1}/{2})",localHelper.GetWord(1),PetDataHelper.Instance.Count,PetDataHelper.Instance.MaxCount);
		}
	}
	/// <summary>
	/// For Synthesis and Evolution, adds one placeholder Hero per owned evolution stone of the
	/// selected hero's grade; e.g. grade 3 with four Grade3 stones adds four heroes with the
	/// stone's ID, grade 3 and level 0. Grades outside 1 to 5 add nothing.
	/// </summary>
	private void SetEvolutionHero() {
		if(unitListType == UnitLists.Synthesis || unitListType == UnitLists.Evolution) {
			if(BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.curGrade == 1) {
				ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, (int)eStone.Grade1);
				int count = data.GetItemCount();
				for(int i = 0; i < count; i++) {
					Hero hero = new Hero();
					hero.ID = data.ID;
					hero.curGrade = 1;
					hero.curLevel = 0;
					hero.Data = new HeroInfoData();
					hero.Data.nameCode = data.ID;
					_HeroList.Add(hero);
				}
			}
			else if(BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.curGrade == 2) {
				ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, (int)eStone.Grade2);
				int count = data.GetItemCount();
				for(int i = 0; i < count; i++) {
					Hero hero = new Hero();
					hero.ID = data.ID;
					hero.curGrade = 2;
					hero.curLevel = 0;
					hero.Data = new HeroInfoData();
					hero.Data.nameCode = data.ID;
					_HeroList.Add(hero);
				}
			}
			else if(BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.curGrade == 3) {
				ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, (int)eStone.Grade3);
				int count = data.GetItemCount();
				for(int i = 0; i < count; i++) {
					Hero hero = new Hero();
					hero.ID = data.ID;
					hero.curGrade = 3;
					hero.curLevel = 0;
					hero.Data = new HeroInfoData();
					hero.Data.nameCode = data.ID;
					_HeroList.Add(hero);
				}
			}
			else if(BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.curGrade == 4) {
				ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, (int)eStone.Grade4);
				int count = data.GetItemCount();
				for(int i = 0; i < count; i++) {
					Hero hero = new Hero();
					hero.ID = data.ID;
					hero.curGrade = 4;
					hero.curLevel = 0;
					hero.Data = new HeroInfoData();
					hero.Data.nameCode = data.ID;
					_HeroList.Add(hero);
				}
			}
			else if(BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.curGrade == 5) {
				ItemInfoData data = ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, (int)eStone.Grade5);
				int count = data.GetItemCount();
				for(int i = 0; i < count; i++) {
					Hero hero = new Hero();
					hero.ID = data.ID;
					hero.curGrade = 5;
					hero.curLevel = 0;
					hero.Data = new HeroInfoData();
					hero.Data.nameCode = data.ID;
					_HeroList.Add(hero);
				}
			}
		}
	}
	public void HeroRefrash() {
		// Does nothing while the pet tab is shown.
		if(isHero == false) return;
		SetHeroList(false);
		// With 16 or more items the view is refreshed in place, otherwise reinitialized; e.g. 20
		// heroes call Refresh and 10 call Init(true).
		if(ItemList.OnGetItemCount() >= 16) {
			ItemList.Refresh();
		}
		else {
			ItemList.Init(true);
		}
	}
	public void OnUpdateHeroItem(int index,GameObject go) {
		// The index comes from the view and stays below the count returned by OnGetHeroItemCount.
		Hero hero = _HeroList[index];
		UnitIcon item = go.GetComponent<UnitIcon>();
		item.SetHeroIcon(hero);
	}
	public int OnGetHeroItemCount() {
		return _HeroList.Count;
	}
	public void PetInit(bool ignoreEquip = false) {
		if(isAwake == false) {
			Awake();
		}
		PetDataHelper.Instance.LoadServerData(()=>{
			SetPetList(ignoreEquip);
			ItemList.Init(true);
		});
	}
	private void SetPetList(bool ignoreEquip = false) {
		ItemList.OnUpdateItem = this.OnUpdatePetItem;
		ItemList.OnGetItemCount = this.OnGetPetItemCount;
		// Building the pet list always switches the tab state to pets.
		isHero = false;
		InvalidateTab();
		_PetList.Clear();
		foreach(var item in PetDataHelper.Instance.GetPetDic()) {
			if(ignoreEquip && item.Value.isEquip == true) continue;
			// Consolidation excludes the pet selected in the pet selection window and equipped
			// pets.
			if(unitListType == UnitLists.Consolidation) {
				if(item.Value.NetID == BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.pet.NetID) continue;
				if(item.Value.isEquip == true) continue;
			}
			else if(unitListType == UnitLists.Synthesis || unitListType == UnitLists.Evolution) {
				if(item.Value.NetID == BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.pet.NetID) continue;
				if(item.Value.isEquip == true) continue;
				if(item.Value.curGrade != BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.pet.curGrade) continue;
			}
			// The whole key-value pair is stored; OnUpdatePetItem reads only its Value.
			_PetList.Add(item);
		}
		PetSort sorter = new PetSort(byLevel, ascLevel, ascGrade);
		_PetList.Sort(sorter);
		if(haveTab == true) {
			// The hero count here is from the last hero build, so it reflects that build's
			// filters.
			tabButtonLab[0].text = string.Format("{0}({1}/{2})",localHelper.GetWord(0),_HeroList.Count,HeroDataHelper.Instance.MaxCount);
			tabButtonLab[1].text = string.Format("{0}({1}/{2})",localHelper.GetWord(1),_PetList.Count,PetDataHelper.Instance.MaxCount);
		}
	}
	public void PetRefrash() {
		SetPetList(false);
		// Pets use a threshold of 10: 12 pets call Refresh, 8 call Init(true).
		if(ItemList.OnGetItemCount() >= 10) {
			ItemList.Refresh();
		}
		else {
			ItemList.Init(true);
		}
	}
	public void OnUpdatePetItem(int index,GameObject go) {
		Pet pet = _PetList[index].Value;
		UnitIcon item = go.GetComponent<UnitIcon>();
		item.SetPetIcon(pet);
	}
	public int OnGetPetItemCount() {
		return _PetList.Count;
	}
	/// <summary>
	/// Switches to grade sorting and toggles its direction, clearing the Seat3 window's new hero
	/// first when that manager exists, then reloads the tab currently shown; the level direction is
	/// kept.
	/// </summary>
	public void GradeSortButton() {
		if(haveSort == false) return;
		if(BaseUIManager<Seat3UIManeger>.IsInstance) BaseUIManager<Seat3UIManeger>.Instance.seatWindow.RemoveNewHero();
		byLevel = false;
		ascGrade = !ascGrade;
		if(isHero == true) {
			HeroInit();
		}
		else {
			PetInit();
		}
	}
	/// <summary>
	/// Same flow as GradeSortButton, but selects level sorting and toggles the level direction.
	/// </summary>
	public void LevelSortButton() {
		if(haveSort == false) return;
		if(BaseUIManager<Seat3UIManeger>.IsInstance) BaseUIManager<Seat3UIManeger>.Instance.seatWindow.RemoveNewHero();
		byLevel = true;
		ascLevel = !ascLevel;
		if(isHero == true) {
			HeroInit();
		}
		else {
			PetInit();
		}
	}
	/// <summary>
	/// Reloads server data and rebuilds whichever tab is currently shown.
	/// </summary>
	public void InvalidateList() {
		if(isHero == true) {
			HeroInit();
		}
		else {
			PetInit();
		}
	}
}
