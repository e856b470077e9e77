/*
 * Runs the fishing screen in two modes that share one gauge and one result call to the server.
 * Normal mode fills the gauge over a configured delay and reports a Normal catch. Through
 * SendFishingResult it then casts again while bait lasts and fishing has not been stopped.
 * Advanced mode sweeps a pivot bar back and forth at rising speed and scores where the bar stands,
 * when stopped, against a randomly placed target area. Init must run once before ShowWindow, which
 * swaps in a fishing camera, hides the town UI and tells the server fishing began; HideWindow
 * undoes each of these. Rewards from each successful catch are merged into fishingRewardList.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishingWindow : MonoBehaviour {
	Vector3 saveCameraOff = Vector3.zero;
	Vector3 saveCameraRot = Vector3.zero;
	readonly Vector3 FISHING_CAMERA_OFFSET = new Vector3(1f, 1f, 0.0f);
	readonly Vector3 FISHING_CAMERA_ROTATION = new Vector3(30f, 40f, 0.0f);
	readonly float FISHING_CAMERA_DISTANCE = 6.0f;

	/// <summary>
	/// Selects which tab is lit and which start/stop path runs; its int value indexes tabOnObj.
	/// </summary>
	FishingType curFishingType;

	/// <summary>
	/// True between a start press and a stop. SendFishingResult checks it so that a catch arriving
	/// after stop does not cast again.
	/// </summary>
	bool isFishing;

	FishingInvenSlot invenSlot;
	GameObject startButtonObj;
	GameObject stopButtonObj;

	GameObject[] tabOnObj = new GameObject[2];

	UILabel baitLab;

	ItemInfoData bait;

	Animation fishAnim;

	UISliderExtention gaugeSpr;

	LocalizeHelper localHelper;

	GameObject effectObj;

	UISprite newSpr;

	float saveCameraDist;

	IEnumerator effectIenum;

	/// <summary>
	/// Must run before ShowWindow, because later methods use the children found here. bait is the
	/// item whose count gates every cast.
	/// </summary>
	public void Init() {
		Transform trans = transform;
		startButtonObj = trans.Find("Bottom/StartButton").gameObject;
		stopButtonObj = trans.Find("Bottom/StopButton").gameObject;
		baitLab = trans.Find("TopAnchor/Lure/Label").GetComponent<UILabel>();
		gaugeSpr = trans.Find("Bottom/Gauge/Bar").GetComponent<UISliderExtention>();
		fishAnim = trans.Find("Bottom/Anim").GetComponent<Animation>();
		invenSlot = trans.Find("Inven").GetComponent<FishingInvenSlot>();
		effectObj = trans.Find("Effect").gameObject;
		newSpr = trans.Find("TopAnchor/InvenBtn/New").GetComponent<UISprite>();

		invenSlot.Init();

		bait = ItemDataHelper.Instance.GetItemData(eItemType.Bait, 0);

		Init_AdvencedFishing();
		Init_Tab();
		Init_Inven();
	}

	public void ShowWindow() {
		SoundManager.Instance.PlayBGM("Fishing_bgm", false);
		SoundManager.Instance.PlayEffect("Fishing_wave", 1f, false, true, false);
		JoystickManager.Instance.DisableJoystick();

		TownUIManager.Instance.gameObject.SetActive(false);

		// Stores the current camera before applying the fishing preset, so HideWindow can restore
		// it.
		RenewCamera(true);
		GuildTownInit.Instance.myHeroCont.SetFishingStick();
		Protocol.StartFishing.Send();
		gameObject.SetActive(true);
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
		// Each opening begins in normal mode, whatever mode was last used.
		curFishingType = FishingType.Normal;
		Invalidate();
	}

	public void HideWindow() {
		SoundManager.Instance.Play();
		SoundManager.Instance.StopEffect("Fishing_wave");
		JoystickManager.Instance.Init();

		TownUIManager.Instance.gameObject.SetActive(true);

		RenewCamera(false);
		GuildTownInit.Instance.myHeroCont.RemoveFishingStick();
		Protocol.EndFishing.Send();

		gameObject.SetActive(false);
	}

	void Invalidate() {
		Invalidate_Tab();

		baitLab.text = bait.GetItemCount().ToString();

		invenSlot.Invalidate();
	}

	/// <summary>
	/// Reports one catch to the server. On success it records the rewards and, in normal mode,
	/// starts the next cast while bait remains and stop was not pressed meanwhile. On failure
	/// fishing stops without a reward.
	/// </summary>
	void SendFishingResult(FishingResultType frt) {
		var sfso = SFSObject.NewInstance();
		sfso.PutByte("1", (byte)frt);
		Protocol.FishinResult.Send(sfso, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				// Only a Perfect advanced result plays the firework effect.
				if (frt == FishingResultType.Perfect) {
					PlayEffect();
				}
				MultiManager.Instance.SendStatus((byte)2);

				MissionDataHelper.Instance.AddMission(MissionID.GetItemFishing, 1, false, false);
				MissionDataHelper.Instance.AddMission(MissionID.GetItemFishing1, 1, true, false);
				if (sfsObject.ContainsKey("1")) {
					var result1 = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
					result1.Renew();
					// Normal mode reports rewards in chat and lights the inventory's new marker
					// when the inventory is closed. Advanced mode shows a reward popup instead.
					if (curFishingType == FishingType.Normal) {
						if (!invenSlot.gameObject.activeSelf) {
							newSpr.enabled = true;
						}
						result1.AddRewardChatting();
					} else {
						result1.ShowRewardPopup(false, -1);
					}

					if (result1.rewards != null && result1.rewards.Length > 0) {
						for (int i = 0; i < result1.rewards.Length; i++) {
							AddRewardList(result1.rewards[i]);
						}
					}
				}

				GuildTownInit.Instance.myHeroCont.EndFishing();
				// Only normal mode recasts on its own; after an advanced catch the player must
				// press start again. Running out of bait stops with ignoreReward true, so in
				// advanced mode the stop does not send a second result.
				if (bait.GetItemCount() > 0) {	
					if (curFishingType == FishingType.Normal && isFishing) {
						Start_NormalFishing();
					}
				} else {
					if (bait.GetItemCount() <= 0) {
						BasisPopupUIManager.Instance.ShowMessagePopup(83064);
					}
					StopFishingButton(true);
				}
				Invalidate();
				// Bad is the only result that earns no quest point; Normal catches still count.
				if (frt != FishingResultType.Bad) {
					QuestDataHelper.Instance.AddQuestPoint(QuestType.Fishing, 1);
				}
			} else {
				StopFishingButton(true);
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	/// <summary>
	/// true saves the current offset, rotation and distance, then applies the fishing preset. false
	/// writes the saved values back, so calls must alternate, starting with true.
	/// </summary>
	void RenewCamera(bool fishing) {
		if(fishing) {
			saveCameraOff = CameraManager.Instance.offset;
			saveCameraRot = CameraManager.Instance.rotation;
			saveCameraDist = CameraManager.Instance.distance;
			CameraManager.Instance.offset = FISHING_CAMERA_OFFSET;
			CameraManager.Instance.rotation = FISHING_CAMERA_ROTATION;
			CameraManager.Instance.distance = FISHING_CAMERA_DISTANCE;
			CameraManager.Instance.RenewCamera();
		} else {
			CameraManager.Instance.offset = saveCameraOff;
			CameraManager.Instance.rotation = saveCameraRot;
			CameraManager.Instance.distance = saveCameraDist;
			CameraManager.Instance.RenewCamera();
		}
		
	}

	#region Effect
	/// <summary>
	/// Stopping any running effect and hiding the object first makes back-to-back Perfect results
	/// restart the full two-second display.
	/// </summary>
	void PlayEffect() {
		if (effectIenum != null) {
			StopCoroutine(effectIenum);
		}
		effectObj.SetActive(false);
		effectIenum = C_PlayEffect();
		StartCoroutine(effectIenum);
	}

	IEnumerator C_PlayEffect() {
		SoundManager.Instance.PlayEffect("Effect_FishFirework", 1f, false, false, false);
		effectObj.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		effectObj.SetActive(false);
	}

	#endregion

	#region Tab
	void Init_Tab() {
		Transform trans = transform;
		tabOnObj[0] = trans.Find("TopAnchor/NormalFishingButton/On").gameObject;
		tabOnObj[1] = trans.Find("TopAnchor/AdvencedFishingButton/On").gameObject;
	}

	void Invalidate_Tab() {
		for (int i = 0; i < 2; i++) {
			// Normal is 0 and Advenced is 1, which matches the order in which Init_Tab fills
			// tabOnObj.
			tabOnObj[i].SetActive(i == (int)curFishingType);
		}
	}
	#endregion

	#region Inven

	public List<RewardSimpleData> fishingRewardList = new List<RewardSimpleData>();

	void Init_Inven() {
		fishingRewardList.Clear();
	}

	/// <summary>
	/// Looks for an entry with the same RewardId and, on the first match, adds the new count to it
	/// through rwSimpleData. Only a reward whose id is not yet listed is appended.
	/// </summary>
	void AddRewardList(RewardSimpleData reward) {
		bool isAlready = false;
		
		RewardSimpleData rwSimpleData;
		for (int i = 0; i < fishingRewardList.Count; i++) {
			rwSimpleData = fishingRewardList[i];
			if (rwSimpleData.RewardId == reward.RewardId) {
				isAlready = true;
				rwSimpleData.count += reward.count;
				break;
			}
		}

		if (!isAlready) {
			fishingRewardList.Add(reward);
		}
	}
	#endregion

	#region FishingButton

	IEnumerator normalFishingIenum = null;
	IEnumerator advancedFishingIenum = null;
	public void StartFishingButton() {
		// With no bait, the player is offered the bait purchase instead of a start.
		if (bait.GetItemCount() <= 0) {
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(83043, (isYes) => {
				if (isYes) {
					BuyBaitButtonClick();
				}
			});
			return;
		}
		isFishing = true;
		startButtonObj.SetActive(false);
		stopButtonObj.SetActive(true);
		if (curFishingType == FishingType.Normal) {
			Start_NormalFishing();
		} else {
			Start_AdvencedFishing();
		}
	}

	/// <summary>
	/// ignoreReward only matters in advanced mode. false scores the bar where it stands; true ends
	/// the round without sending a result.
	/// </summary>
	public void StopFishingButton(bool ignoreReward = false) {
		isFishing = false;
		startButtonObj.SetActive(true);
		stopButtonObj.SetActive(false);
		if (curFishingType == FishingType.Normal) {
			Stop_NormalFishing();
		} else {
			Stop_AdvencedFishing(ignoreReward);
		}
	}

	public void TownButton() {
		HideWindow();
		BaseUIManager<FishingUIManager>.Instance.DestoryUI();
	}
	
	public void OnClickFishingShopButton() {
		BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Fishing);
	}

	public void HelpButtonClick() {
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup((LocalizeType)73031);
	}

	public void InvenButtonClick() {
		if (invenSlot.gameObject.activeSelf) {
			invenSlot.HideWindow();
		} else {
			newSpr.enabled = false;
			invenSlot.ShowWindow();
		}
	}

	public void AdvencedFishingChangeButtonClick() {
		if (curFishingType == FishingType.Advenced) { return; }
		if (isFishing) {
			// In normal mode this only stops the gauge coroutine.
			StopFishingButton();
		}

		curFishingType = FishingType.Advenced;
		Renew_AdvencedFishing(true);
		Invalidate();
	}

	public void NormalFishingChangeButtonClick() {
		if (curFishingType == FishingType.Normal) { return; }
		if (isFishing) {
			// Passing true discards the advanced round in progress instead of scoring it.
			StopFishingButton(true);
		}

		curFishingType = FishingType.Normal;
		Renew_AdvencedFishing(false);
		Invalidate();
	}

	public void BuyBaitButtonClick() {
		RubyShop rs = null;
		// The bait product is the first Etc-type product met while enumerating rubyShopDic.
		foreach (var iter in RubyShopDataHelper.Instance.rubyShopDic) {
			if (iter.Value.shop_type == ShopType.Etc) {
				rs = iter.Value; break;
			}
		}

		var popupData = LocalizationData.Instance.GetPopupWord(84933);
		BaseUIManager<PopupUIManager>.Instance.directBuyWindow.ShowWindow(
			rs.needRewardData, popupData.title, string.Format(popupData.info, rs.name), (isYes) => {
				if (isYes) {
					SFSObject sfso = SFSObject.NewInstance();
					sfso.PutInt("1", rs.id);
					sfso.PutByte("2", (byte)rs.shop_type);
					Protocol.RubyShopBuyProduct.Send(sfso, (isSuccess, sfsObject, code, result) => {
						if (isSuccess) {
							SoundManager.Instance.PlayEffect("Sound_Coin", 1f, false, false, false);

							MissionDataHelper.Instance.AddMission(MissionID.BuyShop, 1, false, false);
							var data = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
							data.Renew();
							data.ShowRewardPopup(false, -1);
		
							AdbrixManager.Instance.FirstTimeExperience("BuyFirstBaits");
							AdbrixManager.Instance.Retention("Buy100Baitr");

		

							// Redraws the bait count after the purchase.
							Invalidate();
						}
					});
				}
			});
	}
	#endregion

	#region NormalFishing

	void Start_NormalFishing() {
		SoundManager.Instance.PlayEffect("Fishing_start", 1f, false, false, false);
		// The handle is kept so that Stop_NormalFishing can stop this run.
		normalFishingIenum = C_NormalFishing();
		StartCoroutine(normalFishingIenum);
	}

	void Stop_NormalFishing() {
		if (normalFishingIenum != null) {
			StopCoroutine(normalFishingIenum);
		}
	}

	IEnumerator C_NormalFishing() {
		float timer = 0f;
		// The gauge goes from 0 to 1 over FISHING_DELAY seconds. With a delay of 5, each frame
		// adds deltaTime / 5, about 0.0033 at 60 frames a second. A delay of 0 makes invDuration
		// infinite and ends the loop after one frame.
		float invDuration = 1.0f / BasisType.FISHING_DELAY.GetInt();
		while (timer < 1f) {
			yield return null;
			timer += Time.deltaTime * invDuration;
			gaugeSpr.value = timer;
		}

		fishAnim.Play();
		SendFishingResult(FishingResultType.Normal);
	}
	#endregion

	#region AdvencedFishing

	/// <summary>
	/// The first one-way sweep lasts 0.6 seconds, and each completed round trip shortens it by
	/// 0.05. Target areas are centred at one of five fractions of the bar, with a perfect band 0.08
	/// wide inside a good band 0.20 wide.
	/// </summary>
	readonly float FIRST_ADVENCED_FISHING_INTERVAL = 0.6f;
	readonly float FISHING_BAR_PIXEL_WIDTH = 956.0f;
	readonly float GOOD_AREA_WIDTH_RATIO = 0.20f;
	readonly float PERFECT_AREA_WIDTH_RATIO = 0.08f;
	readonly int AREA_PIVOT_POSITION_COUNT = 5;
	readonly float[] AREA_PIVOT_POSITION_RATIO = new float[5] { 0.2f, 0.35f, 0.5f, 0.65f, 0.8f };
	readonly float NEXT_ROUND_INTERVAL_MINUS = 0.05f;

	/// <summary>
	/// World positions at the two ends of the pivot bar's sweep.
	/// </summary>
	public Transform adFromPos;
	public Transform adToPos;
	Transform pivotBarTran;
	Transform areaPivotTran;

	UILabel adResultLab;
	Animation adResultAnim;

	float adFishingTimer;
	bool adFishingArrow;
	bool isAdFishing;

	int adAreaPivotPos;

	/// <summary>
	/// Counts completed round trips; the run stops itself once this passes 9.
	/// </summary>
	int roundCount;
	float curAdFishingInterval;

	void Init_AdvencedFishing() {
		Transform trans = transform;
		pivotBarTran = trans.Find("Bottom/Gauge/Pivot");
		areaPivotTran = trans.Find("Bottom/Gauge/AdArea");
		adResultLab = trans.Find("Bottom/Gauge/Pivot/Anim/AdResult").GetComponent<UILabel>();
		adResultAnim = trans.Find("Bottom/Gauge/Pivot/Anim").GetComponent<Animation>();
	}

	void Renew_AdvencedFishing(bool active) {
		if (active) {
			areaPivotTran.gameObject.SetActive(true);
			pivotBarTran.gameObject.SetActive(true);
			adResultLab.gameObject.SetActive(true);
			gaugeSpr.value = 0f;
		} else {
			areaPivotTran.gameObject.SetActive(false);
			pivotBarTran.gameObject.SetActive(false);
			adResultLab.gameObject.SetActive(false);
			gaugeSpr.value = 0f;
		}
	}

	void Start_AdvencedFishing() {
		ResetAdvencedFishing();
	}

	void Stop_AdvencedFishing(bool ignoreReward = false) {
		if (!ignoreReward) {
			RewardAdvencedFishing();
		}
		FinishAdvencedFishing();
	}

	/// <summary>
	/// Each frame the timer advances. When it passes the current interval it resets and the sweep
	/// reverses, and each return to the start completes a round and shortens the interval.
	/// Intervals run 0.6, 0.55 … 0.15 over ten rounds, each used for both directions, so an
	/// unstopped run lasts about 2 × 3.75 = 7.5 seconds.
	/// </summary>
	IEnumerator C_AdvencedFishing() {
		while (true) {
			yield return null;
			adFishingTimer += Time.deltaTime;
			if (adFishingTimer > curAdFishingInterval) {
				adFishingTimer = 0f;
				adFishingArrow = !adFishingArrow;
				if (!adFishingArrow) {
					roundCount++;
					curAdFishingInterval -= NEXT_ROUND_INTERVAL_MINUS;
					// The tenth round ends with the timer at 0 and the arrow false, so
					// StopFishingButton scores at normalized time 0. That is below every good band
					// (the lowest starts at 0.1), so the result is Bad. StopFishingButton also
					// stops this coroutine from inside it.
					if (roundCount > 9) {
						StopFishingButton();
					}
				}
			}
			float normalizeTime = GetNormalizeTime();
			Vector3 pos = Vector3.Lerp(adFromPos.position, adToPos.position, normalizeTime);
			pivotBarTran.position = pos;

			// In the fishing tutorial, from the third round on, the loop exits once the bar enters
			// the perfect band. This leaves the bar parked there, so the next stop press scores
			// Perfect.
			if (Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Fish && roundCount > 1) {
				float p = AREA_PIVOT_POSITION_RATIO[adAreaPivotPos] - PERFECT_AREA_WIDTH_RATIO * 0.5f;
				float n = AREA_PIVOT_POSITION_RATIO[adAreaPivotPos] + PERFECT_AREA_WIDTH_RATIO * 0.5f;
				if (normalizeTime > p && normalizeTime < n) {
					if (Globals.isTutorialShortcutHold) {
						Globals.isTutorialShortcutHold = false;
					}
					yield break;
				}
			}
		}
	}

	/// <summary>
	/// Maps the sweep to 0..1: forward sweeps rise with the timer, and return sweeps fall from 1.
	/// </summary>
	float GetNormalizeTime() {
		if (adFishingArrow) {
			return 1f - (adFishingTimer / curAdFishingInterval);
		} else {
			return adFishingTimer / curAdFishingInterval;
		}
	}

	void ResetAdvencedFishing() {
		// Random.Range with int bounds excludes the maximum, so the index is 0 to 4.
		adAreaPivotPos = Random.Range(0, AREA_PIVOT_POSITION_COUNT);
		// Converts the fraction to a local x centred on the bar. A fraction of 0.5 gives 0, and
		// 0.2 gives -478 + 191.2 = -286.8.
		float posX = FISHING_BAR_PIXEL_WIDTH * -0.5f + FISHING_BAR_PIXEL_WIDTH * AREA_PIVOT_POSITION_RATIO[adAreaPivotPos];
		areaPivotTran.localPosition = new Vector3(posX, 0f, 0f);

		roundCount = 0;

		curAdFishingInterval = FIRST_ADVENCED_FISHING_INTERVAL;
		isAdFishing = true;
		adFishingTimer = 0f;
		adFishingArrow = false;
		adResultLab.text = string.Empty;

		advancedFishingIenum = C_AdvencedFishing();
		StartCoroutine(advancedFishingIenum);
	}

	void FinishAdvencedFishing() {
		isAdFishing = false;
		if (advancedFishingIenum != null) {
			StopCoroutine(advancedFishingIenum);
		}
	}

	/// <summary>
	/// Both bands are open intervals around the chosen centre, and perfect is checked first. For
	/// centre 0.5, perfect is 0.46 to 0.54 and good is 0.40 to 0.60.
	/// </summary>
	void RewardAdvencedFishing() {
		float p = AREA_PIVOT_POSITION_RATIO[adAreaPivotPos] - PERFECT_AREA_WIDTH_RATIO * 0.5f;
		float n = AREA_PIVOT_POSITION_RATIO[adAreaPivotPos] + PERFECT_AREA_WIDTH_RATIO * 0.5f;
		float gp = AREA_PIVOT_POSITION_RATIO[adAreaPivotPos] - GOOD_AREA_WIDTH_RATIO * 0.5f;
		float gn = AREA_PIVOT_POSITION_RATIO[adAreaPivotPos] + GOOD_AREA_WIDTH_RATIO * 0.5f;

		float normalizeTime = GetNormalizeTime();

		if (normalizeTime > p && normalizeTime < n) {
			adResultLab.gradientTop = new Color(1f, 1f, 0f, 1f);
			adResultLab.gradientBottom = new Color(1f, 0f, 0f, 1f);
			adResultLab.text = localHelper.GetWord(3);
			SendFishingResult(FishingResultType.Perfect);
			adResultAnim.Play();
			fishAnim.Play();
		} else if (normalizeTime > gp && normalizeTime < gn) {
			adResultLab.gradientTop = new Color(0.6666667f, 1f, 0f, 1f);
			adResultLab.gradientBottom = new Color(0f, 1f, 1f, 1f);
			adResultLab.text = localHelper.GetWord(4);
			SendFishingResult(FishingResultType.Good);
			adResultAnim.Play();
			fishAnim.Play();
		} else {
			adResultLab.gradientTop = new Color(230f / 255f, 190f / 255f, 1f, 1f);
			adResultLab.gradientBottom = new Color(80f / 255f, 0f, 1f, 1f);
			adResultLab.text = localHelper.GetWord(5);
			SendFishingResult(FishingResultType.Bad);
			adResultAnim.Play();
		}
	}
	#endregion

	public enum FishingResultType {
		Bad, Good, Perfect, Normal
	}

	public enum FishingType {
		Normal, Advenced
	}
}
