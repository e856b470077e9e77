/*
 * Shows the open-world loot gathered so far. OpenWorldInvenSlot displays three currency totals
 * from MultiManager and feeds a CUIListView through callbacks that read MultiManager's
 * openworldTotalRewards list. Opening it hides the dungeon quest popup first, so the two are not
 * open together. OpenWorldInvenHelper renders one equipment entry and caches its child widgets on
 * the first RenewSlot.
 */
using UnityEngine;

public class OpenWorldInvenHelper : MonoBehaviour
{
	UI.Helper.EquipmentIconHelper iconHelper;
	UILabel nameLab;
	UILabel[] statLab = new UILabel[3];
	BaseSimpleData data;
	bool init;
	
	/// <summary>
	/// The init flag makes repeated RenewSlot calls look up the children only once.
	/// </summary>
	void Init ()
	{
		if (init)
		{
			return;
		}
		init = true;
		
		Transform root = transform;
		iconHelper = root.Find("Icon").GetComponent<UI.Helper.EquipmentIconHelper>();
		nameLab = root.Find("Name").GetComponent<UILabel>();

		for (int i = 0; i < 3; i++)
		{
			statLab[i] = root.Find(string.Format("Stat/{0}", i)).GetComponent<UILabel>();
		}
	}
	
	public void RenewSlot (BaseSimpleData data)
	{
		Init();
		
		this.data = data;
		Invalidate();
	}
	
	void Invalidate ()
	{
		// Only equipment data is drawn; any other BaseSimpleData leaves the previous contents in
		// place.
		if (data is EquipSimpleData)
		{
			EquipSimpleData equipData = data as EquipSimpleData;
			Equipment equipment = EquipmentDataHelper.Instance.GetEquipment(equipData.netId);
			
			iconHelper.Invalidate(equipment);
			nameLab.text = string.Format("[FFD9B2]{0}[-]", LocalizationData.Instance.GetWord(equipment.Data.nameCode));
			
			// Label i shows stat option i, and a zero option blanks its label.
			for (int i = 0; i < statLab.Length; i++)
			{
				if (equipment.statOptions[i] != 0)
				{
					statLab[i].text = Globals.ToStringFromStat(equipment.statOptions[i], equipment, i);
				}
				else
				{
					statLab[i].text = string.Empty;
				}
			}
		}
	}
}

public class OpenWorldInvenSlot : MonoBehaviour
{
	public bool show { get; private set; }

	public CUIListView invenListView;

	UILabel segelLab;
	UILabel rubyLab;
	UILabel pointLab;
	
	public void Init ()
	{
		Transform root = transform;

		segelLab = root.Find(string.Format("Reward/Grid/0/Count")).GetComponent<UILabel>();
		rubyLab = root.Find(string.Format("Reward/Grid/1/Count")).GetComponent<UILabel>();
		pointLab = root.Find(string.Format("Reward/Grid/2/Count")).GetComponent<UILabel>();

		// The list view pulls the item count and each row's content through these callbacks, so
		// they must be set before invenListView.Init runs in Invalidate.
		invenListView.OnUpdateItem = OnUpdateInven;
		invenListView.OnGetItemCount = OnGetInvenCount;
	}
	
	public void ShowWindow ()
	{
		if (BattleUIManager.Instance.dungeonQuestWindow.questPopup.onShow)
		{
			BattleUIManager.Instance.dungeonQuestWindow.questPopup.HidePopup();
		}
		
		// DungeonQuestPopup.ShowPopup reads show to detect and close this window.
		show = true;
		NonCreateSingleton<GameManager>.Instance.AddUI(HideEvent);
		gameObject.SetActive(true);

		Invalidate();
	}
	
	public void HideWindow ()
	{
		show = false;
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}
	
	void HideEvent ()
	{
		gameObject.SetActive(false);
	}

	public void Invalidate ()
	{
		// Closes any open item description before the totals and the list are rebuilt.
		BaseUIManager<PopupUIManager>.Instance.itemDescWindow.Hide();
		segelLab.text = string.Format("X{0}", NonCreateSingleton<MultiManager>.Instance.openworldTotalSegel);
		rubyLab.text = string.Format("X{0}", NonCreateSingleton<MultiManager>.Instance.openworldTotalRuby);
		pointLab.text = string.Format("X{0}", NonCreateSingleton<MultiManager>.Instance.openworldTotalPoint);
		invenListView.Init(true);
	}

	/// <summary>
	/// index is the row's position in openworldTotalRewards, and each entry is cast to
	/// RewardSimpleData for the icon.
	/// </summary>
	void OnUpdateInven(int index, GameObject go)
	{
		var iconHelper = go.GetComponent<UI.Helper.RewardIconHelper>();
		iconHelper.Invalidate(NonCreateSingleton<MultiManager>.Instance.openworldTotalRewards[index] as RewardSimpleData, 0);
	}

	int OnGetInvenCount()
	{
		return NonCreateSingleton<MultiManager>.Instance.openworldTotalRewards.Count;
	}
	
	public void CloseButtonClick ()
	{
		HideWindow();
	}
}
