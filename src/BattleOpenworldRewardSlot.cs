/*
 * Queues reward notices and shows them one per second. AddReward writes the text into a free label
 * slot and queues that slot's index. Update takes the oldest queued index at most once per second,
 * and StartPopup activates its sprite. C_Remove then eases the sprite upward and fades it over two
 * seconds, then hides it. Init must run first to bind the six children named "0" to "5".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleOpenworldRewardSlot : MonoBehaviour
{
	#region Member Variables

	private const int MAX_COUNT = 6;

	private float showTimer = 0f;

	private UISprite[] popupSpr = new UISprite[MAX_COUNT];
	private UILabel[] nameLab = new UILabel[MAX_COUNT];

	/// <summary>
	/// FIFO of slot indices waiting to show, each in 0..5; an index is skipped by AddReward only
	/// while it is still queued.
	/// </summary>
	private List<int> rewardList = new List<int>();
	#endregion

	public void Init()
	{
		Transform trans = transform;

		for(int i = 0; i < MAX_COUNT; i++)
		{
			popupSpr[i] = trans.Find(string.Format("{0}", i)).GetComponent<UISprite>();
			nameLab[i] = trans.Find(string.Format("{0}/Label", i)).GetComponent<UILabel>();
		}

		gameObject.SetActive(Extensions.InGameType == E_InGameType.OpenWorld);
	}

	void Update()
	{
		if(rewardList.Count > 0 && Time.time > showTimer)
		{
			// Spaces popups at least one second apart; rewards queued together at t=10 start at
			// about t=10 and t=11.
			showTimer = Time.time + 1f;

			StartPopup(rewardList[0]);
			rewardList.RemoveAt(0);
		}
	}

	public void AddReward(string name, int count)
	{
		// With six indices already queued, the new reward is dropped.
		if(rewardList.Count == MAX_COUNT)
		{
			return;
		}

		int index = 0;
		// Picks the lowest index not in the queue, so slot 0 is chosen when the queue is empty.
		for(int i = 0; i < MAX_COUNT; i++)
		{
			if(!rewardList.Contains(i))
			{
				index = i;
				break;
			}
		}

		// The name and count are shown inside an NGUI colour tag, followed by a localized word.
		nameLab[index].text = string.Format("[FFD400][{0} X{1}][-] {2}", name, count, LocalizationData.Instance.GetWord(90426));
		rewardList.Add(index);
	}

	public void StartPopup(int index)
	{
		popupSpr[index].gameObject.SetActive(true);
		StartCoroutine(C_Remove(popupSpr[index]));
	}

	private IEnumerator C_Remove(UISprite spr)
	{		
		float duration = 2f;
		float invDuration = 1f/duration;
		float timer = 0;

		float startAlpha = 1;
		float endAlpha = .3f;

		Vector3 startPos = new Vector3(0, 214, 0);
		Vector3 endPos = new Vector3(0, 250, 0);
		
		while(timer < 1)
		{
			float power = CurveManager.Instance.easeInSine.Evaluate(timer);
			spr.alpha = Mathf.Lerp(startAlpha, endAlpha, power);
			spr.transform.localPosition = Vector3.Lerp(startPos, endPos, power);
			
			yield return null;
			// Progress advances after the yield, so the first frame draws the start values; at 60
			// fps each frame adds about 0.0083, roughly 120 frames.
			timer += Time.deltaTime * invDuration;
		}

		spr.gameObject.SetActive(false);
	}
}
