/*
 * Pops up the rewards a player received, with an optional heading, a sound and an effect. Up to
 * twelve rewards go into fixed slots on a grid whose cell width shrinks as the count grows.
 * Thirteen or more go into the scrolling list, which reads rewardDataList through OnUpdateItem and
 * OnGetItemCount. Closing goes through GameManager.BackUI and is blocked for the first second
 * after showing, unless a UI tutorial is running.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Script.Data.Enum;

public class RewardNotificationScrollWindow : MonoBehaviour
{
	private bool isAwake = false;

    public CUIListView Scroll;

    private GameObject ListObj;
    private UIGrid grid;

    private GameObject effect;

    private UILabel headLab;

    private List<RewardSimpleData> rewardDataList = new List<RewardSimpleData>();

	/// <summary>
	/// Twelve fixed slots, found under Reward/0 to Reward/11.
	/// </summary>
	private UI.Helper.RewardIconHelper[] rewardSlot = new UI.Helper.RewardIconHelper[12];

	private ParticleSystemHelper effectObj;
	
	private float time = 0;

	#region Localize
	private LocalizeHelper localHelper;
	#endregion

    private bool canClick = false;

	void Awake()
	{
		if (isAwake)
			return;
		isAwake = true;

		Transform t = transform;
		this.grid = t.Find("Reward").GetComponent<UIGrid>();
		this.headLab = t.Find("Head").GetComponent<UILabel>();
		for (int i = 0; i < 12; ++i)
		{
			this.rewardSlot[i] = t.Find(string.Format("Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
		}

        this.ListObj = t.Find("List").gameObject;

		this.effect = t.Find("RewardEffect").gameObject;
		this.effectObj = t.Find("Effect").GetComponent<ParticleSystemHelper>();
		this.effectObj.Init();

        this.Scroll.OnUpdateItem = OnUpdateItem;
        this.Scroll.OnGetItemCount = OnGetItemCount;
	}

	#region Open/Close
	public void ShowUI(RewardSimpleData[] reward, bool playEffect = false, int headId = -1)
	{
		#region Localize
		// Localization runs on every ShowUI, before Awake, since Awake does not fetch the helper.
		this.localHelper = GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
		#endregion

		if (!isAwake)
			Awake();

		this.effect.SetActive(false);
		gameObject.SetActive(true);

        // CloseEvent is registered with GameManager.AddUI; CloseButtonClick goes back through
        // BackUI.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);

        StartCoroutine(touchCool());

		// A headId of -1 hides the heading label.
		if (headId == -1)
		{
			this.headLab.enabled = false;
		}
		else
		{
			this.headLab.enabled = true;
			this.headLab.text = LocalizationData.Instance.GetWord(headId);
		}

        // Up to twelve rewards fit the fixed slots. For example, 10 rewards fill slots 0 to 9,
        // clear slots 10 and 11 with null, and set a cell width of 123.
        if (reward.Length < 13)
        {
            this.ListObj.SetActive(false);
            this.grid.gameObject.SetActive(true);

            for (int i = 0; i < 12; ++i)
            {
                if (i < reward.Length)
                {
                    this.rewardSlot[i].Invalidate(reward[i], 0);
                }
                else
                {
                    this.rewardSlot[i].Invalidate((RewardSimpleData)null, 0);
                }
            }

            // Fewer than 8 rewards keep the widest cells; from 8 to 12 the width narrows so the
            // row still fits.
            if (reward.Length < 8)
                grid.cellWidth = 184;
            else if (reward.Length == 8)
                grid.cellWidth = 157;
            else if (reward.Length == 9)
                grid.cellWidth = 138;
            else if (reward.Length == 10)
                grid.cellWidth = 123;
            else if (reward.Length == 11)
                grid.cellWidth = 110;
            else if (reward.Length == 12)
                grid.cellWidth = 100;

            // repositionNow makes the grid lay out again with the new cell width.
            this.grid.repositionNow = true;
        }
        else
        {
            this.ListObj.SetActive(true);
            this.grid.gameObject.SetActive(false);

            // The list copy is rebuilt so the list view's callbacks read only this call's rewards.
            this.rewardDataList.Clear();
            for (int i = 0; i < reward.Length; ++i)
                this.rewardDataList.Add(reward[i]);

            this.Scroll.Init(true);
        }

		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Result_Get", 1f, false, false, false);
		this.effect.SetActive(true);
	}

	private void CloseEvent()
	{
        // The copy is cleared on close, so the list holds nothing until the next ShowUI.
        rewardDataList.Clear();
		gameObject.SetActive(false);
	}
	#endregion

	private void PlayEffect()
	{
		if (effectIenum != null)
			StopCoroutine(effectIenum);

		this.effectObj.gameObject.SetActive(false);
		effectIenum = C_PlayEffect();

		StartCoroutine(effectIenum);
	}

	private IEnumerator effectIenum;
	private IEnumerator C_PlayEffect()
	{
		this.effectObj.gameObject.SetActive(true);

		yield return new WaitForSeconds(2.0f);

		this.effectObj.gameObject.SetActive(false);
	}

    public void OnUpdateItem(int index, GameObject go)
    {
        UI.Helper.RewardIconHelper reward = go.GetComponent<UI.Helper.RewardIconHelper>();
        reward.Invalidate(rewardDataList[index], 0);
	}

    public int OnGetItemCount()
    {
        return this.rewardDataList.Count;
    }

    public void CloseButtonClick()
    {
        // Clicks in the first second after ShowUI are ignored, except during a UI tutorial.
        if (!canClick && !Globals.isUITutorial)
            return;

        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// Started by each ShowUI; canClick turns true one second later.
    /// </summary>
    IEnumerator touchCool()
    {
        canClick = false;
        yield return new WaitForSeconds(1.0f);
        canClick = true;
    }
}
