/*
 * Shows a list of eight combat-record rows. ShowWindow first rebuilds the data list, then writes
 * entry i into slot i and activates the window. Awake wires the slots and leaves the window
 * hidden. CombatRecordSlot holds only the four labels of one row.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatRecordWindow: MonoBehaviour
{
	UILabel recordLab;
	/// <summary>
	/// Eight slots, matched by index to the eight entries RenewData adds. InvalidateList needs the
	/// list to hold at least eight items.
	/// </summary>
	CombatRecordWindow.CombatRecordSlot[] recordSlot = new CombatRecordWindow.CombatRecordSlot[8];

	List<CombatRecordInfo> recordInfoList = new List<CombatRecordInfo>();

	void Awake()
	{
		var tra = transform;
		recordLab = tra.Find("Back_Record/Record").GetComponent<UILabel>();

		for (int i = 0; i < 8; i++)
		{
			recordSlot[i] = new CombatRecordWindow.CombatRecordSlot();
			recordSlot[i].Awake(tra.Find(string.Format("Back_Record/Back_List/Grid/RecordSlot{0}", i)));
		}

		HideWindow();
	}

	public void ShowWindow()
	{
		RenewData();
		InvalidateRecord();
		InvalidateList();
		gameObject.SetActive(true);
	}

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	void InvalidateRecord()
	{
	}

	void InvalidateList()
	{
		for (int i = 0; i < 8; i++)
		{
			recordSlot[i].SetSlot(recordInfoList[i]);
		}
	}

	public void CloseButtonClick()
	{
		HideWindow();
	}

	void RenewData()
	{
		recordInfoList.Clear();

		for (int i = 0; i < 8; i++)
		{
			CombatRecordInfo info = new CombatRecordInfo();

			// The integer overload of Range excludes the upper bound, so rand is 0 to 5; the
			// values 3, 4 and 5 count as a win, three chances in six.
			int rand = UnityEngine.Random.Range(0, 6);

			info.isWin = (rand > 2) ? true : false;
			info.nickname = string.Format("플레이어{0}", i);
			// Score and rank each grow by one per row; for example, row 2 gets 1002 and 102.
			info.score = 1000 + i;
			info.rank = 100 + i;

			recordInfoList.Add(info);
		}


	}





	public class CombatRecordSlot
	{
		public UILabel winLab;
		public UILabel nameLab;
		public UILabel scoreLab;
		public UILabel rankLab;

		public void Awake(Transform t)
		{
			winLab = t.Find("Result").GetComponent<UILabel>();
			nameLab = t.Find("Name").GetComponent<UILabel>();
			scoreLab = t.Find("Score").GetComponent<UILabel>();
			rankLab = t.Find("Rank").GetComponent<UILabel>();
		}

		/// <summary>
		/// Each call overwrites all four labels, so a reused slot shows no leftover text.
		/// </summary>
		public void SetSlot(CombatRecordInfo info)
		{
			winLab.text = (info.isWin) ? "[00D8FF]승리[-]" : "[FF3200]패배[-]";
			nameLab.text = info.nickname;
			scoreLab.text = info.score.ToString();
			rankLab.text = info.rank.ToString();
		}
	}

}

public class CombatRecordInfo
{
	public bool isWin;
	public string nickname;
	public int score;
	public int rank;
}
