/*
 * Shows a read-only detail popup for one of three targets (equipment, a summon item or a hero's
 * pieces) and, from it, sends the server requests to use items or combine hero pieces. Each
 * ShowWindow overload sets curType, stores its target in its own field and calls Invalidate_Stat,
 * which branches on curType to fill the shared labels and choose which buttons show. Equipment
 * strength is previewed on a deep copy, so the owned equipment is not changed. The use request
 * sends curCount, which the count buttons adjust and SetActive_Count resets to 1. Closing goes
 * through GameManager.BackUI, which uses the CloseEvent callback each ShowWindow registers.
 */
using System;
using Script.Data.Enum;
using UnityEngine;

public class EquipGuideBookWindow : MonoBehaviour
{
	/// <summary>
	/// Selects which branch Invalidate_Stat and the button handlers work on; only the field
	/// matching the current value is set by the last ShowWindow call.
	/// </summary>
	private enum TargetType
	{
		Equipment,
		Summon,
		HeroPiece
	}

	private UI.Helper.ItemIconHelper iconHelper;

	private UILabel nameLab;

	private UILabel strengthLab;

	private GameObject strengthObj;

	private UILabel[] statLab = new UILabel[3];

	private EquipGuideBookWindow.TargetType curType;

	private Equipment equip;

	/// <summary>
	/// Preview copy of equip; the strength arrow buttons change only this copy, so the owned
	/// equipment keeps its real strength.
	/// </summary>
	private Equipment tempEquip;

	private ItemInfoData item;

	private HeroInfoData hero;

	private GameObject okButtonObj;

	private GameObject obtainButtonObj;

	private GameObject useButtonObj;

	private GameObject pieceButtonObj;

	private GameObject pieceInfoObj;

	private UILabel pieceInfoLab;

	private GameObject countObj;

	private UILabel countLab;

	/// <summary>
	/// Number of items to use in one request, at least 1; reset to 1 each time SetActive_Count
	/// runs.
	/// </summary>
	private int curCount;

	private LocalizeHelper localHelper;

