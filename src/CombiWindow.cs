/*
 * Shows combination buffs under three tabs, one per combination type. ShowWindow or TabButtonClick
 * sets the type, and InvaildateTab then switches the tab visuals, rebuilds combinationList from
 * CombinationBuffDataHelper for that type, and points the CUIListView at that type's row prefab,
 * row callback and scroll view. Only after the type's server data has loaded does it initialize
 * the list and refresh CombiList. The row callbacks and OnGetCount all read combinationList, so it
 * must be rebuilt before the list view is initialized. Closing goes through GameManager, and
 * CloseEvent hides the window and destroys the CombiUIManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Script.Data.Enum;
using UI.Helper;

public class CombiWindow : MonoBehaviour {
	public GameObject[] items;
	public GameObject[] listObj;
	public GameObject[] viewObj;

	public CUIListView ItemList;
	public CombiList combiList;

	/// <summary>
	/// Tab index i is shown as selected when i equals this value minus one, so the first tab
	/// corresponds to enum value 1.
	/// </summary>
	CombinationType type = CombinationType.Hero;
	GameObject[] tabOn = new GameObject[3];
	GameObject[] tabOff = new GameObject[3];
	GameObject[] tabBack = new GameObject[3];
	UILabel haveCntLab;
	UILabel petCountLab;
	/// <summary>
	/// Six labels whose slot order (HP, Att, Dex, Hit, Avoid, Speed) matches the buffValue slots
	/// summed in PetBuffInfoInvalidate.
	/// </summary>
	UILabel[] petbuffLab;
	/// <summary>
	/// Entries of the current type only; indices used by the list view rows refer to this list.
	/// </summary>
	List<CombinationBuff> combinationList = new List<CombinationBuff>();
	LocalizeHelper localHelper;

	public void Init()
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);

		for(int i = 0; i < 3; i++)
		{
			tabOn[i] = transform.Find(string.Format("TabButton/{0}/On", i)).gameObject;
			tabOff[i] = transform.Find(string.Format("TabButton/{0}/Off", i)).gameObject;
			tabBack[i] = transform.Find(string.Format("Background/{0}", i)).gameObject;
		}

		haveCntLab = transform.Find("CombiList/Count/Label").GetComponent<UILabel>();
		petCountLab = transform.Find("Seat/CollectionListPet/Info/Count").GetComponent<UILabel>();
		petbuffLab = new UILabel[6];
		for(int i = 0; i < petbuffLab.Length; i ++)
		{
			petbuffLab[i] = transform.Find(string.Format("Seat/CollectionListPet/Info/buff/{0}/val", i)).GetComponent<UILabel>();
		}
		// The count callback is set once because it always reads combinationList, while
		// OnUpdateItem is swapped per tab in InvaildateTab.
		ItemList.OnGetItemCount = OnGetCount;
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void ShowWindow(CombinationType _type = CombinationType.Hero)
	{
		// The key is set before the tutorial starts, so the collection tutorial is launched only
		// the first time the window opens on this device.
		if(!PlayerPrefs.HasKey("TUTORIAL_COLLECTION"))
		{
			PlayerPrefs.SetInt("TUTORIAL_COLLECTION", 1);
			TutorialUIManager.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Collection);	
		}
		gameObject.SetActive(true);
		GameManager.Instance.AddUI(CloseEvent);

		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

		type = _type;
		InvaildateTab();
	}

	public void InvaildateTab()
	{
		// For a type value of 2, only i = 1 gets its On and Background objects active, and the
		// other two tabs show Off.
		for(int i = 0; i < 3; i++)
		{
			tabOn[i].SetActive((i) == (int)type-1);
			tabOff[i].SetActive(!((i) == (int)type-1));
			tabBack[i].SetActive((i) == (int)type - 1);
		}

		combinationList.Clear();
		// Filtering happens synchronously here, before any server load, so OnGetCount is already
		// correct when the load callbacks run.
		foreach(var item in CombinationBuffDataHelper.Instance.combinationBuff)
		{
			if(item.Value.combinationType == type)combinationList.Add(item.Value);
		}

		// Hero and Equip share listObj[0] and viewObj[0] and differ only in row prefab and
		// callback, while Pet uses the second list object and scroll view.
		if(type == CombinationType.Hero)
		{
			listObj[0].SetActive(true);
			listObj[1].SetActive(false);
			ItemList.m_Item = items[0];
			ItemList.OnUpdateItem = OnUpdateItemHero;
			ItemList.m_ScrollView = viewObj[0];

			// List setup is deferred into the load callback so rows are built only after the hero
			// data is available.
			HeroDataHelper.Instance.LoadServerData(delegate(){
				ItemList.Init(true);
				combiList.HeroRefrash(false);
				countRefresh();
			});
		}
		else if(type == CombinationType.Equip)
		{
			listObj[0].SetActive(true);
			listObj[1].SetActive(false);
			ItemList.m_Item = items[1];
			ItemList.OnUpdateItem = OnUpdateItemEquip;
			ItemList.m_ScrollView = viewObj[0];

			EquipmentDataHelper.Instance.LoadServerData(delegate(){
				ItemList.Init(true);
				combiList.EquipRefrash(false);
				countRefresh();
			});
		}
		else if(type == CombinationType.Pet)
		{
			listObj[0].SetActive(false);
			listObj[1].SetActive(true);
			ItemList.m_Item = items[2];
			ItemList.OnUpdateItem = OnUpdateItemPet;
			ItemList.m_ScrollView = viewObj[1];

			PetDataHelper.Instance.LoadServerData(delegate(){
				ItemList.Init(true);
				combiList.PetRefrash(false);
				PetBuffInfoInvalidate();
				countRefresh();
			});
		}
	}

	/// <summary>
	/// Also called by name through Invoke in CombinationRefrash, so renaming it breaks that delayed
	/// refresh.
	/// </summary>
	void countRefresh()
	{
		if(type == CombinationType.Hero)
		{
			haveCntLab.text = combiList.OnGetHeroItemCount().ToString();
		}
		else if(type == CombinationType.Equip)
		{
			haveCntLab.text = combiList.OnGetHeroItemCountEquip().ToString();
		}
		else if(type == CombinationType.Pet)
		{
			haveCntLab.text = combiList.OnGetHeroItemCountPet().ToString();
		}
	}

	public void CombinationRefrash()
	{
		// With fewer than five entries the list is fully rebuilt, and otherwise the existing rows
		// are refreshed in place.
		if(OnGetCount() < 5)
			ItemList.Init(true);
		else
			ItemList.Refresh();

		if(type ==CombinationType.Hero)
		{
			combiList.HeroRefrash(true);
		}
		else if(type == CombinationType.Equip)
		{
			combiList.EquipRefrash(true);
		}
		else if(type == CombinationType.Pet)
		{
			combiList.PetRefrash(true);
			PetBuffInfoInvalidate();
		}

		// The count label updates half a second after the refresh rather than immediately.
		Invoke("countRefresh",0.5f );	
	}

	void PetBuffInfoInvalidate()
	{
		// Slots follow petbuffLab order; for example, two completed HP entries with values 10 and
		// 5 give buffValue[0] = 15.
		int[] buffValue = new int[6];
		int cnt=0;
		foreach(var item in combinationList)
		{
			// Completed entries count toward cnt even when their stat type matches none of the six
			// cases.
			if(item.isCompleted)
			{
				cnt ++;
				switch(item.buffType)
				{
				case E_StatType.HP:
					buffValue[0] += item.buffValue;
					break;
				case E_StatType.Att:
					buffValue[1] += item.buffValue;
					break;
				case E_StatType.Dex:
					buffValue[2] += item.buffValue;
					break;
				case E_StatType.Hit:
					buffValue[3] += item.buffValue;
					break;
				case E_StatType.Avoid:
					buffValue[4] += item.buffValue;
					break;
				case E_StatType.Speed:
					buffValue[5] += item.buffValue;
					break;

				}
			}
		}
		petbuffLab[0].text = E_StatType.HP.ToStringNotPer(buffValue[0]);
		petbuffLab[1].text = E_StatType.Att.ToStringNotPer(buffValue[1]);
		petbuffLab[2].text = E_StatType.Dex.ToStringNotPer(buffValue[2]);
		petbuffLab[3].text = E_StatType.Hit.ToStringNotPer(buffValue[3]);
		petbuffLab[4].text = E_StatType.Avoid.ToStringNotPer(buffValue[4]);
		petbuffLab[5].text = E_StatType.Speed.ToStringNotPer(buffValue[5]);

		// Shows completed over total, e.g. 3 completed of 8 gives "3 / 8" with the two parts in
		// different colors.
		petCountLab.text = string.Format("[FFAA00FF]{0}[-] [E5CFB8FF]/ {1}[-]",cnt, combinationList.Count);
	}

	#region CUIListView
	public void OnUpdateItemHero(int index, GameObject go) {

		CombinationBuff combi = combinationList[index];
		CollectionHelper combiHelper = go.GetComponent<CollectionHelper>();
		combiHelper.Init(combi);
	}
	public void OnUpdateItemEquip(int index, GameObject go) {
		CombinationBuff combi = combinationList[index];
		EquipCombinationHelper combiHelper = go.GetComponent<EquipCombinationHelper>();
		combiHelper.Init(combi);
	}
	public void OnUpdateItemPet(int index, GameObject go) {

		CombinationBuff combi = combinationList[index];
		CollectionIconHelper combiHelper = go.GetComponent<CollectionIconHelper>();
		combiHelper.Invalidate(combi, 0);
	}
	public int OnGetCount() {
		return combinationList.Count;
	}
	#endregion

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	public void CloseButtonClick()
	{
		GameManager.Instance.BackUI();
	}

	void CloseEvent()
	{
		HideWindow();
		BaseUIManager<CombiUIManager>.Instance.DestroyUI();
	}

	public void HelpButtonClick()
	{
		PopupUIManager.Instance.helpWindow.ShowPopup(73033);
	}

	public void SettingButtonClick(string _index)
	{
		// Leaves through GameManager without the default back handling, opens the seat window on
		// the chosen setting, then destroys this UI's manager.
		GameManager.Instance.BackUI(false);
		Seat3UIManeger.Instance.seatWindow.ShowUI(-1);
		Seat3UIManeger.Instance.seatWindow.SettingButton(_index);
		BaseUIManager<CombiUIManager>.Instance.DestroyUI();
	}

	public void FiveButtonClick()
	{
		GameManager.Instance.BackUI(false);
		Seat6UIManager.Instance.seat6Window.ShowUI();
		BaseUIManager<CombiUIManager>.Instance.DestroyUI();
	}

	public void TabButtonClick(string index)
	{
		// The tab string is zero-based, so "2" parses to 2 and plus one selects type value 3.
		CombinationType _type = Constant.ToEnum<CombinationType>(int.Parse(index)+1);
		// Clicking the already selected tab returns early, skipping the reload in InvaildateTab.
		if(type == _type)return;
		type = _type;
		InvaildateTab();
	}

	void OnDisable()
	{
		// Hiding this window refreshes the hero window's current tab, but only when a
		// HeroUIManager instance exists.
		if(HeroUIManager.IsInstance)
		{
			HeroUIManager.Instance.window.InvalidateCurTab();
		}
	}
}
