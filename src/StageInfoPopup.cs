/*
 * Drives the stage detail popup on the world map. Init caches the child widgets once, and
 * Invaildate fills every section from a Stage record, shows the popup and registers Hide with
 * GameManager.AddUI. The hero section is filled inside a HeroDataHelper callback, which also sets
 * the team total in fightPoint that the Hell-mode entry check reads later. Start, auto-repeat and
 * sweep run the same gates before entering: Hell power, hero and equipment inventory space, and
 * remaining entries. Entering installs StartGame as the server callback, and StartGame saves the
 * stage and loads the chapter scene.
 */
using Script.Data;
using System;
using Script.Data.Enum;
using Script.Data.ScriptableObject;
using Script.Management;
using Sfs2X.Entities.Data;
using UI.Helper;
using UI.WorldMap;
using UnityEngine;

public class StageInfoPopup : MonoBehaviour
{
	/// <summary>
	/// Guarded by isInit because every Invaildate call goes through here; the child paths are fixed
	/// names under this transform.
	/// </summary>
	void Init()
	{
		if (isInit)
			return;

		isInit = true;
		var t = transform;
		
		stageTitleLab = t.Find("Title").GetComponent<UILabel>();
		
		// One loop fills both arrays: there are four reward slots but only three star sprites,
		// hence the i < 3 guard.
		for (int i = 0; i < 4; i++)
		{
			if (i < 3)
				starSpr[i] = t.Find(string.Format("StarGrid/{0}", i)).GetComponent<UISprite>();
			
			rewardHelper[i] = t.Find(string.Format("Center/Back_Reward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
		}

		bossSlot = t.Find("Center/Back_Boss").GetComponent<WorldMapBossSlot>();
		bossSlot.Init();

		recommnedFightPointLab = t.Find("Center/FightPoint/Label").GetComponent<UILabel>();
		recommedElementSpr = t.Find("Center/Back_Element/Sprite").GetComponent<UISprite>();
		elementLab = t.Find("Center/Back_Element/Label").GetComponent<UILabel>();

		fightTitleLab = t.Find("Center/FightPoint/Title").GetComponent<UILabel>();
		fightPointLab = t.Find("Left/Back_Hero/FightPoint/Label").GetComponent<UILabel>();
		
		for (int i = 0; i < 4; i++)
			stageHero[i] = t.Find(string.Format("Left/Back_Hero/HeroSlot/{0}", i)).GetComponent<UnitIcon>();

		friendIconTex = t.Find("Right/Back_Friend/Icon").GetComponent<UITexture>();
		friendBackSpr = t.Find("Right/Back_Friend/Icon/Back").GetComponent<UISprite>();
		friendNameLab = t.Find("Right/Back_Friend/Name").GetComponent<UILabel>();
		friendFightPointLab = t.Find("Right/Back_Friend/FightPoint").GetComponent<UILabel>();

		// Fetched once here; later refreshes read its current count through GetItemCount.
		sweepTicket = ItemDataHelper.Instance.GetItemData(eItemType.SweepTicket);
		sweepTicketLab = t.Find("Right/Back_Sweep/Label").GetComponent<UILabel>();

		actionPointLab = t.Find("Right/Button_Start/KeyCount").GetComponent<UILabel>();
		startLab = t.Find("Right/Button_Start/Label").GetComponent<UILabel>();
		
		_maskSweep1 = t.Find("Right/Button_One/Mask").gameObject;
		_maskSweep5 = t.Find("Right/Button_Five/Mask").gameObject;
		_maskRepeat = t.Find("Right/Button_Repeat/Mask").gameObject;
		_maskStart = t.Find("Right/Button_Start/Mask").gameObject;

		sweepPopup = t.Find("SweepPopup").GetComponent<SweepPopup>();
		friendSelectPopup = t.Find("FriendSelectPopup").GetComponent<FriendSelectPopup>();
		autoRepeatPopup = t.Find("AutoRepeatPopup").GetComponent<AutoRepeatPopup>();
		
		elementPopup = t.Find("ElementPopup").gameObject;

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void Invaildate(Stage data)
	{
		// Must run first because every refresh below writes to widgets cached by Init.
		Init();

		this.data = data;

		// Hide is registered only when the popup was inactive, so the arrow buttons, which call
		// Invaildate while it is open, do not register it again.
		if (!gameObject.activeSelf)
			NonCreateSingleton<GameManager>.Instance.AddUI(Hide);

		gameObject.SetActive(true);

		stageTitleLab.text = string.Format("{0} {1}-{2} ({3})", Extensions.GetStageName(data.chapterNum - 1, -1), data.chapterNum, data.stageNum, data.balance);

		// Rank counts lit stars, so Rank 2 enables stars 0 and 1. The sprite is picked by balance
		// cast to int minus one, clamped at 0, so casts of 0 and 1 both select the first name.
		for (int i = 0; i < 3; i++)
		{
			starSpr[i].enabled = i < data.Rank;
			starSpr[i].spriteName = starName[Mathf.Max(0, ((int) data.balance) - 1)];
		}

		bossSlot.Invalidate(data);
		Invaildate_Reward();
		Invaildate_HeroSetting();
		Invaildate_Friend();
		Invaildate_Sweep();
		Invaildate_ActingPoint();

		// Sweeping and repeat need Rank 3, and a five-sweep needs at least five tickets. Start is
		// masked for IDs above CurrentMaxStage + 1, so with CurrentMaxStage 20, stage 21 is open
		// and 22 is masked.
		_maskSweep1.SetActive(data.Rank < 3 || sweepTicket.GetItemCount() < 1);
		_maskSweep5.SetActive(data.Rank < 3 || sweepTicket.GetItemCount() < 5);
		_maskRepeat.SetActive(data.Rank < 3);
		_maskStart.SetActive(data.ID > GameDataManager.Instance.userInfo.CurrentMaxStage + 1);
	}

	/// <summary>
	/// Shows the ticket cost. For stages with an entry limit it appends remaining/limit, so
	/// maxClearCount 5 and ClearNum 2 give (3/5). It is also called after a successful reset in
	/// IsEnterDungeon.
	/// </summary>
	public void Invaildate_ActingPoint()
	{
		actionPointLab.text = string.Format("X{0}", data.Ticket);

		if (data.maxClearCount > 0)
		{
            startLab.text = string.Format("{0}({1}/{2})", localHelper.GetWord(6), data.maxClearCount - data.ClearNum, data.maxClearCount);
		}
		else
		{
			startLab.text = localHelper.GetWord(6);
		}
	}

	void Invaildate_Sweep()
	{
		sweepTicketLab.text = sweepTicket.GetItemCount().ToString();
	}

	void Invaildate_Reward()
	{
		// The loop reads four entries from rewardData, one per slot.
		Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.Stage, data.ID);
		for (int i = 0; i < 4; i++)
			rewardHelper[i].Invalidate(reward.rewardData[i]);
	}

	void Invaildate_HeroSetting()
	{
		// Zeroed before the request and summed in the callback, so until the callback runs
		// CheckEnterHellModeFight compares against 0.
		fightPoint = 0;
		HeroDataHelper.Instance.GetHeroSettingData(GameDataManager.Instance.userInfo.teamIndex, () =>
			{
				HeroDataHelper.Instance.RenewFightPointOfAllHero ();

				// Slots 0 to 2 show the first three equipped heroes and slot 3 shows the pet. An
				// empty entry hides its slot and adds nothing to fightPoint.
				for (int i = 0; i < 3; i++)
				{
					var hero = HeroDataHelper.Instance.GetHero( GameDataManager.Instance.userInfo.GetTeamInfo().EquipHeroList[i] );

					if (hero == null)
					{
						stageHero[i].gameObject.SetActive(false);
					}
					else
					{
						stageHero[i].gameObject.SetActive (true);
						stageHero[i].SetHeroIcon(hero);

						fightPoint += (int)hero.FightPoint;
					}
				}

				var pet = PetDataHelper.Instance.GetPet(GameDataManager.Instance.userInfo.GetTeamInfo().EquipPet);
				
				if (pet == null)
				{
					stageHero[3].gameObject.SetActive(false);
				}
				else
				{
					stageHero[3].gameObject.SetActive(true);
					stageHero[3].SetPetIcon(pet);
					
					fightPoint += (int)pet.PetFightPoint;
				}
				
				fightPointLab.text = fightPoint.ToString();
				
				if (data.balance != BalanceType.Hell)
				{
					fightTitleLab.text = localHelper.GetWord(4);	// 권장전투력
					
					recommnedFightPointLab.text = string.Format("[88CC00]{0}[-]", data.recommendFightPoint);
					// Outside Hell the rating uses a 10% band around the recommendation. With 1000
					// recommended, 1150 rates with word 1, 950 with word 2, and 900 falls to word
					// 3 because both comparisons are strict.
					if (fightPoint > data.recommendFightPoint * 1.1f)
					{
						recommnedFightPointLab.text = string.Format("[88CC00]{0}({1})[-]", data.recommendFightPoint, localHelper.GetWord(1));	// 충분
					}
					else if (fightPoint > data.recommendFightPoint * 0.9f)
					{
						recommnedFightPointLab.text = string.Format("[FFD400]{0}({1})[-]", data.recommendFightPoint, localHelper.GetWord(2));	// 적합
					}
					else
					{
						recommnedFightPointLab.text = string.Format("[FF2A00]{0}({1})[-]", data.recommendFightPoint, localHelper.GetWord(3));	// 부족
					}
				}
				else
				{
					fightTitleLab.text = localHelper.GetWord(5);	// 강화단계
					// Hell only tests fightPoint >= recommendation, the same threshold
					// CheckEnterHellModeFight enforces before entry.
					if (fightPoint >= data.recommendFightPoint)
						recommnedFightPointLab.text = string.Format("[88CC00]{0}({1})[-]", data.recommendFightPoint, localHelper.GetWord(7));	// 달성
					else
						recommnedFightPointLab.text = string.Format("[FF2A00]{0}({1})[-]", data.recommendFightPoint, localHelper.GetWord(8));	// 부족
				}
				
				recommedElementSpr.spriteName = data.recommnedElement.GetElementSpriteName();
				elementLab.text = data.recommnedElement.GetElement();

			});
	}

	void Invaildate_Friend()
	{
		if (Globals.selectedFriend == null)
		{
			friendIconTex.gameObject.SetActive(false);
			friendNameLab.text = "?";
			friendFightPointLab.text = string.Format("[FFBF80]{0}[-] [FFFFFF]----[-]", localHelper.GetWord(0));	// 전투력
		}
		else
		{
			friendIconTex.gameObject.SetActive(true);
			friendIconTex.ItemIcon(Globals.selectedFriend.heroId);
			// heroId is read through the heroDic indexer without a ContainsKey check, so it must
			// be a key there.
			friendBackSpr.GradeBackIcon(HeroDataHelper.Instance.heroDic[Globals.selectedFriend.heroId].grade);
			friendNameLab.text = Globals.selectedFriend.name;
			friendFightPointLab.text = string.Format("[FFBF80]{0}[-] [FFFFFF]{1}[-]", localHelper.GetWord(0), HeroDataHelper.Instance.heroDic[Globals.selectedFriend.heroId].fightPoint);  // 전투력
		}
	}

	/// <summary>
	/// Registered through AddUI. Besides hiding, it clears the world map's onStageWindow flag,
	/// which HeroChangeButton sets to true.
	/// </summary>
	void Hide()
	{
		gameObject.SetActive(false);
		BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.onStageWindow = false;
	}

	/// <summary>
	/// The stage currently shown. Every button handler reads it, so the handlers assume Invaildate
	/// has already run.
	/// </summary>
	private Stage data;
	
	private UILabel stageTitleLab;
	private UISprite[] starSpr = new UISprite[3];
	private RewardIconHelper[] rewardHelper = new RewardIconHelper[4];
	/// <summary>
	/// Indexed by balance minus one, clamped at 0, in the same way as the star sprites.
	/// </summary>
	private string[] starName = new string[] {"ui_mark_stagemission_nmode_003", "ui_mark_stagemission_hmode_003", "ui_mark_stagemission_hellmode_003"};
	
	// 보스 노드로 빼고
	private WorldMapBossSlot bossSlot;
	
	// 영웅 슬롯 컨트롤
	private UnitIcon[] stageHero = new UnitIcon[4];

	private UITexture friendIconTex;
	private UISprite friendBackSpr;
	private UILabel friendNameLab;
	private UILabel friendFightPointLab;

	private ItemInfoData sweepTicket;
	private UILabel sweepTicketLab;
	private UILabel actionPointLab;
	
	private SweepPopup sweepPopup;
	public FriendSelectPopup friendSelectPopup;		
	private AutoRepeatPopup autoRepeatPopup;
	private ItemInfoData iteminfoData;
	
	// Mask
	private GameObject _maskSweep1;
	private GameObject _maskSweep5;
	private GameObject _maskRepeat;
	private GameObject _maskStart;
	
	// Element
	private GameObject elementPopup;
	
	private UILabel fightTitleLab;
	private UILabel fightPointLab;
	private UILabel recommnedFightPointLab;
	private UISprite recommedElementSpr;
	private UILabel elementLab;
	private UILabel startLab;

	/// <summary>
	/// Sum of the shown heroes' and pet's fight points, written by the hero-setting callback and
	/// read by CheckEnterHellModeFight.
	/// </summary>
	private int fightPoint;
	private LocalizeHelper localHelper;
	private bool isInit;
	private bool OnGameStart;

	private static Action AfterStartSweep_Act;

	#region UIEvent

	public void CloseButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}

	/// <summary>
	/// Stages are treated as 1 to 10 per chapter, so moving right from 10 wraps to 1 in the same
	/// chapter and balance. The world map window is then given the new selection.
	/// </summary>
	public void RightMoveButton()
	{
		int stage = data.stageNum;
		stage += 1;		
		if (stage > 10)
			stage = 1;
		
		var stg = StageDataHelper.Instance.GetStageByType(data.balance, data.chapterNum, stage);
		Invaildate(stg);
		
		BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.SetStageData(data.balance, data.chapterNum, stage);
	}
	
	public void LeftMoveButton()
	{
		// Moving left from stage 1 wraps to stage 10 of the same chapter and balance.
		int stage = data.stageNum;
		stage -= 1;		
		if (stage < 1)
			stage = 10;

		var stg = StageDataHelper.Instance.GetStageByType(data.balance, data.chapterNum, stage);
		Invaildate(stg);
		
		BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.SetStageData(data.balance, data.chapterNum, stage);
	}
	
	/// <summary>
	/// The gates run in order, and each can stop entry with its own message: the repeat type is set
	/// first, then Hell power, free hero and equipment inventory, and remaining entries; only then
	/// does gameStart send the request.
	/// </summary>
	public void GameStartButton(bool isRepeat = false)
	{
		if (isRepeat)
			autoRepeatPopup.SetRepeatType();
		if(!CheckEnterHellModeFight() ) return;
		
		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1))
			return;

		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1))			
			return;

		if (!IsEnterDungeon(1))
			return;

		gameStart(isRepeat);
	}


	// 장비강화에서 바로 들어 올 수가 있어서 나뉘어 졌습니다.
	// worldmapUI는 GameManager안쪽에서 처리하도록 했습니다.
	private void gameStart(bool isRepeat = false)
	{
		// Even after the button gates, entry stops here when CheckNobody holds for stage mode or
		// the key points are below the stage's ticket cost.
		if (Extensions.CheckNobody(E_InGameType.Stage))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83054);
			return;
		}
		
		// Compares keys with the ticket cost of this popup's stage.
		if (NonCreateSingleton<GameKeyManager>.Instance.GetKeyPoint() < data.Ticket)
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83006);
			return;
		}
		
		
		// 이 부분은 10회 반복 전투후에 Response-ProtocolCmd.UpdateAction에서 이어서 처리하도록 했습니다.
		if (isRepeat)
		{
			NonCreateSingleton<GameManager>.Instance.StartStageRepeat(NonCreateSingleton<GameManager>.Instance.curRepeatType);
		}

		// StartGame is installed as the server callback before the enter request is sent. -1 is
		// sent as the friend id when no friend is selected.
		Protocol.ServerCallbackEvent = StartGame;
		NonCreateSingleton<GameManager>.Instance.stage = data;
		NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(E_InGameType.Stage, NonCreateSingleton<GameManager>.Instance.stage.ID, Globals.selectedFriend != null ? Globals.selectedFriend.userId : -1);
	}

	public void SweepButton(string _index)
	{
		// int.Parse throws on a non-numeric button argument. The parsed count serves both as the
		// entry-check amount and as the sweep count.
		int count = int.Parse(_index);

		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1))
			return;

		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1))
			return;

		if (!IsEnterDungeon(count))
			return;

		sweepPopup.ShowPopup(data, count);
	}

	/// <summary>
	/// Installed as Protocol.ServerCallbackEvent by gameStart before the enter request is sent.
	/// </summary>
	public void StartGame()
	{
		NonCreateSingleton<GameManager>.Instance.SaveStage();
		OnGameStart = true;
		Globals.isTestMap = false;
		
		string scene = string.Format("Chapter{0}", data.chapterNum);
		
		// The chapter's first stage plays a one-time sky cut scene outside Hell. A per-chapter
		// PlayerPrefs key records it, so later entries skip it.
		if (data.stageNum == 1 && PlayerPrefs.GetInt($"SkyCutScene{data.chapterNum}") != 1  && data.balance != BalanceType.Hell)
		{
			MonsterGroupType.index = 0;
			Globals.skyCutSceneIsDiary = false;
			PlayerPrefs.SetInt($"SkyCutScene{data.chapterNum}",  1);
	
			Globals.isSkyCutScene = true;
		}

		// When no loadable scene named Chapter plus the chapter number exists, no load starts,
		// although the stage is already saved. MonsterGroupType.index is set here from the
		// balance, replacing the 0 set above.
		if (Application.CanStreamedLevelBeLoaded(scene))
		{
			MonsterGroupType.index = Mathf.Max(0, ((int)data.balance) - 1);

			TownUIManager.Instance.DestotryUI();
			// The world map UI is destroyed only in the load-completion callback, after the town
			// UI has already been torn down.
			LoadingManager.Load(scene, LoaingType.Basic, () =>
			{
				BaseUIManager<WorldMapUIManager>.Instance.DestroyUI(false);
			});
		}
	}

	bool CheckEnterHellModeFight()
	{
		// Only Hell stages are gated, using fightPoint from the latest hero-setting callback.
		if (data.balance == BalanceType.Hell)
		{
			if( fightPoint < data.recommendFightPoint )
			{
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85417);
				return false;
			}	
		}
		
		return true;
	}
	
	// 입장 횟수가 남은 경우 확인 창
	bool IsEnterDungeon(int num)
	{		
		// Code 1 leads to the paid-reset offer and code 2 to a refusal message; any other code
		// lets entry proceed.
		if (data.IsEnterDungeon(num) == 1)
		{
			// The reset price doubles with each reset: with a base of 50 and ResetNum 2, the price
			// is 50 * 4 = 200 rubies.
			int ruby = BasisType.ADVENTURE_RESET_RUBY.GetInt() * (int) Mathf.Pow(2, data.ResetNum);
			
			string str = string.Format(LocalizationData.Instance.GetWord(85416), ruby);
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(string.Empty, str,  UIWidget.Pivot.Center , (bool isYes) =>
			{
				if (isYes)
				{
					// ruby sub.
					if(!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Ruby, ruby)) return;
					
					var sfs = SFSObject.NewInstance();
					sfs.PutInt("1", data.ID);
					
					Protocol.ResetStageClearCount.Send(sfs, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
						{
							if (isSuccess)
							{
								if (sfsObject.ContainsKey("1"))
								{
									GameUpdateData updateGameData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
									updateGameData.Renew(false);
								}
								// On success the local stage is updated to match the reset: one
								// more reset counted, clear count back to zero, and the start
								// label refreshed.
								data.ResetNum += 1;
								data.ClearNum = 0;
								Invaildate_ActingPoint();
							}
						});
				}
			});

			// Returns false at once. The reset completes in the callbacks, and the player presses
			// the button again to enter.
			return false;
		}else if (data.IsEnterDungeon(num) == 2)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85418);
			return false;
		}

		return true;
	}
	
	public void HeroChangeButton()
	{
		// Sets onStageWindow to true while hiding, the opposite of what Hide sets, then opens the
		// hero window for the current team index.
		NonCreateSingleton<GameManager>.Instance.BackUI(false);
		gameObject.SetActive(false);
		BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.onStageWindow = true;
		
		BaseUIManager<HeroUIManager>.Instance.window.ShowUI(GameDataManager.Instance.userInfo.teamIndex);
	}
	
	public void FriendSeletButton()
	{
		friendSelectPopup.ShowPopup();
	}
	
	public void ReleaseSelectedFriendButton()
	{
		Globals.selectedFriend = null;
		Invaildate_Friend();
	}
	
	public void AutoRepeatButton()
	{
		// Same gates as GameStartButton, except that the repeat type is not set.
		if(!CheckEnterHellModeFight() ) return;
		
		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1))
			return;

		if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1))			
			return;

		if (!IsEnterDungeon(1))
			return;
		
		
		autoRepeat();
	}

	void autoRepeat()
	{
		// Auto-repeat needs Rank 3, the same condition that masks the repeat button.
		// GameManager.stage is set before the popup opens.
		if (data.Rank < 3)
		{
			PopupData popupData = LocalizationData.Instance.GetPopupWord(83040);
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(popupData.info);
			
			return;
		}
		
		NonCreateSingleton<GameManager>.Instance.stage = data;
		autoRepeatPopup.ShowPopup();
	}

	/// <summary>
	/// Handles clicks on a sweep mask by explaining why it is masked: rank is checked first, then
	/// whether tickets cover the requested count. An unparseable index becomes -1 before the
	/// comparison.
	/// </summary>
	public void SweepMaskClick(string index)
	{
		if (data.Rank < 3)
		{
			PopupData popupData = LocalizationData.Instance.GetPopupWord(83040);
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(popupData.info);
			return;
		}
		
		int result;
		var isSuccess = int.TryParse(index, out result);
		if (!isSuccess) result = -1;

		if (result > sweepTicket.GetItemCount())
		{
			PopupData popupData = LocalizationData.Instance.GetPopupWord(83007);
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(popupData.info);
			return;
		}
	}

	public void ShowElementButton()
	{
		// Registering HideElementEvent here lets the BackUI call in CloseElementButton hide the
		// element popup.
		NonCreateSingleton<GameManager>.Instance.AddUI(HideElementEvent);
		elementPopup.SetActive(true);
	}

	public void CloseElementButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}

	void HideElementEvent()
	{
		elementPopup.SetActive(false);
	}

	public void HelpButtonClick()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73014);
	}
	
	#endregion
}
