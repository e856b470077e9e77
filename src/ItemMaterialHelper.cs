/*
 * Drives one row in a list of equipment that can be fed as ingredients to the item open in the
 * consolidation window. RenewSlot binds child widgets once, stores the equipment and redraws it.
 * The select and cancel buttons set or clear the equipment's onIngredient flag, redraw, and then
 * add it to or remove it from the window. A selection is refused when five ingredients are already
 * picked, when the player lacks the coin, or when the picked ingredients already cover the exp
 * still missing. A strengthened item is added only after the player confirms.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data;
using Script.Data.Enum;
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;

public class ItemMaterialHelper : MonoBehaviour
{
	private bool init;

	private bool isIngredient;

	private Equipment cData;

	private Equipment data;

	private List<Equipment> _checkList;

	private UILabel[] statLab = new UILabel[3];

	private LocalizeHelper localHelper;

	private UILabel nameLab;

	private EquipmentIconHelper iconHelper;

	private GameObject selectBtnObj;

	private GameObject cancelBtnObj;

	private GameObject checkObj;

	private void Init()
	{
		if (this.init)
		{
			return;
		}
		this.init = true;
		Transform transform = base.transform;
		this.nameLab = transform.Find("Name").GetComponent<UILabel>();
		for (int i = 0; i < 3; i++)
		{
			this.statLab[i] = transform.Find(string.Format("Stat/{0}", i)).GetComponent<UILabel>();
		}
		this.iconHelper = transform.Find("Icon").GetComponent<EquipmentIconHelper>();
		this.selectBtnObj = transform.Find("SelectBtn").gameObject;
		this.cancelBtnObj = transform.Find("CancelBtn").gameObject;
		this.checkObj = transform.Find("Select").gameObject;
		// cData and _checkList are read from the window only on the first Init; _checkList holds
		// the window's list object itself, not a copy.
		this.cData = BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.data;
		this._checkList = BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.curIngredientList;
		this.localHelper = base.GetComponent<LocalizeHelper>();
		if (this.localHelper != null)
		{
			this.localHelper.Localize();
		}
	}

	public void RenewSlot(Equipment e, bool ingredient)
	{
		this.Init();
		this.data = e;
		this.isIngredient = ingredient;
		this.Invalidate();
	}

	private void Invalidate()
	{
		this.iconHelper.Invalidate(this.data);
		this.nameLab.text = string.Format("[FFD9B2]{0}[-]", LocalizationData.Instance.GetWord(this.data.Data.nameCode));
		for (int i = 0; i < this.statLab.Length; i++)
		{
			if (this.data.statOptions[i] != E_StatType.Non)
			{
				this.statLab[i].text = Globals.ToStringFromStat(this.data.statOptions[i], this.data, i);
			}
			else
			{
				this.statLab[i].text = string.Empty;
			}
		}
		// Only ingredient rows touch the select, cancel and check objects; other rows leave them
		// in whatever state they had.
		if (this.isIngredient)
		{
			this.selectBtnObj.SetActive(!this.data.onIngredient);
			this.cancelBtnObj.SetActive(this.data.onIngredient);
			this.checkObj.SetActive(this.data.onIngredient);
		}
	}

	private bool isMaxedExp()
	{
		// The exp cap is five times what one item of the target's grade yields. For example, 100
		// per step gives a cap of 500; with curExp 320, 180 remains, and two picked ingredients
		// worth 100 each (200) already reach it, so the result is true. Only items already in the
		// list are summed, not the one being selected.
		int expPerStep = BasisType.EQUIP_UPGRADE_GET_EXP.GetInt((int)this.cData.curGrade);
		int maxExp = expPerStep * 5;
		int curExp = (int)this.cData.curExp;
		int remainExp = maxExp - curExp;
		int ingredientExp = 0;
		using (List<Equipment>.Enumerator enumerator = this._checkList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Equipment current = enumerator.Current;
				ingredientExp += BasisType.EQUIP_UPGRADE_GET_EXP.GetInt((int)current.curGrade);
			}
		}
		return remainExp <= ingredientExp;
	}

	public void SelectButtonClick()
	{
		if (this._checkList.Count >= 5)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(84957);
			return;
		}
		// The cost is charged for the count after this pick: with 2 picked and a coin cost of 300,
		// at least 900 Shekel is needed.
		if (GameDataManager.Instance.GetGoodsPoint(GoodsPointType.Shekel) < this.data.GetConsolidationCoin() * (this._checkList.Count + 1))
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90342);
			return;
		}
		if (this.isMaxedExp())
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(84958);
			return;
		}
		// For a strengthened item, the flag and the window change only in the Yes callback, so
		// answering No leaves everything as it was.
		if (this.data.curStrength > 0)
		{
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(LocalizationData.Instance.GetWord(84959), LocalizationData.Instance.GetWord(84960), UIWidget.Pivot.Center, delegate(bool isYes)
			{
				if (isYes)
				{
					this.data.onIngredient = true;
					this.Invalidate();
					BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.AddEquipment(this.data);
				}
			}, 0, false, string.Empty);
			return;
		}
		this.data.onIngredient = true;
		this.Invalidate();
		BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.AddEquipment(this.data);
	}

	/// <summary>
	/// Cancel clears the flag and asks the window to remove the item without checking whether it
	/// was in the list.
	/// </summary>
	public void CancelButtonClick()
	{
		this.data.onIngredient = false;
		this.Invalidate();
		BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.RemoveEquipment(this.data);
	}
}
