/*
 * Drives the summon gate screen. The player holds add or remove buttons to stage summon stones of
 * three grades, and the gauge shows a preview of the result. Injecting sends the staged stones to
 * the server and animates the real gauge to the value it returns. The real gauge is
 * GameDataManager.summon_gate_01_gauge, drawn against SUMMON_NORMAL_MAX_POINT, with five threshold
 * markers taken from SUMMON_NORMAL_GRADE_RANGE. Init must run before Invalidate, which ShowWindow
 * ensures, and every Invalidate discards the staged stones. Summoning sends its own request,
 * stores the gauge it returns and shows the hero obtained.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class SummonGateWindow : MonoBehaviour
{
	UITexture		GageVirtualTex;
	UITexture		GageRealTex;
	GameObject		injectionMaskObj;
	GameObject		summonButtonMaskObj;
	GameObject		summonButtonEffectObj;
	GameObject		maxEffectObj;

	/// <summary>
	/// Summon stone data for Grade1 to Grade3; index 0 to 2 is the index the add and remove buttons
	/// pass, and stoneLab, virtualStone and addStone use the same index.
	/// </summary>
	ItemInfoData[]	stone = new ItemInfoData[3];
	UILabel[]		stoneLab = new UILabel[3];
	/// <summary>
	/// Per grade, virtualStone is the count that would be left if the staged stones were spent and
	/// addStone is the staged count, so together they always equal the owned count.
	/// </summary>
	int[]			virtualStone = new int[3];
	int[]			addStone = new int[3];

	/// <summary>
	/// Five gauge threshold markers; each marker's tween and star effect switch on once the real
	/// gauge reaches its threshold.
	/// </summary>
	Transform[]		lineObj = new Transform[5];
	TweenAlpha[]	lineTw = new TweenAlpha[5];
	GameObject[]	lineEffect = new GameObject[5];

	UILabel			gageLab;

	LocalizeHelper	localHelper;

	bool	isInit;

	// 길게 누르기 관련
	bool	isPress;
	/// <summary>
	/// Steps applied in the current press; it selects the repeat delay.
	/// </summary>
	int		count;
	/// <summary>
	/// Unscaled time after which the next step may fire; at 0 the first step of a new press fires
	/// at once.
	/// </summary>
	float	clickTimer;
	int		stoneIndex;
	bool	isAdd;
	/// <summary>
	/// Set while the injection animation runs; the close, help, injection and summon buttons return
	/// early while it is set.
	/// </summary>
	bool	ignoreButton;

	void Init()
	{
		// Runs once, so later ShowWindow calls reuse the cached references.
		if (isInit == true) return;

		isInit = true;

		// 아이템 정보
		stone[0] = ItemDataHelper.Instance.GetItemData(eItemType.SummonStone, Constant.ToInt(eStone.Grade1));
		stone[1] = ItemDataHelper.Instance.GetItemData(eItemType.SummonStone, Constant.ToInt(eStone.Grade2));
		stone[2] = ItemDataHelper.Instance.GetItemData(eItemType.SummonStone, Constant.ToInt(eStone.Grade3));
                
		Transform t = transform;
		for (int i = 0; i < 3; i++)
		{
			stoneLab[i] = t.Find(string.Format("SummonTab/Right/Center/{0}/Count", i)).GetComponent<UILabel>();
		}

		GageVirtualTex = t.Find("SummonTab/Center/GageVirtual").GetComponent<UITexture>();
		GageRealTex = t.Find("SummonTab/Center/GageReal").GetComponent<UITexture>();

		injectionMaskObj = t.Find("SummonTab/Right/Bottom/InjectionButton/Mask").gameObject;
		summonButtonMaskObj = t.Find("SummonTab/Center/SummonButton/Mask").gameObject;
		summonButtonEffectObj = t.Find("SummonTab/Center/SummonButton/Effect").gameObject;
		maxEffectObj = t.Find("SummonTab/Center/GageReal/FullEffect").gameObject;

		gageLab = t.Find("SummonTab/Center/GageLab").GetComponent<UILabel>();

		for (int i = 0; i < 5; i++)
		{
			lineObj[i] = t.Find(string.Format("SummonTab/Center/Gage/{0}", i));
			lineObj[i].localPosition = Vector3.up * 171f;

			// Each marker starts 171 units above the gauge centre and is swung clockwise around it
			// by its threshold's share of a full turn; for example, a threshold of 250 with a max
			// of 1000 gives 90 degrees.
			float rotateValue = BasisType.SUMMON_NORMAL_GRADE_RANGE.GetInt(i + 1) / (float)BasisType.SUMMON_NORMAL_MAX_POINT.GetInt() * 360f;

			lineObj[i].RotateAround(lineObj[i].parent.position, Vector3.back, rotateValue);
			// Overwrites the rotation left by RotateAround so the marker's tilt equals the angle
			// exactly, whatever its starting rotation.
			lineObj[i].localRotation = Quaternion.Euler(Vector3.back * rotateValue);

			lineTw[i] = t.Find(string.Format("SummonTab/Center/Gage/{0}/line", i)).GetComponent<TweenAlpha>();
			lineTw[i].enabled = false;

			lineEffect[i] = t.Find(string.Format("SummonTab/Center/Gage/{0}/Star/Effect", i)).gameObject;
		}
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void ShowWindow()
	{
		Init();
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
		Invalidate();
	}

	public void Invalidate()
	{
		// 3가지
		for (int i = 0; i < 3; i++)
		{
			// Resets any staged stones: labels show owned counts and the preview fill is cleared.
			stoneLab[i].text = stone[i].GetItemCount().ToString();
			virtualStone[i] = stone[i].GetItemCount();
			addStone[i] = 0;
		}

		// Fill is gauge divided by max point; for example, 450 of 1000 gives 0.45, which the label
		// shows as "45.00%".
		GageRealTex.fillAmount = GameDataManager.Instance.summon_gate_01_gauge / (float)BasisType.SUMMON_NORMAL_MAX_POINT.GetInt();
		GageVirtualTex.fillAmount = 0f;

		// Summoning opens once the gauge reaches the first threshold, which hides the mask and
		// shows the button effect.
		summonButtonMaskObj.SetActive(!(GameDataManager.Instance.summon_gate_01_gauge >= BasisType.SUMMON_NORMAL_GRADE_RANGE.GetInt(1)));
		summonButtonEffectObj.SetActive((GameDataManager.Instance.summon_gate_01_gauge >= BasisType.SUMMON_NORMAL_GRADE_RANGE.GetInt(1)));

		injectionMaskObj.SetActive(true);

		// Float equality, so the full effect shows only when the gauge is exactly the max point.
		maxEffectObj.SetActive(GageRealTex.fillAmount == 1f);

		gageLab.text = string.Format("{0:f2}%", GageRealTex.fillAmount * 100f);

		for (int i = 0; i < 5; i++)
		{
			if (GameDataManager.Instance.summon_gate_01_gauge >= BasisType.SUMMON_NORMAL_GRADE_RANGE.GetInt(i + 1))
			{
				lineTw[i].enabled = true;
				lineEffect[i].SetActive(true);
			}
			else
			{
				lineTw[i].enabled = false;
				lineEffect[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies one add or remove step for a held button; Update calls it each frame while isPress
	/// is set. A step fires only after unscaled time passes clickTimer, and it schedules the next
	/// step 0.5 s after the first step, 0.3 s after the second and 0.1 s after each later one. For
	/// example, a press at 10.0 steps at 10.0, 10.5, 10.8 and 10.9. Reaching a limit clears
	/// isPress, so stepping stops until the next press.
	/// </summary>
	void CheckStone()
	{
		if (isAdd == true)
		{
			if (Time.unscaledTime > clickTimer)
			{
				// 처음은 0.5초
				if (count == 0)
				{
					clickTimer = Time.unscaledTime + 0.5f;
				}
				// 그후는 0.3초
				else if (count == 1) {
					clickTimer = Time.unscaledTime + 0.3f;
				}
				// 그 후는 0.1초
				else if (count >= 2)
				{
					clickTimer = Time.unscaledTime + 0.1f;
				}

				// No stone of this grade is left to stage.
				if (virtualStone[stoneIndex] <= 0)
				{
					isPress = false;
					return;
				}

				int chargeValue = 0;
				chargeValue += addStone[0] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[0].ID);
				chargeValue += addStone[1] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[1].ID);
				chargeValue += addStone[2] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[2].ID);

				int virtualValue = chargeValue + GameDataManager.Instance.summon_gate_01_gauge;

				// The limit is checked on the total before this stone is added, so the last stone
				// may take the preview past max point: with gauge 950 and nothing staged, a
				// 100-point stone is allowed and previews 1050, and the next step is refused.
				if (virtualValue >= BasisType.SUMMON_NORMAL_MAX_POINT.GetInt())
				{
					isPress = false;
					//"소환석을 더 이상 주입할 수 없습니다."
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85085);
					return;
				}

				count++;
				virtualStone[stoneIndex]--;
				addStone[stoneIndex]++;

				if (addStone[stoneIndex] > 0)
				{
					// Shows the owned count and then the staged count in red NGUI colour markup,
					// for example "12[FF0000](-3)[-]".
					stoneLab[stoneIndex].text = string.Format("{0}[FF0000](-{1})[-]", stone[stoneIndex].GetItemCount(), addStone[stoneIndex]);
				}
				else
				{
					stoneLab[stoneIndex].text = string.Format("{0}", stone[stoneIndex].GetItemCount());
				}

				chargeValue = 0;
				chargeValue += addStone[0] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[0].ID);
				chargeValue += addStone[1] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[1].ID);
				chargeValue += addStone[2] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[2].ID);
				
				virtualValue = chargeValue + GameDataManager.Instance.summon_gate_01_gauge;

				GageVirtualTex.fillAmount = virtualValue / (float)BasisType.SUMMON_NORMAL_MAX_POINT.GetInt();

				// While anything is staged, the injection button is unmasked and the full-gauge
				// effect is hidden.
				injectionMaskObj.SetActive(chargeValue == 0);
				maxEffectObj.SetActive(chargeValue == 0);
			}
		}
		else
		{
			if (Time.unscaledTime > clickTimer)
			{
				// 처음은 0.5초
				if (count == 0)
				{
					clickTimer = Time.unscaledTime + 0.5f;
				}
				// 그후는 0.3초
				else if (count == 1)
				{
					clickTimer = Time.unscaledTime + 0.3f;
				}
				// 그 후는 0.1초
				else if (count >= 2)
				{
					clickTimer = Time.unscaledTime + 0.1f;
				}

				// Nothing of this grade is staged, so there is nothing to take back.
				if (virtualStone[stoneIndex] == stone[stoneIndex].GetItemCount())
				{
					isPress = false;
					return;
				}

				int chargeValue = 0;
				chargeValue += addStone[0] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[0].ID);
				chargeValue += addStone[1] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[1].ID);
				chargeValue += addStone[2] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[2].ID);

				if (chargeValue == 0)
				{
					isPress = false;
					// "더 이상 소환석을 뺄 수 없습니다."
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85086);
					return;
				}

				count++;
				virtualStone[stoneIndex]++;
				addStone[stoneIndex]--;

				if (addStone[stoneIndex] > 0)
				{
					stoneLab[stoneIndex].text = string.Format("{0}[FF0000](-{1})[-]", stone[stoneIndex].GetItemCount(), addStone[stoneIndex]);
				}
				else
				{
					stoneLab[stoneIndex].text = string.Format("{0}", stone[stoneIndex].GetItemCount());
				}

				chargeValue = 0;
				chargeValue += addStone[0] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[0].ID);
				chargeValue += addStone[1] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[1].ID);
				chargeValue += addStone[2] * BasisType.SUMMON_STONE_CHARGE_AMOUNT.GetInt(stone[2].ID);

				int virtualValue = chargeValue + GameDataManager.Instance.summon_gate_01_gauge;

				GageVirtualTex.fillAmount = virtualValue / (float)BasisType.SUMMON_NORMAL_MAX_POINT.GetInt();

				injectionMaskObj.SetActive(chargeValue == 0);
				maxEffectObj.SetActive(chargeValue == 0);
			}
		}
	}

	void Update()
	{
		if (isPress == false) return;

		CheckStone();
	}

	public void AddStoneButton(string index)
	{
		// The button passes its stone index as a string from 0 to 2. A new press restarts the
		// delays at count 0 and keeps the clickTimer that ReleseButton left.
		stoneIndex = int.Parse(index);
		isAdd = true;
		isPress = true;
		count = 0;
	}

	public void SubStoneButton(string index)
	{
		stoneIndex = int.Parse(index);
		isAdd = false;
		isPress = true;
		count = 0;
	}

	public void ReleseButton()
	{
		isPress = false;
		// Clearing the timer lets the next press take its first step immediately.
		clickTimer = 0f;
	}

	public void CloseButtonClick()
	{
		if (ignoreButton == true) return;

		TownUIManager.Instance.townWindow.ShowChallangeMode(false);
		BaseUIManager<SummonGateUIManager>.Instance.DestroyUI();
	}

	public void HelpButtonClick()
	{
		if (ignoreButton == true) return;

		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73029);
	}

	public void InjectionButton()
	{
		if (ignoreButton == true) return;

		// Key "1" holds one entry per staged grade, with "1" as the stone ID and "2" as the staged
		// count; grades with nothing staged are left out.
		ISFSObject sendSFS = SFSObject.NewInstance();
		ISFSArray array = new SFSArray();

		for (int i = 0; i < 3; i++) {
			if (addStone[i] > 0) {
				SFSObject obj = new SFSObject();
				obj.PutInt("1", stone[i].ID);
				obj.PutInt("2", addStone[i]);
				array.AddSFSObject(obj);
			}
		}
	
		sendSFS.PutSFSArray("1", array);

		// Only success is handled: "1" may carry update data applied through GameUpdateData, and
		// "2" holds the new gauge, animated from the current value. On failure the staged stones
		// remain.
		Protocol.ChargeGashaGague.Send(sendSFS, (isSuccess, sfsObject, code, result) =>
		{
			if (isSuccess == true)
			{
				if (sfsObject.ContainsKey("1"))
				{
					GameUpdateData updateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
					updateData.Renew(false);
				}
								
				int before = GameDataManager.Instance.summon_gate_01_gauge;
				int after = sfsObject.GetInt("2");

				StartCoroutine(C_Injaction(before, after));
				
			}
		});
	}

	/// <summary>
	/// Animates the gauge over about one second, writing each interpolated value into
	/// GameDataManager and redrawing, which also clears the staged stones. For example, from 200 to
	/// 500 the gauge reads 350 at timer 0.5. The exact final value is stored before the buttons are
	/// released.
	/// </summary>
	IEnumerator C_Injaction(int before, int after)
	{
		ignoreButton = true;

		float timer = 0f;

		const float duration = 1f;
		const float invDuration = 1f / duration;

		while (timer < 1f)
		{
			GameDataManager.Instance.summon_gate_01_gauge = (int)Mathf.Lerp(before, after, timer);

			Invalidate();

			yield return null;

			timer += Time.deltaTime * invDuration;
		}

		GameDataManager.Instance.summon_gate_01_gauge = after;

		Invalidate();

		ignoreButton = false;
	}

	/// <summary>
	/// Stops if the inventory has no room for one hero, then requests a summon with byte 1 under
	/// "1". On success it builds the hero from the first entry of array "1" (net ID, ID, grade,
	/// transcendence), adds it, stores the gauge from "2", counts the summon for quests by grade,
	/// redraws and shows the obtain popup.
	/// </summary>
	public void SummonButton() {
		if (ignoreButton == true) return;

		// 인벤공간 체크 검사
		if (GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1, true) == false) {
			return;
		}

		ISFSObject sendSFS = SFSObject.NewInstance();
		sendSFS.PutByte("1", (byte)1);

		Protocol.GashaSummonGate.Send(sendSFS, (isSuccess, sfsObject, code, result) =>
		{
			if (isSuccess == true)
			{
				ISFSObject heroObj = sfsObject.GetSFSArray("1").GetSFSObject(0);

				Hero mHero = new Hero();

				mHero.NetID = heroObj.GetInt("1");
				mHero.SetId(heroObj.GetInt("2"));
				mHero.curGrade = heroObj.GetByte("3");
				mHero.curTranscend = heroObj.GetByte("4");
				mHero.RenewBasicStat();

				HeroDataHelper.Instance.AddHero(mHero);

				GameDataManager.Instance.summon_gate_01_gauge = sfsObject.GetInt("2");

				// 질룡 임무 갱신
				QuestDataHelper.Instance.AddQuestPoint(QuestType.HeroSummon, 1, mHero.curGrade);

				Invalidate();

				BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Obtain, mHero, -1);
			}
		});
	}
}
