/*
 * One face-down summon reward card. Invalidate fills the matching hero, equipment or item icon,
 * picks the card back and plays the entry effect, and a tap reveals the card. Each reveal raises
 * summonOpenCount, which is static and shared by all hero slots; once it reaches this slot's
 * summonCount, the summon popup's confirm button is shown. Heroes of grade 4 or higher reveal
 * through the obtain popup instead of the flip animation.
 */
using UnityEngine;
using System.Collections;

public class SummonHeroSlot : MonoBehaviour
{
	public static int	summonOpenCount = 0;

	SummonEffector				effector;

	SummonIconHero	heroIcon;
	SummonIconEquip equipIcon;
	SummonIconItem itemIcon;

	UITexture					backTex;

	GameObject					effectObj;

	RewardSimpleData			data;

	int		summonCount;
	bool	awake;
	bool	isPlay;

	/// <summary>
	/// Guarded so Invalidate can call it directly, even before Unity has woken the object.
	/// </summary>
	void Awake()
	{
		if (awake == true)
		{
			return;
		}

		awake = true;

		Transform t = transform;

		effector = t.GetComponent<SummonEffector>();
		effectObj = t.Find("BBAM").gameObject;

		backTex = t.Find("Texture").GetComponent<UITexture>();
		heroIcon = t.Find("Hero").GetComponent<SummonIconHero>();
		equipIcon = t.Find("Equip").GetComponent<SummonIconEquip>();
		itemIcon = t.Find("Item").GetComponent<SummonIconItem>();
	}
	
	public void Invalidate(int _SummonCount, RewardSimpleData _data)
	{
		Awake();

		heroIcon.gameObject.SetActive(false);
		equipIcon.gameObject.SetActive(false);
		itemIcon.gameObject.SetActive(false);

		data = _data;

		if (data.type == RewardDataType.Hero)
		{
			heroIcon.gameObject.SetActive(true);
			heroIcon.Invalidate(data.RewardHero);
		}
		else if(data.type == RewardDataType.Equipment)
		{
			equipIcon.gameObject.SetActive(true);
			equipIcon.Invalidate(data);
		}
		else
		{
			itemIcon.gameObject.SetActive(true);
			itemIcon.Invalidate(data);
		}


		// Every Invalidate resets the shared reveal count, so reveals made before the last slot is
		// filled are lost.
		summonOpenCount = 0;
		summonCount = _SummonCount;

		effectObj.SetActive(false);

		StopCoroutine(C_Play());
		isPlay = false;

		backTex.enabled = true;

		// Card back: grade -1 uses CardBack0, heroes use CardBack plus their grade, and other
		// rewards use CardEquip plus their grade; for example, a grade 3 hero gets CardBack3.
		if (data.Grade == -1)
		{
			backTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("CardBack{0}", 0));
		}
		else if (data.type == RewardDataType.Hero)
		{
			backTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("CardBack{0}", data.Grade));
		}
		else
		{
			backTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("CardEquip{0}", data.Grade));
		}
		effector.Play();
	}

	public bool IsPlay()
	{
		return isPlay;
	}

	public void OpenCard()
	{
		// A card counts as open once its back is hidden; taps during an animation or on an open
		// card do nothing.
		if (isPlay || isOpen())
		{
			return;
		}

		if (data.type == RewardDataType.Hero && (int)data.RewardHero.curGrade >= 4) {
			isPlay = true;
			BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Obtain, data.RewardHero, -1, ( ) => {
				isPlay = false;
				backTex.enabled = false;
				effectObj.SetActive(false);

				summonOpenCount++;
				if (summonOpenCount >= summonCount)
				{
					SummonPopupUIManager.summonClicked = false;
					BaseUIManager<SummonPopupUIManager>.Instance.ShowConfirmButton();
				}
			});
		}
		else {
			SoundManager.Instance.PlayEffect("Card_Sound");
			StartCoroutine(C_Play());
		}
	}

	public bool isOpen()
	{
		return !backTex.enabled;
	}

	public void CardButton()
	{
		OpenCard();
	}

	/// <summary>
	/// Shows the effect, hides the back after 0.5 s, clears the effect 1 s later and then counts
	/// the reveal.
	/// </summary>
	IEnumerator C_Play()
	{
		isPlay = true;

		effectObj.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		backTex.enabled = false;

		yield return new WaitForSeconds(1f);

		effectObj.SetActive(false);
		isPlay = false;
			
		summonOpenCount++;
		if (summonOpenCount >= summonCount)
		{
			SummonPopupUIManager.summonClicked = false;
			BaseUIManager<SummonPopupUIManager>.Instance.ShowConfirmButton();
		}
	}
}
