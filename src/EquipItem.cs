/*
 * One row in an equipment list, showing an item's icon, name and stats compared with what the
 * selected hero wears in the same part. SetEquipment sets which action its main button performs:
 * enhance, synthesize or nothing. The other buttons open popups or equip the item through the hero
 * selection window, and each of them clears new marks first.
 */
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class EquipItem : MonoBehaviour
{
	/// <summary>
	/// Action of the main button, chosen in SetEquipment from strength and grade.
	/// </summary>
	public enum EquipType
	{
		None,
		Consolidation,
		Synthesis
	}

	private bool isAwake;

	/// <summary>
	/// Item the selected hero wears in the same part; used as the baseline for stat gaps.
	/// </summary>
	private Equipment heroEquip;

	public Equipment equipment;

	private ItemIconHelper itemHelper;

	private UILabel itemName;

	private UILabel[] itemStat = new UILabel[3];

	private EquipItem.EquipType equipType;

	private UILabel buttonLab;

	private GameObject newObj;

	private GameObject setButtonObj;

	private LocalizeHelper localHelper;

	/// <summary>
	/// Guarded by isAwake so SetEquipment can run it early, before Unity calls Awake on an inactive
	/// object.
	/// </summary>
	private void Awake()
	{
		if (this.isAwake)
		{
			return;
		}
		this.isAwake = true;
		this.itemHelper = base.transform.Find("Slot").GetComponent<ItemIconHelper>();
		this.itemName = base.transform.Find("Info/name").GetComponent<UILabel>();
		this.itemStat[0] = base.transform.Find("Info/Stat/Stat 0").GetComponent<UILabel>();
		this.itemStat[1] = base.transform.Find("Info/Stat/Stat 1").GetComponent<UILabel>();
		this.itemStat[2] = base.transform.Find("Info/Stat/Stat 2").GetComponent<UILabel>();
		this.buttonLab = base.transform.Find("ConsolidationButton/Label").GetComponent<UILabel>();
		this.setButtonObj = base.transform.Find("SetButton").gameObject;
		this.newObj = base.transform.Find("New").gameObject;
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void SetEquipment(Equipment mEquipment, bool isEven)
	{
		if (!this.isAwake)
		{
			this.Awake();
		}
		// Needs the hero selection window to exist with a hero selected; the slot index is the
		// item's part.
		this.heroEquip = BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.equipment[(int)mEquipment.Data.Parts];
		this.equipment = mEquipment;
		this.itemHelper.Invalidate(this.equipment);
		this.itemName.text = LocalizationData.Instance.GetWord(this.equipment.Data.nameCode);
		// Below strength 5 the button enhances; at 5 it synthesizes unless the grade is already
		// Max, when it does nothing.
		if (this.equipment.curStrength == 5)
		{
			if (this.equipment.curGrade == EquipGrade.Max)
			{
				this.equipType = EquipItem.EquipType.None;
				this.buttonLab.text = this.localHelper.GetWord(2);
			}
			else
			{
				this.equipType = EquipItem.EquipType.Synthesis;
				this.buttonLab.text = this.localHelper.GetWord(1);
			}
		}
		else
		{
			this.equipType = EquipItem.EquipType.Consolidation;
			this.buttonLab.text = this.localHelper.GetWord(0);
		}
		// Set button appears only for parts ordered before Sub1 in the enum.
		this.setButtonObj.SetActive(this.equipment.Data.Parts < E_EquipmentParts.Sub1);
		this.ItemInfo();
		this.newObj.SetActive(mEquipment.isNew);
	}

	private void ItemInfo()
	{
		for (int i = 0; i < 3; i++)
		{
			// Stat slots with no option are cleared so old text from reused rows does not stay.
			if (this.equipment.statOptions[i] != E_StatType.None)
			{
				this.itemStat[i].text = Globals.ToStringFromStatGap(this.equipment.statOptions[i], this.equipment, i, this.heroEquip);
			}
			else
			{
				this.itemStat[i].text = string.Empty;
			}
		}
	}

	public void DissolveButton()
	{
		EquipmentDataHelper.Instance.RemoveNewMark();
		// Equipped items can't be dissolved or re-equipped from this row.
		if (this.equipment.isEquip)
		{
			return;
		}
		BaseUIManager<PopupUIManager>.Instance.dissolveWindow.ShowPopup(this.equipment);
	}

	public void EquipItemButton()
	{
		EquipmentDataHelper.Instance.RemoveNewMark();
		if (this.equipment.isEquip)
		{
			return;
		}
		BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetEquipItem(this.equipment);
	}

	public void ConsolidationButton()
	{
		if (Globals.tutorialClickEvent)
		{
			Globals.tutorialClickEvent = false;
		}
		EquipmentDataHelper.Instance.RemoveNewMark();
		if (this.equipType == EquipItem.EquipType.Consolidation)
		{
			// Hero selection is hidden only if its manager exists, then the enhancement window
			// opens for this item.
			if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
			{
				BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.HideWindow();
			}
			BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.ShowWindow(this.equipment);
		}
		else if (this.equipType == EquipItem.EquipType.Synthesis)
		{
			BaseUIManager<PopupUIManager>.Instance.equipSynthesisWindow.ShowPopup(this.equipment);
		}
	}

	public void SetButtonClick()
	{
		BaseUIManager<PopupUIManager>.Instance.setEquipWindow.ShowPopup(BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero, this.equipment);
	}
}
