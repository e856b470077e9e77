/*
 * Drives the combination-buff panels. EquipCombinationHelper shows one buff with up to five
 * required units, and a CollectionIconHelper slot handles each unit. A slot checks whether any
 * unit in the buff's EquipId list matches its needId entry. From that, it either shows the unit as
 * registered or offers an equip or help button. Equip and remove requests go to the server through
 * SetCombinationBuff. On success the handlers update the unit's isEquipCollection flag and the
 * buff's records, then refresh the window and recompute fight points. EquipButtonHelper passes
 * unit icons dropped onto a slot to the equip path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

public class CollectionIconHelper: MonoBehaviour
{
	/// <summary>
	/// The buff this slot belongs to; needId[index] is the id of the unit this slot asks for.
	/// </summary>
	public CombinationBuff data;
	public int index = 0;

	/// <summary>
	/// Set on the component beforehand. When false, the compOff and compOn children are never
	/// looked up and all buff-label code is skipped.
	/// </summary>
	public bool haveBuff;
	UITexture iconTex;
	UILabel nameLab;

	GameObject deleteObj;
	UISprite maskSpr;

	GameObject equipButtonObj;
	GameObject heleButtonOBj;

	GameObject buffOff;
	GameObject buffOn;
	UILabel buffLabOff;
	UILabel buffLabOn;

	CollectionHelper collectionHelper;
	EquipCombinationHelper equipConbinationHelper;

	bool init = false;

	bool isEquip = false;

	/// <summary>
	/// The units chosen by EuqipButtonClick. The server reply handler reads these fields rather
	/// than locals, so they must still hold the unit that was sent when the reply arrives.
	/// </summary>
	UnitIcon tempUnit;
	Hero tempHero;
	Equipment tempEquip;
	Pet tempPet;

	/// <summary>
	/// Invalidate calls this first so the references exist before any display code runs; the init
	/// flag limits the lookups to one pass.
	/// </summary>
	void Init()
	{
		if (init)
			return;
		init = true;
		var tra = transform;

		iconTex = tra.Find("Icon").GetComponent<UITexture>();
		nameLab = tra.Find("Name").GetComponent<UILabel>();

		deleteObj = tra.Find("Delete").gameObject;
		maskSpr = tra.Find("Mask").GetComponent<UISprite>();

		equipButtonObj = tra.Find("EquipButton").gameObject;
		heleButtonOBj = tra.Find("Help").gameObject;
		if (haveBuff)
		{
			buffOff = tra.Find("compOff").gameObject;
			buffOn = tra.Find("compOn").gameObject;

			buffLabOff = tra.Find("compOff/Buff").GetComponent<UILabel>();
			buffLabOn = tra.Find("compOn/Buff").GetComponent<UILabel>();
		}
	}

	public void Invalidate(CombinationBuff h, int _index = 0)
	{
		Init();
		data = h;
		index = _index;

		// needId[index] serves both as the word key for the name and as the icon id.
		nameLab.text = LocalizationData.Instance.GetWord(h.needId[index]);
		iconTex.ItemIcon(h.needId[index]);

		if (haveBuff)
		{
			string str = data.buffType.ToStringNotPer(data.buffValue);
			buffLabOff.text = str;
			buffLabOn.text = str;
		}

		EquipUI();
	}

	/// <summary>
	/// true shows the slot as filled: delete button visible, icon in color, buff marked on. false
	/// grays the icon and shows the off buff.
	/// </summary>
	void Enable(bool active)
	{
		deleteObj.SetActive(active);
		iconTex.GrayScale(!active);
		isEquip = active;
		if (haveBuff)
		{
			buffOff.SetActive(!active);
			buffOn.SetActive(active);
		}
	}

	/// <summary>
	/// Works in two passes. The first pass checks whether a unit already registered to the buff
	/// matches this slot's needId. EquipId holds network ids, and a match compares the hero
	/// group_id or the equipment or pet ID. If nothing matches, the second pass checks whether the
	/// player owns a free matching unit, and if so swaps the help button for the equip button.
	/// </summary>
	void EquipUI()
	{
		bool have = false;


		for (int i = 0; i < data.EquipId.Count; i++)
		{
			if (data.combinationType == CombinationType.Hero)
			{
				if ((int)HeroDataHelper.Instance.GetHero(data.EquipId[i]).Data.group_id == data.needId[index])
				{
					have = true;
					break;
				}
			}
			else if (data.combinationType == CombinationType.Equip)
			{
				if ((int)EquipmentDataHelper.Instance.GetEquipment(data.EquipId[i]).ID == data.needId[index])
				{
					have = true;
					break;
				}
			}
			else if (data.combinationType == CombinationType.Pet)
			{
				if ((int)PetDataHelper.Instance.GetPet(data.EquipId[i]).ID == data.needId[index])
				{
					have = true;
					break;
				}
			}
		}

		if (have)
		{
			Enable(true);
			equipButtonObj.SetActive(false);
			heleButtonOBj.SetActive(false);
			if (haveBuff)
			{
				string str = data.buffType.ToStringNotPer(data.buffValue);
				buffLabOff.text = str;
				buffLabOn.text = str;
			}
		}
		else
		{
			Enable(false);
			equipButtonObj.SetActive(false);
			heleButtonOBj.SetActive(true);

			if (data.combinationType == CombinationType.Hero)
			{
				foreach (var hDic in HeroDataHelper.Instance.GetHeroDic())
				{
					// Heroes that are equipped, already in a collection, set as leader or away on
					// any adventure are not offered.
					if (hDic.Value.isEquip || hDic.Value.isEquipCollection || hDic.Value.isLeaderOn || hDic.Value.adventureType != Script.Data.Enum.AdventureType.NONE)
						continue;

					if (data.needId[index] == (int)hDic.Value.Data.group_id)
					{
						equipButtonObj.SetActive(true);
						heleButtonOBj.SetActive(false);
						break;
					}
				}
			}
			else if (data.combinationType == CombinationType.Equip)
			{
				foreach (var eDic in EquipmentDataHelper.Instance.GetEquipDic())
				{
					// Only equipment that is neither equipped nor in a collection counts as
					// available; the pet loop below applies the same rule.
					if (eDic.Value.isEquip)
						continue;
					if (eDic.Value.isEquipCollection)
						continue;

					if (data.needId[index] == (int)eDic.Value.ID)
					{
						equipButtonObj.SetActive(true);
						heleButtonOBj.SetActive(false);
						break;
					}
				}
			}
			else if (data.combinationType == CombinationType.Pet)
			{
				foreach (var pDic in PetDataHelper.Instance.GetPetDic())
				{
					if (pDic.Value.isEquip)
						continue;
					if (pDic.Value.isEquipCollection)
						continue;

					if (data.needId[index] == (int)pDic.Value.ID)
					{
						equipButtonObj.SetActive(true);
						heleButtonOBj.SetActive(false);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes this slot's unit from the buff. A failed inventory space check for the unit's kind
	/// stops here, before any request is sent.
	/// </summary>
	public void DeleteButtonClick()
	{
		switch (data.combinationType)
		{
			case CombinationType.Equip:
				{
					if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1, true))
						return;
					break;
				}
			case CombinationType.Hero:
				{
					if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1, true))
						return;
					break;
				}
			case CombinationType.Pet:
				{
					if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Pet, 1, true))
						return;
					break;
				}
		}

		// Finds the registered unit matching needId[index], using the same match as EquipUI. netId
		// stays 0 when nothing matches, and the method then returns without a request.
		int netId = 0;
		int equipIndex = 0;
		for (int i = 0; i < data.EquipId.Count; i++)
		{
			if (data.combinationType == CombinationType.Hero)
			{
				if ((int)HeroDataHelper.Instance.GetHero(data.EquipId[i]).Data.group_id == data.needId[index])
				{
					netId = data.EquipId[i];
					equipIndex = i;
					break;
				}
			}
			else if (data.combinationType == CombinationType.Equip)
			{
				if ((int)EquipmentDataHelper.Instance.GetEquipment(data.EquipId[i]).ID == data.needId[index])
				{
					netId = data.EquipId[i];
					equipIndex = i;
					break;
				}
			}
			else if (data.combinationType == CombinationType.Pet)
			{
				if ((int)PetDataHelper.Instance.GetPet(data.EquipId[i]).ID == data.needId[index])
				{
					netId = data.EquipId[i];
					equipIndex = i;
					break;
				}
			}
		}

		if (netId == 0)
			return;



		var sfso = SFSObject.NewInstance();
		sfso.PutInt("1", netId);
		sfso.PutInt("2", data.id);
		// Byte 3 is 0 for this removal and 1 in the equip request of EuqipButtonClick.
		sfso.PutByte("3", 0);
		Protocol.SetCombinationBuff.Send(sfso, 
			(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => {
				// On success the unit's flag and the buff record are cleared locally first, so the
				// window refresh that follows sees the new state.
				if (isSuccess)
				{
					if (data.combinationType == CombinationType.Hero)
					{
						HeroDataHelper.Instance.GetHero(netId).isEquipCollection = false;
					}
					else if (data.combinationType == CombinationType.Equip)
					{
						EquipmentDataHelper.Instance.GetEquipment(netId).isEquipCollection = false;
					}
					else if (data.combinationType == CombinationType.Pet)
					{
						PetDataHelper.Instance.GetPet(netId).isEquipCollection = false;
					}

					CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip(netId, false);
					BaseUIManager<CombiUIManager>.Instance.combiWindow.CombinationRefrash();
					HeroDataHelper.Instance.RenewFightPointOfAllHero();
				}
				else
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
	}

	/// <summary>
	/// Called when a unit icon is dropped on the slot. The icon is kept in tempUnit for the drop
	/// branch of EuqipButtonClick.
	/// </summary>
	public void EquipButtonDrop(UnitIcon ui)
	{
		tempUnit = ui;
		EuqipButtonClick(true);
	}

	/// <summary>
	/// Picks a unit for this slot and asks the server to register it. Candidates are owned units
	/// whose id matches needId[index] and that are not already in a collection; pets must also be
	/// Legend grade. With isDrop, the dropped unit must be one of the candidates, and it is
	/// rejected with a message if it is in use. Otherwise the list is sorted and the first free
	/// unit is taken. When there is no candidate, no request is sent.
	/// </summary>
	public void EuqipButtonClick(bool isDrop = false)
	{
		var sfso = SFSObject.NewInstance();
		List<Hero> heroList = new List<Hero>();
		List<Equipment> equipList = new List<Equipment>();
		List<Pet> petList = new List<Pet>();


		if (data.combinationType == CombinationType.Hero)
		{
			heroList.Clear();
			foreach (var hDic in HeroDataHelper.Instance.GetHeroDic())
			{
				if (data.needId[index] == (int)hDic.Value.Data.group_id)
				{
					if (hDic.Value.isEquipCollection)
						continue;

					heroList.Add(hDic.Value);
				}
			}

			if (isDrop)
			{
				// A dropped hero that is not among the candidates gives null, and the drop is
				// ignored without a message.
				tempHero = heroList.FirstOrDefault(x => x.NetID == tempUnit.hero.NetID);
				if (tempHero == null)
				{
					return;
				}
				if (tempHero.isEquip)
				{
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
					return;
				}
				if (tempHero.isLeaderOn)
				{
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85187);
					return;
				}
				if (tempHero.adventureType == Script.Data.Enum.AdventureType.Occupation)
				{
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
					return;
				}

				sfso.PutInt("1", (int)tempHero.NetID);
			}
			else
			{
				heroList.Sort(new HeroFightSort());
				// Skips heroes that are equipped, leaders or on any adventure. The drop branch
				// above rejects only the Occupation adventure type.
				tempHero = heroList.FirstOrDefault(x => !x.isEquip && !x.isLeaderOn && x.adventureType == Script.Data.Enum.AdventureType.NONE);
				if (tempHero == null)
				{
					return;
				}

				sfso.PutInt("1", (int)tempHero.NetID);
			}

		}
		else if (data.combinationType == CombinationType.Equip)
		{
			equipList.Clear();
			foreach (var eDic in EquipmentDataHelper.Instance.GetEquipDic())
			{
				if (data.needId[index] == (int)eDic.Value.ID)
				{
					if (eDic.Value.isEquipCollection)
						continue;

					equipList.Add(eDic.Value);
				}
			}

			if (isDrop)
			{
				tempEquip = equipList.FirstOrDefault(x => x.NetID == tempUnit.equipment.NetID);
				if (tempEquip == null)
				{
					return;
				}
				if (tempEquip.isEquip)
				{
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85192);
					return;
				}

				sfso.PutInt("1", (int)tempEquip.NetID);
			}
			else
			{
				equipList.Sort(new EquipmentFightPoinDown());
				tempEquip = equipList.FirstOrDefault(x => !x.isEquip);
				if (tempEquip == null)
					return;

				sfso.PutInt("1", (int)tempEquip.NetID);
			}
		}
		else if (data.combinationType == CombinationType.Pet)
		{
			petList.Clear();
			foreach (var pDic in PetDataHelper.Instance.GetPetDic())
			{
				if (data.needId[index] == (int)pDic.Value.ID)
				{
					// Only Legend-grade pets can be registered.
					if (pDic.Value.curGrade != Script.Data.Enum.PetGrade.Legend)
						continue;
					if (pDic.Value.isEquipCollection)
						continue;

					petList.Add(pDic.Value);
				}
			}

			if (isDrop)
			{
				tempPet = petList.FirstOrDefault(x => x.NetID == tempUnit.pet.NetID);
				if (tempPet == null)
				{
					return;
				}
				if (tempPet.isEquip)
				{
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85191);
					return;
				}

				sfso.PutInt("1", (int)tempPet.NetID);
			}
			else
			{
				tempPet = petList.FirstOrDefault(x => !x.isEquip);
				if (tempPet == null)
					return;

				sfso.PutInt("1", (int)tempPet.NetID);
			}
		}


		// Each of the three branches above either returns early or has put the unit id under key
		// 1.
		sfso.PutInt("2", data.id);
		sfso.PutByte("3", 1);
		Protocol.SetCombinationBuff.Send(sfso,
			(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => {
				// Both isDrop branches make the same update: they mark the unit as registered and
				// add its NetID to the buff. EquipUI then redraws this slot before the whole
				// window is refreshed.
				if (isSuccess)
				{
					if (data.combinationType == CombinationType.Hero)
					{
						if (isDrop)
						{
							tempHero.isEquipCollection = true;
							CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip((int)tempHero.NetID, true);
						}
						else
						{
							tempHero.isEquipCollection = true;
							CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip((int)tempHero.NetID, true);
						}
					}
					else if (data.combinationType == CombinationType.Equip)
					{
						if (isDrop)
						{
							tempEquip.isEquipCollection = true;
							CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip((int)tempEquip.NetID, true);
						}
						else
						{
							tempEquip.isEquipCollection = true;
							CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip((int)tempEquip.NetID, true);
						}
					}
					else if (data.combinationType == CombinationType.Pet)
					{
						if (isDrop)
						{
							tempPet.isEquipCollection = true;
							CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip((int)tempPet.NetID, true);
						}
						else
						{
							tempPet.isEquipCollection = true;
							CombinationBuffDataHelper.Instance.combinationBuff[data.id].Equip((int)tempPet.NetID, true);
						}
					}

					EquipUI();
					BaseUIManager<CombiUIManager>.Instance.combiWindow.CombinationRefrash();
					HeroDataHelper.Instance.RenewFightPointOfAllHero();
				}
			});
	}

	/// <summary>
	/// _index arrives as a string and goes through int.Parse, which throws on non-numeric text. It
	/// selects a needId entry independently of this slot's index field, and that entry is the data
	/// id looked up for the shortcut window.
	/// </summary>
	public void HelpButtonClick(string _index = "0")
	{
		int num = int.Parse(_index);
		if (data.combinationType == CombinationType.Hero)
		{
			HeroInfoData heroData = HeroDataHelper.Instance.heroDic[data.needId[num]];
			BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(heroData, false);
		}
		else if (data.combinationType == CombinationType.Equip)
		{
			EquipmentInfoData equipData = EquipmentDataHelper.Instance.equipmentDic[data.needId[num]];
			BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(equipData, false);
		}
		else if (data.combinationType == CombinationType.Pet)
		{
			PetInfoData petData = PetDataHelper.Instance.petDic[data.needId[num]];
			BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(petData, false);
		}
	}
}

public class EquipButtonHelper: MonoBehaviour
{
	CollectionIconHelper ciHelper;

	/// <summary>
	/// Unity gives instantiated copies a (Clone) name suffix, so only dragged copies are accepted.
	/// The parent CollectionIconHelper is found on the first drop and cached.
	/// </summary>
	void OnDrop(GameObject go)
	{
		if (!go.name.Contains("Clone"))
			return;

		if (ciHelper == null)
			ciHelper = transform.GetComponentInParent<CollectionIconHelper>();

		UnitIcon ui = go.GetComponent<UnitIcon>();
		if (ui == null)
			return;

		ciHelper.EquipButtonDrop(ui);
	}
}

public class EquipCombinationHelper: MonoBehaviour
{
	CombinationBuff data;
	/// <summary>
	/// Five slot helpers, found as the children Grid/0 to Grid/4. Init(CombinationBuff) reads
	/// needId[0] to needId[4], so needId must have at least five entries.
	/// </summary>
	CollectionIconHelper[] heroIconHelper = new CollectionIconHelper[5];

	GameObject compOff;
	GameObject compOn;
	UILabel titleLabOff;
	UILabel titleLabOn;
	UILabel buffLabOff;
	UILabel buffLabOn;

	GameObject rockObj;
	UILabel openLevelLab;

	bool isInit = false;

	void Init()
	{
		if (isInit)
			return;
		isInit = true;

		var tra = transform;

		compOff = transform.Find("CollectionOff").gameObject;
		compOn = transform.Find("CollectionOn").gameObject;
		titleLabOff = transform.Find("CollectionOff/Title").GetComponent<UILabel>();
		titleLabOn = transform.Find("CollectionOn/Title").GetComponent<UILabel>();
		buffLabOff = transform.Find("CollectionOff/Buff").GetComponent<UILabel>();
		buffLabOn = transform.Find("CollectionOn/Buff").GetComponent<UILabel>();

		rockObj = transform.Find("Rock").gameObject;
		openLevelLab = transform.Find("Rock/Label").GetComponent<UILabel>();

		for (int i = 0; i < 5; i++)
		{
			heroIconHelper[i] = transform.Find(string.Format("Grid/{0}", i)).GetComponent<CollectionIconHelper>();
		}
	}

	/// <summary>
	/// Sets up the panel for one buff. It shows a lock overlay with the required level while the
	/// user's level is below openLevel, writes the same title and buff text on both the off and on
	/// variants, and fills one slot per nonzero needId. For example, needId {101, 102, 0, 0, 0}
	/// shows slots 0 and 1 and hides the rest.
	/// </summary>
	public void Init(CombinationBuff h)
	{
		Init();
		data = h;

		if (GameDataManager.Instance.userInfo.Level < data.openLevel)
		{
			rockObj.SetActive(true);
			openLevelLab.text = string.Format("Lv.{0}", data.openLevel);
		}
		else
		{
			rockObj.SetActive(false);
		}

		titleLabOff.text = string.Format("<{0}>", LocalizationData.Instance.GetWord(data.id));
		titleLabOn.text = string.Format("<{0}>", LocalizationData.Instance.GetWord(data.id));

		string str = h.buffType.ToStringNotPer(h.buffValue);
		buffLabOff.text = str;
		buffLabOn.text = str;
		for (int i = 0; i < 5; i++)
		{
			// A zero id marks an unused slot.
			if (data.needId[i] == 0)
			{
				heroIconHelper[i].gameObject.SetActive(false);
			}
			else
			{
				heroIconHelper[i].gameObject.SetActive(true);
				heroIconHelper[i].Invalidate(data, i);
			}
		}

		InvalidateBuff();
	}

	/// <summary>
	/// Shows exactly one of the two variants, chosen by isCompleted. It can be called again after
	/// registration changes without rebuilding the slots.
	/// </summary>
	public void InvalidateBuff()
	{
		compOff.SetActive(!data.isCompleted);
		compOn.SetActive(data.isCompleted);
	}
}
