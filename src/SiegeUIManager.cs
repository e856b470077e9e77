/*
 * Holds the siege window and tears down the siege screen, clearing the singleton before destroying
 * it and refreshing the town menu's siege notice when returning to the lobby.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X;
using UnityEngine.SocialPlatforms;

public class SiegeUIManager : BaseUIManager<SiegeUIManager>, IBaseUI
{
    public SiegeWindow siegeWindow;

    public void Init()
    {
        siegeWindow = transform.Find("SiegeWindow").GetComponent<SiegeWindow>();
    }

    public void DestoryUI(bool isLobby)
    {
        _instance = null;
        if(isLobby)
		{
			TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Siege);
		}
        Destroy(gameObject);
    }
    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
}
