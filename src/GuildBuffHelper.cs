/*
 * Fills one row of the guild buff list with a level number and its HP bonus text, shading even
 * rows and marking the row that matches the guild's current level.
 */
using UnityEngine;

public class GuildBuffHelper : MonoBehaviour
{
	private bool isAwake;
	
	private UILabel levelLab;
	private UILabel infoLab;
	
	private UISprite slotSpr;
	
	private GameObject selectObj;
	
	private LocalizeHelper localHelper;
	
	private void Awake()
	{
		// Guarded so Init can trigger setup on a row whose Awake Unity has not run yet, without
		// running it twice.
		if(isAwake) { return; }
		isAwake = true;
		
		slotSpr = GetComponent<UISprite>();
		levelLab = transform.Find("Level").GetComponent<UILabel>();
		infoLab = transform.Find("Info").GetComponent<UILabel>();
		selectObj = transform.Find("Select").gameObject;
		
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
	
	public void Init(int index, int info, bool isEven)
	{
		if(!isAwake) { Awake(); }
		
		slotSpr.enabled = isEven;
		
		levelLab.text = string.Format("Lv.{0}", index);
		infoLab.text = StatTypeExtensions.ToString(Script.Data.Enum.E_StatType.HP, info);
		
		if(index == GuildData.Instance.guildInfoData.level) {
			selectObj.SetActive(true);
		} else {
			selectObj.SetActive(false);
		}
	}
}
