/*
 * Fills one combat-history row from a CombatHistoryInfo and handles the row's two buttons.
 * Invalidate stores the row's data and game type, and the visit and challenge handlers read them
 * later. Invalidate runs Awake itself when the row has not been activated yet, so the child
 * lookups happen before use. Both buttons share a one-second lockout through the clicked flag. A
 * challenge registers StartGame as the server callback before it sends the request; StartGame then
 * replaces the town UI with the matching PVP dungeon and loads its map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class CombatRecordHelper : MonoBehaviour
{
	/// <summary>
	/// Set by Awake so Invalidate can tell whether the child references exist yet. Unity only runs
	/// Awake when the object is first activated, which may be after Invalidate is called.
	/// </summary>
	bool awake = false;
	bool clicked = false;

	E_InGameType type;
	CombatHistoryInfo info;

	LocalizeHelper localHelper;

	UITexture iconTex;
	UILabel nameLab;
	UILabel fightLab;
	GameObject winObj;
	GameObject loseObj;
	UILabel timerLab;

	UISprite backSpr;
	UIGrid gradeGrid;
	/// <summary>
	/// One sprite per grade star, found by the child names 0 to 5 under Icon/GradeGrid.
	/// </summary>
	UISprite[] gradeSpr = new UISprite[6];
	UISprite elementSpr;
	UISprite battleStyleSpr;


	void Awake()
	{
		awake = true;
		var tra = transform;

		iconTex = tra.Find("Icon/Icon").GetComponent<UITexture>();
		nameLab = tra.Find("Name").GetComponent<UILabel>();
		fightLab = tra.Find("Fight/Label").GetComponent<UILabel>();
		winObj = tra.Find("Win").gameObject;
		loseObj = tra.Find("Lose").gameObject;
		timerLab = tra.Find("Timer").GetComponent<UILabel>();
		backSpr = tra.Find("Icon/Back").GetComponent<UISprite>();
		gradeGrid = tra.Find("Icon/GradeGrid").GetComponent<UIGrid>();

		for (int i = 0; i < 6; i++)
		{
			gradeSpr[i] = tra.Find(string.Format("Icon/GradeGrid/{0}", i)).GetComponent<UISprite>();
		}

		elementSpr = tra.Find("Icon/Element").GetComponent<UISprite>();
		battleStyleSpr = tra.Find("Icon/Element/BattleStyle").GetComponent<UISprite>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}



	/// <summary>
	/// The info and type stored here are what VisitButtonClick, ChallengeButtonClick and StartGame
	/// act on later.
	/// </summary>
	public void Invalidate(CombatHistoryInfo info, E_InGameType type)
	{
		if (!awake)
			Awake();

		this.info = info;
		this.type = type;

		iconTex.ItemIcon(info.profileIndex);
		nameLab.text = string.Format("Lv.{0} {1}", info.level, info.name);
		fightLab.text = info.fightPoint.ToString();
		winObj.SetActive(info.isWin);
		loseObj.SetActive(!info.isWin);

		// Only the hours and minutes of battleTime are shown; seconds are passed as 0.
		timerLab.text = string.Format("{0}", Extensions.GetTime(info.battleTime.Hours, info.battleTime.Minutes, 0));

		gradeSpr.SetGrade(gradeGrid, info.heroGrade);
		backSpr.GradeBackIcon(info.heroGrade);


		// Indexing the dictionary throws KeyNotFoundException when profileIndex has no hero entry.
		var heroInfo = HeroDataHelper.Instance.heroDic[info.profileIndex];

		elementSpr.gameObject.SetActive(true);
		elementSpr.spriteName = heroInfo.elementType.GetElementSpriteName();
		battleStyleSpr.spriteName = heroInfo.eClass.GetBattleStyleSpriteName();
	}

	bool ClickProcess()
	{
		if (clicked) return false;
		StartCoroutine(ClickDelay());
		return true;
	}

	/// <summary>
	/// Holds clicked true for one second of scaled game time, so both button handlers ignore
	/// presses inside that window.
	/// </summary>
	IEnumerator ClickDelay()
	{
		clicked = true;
		yield return new WaitForSeconds(1.0f);
		clicked = false;
	}

	/// <summary>
	/// Shares the lockout with ChallengeButtonClick, so pressing either button blocks both for a
	/// second.
	/// </summary>
	public void VisitButtonClick()
	{
		if (!clicked)
			StartCoroutine(ClickDelay());
		else
			return;

		BaseUIManager<BattleHeroUIManager>.Instance.window.ShowPopup(info.userId, info.name, type);
	}


	public void ChallengeButtonClick()
	{
		if (!clicked)
			StartCoroutine(ClickDelay());
		else
			return;

		// When CheckNobody is true for this type, a message popup is shown and no request is sent.
		if (Extensions.CheckNobody(type))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83071);
			return;
		}

		// The callback is assigned before Send so that the server reply runs StartGame for this
		// row.
		Protocol.ServerCallbackEvent = StartGame;
		SFSObject sfso = SFSObject.NewInstance();
		sfso.PutInt("1", info.userId);		
		sfso.PutByte("2", (byte)type);
		Protocol.StartRandomPVPBattle.Send(sfso);
	}

	void StartGame()
	{
		TownUIManager.Instance.DestotryUI();
		GameManager.Instance.GameType = E_GameType.Dungeon;


		// For types other than the two PVP modes, dungeonInfo keeps its previous value and that
		// map is loaded.
		if (type == E_InGameType.PVP_3v3)
		{
			BaseUIManager<Battle3UIManager>.Instance.DestroyUI();
			GameManager.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57980];
			GameManager.Instance.dungeonInfo.IngameType = E_InGameType.PVP_3v3;
		}
		else if (type == E_InGameType.PVP_5v5)
		{
			BaseUIManager<Battle6UIManager>.Instance.DestoryUI(false);
			GameManager.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57990];
			GameManager.Instance.dungeonInfo.IngameType = E_InGameType.PVP_5v5;
		}

		LoadingManager.Load(GameManager.Instance.dungeonInfo.Map, LoaingType.Basic, null);
	}
}
