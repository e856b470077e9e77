/*
 * Sets up the dungeon quest HUD. Init finds five child panels by fixed name, initializes each,
 * then localizes this window's own text. Renew later refreshes only the quest list, and callers
 * use it after quest state changes.
 */
using UnityEngine;

public class DungeonQuestWindow : MonoBehaviour
{
	LocalizeHelper localHelper;

	public UI.InGame.DungeonQuestPopup questPopup { get; private set; }
	public UI.InGame.DungeonQuestList questList { get; private set; }
	public BossMeterList bossMeterList { get; private set; }
	public OpenWorldInvenSlot invenSlot { get; private set; }
	public OpenWorldBossInfoPopup bossInfoPopup { get; private set; }
	
	/// <summary>
	/// Must run before other scripts reach the panels through these properties, since they stay
	/// null until here.
	/// </summary>
	public void Init ()
	{
		Transform root = transform;
		questPopup = root.Find("QuestPopup").GetComponent<UI.InGame.DungeonQuestPopup>();
		questList = root.Find("QuestList").GetComponent<UI.InGame.DungeonQuestList>();
		bossMeterList = root.Find("BossMeterList").GetComponent<BossMeterList>();
		invenSlot = root.Find("Inventory").GetComponent<OpenWorldInvenSlot>();
		bossInfoPopup = root.Find("BossInfoPopup").GetComponent<OpenWorldBossInfoPopup>();

		questPopup.Init();
		questList.Init();
		bossMeterList.Init();
		invenSlot.Init();
		bossInfoPopup.Init();
		
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void Renew ()
	{
		questList.Invalidate();
	}
}
