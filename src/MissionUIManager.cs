using System.Reflection;
using UnityEngine;

[ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
public class MissionUIManager : BaseUIManager<MissionUIManager>, IBaseUI
{
    public MissionWindow missionWindow;

    /// <summary>
    /// Init
    /// </summary>
    public void Init()
    {
        missionWindow = transform.Find("MissionWindow").GetComponent<MissionWindow>();
        missionWindow.Init();

        // Registered as the back-stack callback, so DestoryEvent runs when BackUI pops this UI.
        GameManager.Instance.AddUI(DestoryEvent);
    }

    /// <summary>
    /// 미션창을 닫는 함수
    /// </summary>
    public void DestoryUI()
    {
        GameManager.Instance.BackUI();
    }

    /// <summary>
    /// 미션창이 없어질때 처리할 함수
    /// </summary>
    private void DestoryEvent()
    {
        // Clears the singleton before Destroy so that the next access creates a fresh manager
        // instead of returning a destroyed one.
        _instance = null;

        //타운 탑메뉴의 new 정보 변경
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Mission);

        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
