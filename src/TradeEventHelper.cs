/*
 * Finds the input and output icons and amounts, the trade button label and the sold-out object
 * among the children when Unity wakes the component, then localizes its texts. Awake has no guard,
 * so any extra call repeats every lookup and the localization.
 */
using UnityEngine;

public class TradeEventHelper : MonoBehaviour 
{
	private UITexture inputIconTex;
	private UILabel inputAmountLab;
	private UITexture outputIconTex;
	private UILabel outputAmountLab;
	
	private UILabel tradeLab;
	private GameObject soldoutObj;
	private bool awake = false;
	
	LocalizeHelper localHelper;
	
	private void Awake()
	{
		awake = true;
		Transform trans = transform;

		inputIconTex = trans.Find("Input/Icon").GetComponent<UITexture>();
		inputAmountLab = trans.Find("Input/Amount").GetComponent<UILabel>();
		outputIconTex = trans.Find("Output/Icon").GetComponent<UITexture>();
		outputAmountLab = trans.Find("Output/Amount").GetComponent<UILabel>();

		tradeLab = trans.Find("Button/Trade").GetComponent<UILabel>();
		soldoutObj = trans.Find("SoldOut").gameObject;

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
}
