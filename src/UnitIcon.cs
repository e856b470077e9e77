/*
 * A clickable, draggable icon for a hero, pet or equipment; UnitIconType chooses which of the
 * three fields the handlers use. SetHeroIcon and SetPetIcon call Awake first so Init runs exactly
 * once, then store the unit and refresh its display. While enabled, each icon subscribes to the
 * static IngredientStateEvent and EquipStateEvent, so one invocation refreshes every enabled icon.
 * Button handlers open info, guide-book and detail windows, and ask the server for full data when
 * the cached unit lacks it. OnDrop assigns a dropped clone icon's unit to this icon's seat in the
 * screen chosen by dropType.
 */
#region Using
using UnityEngine;
using System;
using System.Collections;
using Script.Data;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Sfs2X.Entities;
#endregion

public class UnitIcon : IconHelper
{
	#region 변수

	/// <summary>
	/// Static, so shared by all icons; OnEnable and OnDisable add and remove each icon's
	/// IngredientState handler.
	/// </summary>
	public static Action IngredientStateEvent;

	/// <summary>
	/// Static like IngredientStateEvent; each enabled icon answers it by renewing its hero or pet
	/// display.
	/// </summary>
	public static Action EquipStateEvent = null;

	public delegate void CheakEffectHandler(Hero h, bool isStart);

	#region public Field
	/// <summary>
	/// Set by SetHeroIcon or SetPetIcon; every handler branches on it to pick hero, pet or
	/// equipment.
	/// </summary>
	public E_UnitIconType UnitIconType;

	/// <summary>
	/// hero세팅시 null 처리 하지말자.
	/// 그리드로 있는 새로운 아이콘들은 갱신시 인벤토리에서 인스턴스에서 처리하지만
	/// 에피소드 스테이지의 경우 생성된 히어로의 인덱스 정보를 원본 데이터에 저장하고 있어
	/// 내부 데이터를 null처리 해버리면 치명적인 오류를 유발할 수 있다.
	/// </summary>
	[HideInInspector] public Hero hero = null;

	/// <summary>
	/// hero세팅시 null 처리 하지말자.
	/// 그리드로 있는 새로운 아이콘들은 갱신시 인벤토리에서 인스턴스에서 처리하지만
	/// 에피소드 스테이지의 경우 생성된 히어로의 인덱스 정보를 원본 데이터에 저장하고 있어
	/// 내부 데이터를 null처리 해버리면 치명적인 오류를 유발할 수 있다.
	/// </summary>
	[HideInInspector] public Pet pet = null;

	[HideInInspector] public Equipment equipment = null;

	/// <summary>
	/// 배치 슬롯 번호이다. <br/>
	/// 6 = 펫 슬롯
	/// </summary>
	public int SeatID = -1;
	#endregion

	#region private Field
	/// <summary>
	/// Guards Awake, since SetHeroIcon and SetPetIcon call it directly as well as Unity.
	/// </summary>
	bool awake = false;
	#endregion
	#endregion

	#region Function

	private void Awake()
	{
		if (awake) return;

		awake = true;

		Init();
	}

	private void OnEnable()
	{
		// Paired with OnDisable so only enabled icons receive the static events.
		IngredientStateEvent += IngredientState;
		EquipStateEvent += EquipState;
	}

	private void OnDisable()
	{
		IngredientStateEvent -= IngredientState;
		EquipStateEvent -= EquipState;
	}

	public void SetHeroIcon(Hero mHero)
	{
		// Lets the icon be filled even before Unity has run its Awake.
		Awake();

		UnitIconType = E_UnitIconType.Hero;

		hero = mHero;

		InvalidateHero(hero);
		RenewHero(hero);
	}

	public void SetPetIcon(Pet mPet)
	{
		Awake();

		UnitIconType = E_UnitIconType.Pet;

		pet = mPet;

		InvalidatePet(mPet);
		RenewPet(pet);
	}

	/// <summary>
	/// 장착 상태가 변경시에 업데이트 함수
	/// </summary>
	private void EquipState()
	{
		if (UnitIconType == E_UnitIconType.Hero)
		{
			RenewHero(hero);
		}
		else if (UnitIconType == E_UnitIconType.Pet)
		{
			RenewPet(pet);
		}
	}

	private void IngredientState()
	{
		if (UnitIconType == E_UnitIconType.Hero)
		{
			// Skipped for icon layouts that have no ingredient marker.
			if (ingredientObj != null)
				ingredientObj.SetActive(hero.onIngredient);
		}
		else if (UnitIconType == E_UnitIconType.Pet)
		{
			if (ingredientObj != null)
				ingredientObj.SetActive(pet.onIngredient);
		}
	}