	/// <summary>
	/// Caches child widgets by hierarchy path, so renaming a child under "Window" breaks the lookup
	/// here.
	/// </summary>
	private void Awake()
	{
		Transform transform = base.transform.Find("Window");
		this.iconHelper = transform.Find("Slot").GetComponent<UI.Helper.ItemIconHelper>();
		this.nameLab = transform.Find("Name").GetComponent<UILabel>();
		this.statLab[0] = transform.Find("Stat1").GetComponent<UILabel>();
		this.statLab[1] = transform.Find("Stat2").GetComponent<UILabel>();
		this.statLab[2] = transform.Find("Stat3").GetComponent<UILabel>();
		this.strengthLab = transform.Find("Strength/Label").GetComponent<UILabel>();
		this.strengthObj = transform.Find("Strength").gameObject;
		this.okButtonObj = transform.Find("OkButton").gameObject;
		this.obtainButtonObj = transform.Find("ObtainButton").gameObject;
		this.useButtonObj = transform.Find("UseButton").gameObject;
		this.pieceButtonObj = transform.Find("PieceUseButton").gameObject;
		this.pieceInfoObj = transform.Find("PieceInfo").gameObject;
		this.pieceInfoLab = transform.Find("PieceInfo/Label").GetComponent<UILabel>();
		this.countObj = transform.Find("Count").gameObject;
		this.countLab = transform.Find("Count/Count").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	/// <summary>
	/// The equipment view hides every action button except OK and the count row; id and isOk are
	/// not read.
	/// </summary>
	public void ShowWindow(Equipment e, int id, bool isOk = false)
	{
		SoundManager.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
		GameManager.Instance.AddUI(new Action(this.CloseEvent), false);
		this.curType = EquipGuideBookWindow.TargetType.Equipment;
		this.equip = e;
		// Copied before Invalidate_Stat, which reads strength and grade from tempEquip.
		this.tempEquip = this.equip.DeepCopy();
		this.iconHelper.Invalidate(this.equip);
		this.Invalidate_Stat();
		this.obtainButtonObj.SetActive(false);
		this.useButtonObj.SetActive(false);
		this.pieceButtonObj.SetActive(false);
		this.pieceInfoObj.SetActive(false);
		this.SetActive_Count(false);
	}

	/// <summary>
	/// Summon view: the OK/Use choice is made later in Invalidate_Stat from the owned count.
	/// </summary>
	public void ShowWindow(ItemInfoData si, int id, bool isOk = false)
	{
		GameManager.Instance.AddUI(new Action(this.CloseEvent), false);
		this.curType = EquipGuideBookWindow.TargetType.Summon;
		this.item = si;
		this.iconHelper.Invalidate(this.item);
		this.Invalidate_Stat();
		this.obtainButtonObj.SetActive(false);
		this.pieceButtonObj.SetActive(false);
		this.pieceInfoObj.SetActive(false);
		// A summon ticket that yields one reward from tab 1 or 100 hides the count row; any other
		// item shows it with curCount reset to 1.
		if (si.item_type == eItemType.SummonTicket)
		{
			if (si.GuideBook_Num == 1)
			{
				if (si.GuideBook_Tab == 1 || si.GuideBook_Tab == 100)
				{
					this.SetActive_Count(false);
					return;
				}
			}
		}
		this.SetActive_Count(true);
	}

	/// <summary>
	/// Hero-piece view: the piece button and piece info are chosen in Invalidate_Stat from the
	/// owned piece count.
	/// </summary>
	public void ShowWindow(HeroInfoData h)
	{
		GameManager.Instance.AddUI(new Action(this.CloseEvent), false);
		this.curType = EquipGuideBookWindow.TargetType.HeroPiece;
		this.hero = h;
		this.iconHelper.Invalidate(this.hero);
		this.Invalidate_Stat();
		this.obtainButtonObj.SetActive(false);
		this.okButtonObj.SetActive(false);
		this.useButtonObj.SetActive(false);
		this.SetActive_Count(false);
	}

	/// <summary>
	/// Fills the name and stat labels for curType and toggles the buttons that depend on owned
	/// amounts, so it is called again after each server reply or strength change.
	/// </summary>
	private void Invalidate_Stat()
	{
		EquipGuideBookWindow.TargetType targetType = this.curType;
		if (targetType != EquipGuideBookWindow.TargetType.Equipment)
		{
			if (targetType != EquipGuideBookWindow.TargetType.Summon)
			{
				if (targetType == EquipGuideBookWindow.TargetType.HeroPiece)
				{
					this.nameLab.text = LocalizationData.Instance.GetWord(this.hero.index);
					this.strengthObj.SetActive(false);
					// Fight power is read from hero.tempHero().
					this.statLab[0].text = string.Format("{0} : {1}", this.localHelper.GetWord(3), this.hero.tempHero().FightPoint);
					this.statLab[1].enabled = true;
					this.statLab[1].text = string.Format("{0} + {1}", this.hero.eClass.GetBattleStyle(), this.hero.elementType.GetElement());
					int pieceCount = ItemDataHelper.Instance.GetItem(this.hero.index);
					// Combining needs at least pieceNum pieces; with 30 owned and pieceNum 50 the
					// info label reads 30/50 and the combine button stays hidden.
					if (pieceCount >= this.hero.pieceNum)
					{
						this.pieceButtonObj.SetActive(true);
						this.pieceInfoObj.SetActive(false);
					}
					else
					{
						this.pieceButtonObj.SetActive(false);
						this.pieceInfoObj.SetActive(true);
						this.pieceInfoLab.text = string.Format("[FFFFFF]{0}/{1}", pieceCount, this.hero.pieceNum);
					}
				}
			}
			else
			{
				this.nameLab.text = LocalizationData.Instance.GetWord(this.item.ID);
				this.strengthObj.SetActive(false);
				Word heroWord = LocalizationData.Instance.GetHeroWord(this.item.ID);
				this.statLab[0].text = ((heroWord != null) ? heroWord.info : string.Empty);
				this.statLab[1].enabled = true;
				this.statLab[1].text = string.Format("{0} : {1}", this.localHelper.GetWord(2), this.item.GetItemCount());
				this.statLab[2].enabled = false;
				// Owned items switch OK to Use; with none owned only OK shows.
				if (this.item.GetItemCount() > 0)
				{
					this.okButtonObj.SetActive(false);
					this.useButtonObj.SetActive(true);
				}
				else
				{
					this.okButtonObj.SetActive(true);
					this.useButtonObj.SetActive(false);
				}
			}
		}
		else
		{
			this.nameLab.text = LocalizationData.Instance.GetWord(this.equip.Data.nameCode);
			this.strengthObj.SetActive(true);
			// Strength and the stat range come from the preview copy, so they follow the arrow
			// buttons.
			this.strengthLab.text = string.Format("+{0}", this.tempEquip.curStrength);
			float minStat;
			float maxStat;
			CalcParamType.GetEquipStat(this.tempEquip.Data.basicOption, (int)this.tempEquip.curGrade, (int)this.tempEquip.curStrength, this.tempEquip.Data.basicBonusValue, out minStat, out maxStat);
			this.statLab[0].text = string.Format("[FFBF80FF]{0}[-] {1:0} ~ {2:0}", StatTypeExtensions.ToString(this.equip.Data.basicOption), minStat, maxStat);
			// Extra stat rows are shown by the real equipment's grade: the second from Rare up,
			// the third from Mythical up.
			this.statLab[1].enabled = (this.equip.curGrade >= EquipGrade.Rare);
			this.statLab[2].enabled = (this.equip.curGrade >= EquipGrade.Mythical);
		}
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	public void CloseButtonClick()
	{
		// Closes through the UI stack, which ends in CloseEvent.
		GameManager.Instance.BackUI(true);
	}

	/// <summary>
	/// Hides the window and destroys the guide book UI.
	/// </summary>
	private void CloseEvent()
	{
		this.HideWindow();
		BaseUIManager<EquipGuideBookUIManager>.Instance.DestoryUI();
	}

	public void UseButtonClick()
	{
		// AllItem and Hero tabs need space for one reward whatever curCount is; other summon
		// tickets need GuideBook_Num × curCount, e.g. 10 × 3 = 30 free slots. Other item types
		// send without a space check.
		if (Constant.ToEnum<RewardDataType>(this.item.GuideBook_Tab) == RewardDataType.AllItem || Constant.ToEnum<RewardDataType>(this.item.GuideBook_Tab) == RewardDataType.Hero)
		{
			if (!GameDataManager.Instance.CheckInvenSpace(Constant.ToEnum<RewardDataType>(this.item.GuideBook_Tab), 1, true))
			{
				return;
			}
		}
		else if (this.item.item_type == eItemType.SummonTicket && !GameDataManager.Instance.CheckInvenSpace(Constant.ToEnum<RewardDataType>(this.item.GuideBook_Tab), this.item.GuideBook_Num * this.curCount, true))
		{
			return;
		}
		// Request carries a type byte, the item ID and curCount.
		Sfs2X.Entities.Data.SFSObject sendObject = Sfs2X.Entities.Data.SFSObject.NewInstance();
		sendObject.PutByte("1", 5);
		sendObject.PutInt("2", this.item.ID);
		sendObject.PutInt("3", this.curCount);
		Protocol.CompleteItemPiece.Send(sendObject, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook, 1, false, false);
				MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook1, 1, true, false);
				// Applies the server's update data before rewards are counted for quests.
				GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), true);
				gameUpdateData.Renew(false);
				for (int i = 0; i < gameUpdateData.rewards.Length; i++)
				{
					RewardSimpleData rewardSimpleData = gameUpdateData.rewards[i];
					if (rewardSimpleData.type == RewardDataType.Hero)
					{
						QuestDataHelper.Instance.AddQuestPoint(QuestType.HeroSummon, 1, 0, false);
					}
					if (rewardSimpleData.type == RewardDataType.Equipment)
					{
						QuestDataHelper.Instance.AddQuestPoint(QuestType.EquipObtain, 1, 0, false);
					}
				}
				// Closes before showing results, so the reward popup appears after this window is
				// gone.
				this.CloseButtonClick();
				// A lone hero reward gets the single-hero obtain window after the inventory
				// refresh; any other reward set uses the generic reward popup.
				if (gameUpdateData.rewards[0].type == RewardDataType.Hero && gameUpdateData.rewards.Length == 1)
				{
					BaseUIManager<InvenUIManager>.Instance.window.Invaildate();
					BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Obtain, gameUpdateData.rewards[0].RewardHero, -1, null);
				}
				else
				{
					gameUpdateData.ShowRewardPopup(true, -1);
				}
				this.Invalidate_Stat();
			}
		});
	}

	public void HeroPieceButtonClick()
	{
		// Needs one free hero slot before sending.
		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1, true))
		{
			return;
		}
		// Request carries a type byte, the hero index and a count of 1, so one hero is made per
		// click.
		Sfs2X.Entities.Data.SFSObject sendObject = Sfs2X.Entities.Data.SFSObject.NewInstance();
		sendObject.PutByte("1", 2);
		sendObject.PutInt("2", this.hero.index);
		sendObject.PutInt("3", 1);
		Protocol.CompleteItemPiece.Send(sendObject, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook, 1, false, false);
				MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook1, 1, true, false);
				GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
				gameUpdateData.Renew(false);
				BaseUIManager<InvenUIManager>.Instance.window.Invaildate();
				int pieceCount = ItemDataHelper.Instance.GetItem(this.hero.index);
				// Once every piece is used up the window closes; otherwise it stays open and
				// Invalidate_Stat updates the piece counter.
				if (pieceCount == 0)
				{
					this.CloseButtonClick();
				}
				for (int i = 0; i < gameUpdateData.rewards.Length; i++)
				{
					RewardSimpleData rewardSimpleData = gameUpdateData.rewards[i];
					if (rewardSimpleData.type == RewardDataType.Hero)
					{
						BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Obtain, rewardSimpleData.RewardHero, -1, null);
						QuestDataHelper.Instance.AddQuestPoint(QuestType.HeroSummon, 1, 0, false);
					}
				}
				this.Invalidate_Stat();
			}
		});
	}

	public void HeroPieceInfoButtonClick()
	{
		BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(this.hero, false);
	}

	/// <summary>
	/// Lowers preview strength down to 0 and recomputes the copy's stats before redrawing.
	/// </summary>
	public void LeftButtonClick()
	{
		if (this.tempEquip.curStrength == 0)
		{
			return;
		}
		this.tempEquip.curStrength -= 1;
		this.tempEquip.RenewFinalStat();
		this.Invalidate_Stat();
	}

	/// <summary>
	/// Raises preview strength up to the cap of 5.
	/// </summary>
	public void RightButtonClick()
	{
		if (this.tempEquip.curStrength == 5)
		{
			return;
		}
		this.tempEquip.curStrength += 1;
		this.tempEquip.RenewFinalStat();
		this.Invalidate_Stat();
	}

	/// <summary>
	/// Jumps preview strength straight to 5.
	/// </summary>
	public void MaxRightButtonClick()
	{
		if (this.tempEquip.curStrength == 5)
		{
			return;
		}
		this.tempEquip.curStrength = 5;
		this.tempEquip.RenewFinalStat();
		this.Invalidate_Stat();
	}

	/// <summary>
	/// Resets curCount to 1 whether the row is shown or hidden, so a count left from an earlier
	/// item is never sent.
	/// </summary>
	private void SetActive_Count(bool active)
	{
		this.countObj.SetActive(active);
		this.curCount = 1;
		if (active)
		{
			this.Invalidate_Count();
		}
	}

	private void Invalidate_Count()
	{
		this.countLab.text = this.curCount.ToString();
	}

	public void MinusButtonClick()
	{
		if (this.curCount > 1)
		{
			this.curCount--;
		}
		this.Invalidate_Count();
	}

	/// <summary>
	/// Capped at the owned count, so curCount never goes past what can be used.
	/// </summary>
	public void PlusButtonClick()
	{
		int itemCount = this.item.GetItemCount();
		if (this.curCount < itemCount)
		{
			this.curCount++;
		}
		this.Invalidate_Count();
	}

	/// <summary>
	/// Sets curCount to the owned count, limited by free inventory space for equipment and pet
	/// tabs; e.g. 10 owned, equipment cap 100 with 97 held gives 3. With no free space the result
	/// is raised to 1.
	/// </summary>
	public void MaxButtonClick()
	{
		int freeSpace = 0;
		bool hasSpaceLimit = false;
		if (Constant.ToEnum<RewardDataType>(this.item.GuideBook_Tab) == RewardDataType.Equipment)
		{
			hasSpaceLimit = true;
			freeSpace = EquipmentDataHelper.Instance.MaxCount - EquipmentDataHelper.Instance.Count;
		}
		else if (Constant.ToEnum<RewardDataType>(this.item.GuideBook_Tab) == RewardDataType.Pet)
		{
			hasSpaceLimit = true;
			freeSpace = PetDataHelper.Instance.MaxCount - PetDataHelper.Instance.Count;
		}
		int count = this.item.GetItemCount();
		if (hasSpaceLimit)
		{
			count = Mathf.Min(count, freeSpace);
		}
		this.curCount = Mathf.Max(1, count);
		this.Invalidate_Count();
	}
}
