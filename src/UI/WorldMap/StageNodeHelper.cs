/*
 * Renders one stage node on the world map. Init caches the child widgets and must run before
 * Invalidate. Invalidate then sets the locked or cleared state, the lit stars, the boss marker,
 * the reward item icon with its grade, and a coloured stage label from a Stage record. Difficulty
 * sprites are chosen by the balance converted to int minus one, clamped at 0.
 */
using Script.Data;
using UnityEngine;
using Script.Data.Enum;

namespace UI.WorldMap
{
	public class StageNodeHelper : MonoBehaviour
	{
		GameObject clearObj;
		GameObject challengeObj;

		UISprite[] clearCountSpr = new UISprite[3];
		UISprite challengeSpr;
		UISprite clearSpr;
		UILabel nameLab;
		GameObject bossObj;
		GameObject itemObj;
		UITexture itemIconTex;
		UISprite backSpr;
		UIGrid gradeGrid;
		UISprite[] gradeSpr = new UISprite[6];

		string[] clearSprName = new[] {"ui_stage_open_nmode", "ui_stage_open_hmode", "ui_stage_open_hellmode"};
		string[] startSprName = new[] {"ui_mark_stagemission_nmode_005", "ui_mark_stagemission_hmode_005", "ui_mark_stagemission_hellmode_005" };
		
		public void Init(int num)
		{
			cachedTran = transform;

			clearObj = cachedTran.Find("Clear").gameObject;
			challengeObj = cachedTran.Find("Challenge").gameObject;
			for (int i = 0; i < 3; i++)
				clearCountSpr[i] = cachedTran.Find(string.Format("Clear/{0}", i)).GetComponent<UISprite>();

			challengeSpr = cachedTran.Find("Challenge/Lock").GetComponent<UISprite>();
			clearSpr = cachedTran.Find("Clear/On").GetComponent<UISprite>();
			nameLab = cachedTran.Find("Label").GetComponent<UILabel>();
			bossObj = cachedTran.Find("Boss").gameObject;
			itemObj = cachedTran.Find("Item").gameObject;
			itemIconTex = cachedTran.Find("Item/Icon").GetComponent<UITexture>();
			backSpr = cachedTran.Find("Item/Back").GetComponent<UISprite>();
			gradeGrid = cachedTran.Find("Item/GradeGrid").GetComponent<UIGrid>();
			for (int i = 0; i < 6; i++)
				gradeSpr[i] = cachedTran.Find(string.Format("Item/GradeGrid/{0}", i)).GetComponent<UISprite>();
		}

		/// <summary>
		/// Assigned in Init; the Find calls there resolve children through it.
		/// </summary>
		public Transform cachedTran { get; set; }

		public void Invalidate(int num, Stage s)
		{
			// Nodes two or more past CurrentMaxStage are locked. With CurrentMaxStage 20, stage 21
			// shows the clear object and 22 shows the challenge object, matching the start mask in
			// StageInfoPopup.
			bool isKey = (s.ID >= GameDataManager.Instance.userInfo.CurrentMaxStage + 2);
			clearObj.SetActive(!isKey);
			challengeObj.SetActive(isKey);
			for (int i = 0; i < 3; i++)
			{
				// Rank 1 lights only star 0, and Rank 3 lights all three.
				clearCountSpr[i].enabled = i < s.Rank;
				clearCountSpr[i].spriteName = startSprName[Mathf.Max(0, Constant.ToInt( s.balance ) - 1)];
			}

			clearSpr.spriteName = clearSprName[Mathf.Max(0, Constant.ToInt(s.balance) - 1)];
			// The boss marker is shown only when num is 9.
			bossObj.SetActive(num == 9);

			// An icon_id of 0 means no item. Otherwise the grade comes from the hero table first,
			// then the equipment table; an unknown id gets a grade 0 background with the grade row
			// hidden.
			if (s.icon_id == 0)
			{
				itemObj.SetActive(false);
			}
			else
			{
				itemObj.SetActive(true);
				itemIconTex.ItemIcon(s.icon_id);
				if (HeroDataHelper.Instance.heroDic.ContainsKey(s.icon_id))
				{
					gradeGrid.gameObject.SetActive(true);
					int grade = HeroDataHelper.Instance.heroDic[s.icon_id].grade;
					backSpr.GradeBackIcon(grade);
					Extensions.SetGrade(gradeSpr, gradeGrid, grade);
				}
				else if (EquipmentDataHelper.Instance.equipmentDic.ContainsKey(s.icon_id))
				{
					gradeGrid.gameObject.SetActive(true);
					int grade = EquipmentDataHelper.Instance.equipmentDic[s.icon_id].grade;
					backSpr.GradeBackIcon(grade);
					Extensions.SetGrade(gradeSpr, gradeGrid, grade);
				}
				else
				{
					backSpr.GradeBackIcon(0);
					gradeGrid.gameObject.SetActive(false);
				}
			}

			// Locked nodes take grey text regardless of balance. Hell uses the same colour as
			// Hard, and any other balance leaves the previous text in place.
			if (isKey)
			{
				nameLab.text = string.Format("[999999]{0}-{1}[-]", s.chapterNum, s.stageNum);
			}
			else if (s.balance == BalanceType.Normal)
			{
				nameLab.text = string.Format("[FFEA7F]{0}-{1}[-]", s.chapterNum, s.stageNum);
			}
			else if (s.balance == BalanceType.Hard)
			{
				nameLab.text = string.Format("[FFB5A6]{0}-{1}[-]", s.chapterNum, s.stageNum);
			}
			else if (s.balance == BalanceType.Hell)
			{
				nameLab.text = string.Format("[FFB5A6]{0}-{1}[-]", s.chapterNum, s.stageNum);
			}
		}
	}
}