	/// <summary>
	/// [NGUI] [UnitIcon HeroManageButton] UnitIcon Event Set - 유닛정보창 띄우기 <br />
	/// [NGUI] [UnitIcon PetManageButton] UnitIcon Event Set - 유닛정보창 띄우기
	/// </summary>
	public void ShowUnitInfoUI()
	{
		SelectionUI();
	}

	private void SelectionUI()
	{
		// While Globals.tutorialCustomInt equals 2 the click is ignored; otherwise any pending
		// tutorialClickEvent is cleared.
		if (Globals.tutorialCustomInt == 2) return;

		if (Globals.tutorialClickEvent) Globals.tutorialClickEvent = false;

		if (UnitIconType == E_UnitIconType.Hero)
		{
			if (hero == null) return;

			// isDetail marks a hero whose full data is cached. Otherwise the detail is requested
			// first, and the icon's hero is replaced by HeroDataHelper's entry before the window
			// opens.
			if (hero.isDetail)
			{
				BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(hero, true);
			}
			else
			{
				HeroDataHelper.Instance.GetHeroDetailInfo((int)hero.NetID, delegate()
				{
					hero = HeroDataHelper.Instance.GetHero((int)hero.NetID);
					BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(hero, true);
				});
			}
		}
		else if (UnitIconType == E_UnitIconType.Pet)
		{
			if (pet == null) return;

			if (pet.isDetail)
			{
				BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.ShowWindow(pet);
			}
			else
			{
				// Sends the pet's net id under key "1". The reply's byte array is read in a fixed
				// order: net id, id and total exp as ints, then six stats as shorts.
				SFSObject sendObject = SFSObject.NewInstance();
				sendObject.PutInt("1", (int)pet.NetID);
				Protocol.GetPetInfo.Send(sendObject, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
				{
					if (isSuccess)
					{
						ByteArray data_1 = sfsObject.GetByteArray("1");
						var newPet = new Pet();
						newPet.isDetail = true;
						newPet.NetID = data_1.ReadInt();
						newPet.ID = data_1.ReadInt();
						newPet.SetId(newPet.ID);
						newPet.totalExp = data_1.ReadInt();

						newPet._att = data_1.ReadShort();
						newPet._avoid = data_1.ReadShort();
						newPet._dex = data_1.ReadShort();
						newPet._hit = data_1.ReadShort();
						newPet._hp = data_1.ReadShort();
						newPet._speed = data_1.ReadShort();
						// The icon then takes the pet that PetDataHelper returns for that net id,
						// not the local object.
						PetDataHelper.Instance.AddPet(newPet);
						this.pet = PetDataHelper.Instance.GetPet((int)newPet.NetID);
						BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.ShowWindow(this.pet);
					}
				});
			}
		}
	}

	/// <summary>
	/// [NGUI] [UnitIcon IngreButton] UnitIcon Event Set - 재료영웅 선택하기
	/// </summary>
	public void SelectUnitStuff()
	{
		// Only heroes can be materials; the callback raises IngredientStateEvent so every enabled
		// icon updates its marker.
		if (UnitIconType == E_UnitIconType.Hero)
		{
			BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.consolidationSlot.SelectHeroStuff(hero, delegate(bool isUse)
			{
				IngredientStateEvent();
			});
		}
	}

	/// <summary>
	/// [NGUI] [UnitIcon ConsoeButton] UnitIcon Event Set - 합성영웅 선택하기
	/// </summary>
	public void SelectUnitSynthesisStuff()
	{
		if (UnitIconType == E_UnitIconType.Hero)
		{
			BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.synthesisSlot.SelectHeroStuff(hero, delegate(bool isUse)
			{
				IngredientStateEvent();
			});
		}
	}

	/// <summary>
	/// [NGUI] [UnitIcon TranceButton] UnitIcon Event Set - 초월 강화 재료영웅 선택하기
	/// </summary>
	public void SelectUInitLevelTransStuff()
	{
		// Unlike the two methods above, this does not check UnitIconType and always passes hero.
		BaseUIManager<HeroLevelTransUIManager>.Instance.window.SelectHeroStuff(hero, delegate(bool isUse)
		{
			IngredientStateEvent();
		});
	}

	/// <summary>
	/// [NGUI] [UnitIcon HeroGuildButton] UnitIcon Event Set - 도감 확인하기 <br />
	/// [NGUI] [UnitIcon PetGuildButton] UnitIcon Event Set - 도감 확인하기
	/// </summary>
	public void ShowEncyclopediaInfo()
	{
		// The GameObject's name must parse as an int; it is passed to the guide-book window along
		// with the unit.
		if (UnitIconType == E_UnitIconType.Hero)
			BaseUIManager<HeroGuideBookUIManager>.Instance.heroGuideBookWindow.ShowWindow(hero, int.Parse(name), false);
		else if (UnitIconType == E_UnitIconType.Pet)
			BaseUIManager<PetGuideBookUIManager>.Instance.petGuideBookWindow.ShowWindow(pet, int.Parse(name));
		else if (UnitIconType == E_UnitIconType.Equipment)
			BaseUIManager<EquipGuideBookUIManager>.Instance.equipGuideBookWindow.ShowWindow(equipment, int.Parse(name), false);
	}

