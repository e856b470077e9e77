/*
 * Runs the main summon screen: a list view showing offers in pairs, and a summon gate gauge with
 * four grade markers plus a completion marker. Init runs once to wire the list callbacks, load the
 * offer list and place the markers along the gauge from the configured thresholds. CheckCompGrade
 * turns summon_gate_01_gauge into a fill ratio and the highest grade passed. ShowWindow runs Init
 * before CheckCompGrade because CheckCompGrade reads the arrays Init fills.
 */
using System.Collections.Generic;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

public class SummonWindow : MonoBehaviour
{
	private UITexture ttGage;
	private GameObject[] aryCompGrade = new GameObject[5];
	private float[] aryCompVal = new float[5];
	private float maxPoint;
	private float curVal;
	private int curGrade;
	private GameObject[] starEffectObj = new GameObject[5];
	private UILabel gageLab;
	public CUIListView listView;

	private List<GashaSummonStone> summonList;
	private LocalizeHelper localHelper;

	private bool isInit;

	private void Init()
	{
		if (isInit)
		{
			return;
		}
		isInit = true;

		listView.OnUpdateItem = new System.Action<int, GameObject>(OnUpdateItem);
		listView.OnGetItemCount = OnGetItemCount;

		summonList = GashaSummonStoneDataHelper.Instance.GetGashaSummonList();

		ttGage = transform.Find("SummonGateTab/Gage").GetComponent<UITexture>();
		ttGage.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("texture.unity3d", "ui_gage_summons");
		maxPoint = BasisType.SUMMON_NORMAL_MAX_POINT.GetInt(-1);

		// Marker 4's x is used as the gauge half-width around the centre: a ratio of 0.25 with
		// width 200 gives (0.25 - 0.5) × 400 = -100.
		float width = transform.Find("SummonGateTab/Gage/Grade/4").localPosition.x;
		for (int i = 0; i < 4; i++)
		{
			aryCompVal[i] = BasisType.SUMMON_NORMAL_GRADE_RANGE.GetInt(i + 1) / maxPoint;
			transform.Find("SummonGateTab/Gage/Grade/" + i).localPosition = (Vector3.right * ((aryCompVal[i] - 0.5f) * width * 2f));
			aryCompGrade[i] = transform.Find(string.Format("SummonGateTab/Gage/Grade/{0}/sptComplete", i)).gameObject;
		}
		aryCompGrade[4] = transform.Find("SummonGateTab/Gage/sptComplete").gameObject;
		for (int i = 0; i < 5; i++)
		{
			starEffectObj[i] = transform.Find(string.Format("SummonGateTab/Gage/Grade/{0}/sptStar/Effect", i)).gameObject;
		}
		gageLab = transform.Find("SummonGateTab/Gage/Label").GetComponent<UILabel>();
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
	public void CheckCompGrade()
	{
		// With max 1000, gauge 350 and thresholds 0.1, 0.3, 0.5, 0.8, curVal is 0.35 and curGrade
		// is 1, so stars 0 and 1 light and only marker 1 shows complete.
		curVal = GameDataManager.Instance.summon_gate_01_gauge / maxPoint;
		if (curVal >= 1f)
		{
			curGrade = 4;
		}
		else
		{
			curGrade = -1;
			// curGrade stays -1 below the first threshold, and a value exactly on a threshold does
			// not pass it.
			for (int i = 0; i < 4; i++)
			{
				if (curVal > aryCompVal[i])
				{
					curGrade = i;
				}
				else
				{
					break;
				}
			}
		}
		for (int i = 0; i < 5; i++)
		{
			aryCompGrade[i].SetActive(i == curGrade);
			starEffectObj[i].SetActive(i <= curGrade);
		}
		ttGage.fillAmount = curVal;
		gageLab.text = string.Format("{0:f2}%", curVal * 100f);
	}
	public void ShowWindow()
	{
		NonCreateSingleton<AdbrixManager>.Instance.Retention("EnterSummonar");
		NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("EnterSummon");
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1, false, false, false);
		BaseUIManager<SummonPopupUIManager>.Instance.Create();
		Init();
		NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
		CheckCompGrade();
		listView.Init(true);
	}
	public void OnUpdateItem(int index, GameObject go)
	{
		SummonBanner item = go.GetComponent<SummonBanner>();

		item.Invalidate(summonList[index * 2], summonList[index * 2 + 1]);
	}
	public int OnGetItemCount()
	{
		// Two offers fill each row, so an odd count drops the last offer, e.g. 7 offers give 3
		// rows.
		return (int)(summonList.Count * 0.5f);
	}
	public void MoveButton()
	{
		BaseUIManager<SummonGateUIManager>.Instance.Window.ShowWindow();
	}
	public void CloseButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}
	/// <summary>
	/// Tears down both the summon UI and the popup UI that ShowWindow created.
	/// </summary>
	private void CloseEvent()
	{
		BaseUIManager<SummonUIManager>.Instance.DestroyUI();
		BaseUIManager<SummonPopupUIManager>.Instance.DestoryUI();
	}
	public void HelpButton()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73043);
	}
}
