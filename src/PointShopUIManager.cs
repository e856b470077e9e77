using Script.Data.Enum;
using UnityEngine;

/// <summary>
/// 포인트 교환 상점 UI의 매니저 class.
/// </summary>
public class PointShopUIManager : BaseUIManager<PointShopUIManager>, IBaseUI
{
    public PointShopWindow specialShopWindow; // < 포인트 교환 상점 > class

    /// <summary> 초기화 메서드 </summary>
    public void Init()
    {
        this.specialShopWindow = transform.Find("Window").GetComponent<PointShopWindow>();
        specialShopWindow.Init();
        // Registers DestoryEvent with the back-UI stack so BackUI in DestroyUI ends in this object
        // being destroyed.
        GameManager.Instance.AddUI(DestoryEvent, false);
        AdbrixManager.Instance.Retention("EnterShopar");
    }

    /// <summary> Back 버튼 </summary>
    public void DestroyUI()
    {
        GameManager.Instance.BackUI(true);
    }

    /// <summary> 종료 메서드 </summary>
    private void DestoryEvent()
    {
        _instance = null;

        // 타운 메뉴 숫자 예외 처리
        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
        {
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.PointShop);
        }

        // UI 종료
        Destroy(this.gameObject);
    }

    #region IBaseUI Implements
    /// <summary> 씬 전환 할 때 파괴시키려면 true로 설정 </summary>
    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
    #endregion
}
