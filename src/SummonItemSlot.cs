/*
 * Item summon card: Invalidate sets the icon, count and grade stars, shows the card back and plays
 * the entry effect, and a tap flips the card with the same timed effect the hero cards use. Each
 * flip raises summonOpenCount, which is static, shared by all item slots and reset by every
 * Invalidate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SummonItemSlot : MonoBehaviour
{
	public static int summonOpenCount = 0;

	SummonEffector				effector;

	GameObject					effectObj;

	UITexture					backTex;
	UITexture					iconTex;

	UIGrid						grid;
	GameObject[]				gradeObj = new GameObject[7];

	UILabel						countLab;

	int							summonCount;

	bool						isInit;

	void Init()
	{
		if (isInit == true)
		{
			return;
		}

		isInit = true;

		Transform t = transform;

		effector = t.GetComponent<SummonEffector>();
		effectObj = t.Find("BBAM").gameObject;

		backTex = t.Find("Texture").GetComponent<UITexture>();
		iconTex = t.Find("Icon").GetComponent<UITexture>();

		grid = t.Find("Grade/Grid").GetComponent<UIGrid>();
		for (int i = 0; i < 7; i++)
		{
			gradeObj[i] = t.Find(string.Format("Grade/Grid/{0}", i)).gameObject;
		}

		// The count is shown on the child named Name.
		countLab = t.Find("Name").GetComponent<UILabel>();
	}
		
	public void Invalidate(int _SummonCount, int itemId, int itemCount)
	{
		Init();

		effectObj.SetActive(false);

		summonOpenCount = 0;
		summonCount = _SummonCount;

		iconTex.ItemIcon(itemId);
		countLab.text = string.Format("x{0}", itemCount);

		// The star count comes from the item data's condition1, which shows the first that many of
		// the seven stars.
		SetGrade(ItemDataHelper.Instance.GetItemData(itemId).condition1);

		backTex.enabled = true;
		effector.Play();
		
	}

	/// <summary>
	/// Refreshes only the icon, count and stars, leaving the reveal count, card back and effect as
	/// they are.
	/// </summary>
	public void InvalidateImmediately(int itemId, int itemCount)
	{
		Init();

		iconTex.ItemIcon(itemId);
		countLab.text = string.Format("x{0}", itemCount);

		SetGrade(ItemDataHelper.Instance.GetItemData(itemId).condition1);
	}		

	void SetGrade(int grade)
	{
		for (int i = 0; i < 7; i++)
		{
			if (i < grade)
			{
				gradeObj[i].SetActive(true);
			}
			else
			{
				gradeObj[i].SetActive(false);
			}
		}
		grid.enabled = true;
		grid.Reposition();
	}

	/// <summary>
	/// Each call starts a new flip and adds a reveal, even on a card that is already open.
	/// </summary>
	public void OpenCard()
	{
		StartCoroutine(C_Play());
	}

	public bool isOpen()
	{
		return !backTex.enabled;
	}

	public void CardButton()
	{
		OpenCard();
	}

	IEnumerator C_Play()
	{
		effectObj.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		backTex.enabled = false;

		yield return new WaitForSeconds(1f);

		effectObj.SetActive(false);

		summonOpenCount++;
	}
}
