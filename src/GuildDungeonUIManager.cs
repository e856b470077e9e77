/*
 * Owns the guild dungeon UI root. Init finds the window and refreshes the top-menu notice with
 * UIType.None; DestroyUI clears the singleton, refreshes the notice for UIType.GuildDungeon and
 * destroys the object.
 */
using Shared.Common;
using UnityEngine;

public class GuildDungeonUIManager : BaseUIManager<GuildDungeonUIManager>, IBaseUI
{
	public GuildDungeonWindow guildDungeonWindow;

	public void Init()
	{
		guildDungeonWindow = transform.Find("Window").GetComponent<GuildDungeonWindow>();

		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
	}

	public void DestroyUI()
	{
		_instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.GuildDungeon);
		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
