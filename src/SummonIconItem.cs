/*
 * Shows an item reward's icon, localized name and count, for example count 5 as "x5"; Init looks
 * up the Icon, Name and Count children that Invalidate fills.
 */
using UnityEngine;

public class SummonIconItem : MonoBehaviour
{
	UITexture	iconTex;
	UILabel		nameLab;
	UILabel		countLab;

	bool		isInit;

	void Init()
	{
		if (isInit == true)
		{
			return;
		}

		Transform t = transform;

		iconTex = t.Find("Icon").GetComponent<UITexture>();
		nameLab = t.Find("Name").GetComponent<UILabel>();
		countLab = t.Find("Count").GetComponent<UILabel>();
	}

	public void Invalidate(RewardSimpleData item)
	{
		Init();

		iconTex.ItemIcon(item.RewardId);
		nameLab.text = LocalizationData.Instance.GetWord(item.RewardId);
		countLab.text = string.Format("x{0}", item.count);
	}
}