	private void OnDrop(GameObject go)
	{
		// Only instantiated icons, whose names contain "Clone", are accepted. The dropped icon
		// supplies the unit, while this icon supplies SeatID and dropType.
		if (!go.name.Contains("Clone")) return;

		var item = go.GetComponent<UnitIcon>();

		if (item == null) return;

		if (dropType == DropType.Seat3)
		{
			if (item.UnitIconType == E_UnitIconType.Hero)
			{
				if (SeatID == -1 || SeatID == 6) return;

				Globals.CheckTutorialClick();
				// The chosen id is stored on the manager before SetHero, which receives only the
				// seat and null.
				BaseUIManager<Seat3UIManeger>.Instance.SelectHeroID = (int)item.hero.NetID;
				BaseUIManager<Seat3UIManeger>.Instance.seatWindow.SetHero(SeatID, null);
				BaseUIManager<Seat3UIManeger>.Instance.seatWindow.PlayEquipEffect(SeatID);
			}
			else if (item.UnitIconType == E_UnitIconType.Pet)
			{
				if (SeatID == -1 || SeatID != 6) return;

				BaseUIManager<Seat3UIManeger>.Instance.SelectPetID = (int)item.pet.NetID;
				BaseUIManager<Seat3UIManeger>.Instance.seatWindow.SetPet();
				BaseUIManager<Seat3UIManeger>.Instance.seatWindow.PlayEquipEffect(3);
			}
		}
		else if (dropType == DropType.Seat6)
		{
			// Same seat rules as Seat3, without the tutorial check or equip effect.
			if (item.UnitIconType == E_UnitIconType.Hero)
			{
				if (SeatID == -1 || SeatID == 6) return;

				BaseUIManager<Seat6UIManager>.Instance.SelectHeroID = (int)item.hero.NetID;
				BaseUIManager<Seat6UIManager>.Instance.seat6Window.SetHero(SeatID, null);
			}
			else if (item.UnitIconType == E_UnitIconType.Pet)
			{
				if (SeatID == -1 || SeatID != 6) return;

				BaseUIManager<Seat6UIManager>.Instance.SelectPetID = (int)item.pet.NetID;
				BaseUIManager<Seat6UIManager>.Instance.seat6Window.SetPet();
			}
		}
		else if (dropType == DropType.Occupation)
		{
			// Occupation follows the same seat rules as Seat6.
			if (item.UnitIconType == E_UnitIconType.Hero)
			{
				if (SeatID == -1 || SeatID == 6) return;

				BaseUIManager<OccupationUIManager>.Instance.SelectHeroID = (int)item.hero.NetID;
				BaseUIManager<OccupationUIManager>.Instance.window.SetHero(SeatID, null);
			}
			else if (item.UnitIconType == E_UnitIconType.Pet)
			{
				if (SeatID == -1 || SeatID != 6) return;

				BaseUIManager<OccupationUIManager>.Instance.SelectPetID = (int)item.pet.NetID;
				BaseUIManager<OccupationUIManager>.Instance.window.SetPet();
			}
		}
	}
	#endregion

	#region Event

	public static event CheakEffectHandler checkEffect;

	/// <summary>
	/// [NGUI][UnitIcon] ドラッグ開始事件
	/// </summary>
	public void OnDragStart()
	{
		StartCoroutine(C_DragStart());
	}

	/// <summary>
	/// ドラッグ開始コルーチン
	/// <para>1フレーム後にドラッグ状態を確認するため、コルーチンで実行</para>
	/// </summary>
	private IEnumerator C_DragStart()
	{
		yield return null;

		// No dragged items after the frame means no drag began, so no highlight is shown.
		if (UIDragDropItem.draggedItems.Count == 0)
			yield break;

		if (UnitIconType == E_UnitIconType.Hero) //Hero Icon
		{
			if (dropType == DropType.Seat3)
			{
				// Only Seat3 shows highlights; IsInstance keeps this from running when no Seat3
				// manager exists.
				if (BaseUIManager<Seat3UIManeger>.IsInstance) BaseUIManager<Seat3UIManeger>.Instance.seatWindow.HeroEffect(true);
			}
		}
		else if (UnitIconType == E_UnitIconType.Pet) //Pet Icon
		{
			if (dropType == DropType.Seat3)
			{
				if (BaseUIManager<Seat3UIManeger>.IsInstance) BaseUIManager<Seat3UIManeger>.Instance.seatWindow.PetEffect(true);
			}
		}
	}

