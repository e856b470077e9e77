using UnityEngine;

/// <summary>
/// 이벤트성 UI들이 모여 있는 class (< 로그인 보너스 구매 상점 >).
/// </summary>
public class SimpleShopUIManager : BaseUIManager<SimpleShopUIManager>, IBaseUI
{
    public SimpleShopWindow simpleShopWindow; // < 로그인 보너스 구매 상점 > class

    /// <summary> 초기화 메서드 </summary>
    public void Init()
    {
        simpleShopWindow = transform.Find("SimpleShopWindow").GetComponent<SimpleShopWindow>();
        this.simpleShopWindow.Init();
        // Registers DestoryEvent with the back-UI stack, so BackUI in DestroyUI ends in this
        // object being destroyed.
        GameManager.Instance.AddUI(DestoryEvent, false);
    }

    /// <summary> Back 버튼 </summary>
    public void DestroyUI()
    {
        GameManager.Instance.BackUI(true);
    }

    /// <summary> 종료 메서드 </summary>
    private void DestoryEvent()
    {
        // Clears the singleton before destruction so the next access does not return a destroyed
        // instance.
        _instance = null;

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
