/*
 * Shows a popup that raises one team buff by a level, either a class buff (teamType 1) or an
 * element buff, and sends the level-up request to the server. ShowPopup caches child references
 * once through Init, registers CloseEvent with GameManager and fills the view through SetInfo.
 * LevelUpButton checks max level, upgrade stone count and the Segel balance before sending. On
 * success it stores the level the server returns and calls SetInfo again with the effect flag.
 * Every button handler reads the data field, so ShowPopup must run first.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using Script.Data.Enum;

using Sfs2X.Entities.Data;

public class TeamBuffLevelUpWindow : MonoBehaviour
{
	/// <summary>
	/// Called with true from CloseEvent when the popup closes; it may be null.
	/// </summary>
	private Action<bool> CallBack;
	/// <summary>
	/// Three need-icon sprites each for the class and attribute layouts, filled from data.needId in
	/// SetInfo.
	/// </summary>
	private UISprite[] classIconSpr = new UISprite[3]; 
	private UISprite[] atrributSpr = new UISprite[3]; 
	private GameObject classObj;
	private GameObject atrributeObj;

	private UILabel titleLab;
	private UILabel infoLab;

	private TeamBuff data;

	private GameObject elementLevelupEffect;
	private GameObject classLevelupEffect;

	/// <summary>
	/// Shown over the upgrade button when the buff is at max level or the player lacks stones or
	/// Segel.
	/// </summary>
	private GameObject buttonMask;

	/// <summary>
	/// Slot 0 shows the upgrade stone cost against the owned count, and slot 1 shows the currency
	/// cost upgradePrice02.
	/// </summary>
	private GoodPointSlot[] goodPointSlot = new GoodPointSlot[2];

	private string[] classIconStr = new string[]{"battlestyle_icon_defence", "battlestyle_icon_support", "battlestyle_icon_attack1", "battlestyle_icon_attack2"};

	private string[] attributeIconStr = new string[]{"element_icon_fire2", "element_icon_water2", "element_icon_light2", "element_icon_nature2", "element_icon_dark2"};


	private LocalizeHelper localHelper;

	/// <summary>
	/// Item data for the two upgrade stone kinds, looked up once in Init; the one that matches
	/// teamType pays upgradePrice01.
	/// </summary>
	private ItemInfoData teambuffStoneClass;
	private ItemInfoData teambuffStoneAttribute;

	private bool isInit;

	private void Init()
	{
		// Child lookups run only once per instance, so ShowPopup can be called repeatedly.
		if (isInit)
		{
			return;
		}

		isInit = true;

		var tr = transform;

		classObj = tr.Find("Class").gameObject;

		atrributeObj = tr.Find("Atrribute").gameObject;

		for(int i = 0; i < 3; i++)
		{
			classIconSpr[i] = tr.Find("Class/Icon " + i).GetComponent<UISprite>();

			atrributSpr[i] = tr.Find("Atrribute/Icon " + i).GetComponent<UISprite>();
		}

		titleLab = tr.Find("Title").GetComponent<UILabel>();
		infoLab = tr.Find("Info").GetComponent<UILabel>();

		for (int i = 0; i < 2; i++)
		{
			goodPointSlot[i] = tr.Find("GoodPoint " + i).GetComponent<GoodPointSlot>();
		}

		elementLevelupEffect = tr.Find("ElementLevelUpEffect").gameObject;
		classLevelupEffect = tr.Find("ClassLevelUpEffect").gameObject;

		buttonMask = tr.Find("Button/UpgradeButton/Mask").gameObject;

		teambuffStoneClass = ItemDataHelper.Instance.GetItemData(eItemType.TeamBuffUpgradeStone, eTeamBuffUpgradeStone.Class.ToInt());
		teambuffStoneAttribute = ItemDataHelper.Instance.GetItemData(eItemType.TeamBuffUpgradeStone, eTeamBuffUpgradeStone.Attribute.ToInt());

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void ShowPopup(TeamBuff t, Action<bool> callback = null)
	{
		SoundManager.Instance.PlayEffect("Sound_Popup");

		// Init must come before SetInfo, which uses the cached child references.
		Init();

		// Registers CloseEvent with GameManager so closing the popup goes through GameManager's UI
		// handling.
		GameManager.Instance.AddUI(CloseEvent);

		CallBack = callback;

		SetInfo(t);

		gameObject.SetActive(true);
	}

	private void SetInfo(TeamBuff t, bool playEffect = false)
	{
		data = t; 

		// teamType 1 uses the class layout, and any other value uses the attribute layout.
		if (data.teamType == 1)
		{
			classObj.SetActive(true);
			atrributeObj.SetActive(false);

			for (int r = 0; r < 3; r++)
			{
				classIconSpr[r].spriteName = "ui_icon_job_00" + data.needId[r];
			}

			// At max level the title shows only the current level; otherwise it shows the step,
			// e.g. Lv.3 ▶ Lv.4.
			if (data.buffLevel == BasisType.JOB_BUFF_MAX_LEVEL.GetInt(-1))
			{
				titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-]", LocalizationData.Instance.GetWord(data.id), data.buffLevel);
			}
			else                        
			{
				titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-] [FFFFFF]▶[-] [AAFF00]Lv.{2}[-]", LocalizationData.Instance.GetWord(data.id), data.buffLevel, data.buffLevel + 1);
			}

			if (playEffect)
			{
				// Turning the effect off and then on restarts it, even if it is still active from
				// an earlier level-up.
				classLevelupEffect.SetActive(false);
				classLevelupEffect.SetActive(true);
			}

			goodPointSlot[0].InvalidateOwn(teambuffStoneClass.ID, data.upgradePrice01, teambuffStoneClass.GetItemCount(), false, string.Empty);

			// The mask is hidden only below max level when the stone count reaches upgradePrice01
			// and the Segel balance reaches upgradePrice02; e.g. 5 stones against a price of 6
			// keeps it masked.
			if (data.buffLevel == BasisType.JOB_BUFF_MAX_LEVEL.GetInt(-1))
			{
				buttonMask.SetActive(true);
			}
			else
			{
				if (teambuffStoneClass.GetItemCount() >= data.upgradePrice01 && GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= data.upgradePrice02)
				{
					buttonMask.SetActive(false);
				}
				else
				{
					buttonMask.SetActive(true);
				}
			}
		}
		else
		{
			classObj.SetActive(false);
			atrributeObj.SetActive(true);

			for (int r = 0; r < 3; r++)
			{
				atrributSpr[r].spriteName = "ui_icon_attribute_00" + data.needId[r];
			}

			if (data.buffLevel == BasisType.ATTRIBUTE_BUFF_MAX_LEVEL.GetInt(-1))
			{
				titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-]", LocalizationData.Instance.GetWord(data.id), data.buffLevel);
			}
			else
			{
				titleLab.text = string.Format("[40FF60]{0}[-] [AAFF00]Lv.{1}[-] [FFFFFF]▶[-] [AAFF00]Lv.{2}[-]", LocalizationData.Instance.GetWord(data.id), data.buffLevel, data.buffLevel + 1);
			}

			if (playEffect)
			{
				elementLevelupEffect.SetActive(false);
				elementLevelupEffect.SetActive(true);
			}

			goodPointSlot[0].InvalidateOwn(teambuffStoneAttribute.ID, data.upgradePrice01, teambuffStoneAttribute.GetItemCount(), false, string.Empty);

			if (data.buffLevel == BasisType.ATTRIBUTE_BUFF_MAX_LEVEL.GetInt(-1))
			{
				buttonMask.SetActive(true);
			}
			else
			{
				if (teambuffStoneAttribute.GetItemCount() >= data.upgradePrice01 && GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= data.upgradePrice02)
				{
					buttonMask.SetActive(false);
				}
				else
				{
					buttonMask.SetActive(true);
				}
			}
		}
					
		// A copy raised by one level supplies curBuffValue for the next level, so the info text
		// compares the current and next values without changing data.
		var temp = data.DeepCopy();
		temp.buffLevel = data.buffLevel + 1;

		var effectString = StatTypeExtensions.ToStringLevelUp(data.buffType, data.curBuffValue, temp.curBuffValue);

		infoLab.text = effectString;

		goodPointSlot[1].Invalidate(GoodsPointType.Shekel.ToInt(), data.upgradePrice02, false, string.Empty);
	}

	/// <summary>
	/// Checks run in order: max level (message 110105), stone shortage (message 110106 with the
	/// stone name), then the Segel balance, where HaveGoodsPointAndShopPopup deals with a shortage
	/// itself.
	/// </summary>
	public void LevelUpButton()
	{
		if (data.teamType == 1 && data.buffLevel == BasisType.JOB_BUFF_MAX_LEVEL.GetInt(-1))
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110105);
			return;
		}

		if (data.teamType == 2 && data.buffLevel == BasisType.ATTRIBUTE_BUFF_MAX_LEVEL.GetInt(-1))
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110105);
			return;
		}

		if(data.teamType == 1 && teambuffStoneClass.GetItemCount() < data.upgradePrice01)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(110106), teambuffStoneClass.GetItemName()));

			return;
		}
		else if(data.teamType == 2 && teambuffStoneAttribute.GetItemCount() < data.upgradePrice01)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(110106), teambuffStoneAttribute.GetItemName()));
			return;
		}

		if(!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Segel,  data.upgradePrice02))
		{ 
			return;
		}

		// Records the fight point before the request so ShowFightPointChange can report the change
		// after success.
		GameDataManager.Instance.SaveBeforeFightPoint();
		

		var sfsObject = SFSObject.NewInstance();
		// The server identifies the buff by its id under key "1".
		sfsObject.PutInt("1", data.id);

		Protocol.HeroTeamBuffLevelUp.Send(sfsObject, (isSuccess, sfsObject_receive, code, result) =>	
		{ 
			if (isSuccess)
			{
				SoundManager.Instance.PlayEffect("Sound_Upgrade");

				// Reply key "1" carries a game update that Renew applies, and key "3" carries the
				// new buff level.
				var gameUpdateData = new GameUpdateData(sfsObject_receive.GetSFSObject("1"));
				gameUpdateData.Renew();
				data.buffLevel = sfsObject_receive.GetByte("3");

				if (data.teamType == 1)
				{
					QuestDataHelper.Instance.AddQuestPoint(QuestType.ClassBuff, 1);
				}
				else
				{
					QuestDataHelper.Instance.AddQuestPoint(QuestType.ElementBuff, 1);
				}

				// Redraws with the new level and plays the matching level-up effect.
				SetInfo(data, true);
	
				// Refreshes the hero window only if its manager already exists.
				if(BaseUIManager<HeroUIManager>.IsInstance)
				{
					BaseUIManager<HeroUIManager>.Instance.window.InvalidateSettingHero();
				}
					
				GameDataManager.Instance.ShowFightPointChange();
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		}); 
	}

	public void YesButtonClick()
	{
		GameManager.Instance.BackUI(true);
	}

	/// <summary>
	/// Invokes the callback with true before hiding the popup.
	/// </summary>
	private void CloseEvent()
	{
		if (CallBack != null)
		{
			CallBack(true);
		}
		gameObject.SetActive(false);
	}
	public void ItemIconButtonClick()
	{
		var item = data.teamType == 1 ? teambuffStoneClass : teambuffStoneAttribute;
		var itemCount = item.GetItemCount();
		var itemNeedCount = data.upgradePrice01;
		// The second argument is true when the owned stone count is below upgradePrice01.
		BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.TeamBuffUpgradeStone, data.teamType), itemCount < itemNeedCount);
	}
}
