/*
 * One row in the inventory equipment list. RenewSlot binds children once, stores the equipment and
 * redraws the icon, the name with an equipped marker, the stat lines, the upgrade or evolution
 * button chosen by strength, the owning hero's portrait with its adventure mask, and the new
 * badge. The button handlers open popups or windows for this equipment, jump to the owning hero's
 * equip slot, or unequip the item after a confirmation and then refresh the inventory window.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace UI.Helper
{
	public class InventoryInfoHelper : MonoBehaviour
	{
	
		private UILabel[] statLab = new UILabel[3];

		private bool init;

		private Equipment data;

		private EquipmentIconHelper iconHelper;

		private UILabel nameLab;

		private UISprite newSpr;

		private GameObject upgradeBtnObj;

		private GameObject evolutionBtnObj;

		private GameObject unEquipBtnObj;

		private GameObject heroObj;

		private UISprite heroBackSpr;

		private UITexture heroIconTex;

		private GameObject advantureMaskObj;

		private LocalizeHelper localHelper;

		private void Init()
		{
			if (this.init)
			{
				return;
			}
			this.init = true;
			Transform transform = base.transform;
			this.iconHelper = transform.Find("Icon").GetComponent<EquipmentIconHelper>();
			this.nameLab = transform.Find("Name").GetComponent<UILabel>();
			// statLab has 3 entries, so this reads children Stat/0 to Stat/2.
			for (int i = 0; i < this.statLab.Length; i++)
			{
				this.statLab[i] = transform.Find(string.Format("Stat/{0}", i)).GetComponent<UILabel>();
			}
			this.upgradeBtnObj = transform.Find("UpgradeBtn").gameObject;
			this.evolutionBtnObj = transform.Find("EvolutionBtn").gameObject;
			this.unEquipBtnObj = transform.Find("UnEquipBtn").gameObject;
			this.heroObj = transform.Find("Hero").gameObject;
			this.heroBackSpr = transform.Find("Hero/Back").GetComponent<UISprite>();
			this.heroIconTex = transform.Find("Hero/Icon").GetComponent<UITexture>();
			this.newSpr = transform.Find("New").GetComponent<UISprite>();
			this.advantureMaskObj = transform.Find("AdvantureMask").gameObject;
			this.localHelper = base.GetComponent<LocalizeHelper>();
			// Localization runs only once, on the first bind.
			this.localHelper.Localize();
		}

		public void RenewSlot(Equipment e)
		{
			this.Init();
			this.data = e;
			this.Invalidate();
		}

		private void Invalidate()
		{
			this.iconHelper.Invalidate(this.data);
			if (this.data.isEquip)
			{
				// For equipped items, word 0 of this row's LocalizeHelper is added after the name
				// in a second color.
				this.nameLab.text = string.Format("[FFD9B2]{0}[-] [FFD400]({1})[-]", LocalizationData.Instance.GetWord(this.data.Data.nameCode), this.localHelper.GetWord(0));
			}
			else
			{
				this.nameLab.text = string.Format("[FFD9B2]{0}[-]", LocalizationData.Instance.GetWord(this.data.Data.nameCode));
			}
			for (int i = 0; i < this.statLab.Length; i++)
			{
				if (this.data.statOptions[i] != Script.Data.Enum.E_StatType.Non)
				{
					this.statLab[i].text = Globals.ToStringFromStat(this.data.statOptions[i], this.data, i);
				}
				else
				{
					this.statLab[i].text = string.Empty;
				}
			}
			// Strength below 5 shows upgrade and exactly 5 shows evolution: +3 gives upgrade, +5
			// gives evolution, and anything above 5 shows neither.
			this.upgradeBtnObj.SetActive(this.data.curStrength < 5);
			this.evolutionBtnObj.SetActive(this.data.curStrength == 5);
			if (this.data.isEquip)
			{
				this.unEquipBtnObj.SetActive(true);
				this.heroObj.SetActive(true);
				// The portrait and mask use the hero found by the equipment's HeroId.
				Hero hero = HeroDataHelper.Instance.GetHero(this.data.HeroId);
				this.heroBackSpr.GradeBackIcon((int)hero.curGrade);
				this.heroIconTex.ItemIcon((int)hero.ID);
				this.advantureMaskObj.SetActive(hero.IsAdventure);
			}
			else
			{
				this.unEquipBtnObj.SetActive(false);
				this.heroObj.SetActive(false);
				this.advantureMaskObj.SetActive(false);
			}
			this.newSpr.enabled = this.data.isNew;
		}

		public void SetButtonClick()
		{
			BaseUIManager<PopupUIManager>.Instance.setEquipWindow.ShowPopup(null, this.data);
		}

		public void UpgradeButtonClick()
		{
			BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.ShowWindow(this.data);
		}

		public void EvolutionButtonClick()
		{
			BaseUIManager<PopupUIManager>.Instance.equipSynthesisWindow.ShowPopup(this.data);
		}

		public void DecomposeButtonClick()
		{
			BaseUIManager<PopupUIManager>.Instance.dissolveWindow.ShowPopup(this.data);
		}

		/// <summary>
		/// Goes back one UI first, then sets the hero, fills the page list with all heroes sorted
		/// by GradeUp, and finally opens the equip slot named by the part enum's number as a
		/// string.
		/// </summary>
		public void HeroIconButtonClick()
		{
			GameManager.Instance.BackUI(true);
			BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(HeroDataHelper.Instance.GetHero(this.data.HeroId), false);
			System.Collections.Generic.List<Hero> heroFillter = HeroDataHelper.Instance.GetHeroFillter(Sort.GradeUp, ClassFillter.All, ElementFillter.All, false);
			BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetPageList(heroFillter, WindowType.HeroSelection_Activity);
			BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.EquipSlotButtonClick(((int)this.data.Data.Parts).ToString());
		}

		public void UnEquipButtonClick()
		{
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(string.Empty, LocalizationData.Instance.GetWord(85340), UIWidget.Pivot.Center, delegate(bool isYes)
			{
				if (isYes)
				{
					Hero hero = HeroDataHelper.Instance.GetHero(this.data.HeroId);
					// The fight point is saved before the unequip request; ShowFightPointChange
					// runs in the completion callback, after the inventory window is renewed.
					GameDataManager.Instance.SaveBeforeFightPoint(false);
					EquipmentDataHelper.Instance.UnequipEquipment(hero, this.data, delegate
					{
						BaseUIManager<InventoryUIManager>.Instance.inventoryWindow.RenewWindow();
						GameDataManager.Instance.ShowFightPointChange(true, false);
					});
				}
			}, 0, false, string.Empty);
		}
	}
}
