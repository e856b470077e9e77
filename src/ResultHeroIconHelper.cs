/*
 * Hero card on the battle result screen. Init binds children with no guard and must run before
 * either Invalidate method. InvalidateWithAnim adds the battle exp to the hero, sets the new level
 * (outside multi dungeons), animates the gauge over four seconds, shows level-up effects, may stop
 * auto-repeat at max level, and then renews the hero's final stats. InvalidateWithRepeat shows the
 * current state and the exp earned over the repeat count.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;

public class ResultHeroIconHelper : MonoBehaviour
{
	private UITexture iconTex;

	private UISprite backSpr;

	private UILabel levelLab;

	private UISliderExtention expSli;

	private UILabel expLab;

	private UILabel levelupLab;

	private GameObject maxEffectObj;

	public void Init()
	{
		Transform transform = base.transform;
		this.iconTex = transform.Find("Icon").GetComponent<UITexture>();
		this.backSpr = transform.Find("Back").GetComponent<UISprite>();
		this.levelLab = transform.Find("Level").GetComponent<UILabel>();
		this.expSli = transform.Find("Gauge/Bar").GetComponent<UISliderExtention>();
		this.expLab = transform.Find("Gauge/Label").GetComponent<UILabel>();
		this.levelupLab = transform.Find("TweenPos/LevelUp").GetComponent<UILabel>();
		this.maxEffectObj = transform.Find("MaxEffect").gameObject;
	}

	public void InvalidateWithAnim(Hero h)
	{
		this.iconTex.ItemIcon((int)h.ID);
		this.backSpr.GradeBackIcon((int)h.curGrade);
		base.StartCoroutine(this.UpdateGauge(h));
	}

	public void InvalidateWithRepeat(Hero h)
	{
		this.iconTex.ItemIcon((int)h.ID);
		this.backSpr.GradeBackIcon((int)h.curGrade);
		// The inner Format builds the text, and the outer call with no arguments returns it
		// unchanged as long as it contains no braces.
		this.levelLab.text = string.Format(string.Format("Lv.{0}", h.curLevel), new object[0]);
		this.expSli.value = LevelUpData.Instance.GetGage((int)h.totalExp, (int)h.curGrade, h.maxLevel);
		if (h.isMaxLevel)
		{
			this.expLab.text = "MAX";
		}
		else
		{
			// Exp per clear comes from the stage in Stage mode and from the dungeon otherwise; the
			// label shows it times the repeat count, for example 120 × 3 = "+360EXP".
			int num = (Extensions.InGameType != E_InGameType.Stage) ? GameManager.Instance.dungeonInfo.StageLevelPoint : GameManager.Instance.stage.StageLevelPoint;
			this.expLab.text = string.Format("+{0}EXP", num * GameManager.Instance.curRepeatCount);
		}
	}

	private IEnumerator UpdateGauge(Hero h)
	{
		maxEffectObj.SetActive(false);
		// The old total is saved before the exp is added so that the gauge animates from it.
		float beforeExp = (int)h.totalExp;
		// gameResultData may still be null when the clear window is shown; then no exp is added.
		int addExp = GameManager.Instance.gameResultData != null ? GameManager.Instance.gameResultData.exp : 0;
		// A max-level hero gains nothing; beforeExp equals afterExp, so the gauge stays flat.
		if (h.isMaxLevel)
		{
			addExp = 0;
		}
		h.totalExp = (int)h.totalExp + addExp;
		float afterExp = (int)h.totalExp;
		levelupLab.enabled = false;
		if (h.isMaxLevel)
		{
			expLab.text = "MAX";
		}
		else
		{
			expLab.text = string.Format("+{0}EXP", addExp);
		}
		int curLevel = (int)h.curLevel;
		// In a multi dungeon, curLevel is not written here; the label keeps showing the stored
		// level, while nextLevel still decides whether the level-up effect plays.
		int nextLevel = LevelUpData.Instance.GetLevel((int)h.totalExp, (int)h.curGrade, h.maxLevel);
		if (!Globals.IsMultiDungeon)
		{
			h.curLevel = nextLevel;
		}
		float curExp = 0f;
		float timer = 0f;
		// timer rises by deltaTime / 4 each frame, which is about 240 frames at 60 fps; the last
		// step may push it past 1, but Mathf.Lerp clamps t, so the final value is afterExp.
		float duration = 4f;
		float invDuration = 1f / duration;
		while (timer < 1f)
		{
			yield return null;
			timer += Time.deltaTime * invDuration;
			curExp = Mathf.Lerp(beforeExp, afterExp, timer);
			expSli.value = LevelUpData.Instance.GetGage((int)curExp, (int)h.curGrade, h.maxLevel);
			int nextLv = LevelUpData.Instance.GetLevel((int)curExp, (int)h.curGrade, h.maxLevel);
			if (Globals.IsMultiDungeon)
			{
				levelLab.text = string.Format("Lv.{0}", h.curLevel);
			}
			else
			{
				levelLab.text = string.Format("Lv.{0}", nextLv);
			}
		}
		// isMaxLevel is read after curLevel has been updated (outside multi dungeons), so reaching
		// max level in this result counts toward the mission.
		if (nextLevel > curLevel)
		{
			maxEffectObj.SetActive(true);
			levelupLab.enabled = true;
			if (h.isMaxLevel)
			{
				MissionDataHelper.Instance.AddMission(MissionID.HeroMaxLevel, 1, true, false);
				if (GameManager.Instance.onStageRepeat && GameManager.Instance.curRepeatType == AutoRepeatType.HeroMaxLevel)
				{
					GameManager.Instance.StopStageRepeat(true, GameManager.AutoRepeatStopType.None);
					BattleUIManager.Instance.stageClearWindow.ShowAutoRepeatPopup();
				}
			}
		}
		// Stats are renewed only when the coroutine finishes; if the object is deactivated
		// mid-animation, Unity stops the coroutine and these lines do not run.
		HeroSettingType type = GameDataManager.Instance.GetHeroSettingType();
		h.ForceRenewFinalStat(type);
	}
}
