/*
 * When Unity wakes the component, finds the VIP label, the reward icon, name and amount widgets,
 * and its own sprite, then localizes its texts. It also holds two banner sprite names, one for
 * even slots and one for odd slots.
 */
using UnityEngine;

public class VIPEventHelper : MonoBehaviour 
{
	private UILabel vipLab;
	private UITexture rewardIconTex;
	private UILabel rewardNameLab;
	private UILabel amountLab;

	readonly string EVEN_SLOT_SPRITE_NAME 	= "event_banner_1";
	readonly string ODD_SLOT_SPRITE_NAME 	= "event_banner_2";
	private UISprite slotSpr;

	private bool awake = false;

	LocalizeHelper localHelper;
	
	private void Awake()
	{
		awake = true;
		Transform trans = transform;
		vipLab = trans.Find("VIP").GetComponent<UILabel>();
		rewardIconTex = trans.Find("RewardIcon").GetComponent<UITexture>();
		rewardNameLab = trans.Find("RewardName").GetComponent<UILabel>();
		amountLab = trans.Find("Amount").GetComponent<UILabel>();

		// The UISprite is on this same object, not on a child.
		slotSpr = GetComponent<UISprite>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
}
