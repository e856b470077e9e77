/*
 * Sets up the ruby shop screen and takes it down through the game manager's UI stack. Init wires
 * the window and registers DestoryEvent with GameManager, and DestroyUI goes back through
 * GameManager instead of destroying the object itself.
 */
using UnityEngine;

public class RubyShopUIManager : BaseUIManager<RubyShopUIManager>, IBaseUI
{
    public RubyShopWindow rubyShopWindow;

    #region IBaseUI Method
    public void Init()
    {
        rubyShopWindow = transform.Find("RubyShopWindow").GetComponent<RubyShopWindow>();
        rubyShopWindow.Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent);

        NonCreateSingleton<AdbrixManager>.Instance.Retention("EnterRefillar");
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    void DestoryEvent()
    {
        // Clears the shared instance first, then refreshes the town and point shop views that show
        // shop state, and only then destroys the object.
        _instance = null;
        if (Extensions.IsCurrentScene("Lobby_Town_RE")) { TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.RubyShop); }
        if (PointShopUIManager.IsInstance) { PointShopUIManager.Instance.specialShopWindow.RefrashWindow(); }
        Destroy(gameObject);
    }
    #endregion
}
