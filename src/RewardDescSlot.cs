/*
 * Tooltip panel that describes a reward beside a given transform. Invaildate moves the panel onto
 * the target, picks a side from its viewport x, shows one of three sections (hero, equipment or
 * item) filled from the data tables, and then activates itself. Hide deactivates it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using UnityEngine;

public class RewardDescSlot : MonoBehaviour
{

	private GameObject heroObj;

	private UILabel heroNameLab;

	private UILabel elementLab;

	private UILabel battleStyleLab;

	private GameObject equipObj;

	private UILabel equipNameLab;

	private UILabel[] statLab = new UILabel[3];

	private GameObject itemObj;

	private UILabel itemNameLab;

	private UILabel itemDescLab;

	private UISprite backSpr;

	private bool isInit;

	/// <summary>
	/// The two background offsets mirror each other: 140 to the left or right of the target and 86
	/// up.
	/// </summary>
	private readonly Vector3 LEFT_BACK_LOCAL_POSITION = new Vector3(-140f, 86f, 0f);

	private readonly Vector3 RIGHT_BACK_LOCAL_POSITION = new Vector3(140f, 86f, 0f);

	private void Init()
	{
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		Transform transform = base.transform;
		this.backSpr = transform.Find("Back").GetComponent<UISprite>();
		this.heroObj = transform.Find("Back/Hero").gameObject;
		this.heroNameLab = transform.Find("Back/Hero/Name").GetComponent<UILabel>();
		this.elementLab = transform.Find("Back/Hero/Element").GetComponent<UILabel>();
		this.battleStyleLab = transform.Find("Back/Hero/BattleStyle").GetComponent<UILabel>();
		this.equipObj = transform.Find("Back/Equip").gameObject;
		this.equipNameLab = transform.Find("Back/Equip/Name").GetComponent<UILabel>();
		for (int i = 0; i < 3; i++)
		{
			this.statLab[i] = transform.Find(string.Format("Back/Equip/Stat{0}", i)).GetComponent<UILabel>();
		}
		this.itemObj = transform.Find("Back/Item").gameObject;
		this.itemNameLab = transform.Find("Back/Item/Name").GetComponent<UILabel>();
		this.itemDescLab = transform.Find("Back/Item/Desc").GetComponent<UILabel>();
	}

	/// <summary>
	/// The isRight argument is always overwritten below, so its default and any passed value have
	/// no effect.
	/// </summary>
	public void Invaildate(Transform t, RewardSimpleData data, bool isRight = true)
	{
		this.Init();
		// With no current UI camera, the camera for the "UI" layer is found and also stored in
		// UICamera.currentCamera for later calls.
		if (UICamera.currentCamera == null)
		{
			UICamera.currentCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		}
		// A target left of 70% of the viewport width opens the panel on the right (x = 0.5 gives
		// +140); at x = 0.8 it opens on the left, with the flip changed to match.
		isRight = ((!(UICamera.currentCamera.WorldToViewportPoint(t.position).x < 0.7f)) ? false : true);
		base.transform.position = t.position;
		// All three sections are hidden first so that only the one matching the reward type ends
		// up visible.
		this.heroObj.SetActive(false);
		this.equipObj.SetActive(false);
		this.itemObj.SetActive(false);
		if (isRight)
		{
			this.backSpr.transform.localPosition = this.RIGHT_BACK_LOCAL_POSITION;
			this.backSpr.flip = UIBasicSprite.Flip.Vertically;
		}
		else
		{
			this.backSpr.transform.localPosition = this.LEFT_BACK_LOCAL_POSITION;
			this.backSpr.flip = UIBasicSprite.Flip.Both;
		}
		if (data.type == RewardDataType.Hero || data.type == RewardDataType.Hero_Piece)
		{
			// The dictionary indexer throws KeyNotFoundException if the id is missing.
			HeroInfoData heroInfoData = HeroDataHelper.Instance.heroDic[data.RewardId];
			this.heroNameLab.text = LocalizationData.Instance.GetWord(data.RewardId);
			this.elementLab.text = string.Format("[FFBF80]{0}[-] [FFFFFF]{1}[-]", LocalizationData.Instance.GetWord(85029), Extensions.GetElement(heroInfoData.elementType));
			this.battleStyleLab.text = string.Format("[FFBF80]Type[-] [FFFFFF]{0}[-]", Extensions.GetBattleStyle(heroInfoData.eClass));
			this.heroObj.SetActive(true);
		}
		else if (data.type == RewardDataType.Equipment)
		{
			EquipmentInfoData equipmentInfoData = EquipmentDataHelper.Instance.equipmentDic[data.rewardId];
			this.equipNameLab.text = LocalizationData.Instance.GetWord(data.RewardId);
			float minValue = 0f;
			float maxValue = 0f;
			// Gets the min and max basic stat for this grade at strength 0, shown as a range such
			// as "Att 12 ~ 18".
			Script.Data.Enum.CalcParamType.GetEquipStat(equipmentInfoData.basicOption, data.Grade, 0, equipmentInfoData.basicBonusValue, out minValue, out maxValue);
			this.statLab[0].text = string.Format("[FFBF80]{0}[-] {1:0} ~ {2:0}", StatTypeExtensions.ToString(equipmentInfoData.basicOption), minValue, maxValue);
			this.statLab[1].enabled = (data.Grade >= 3);
			this.statLab[2].enabled = (data.Grade >= 5);
			this.equipObj.SetActive(true);
		}
		else
		{
			this.itemNameLab.text = LocalizationData.Instance.GetWord(data.RewardId);
			// The item description comes from the hero word table and is empty when no entry
			// exists.
			Word heroWord = LocalizationData.Instance.GetHeroWord(data.RewardId);
			this.itemDescLab.text = ((heroWord == null) ? string.Empty : heroWord.info);
			this.itemObj.SetActive(true);
		}
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}
}
