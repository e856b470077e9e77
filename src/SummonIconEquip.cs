/*
 * Shows an equipment reward's icon, grade background, localized name and up to six grade stars;
 * Init looks up the child parts that Invalidate fills.
 */
using UnityEngine;
using Script.Data.Enum;

public class SummonIconEquip : MonoBehaviour
{
	UITexture	iconTex;
	UISprite	backSpr;
	UILabel		nameLab;
	UIGrid		grid;
	UISprite[]	gradeSpr = new UISprite[6];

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
		grid = t.Find("Grade/Grid").GetComponent<UIGrid>();

		for (int i = 0; i < 6; i++)
		{
			gradeSpr[i] = t.Find(string.Format("Grade/Grid/{0}", i)).GetComponent<UISprite>();
		}
	}
	
	public void Invalidate(RewardSimpleData equip)
	{
		Init();

		iconTex.ItemIcon(equip.RewardId);
		backSpr.spriteName = equip.Grade.GetGradeSpriteName();

		string text = LocalizationData.Instance.GetWord(equip.RewardId);
		// Keeps only the text after the last ']', so "[FF0000]Sword" gives "Sword"; text without a
		// ']' is kept whole.
		string[] strArr = text.Split(new char[] {']'});

		nameLab.text = strArr[strArr.Length - 1];
		SetGrade(equip.Grade);
	}

	void SetGrade(int grade)
	{
		for (int i = 0; i < 6; i++)
		{
			// Grade n shows the first n of the six stars.
			gradeSpr[i].gameObject.SetActive(i < grade);
		}
		grid.hideInactive = true;
		grid.repositionNow = true;
	}
}
