/*
 * Popup that shows one piece of equipment and evolves it for evolution stones. ShowPopup
 * initialises lazily, registers CloseEvent for the back stack and draws stone count against cost.
 * EvolutionButtonClick sends the request, then compares the grade before and after: a higher grade
 * shows the evolution result and, once that is closed, refreshes the open inventory and hero
 * views; otherwise a message shows and the popup redraws.
 */
using System;
using Script.Data.Enum;
using UnityEngine;

public class EquipSynthesisWindow : MonoBehaviour
{
	private bool init;

	private Equipment data;

	private UI.Helper.EquipmentIconHelper iconHelper;

	private UILabel nameLab;

	private UIGrid statGrid;

	private UILabel[] statLab = new UILabel[3];

	private UILabel countLab;

	private LocalizeHelper localHelper;

	private GameObject evolutionBtnMaskObj;

	/// <summary>
	/// Runs once; later calls return at once because of the init flag.
	/// </summary>
	public void Init()
	{
		if (this.init)
		{
			return;
		}
		this.init = true;
		Transform transform = base.transform;
		this.iconHelper = transform.Find("Icon").GetComponent<UI.Helper.EquipmentIconHelper>();
		this.nameLab = transform.Find("Name").GetComponent<UILabel>();
		this.statGrid = transform.Find("Stat").GetComponent<UIGrid>();
		for (int i = 0; i < 3; i++)
		{
			this.statLab[i] = transform.Find(string.Format("Stat/{0}", i)).GetComponent<UILabel>();
		}
		this.countLab = transform.Find("Inner2/Count").GetComponent<UILabel>();
		this.evolutionBtnMaskObj = transform.Find("EvolutionBtn/Button/Mask").gameObject;
		this.localHelper = base.GetComponent<LocalizeHelper>();
	}

	public void ShowPopup(Equipment e)
	{
		SoundManager.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
		this.Init();
		GameManager.Instance.AddUI(new Action(this.CloseEvent), false);
		base.gameObject.SetActive(true);
		// Localized on every show, since the name label uses word 0 for the equipped tag.
		this.localHelper.Localize();
		this.data = e;
		this.Invalidate();
	}

	public void HidePopup()
	{
		GameManager.Instance.BackUI(true);
	}

	private void Invalidate()
	{
		this.iconHelper.Invalidate(this.data);
		if (this.data.isEquip)
		{
			this.nameLab.text = string.Format("[FFD9B2]{0}[-] [FFD400]({1})[-]", LocalizationData.Instance.GetWord(this.data.Data.nameCode), this.localHelper.GetWord(0));
		}
		else
		{
			this.nameLab.text = string.Format("[FFD9B2]{0}[-]", LocalizationData.Instance.GetWord(this.data.Data.nameCode));
		}
		// Stat labels with no option are hidden and the grid is repositioned so the shown rows
		// close up.
		for (int i = 0; i < this.statLab.Length; i++)
		{
			if (this.data.statOptions[i] != E_StatType.None)
			{
				this.statLab[i].gameObject.SetActive(true);
				this.statLab[i].text = Globals.ToStringFromStat(this.data.statOptions[i], this.data, i);
			}
			else
			{
				this.statLab[i].gameObject.SetActive(false);
			}
		}
		this.statGrid.enabled = true;
		this.statGrid.Reposition();
		int itemByType = ItemDataHelper.Instance.GetItemByType(eItemType.EquipEvolutionStone, 0);
		int evolutionCoin = this.data.GetEvolutionCoin();
		// The button is masked and the count drawn red when stones are short or the grade is
		// already Max; e.g. 3 stones with cost 5 gives a red "3/5".
		if (itemByType < evolutionCoin || this.data.curGrade >= EquipGrade.Max)
		{
			this.evolutionBtnMaskObj.SetActive(true);
			this.countLab.text = string.Format("[FF2A00]{0}[-]/{1}", itemByType, evolutionCoin);
		}
		else
		{
			this.evolutionBtnMaskObj.SetActive(false);
			this.countLab.text = string.Format("[FFD400]{0}[-]/{1}", itemByType, evolutionCoin);
		}
	}

	private void CloseEvent()
	{
		base.gameObject.SetActive(false);
	}

	public void CloseButtonClick()
	{
		this.HidePopup();
	}

	public void EvolutionButtonClick()
	{
		if (this.data.curGrade == EquipGrade.Max)
		{
			return;
		}
		// Fight power is saved before the request so the change can be shown once evolution
		// finishes.
		GameDataManager.Instance.SaveBeforeFightPoint(false);
		Sfs2X.Entities.Data.SFSObject sendObject = Sfs2X.Entities.Data.SFSObject.NewInstance();
		sendObject.PutInt("1", (int)this.data.NetID);
		sendObject.PutBool("2", false);
		// Grade is captured before sending so the reply can tell if evolution raised it.
		int beforeGrade = (int)this.data.curGrade;
		Protocol.EquipEvolute.Send(sendObject, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
				gameUpdateData.Renew(false);
				MissionDataHelper.Instance.AddMission(MissionID.CompoundEquip, 1, false, false);
				// The evolved item is looked up again from the first equipment entry in the
				// update, because data may not point to the refreshed object.
				Equipment equipment = EquipmentDataHelper.Instance.GetEquipment(gameUpdateData.updateData.equipDatas[0].netId);
				int afterGrade = (int)equipment.curGrade;
				if (afterGrade > beforeGrade)
				{
					BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Evolution, equipment, (int)equipment.curGrade, delegate
					{
						BaseUIManager<PopupUIManager>.Instance.equipSynthesisWindow.HidePopup();
						if (BaseUIManager<InventoryUIManager>.IsInstance)
						{
							BaseUIManager<InventoryUIManager>.Instance.inventoryWindow.RenewWindow();
						}
						if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
						{
							HeroSelectionWindow heroSelectionWindow = BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow;
							heroSelectionWindow.SetHeroInfo(heroSelectionWindow.hero, false);
							heroSelectionWindow.equipInfoSlot.RenewSlot(E_EquipmentParts.None);
						}
						QuestDataHelper.Instance.AddQuestPoint(QuestType.EquipEvolution, 1, 0, false);
						GameDataManager.Instance.ShowFightPointChange(true, false);
						NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
					});
				}
				else
				{
					// No grade gain: show a message and redraw so the stone count reflects what
					// was spent.
					PopupData popupWord = LocalizationData.Instance.GetPopupWord(84955);
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(popupWord.info);
					this.Invalidate();
				}
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	public void ItemIconButtonClick()
	{
		// The shortcut window gets the stone item and whether stones are short of the cost.
		int itemByType = ItemDataHelper.Instance.GetItemByType(eItemType.EquipEvolutionStone, 0);
		int evolutionCoin = this.data.GetEvolutionCoin();
		BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.EquipEvolutionStone, 0), itemByType < evolutionCoin);
	}
}
