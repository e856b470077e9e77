using UnityEngine;

public class WorldMapUIManager : BaseUIManager<WorldMapUIManager>, IBaseUI
{
	public WorldMapWindow worldMapWindow;

	public void Init()
	{
		worldMapWindow = transform.Find("WorldMapWindow").GetComponent<WorldMapWindow>();
	}

	public void DestroyUI(bool isLobby)
	{
		// Cleared before Destroy so the next Instance access builds a fresh manager.
		_instance = null;

		if (isLobby)
			TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.WorldMap);

		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
