/*
 * Shows a hero reward's icon, grade background, localized name, element and battle style sprites,
 * and up to six grade stars whose sprite follows the hero's transcendence.
 */
using UnityEngine;
using Script.Data.Enum;

public class SummonIconHero : MonoBehaviour
{
	UITexture	iconTex;
	UISprite	backSpr;
	UILabel		nameLab;

	UISprite	elementSpr;
	UISprite	battleStyleSpr;

	UIGrid		grid;
	UISprite [] gradeSpr = new UISprite[6];

	bool		isInit;


	void Init()
	{
		if (isInit == true)
		{
			return;
		}

		Transform t = transform;

		iconTex = t.Find("Icon").GetComponent<UITexture>();
		backSpr = t.Find("Back").GetComponent<UISprite>();
		nameLab = t.Find("Name").GetComponent<UILabel>();
		elementSpr = t.Find("Element").GetComponent<UISprite>();
		battleStyleSpr = t.Find("Element/BattleStyle").GetComponent<UISprite>();

		grid = t.Find("Grade/Grid").GetComponent<UIGrid>();

		for (int i = 0; i < 6; i++)
		{
			gradeSpr[i] = t.Find(string.Format("Grade/Grid/{0}", i)).GetComponent<UISprite>();
		}
	}

	public void Invalidate(Hero mHero)
	{
		Init();

		iconTex.ItemIcon((int)mHero.ID);
		backSpr.spriteName = ((int)mHero.curGrade).GetGradeSpriteName();

		string name = LocalizationData.Instance.GetWord(mHero.Data.nameCode);

		// Strength 0 shows the bare name; any other strength is appended, so strength 3 gives
		// "Name +3".
		nameLab.text = (int)mHero.curStrength == 0 ? name : string.Format("{0} +{1}", name, (int)mHero.curStrength);
		elementSpr.spriteName = mHero.Data.elementType.GetElementSpriteName(true);
		battleStyleSpr.spriteName = mHero.Data.eClass.GetBattleStyleSpriteName();

		SetGrade((int)mHero.curGrade, (int)mHero.curTranscend);
	}

	/// <summary>
	/// Shows the first grade stars, then gives all six the same sprite: transcendence 1, 2 or 3
	/// picks its own variant, and any other value uses the base star.
	/// </summary>
	void SetGrade(int grade, int transcendence)
	{
		for (int i = 0; i < 6; i++)
		{
			gradeSpr[i].gameObject.SetActive(i < grade);
		}
		// With hideInactive set, repositionNow makes the grid close up the hidden stars on its
		// next update.
		grid.hideInactive = true;
		grid.repositionNow = true;

		for (int i = 0; i < 6; i++)
		{
			switch (transcendence)
			{
				case 1:
					gradeSpr[i].spriteName = "ui_star_grade_002";
					break;
				case 2:
					gradeSpr[i].spriteName = "ui_star_grade_003";
					break;
				case 3:
					gradeSpr[i].spriteName = "ui_star_grade_004";
					break;
				default:
					gradeSpr[i].spriteName = "ui_star_grade_001";
					break;
			}
		}
	}
}