	/// <summary>
	/// [NGUI][UnitIcon] ドラッグ終了事件
	/// </summary>
	public void OnDragEnd()
	{
		// Runs immediately, without the one-frame wait, and turns off the Seat3 highlight.
		if (UnitIconType == E_UnitIconType.Hero) //Hero Icon
		{
			if (dropType == DropType.Seat3)
			{
				if (BaseUIManager<Seat3UIManeger>.IsInstance) BaseUIManager<Seat3UIManeger>.Instance.seatWindow.HeroEffect(false);
			}
		}
		else if (UnitIconType == E_UnitIconType.Pet) //Pet Icon
		{
			if (dropType == DropType.Seat3)
			{
				if (BaseUIManager<Seat3UIManeger>.IsInstance) BaseUIManager<Seat3UIManeger>.Instance.seatWindow.PetEffect(false);
			}
		}
	}

	public void ShowHeroDetail()
	{
		// Requests another user's hero: key "1" is the user id from the battle-visit window, key
		// "2" the hero's net id.
		SFSObject sendObject = SFSObject.NewInstance();

		sendObject.PutInt("1", BaseUIManager<BattleVisitUIManager>.Instance.battleVisitWindow.userId);
		sendObject.PutInt("2", (int)hero.NetID);

		Protocol.GetHeroDetailInfo.Send(sendObject, (isSuccess, sfsObject, code, result) =>
		{
			if (isSuccess)
			{
				var detailHero = new Hero();
				detailHero.SetHeroData(sfsObject.GetInt("1"));
				detailHero.curGrade = sfsObject.GetByte("2");
				detailHero.curLevel = sfsObject.GetByte("3");
				detailHero.curStrength = sfsObject.GetByte("4");
				detailHero.curTranscend = sfsObject.GetByte("5");

				// Each entry of array "6" is a piece of equipment with id, grade and strength. Its
				// Data is a DeepCopy of the equipmentDic entry, which must exist for that id. It
				// is stored in the hero's equipment slot indexed by its Parts.
				var data = sfsObject.GetSFSArray("6");
				for (int i = 0; i < data.Count; i++)
				{
					var equipData = data.GetSFSObject(i);
					var equip = new Equipment();

					equip.ID = equipData.GetInt("1");
					equip.Data = EquipmentDataHelper.Instance.equipmentDic[equip.ID].DeepCopy();
					equip.curGrade = equipData.GetByte("2");
					equip.curStrength = equipData.GetByte("3");

					detailHero.equipment[(int)equip.Data.Parts] = equip;
				}

				BaseUIManager<HeroDetailUIManager>.Instance.heroDetailWindow.ShowWindow(detailHero);
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	public void ShowPetDetail()
	{
		SFSObject sendObject = SFSObject.NewInstance();

		sendObject.PutInt("1", BaseUIManager<BattleVisitUIManager>.Instance.battleVisitWindow.userId);
		sendObject.PutInt("2", (int)pet.NetID);

		// Same request shape as ShowHeroDetail but with the pet's net id; reply keys "1" to "5"
		// fill id, grade, level, strength and transcend, and no equipment is read.
		Protocol.GetHeroDetailInfo.Send(sendObject, (isSuccess, sfsObject, code, result) =>
		{
			if (isSuccess)
			{
				var detailPet = new Pet();
				detailPet.SetId(sfsObject.GetInt("1"));
				detailPet.curGrade = sfsObject.GetByte("2");
				detailPet.curLevel = sfsObject.GetByte("3");
				detailPet.curStrength = sfsObject.GetByte("4");
				detailPet.curTranscend = sfsObject.GetByte("5");

				BaseUIManager<PetDetailUIManager>.Instance.petDetailWindow.ShowWindow(detailPet);
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	/// <summary>
	/// [NGUI] [UnitIcon] UnitIcon Event Set - 변경할 히어로 선택하기 <br />
	/// </summary>
	public void ChangeGuildHero()
	{
		// Clicking the hero that is already selected clears the selection with null. Otherwise
		// final stats are recomputed, the hero is selected and this icon's select mark is turned
		// on.
		if (BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.selectedHero != hero)
		{
			hero.RenewFinalStat(HeroSettingType.None);

			BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.SelectHero(hero);
			SetActiveSelect(true);
		}
		else
		{
			BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.SelectHero(null);
		}
	}

	/// <summary>
	/// [NGUI] [UnitIcon] UnitIcon Event Set - 파견 영웅 선택/취소 <br />
	/// </summary>
	public void SelectHeroDispatch()
	{
	}

	/// <summary>
	/// [NGUI] [UnitIcon] UnitIcon Event Set - 수련 선택/취소 <br />
	/// </summary>
	public void SelectHeroTraining()
	{
	}
	#endregion
}
