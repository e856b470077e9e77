using UnityEngine;

/// <summary>
/// Holds the 3-versus-3 main window and its popups, and creates each one from the child with the
/// matching name.
/// </summary>
public class Battle3UIManager : BaseUIManager<Battle3UIManager>, IBaseUI
{
    /// <summary>
    /// 3대3 전장 매인 윈도우.
    /// </summary>
    public Battl3Window battl3Window;
    /// <summary>
    /// 3대3 랭크 리워드 보기 팝업.
    /// </summary>
    public Battle3RewardInfoPopup rewardInfoPopup { get; private set; }
    /// <summary>
    /// 3대3 랭크 리워드 받기 팝업.
    /// </summary>
    public Battle3RewardReceivePopup rewardReceivePopup { get; private set; }
    /// <summary>
    /// 3대3 전장의 도움말 팝업.
    /// </summary>
    public BattleHelpWindow helpPopup { get; private set; }

    public void Init()
    {
        // The main window gets no Init call here, unlike the popups.
        this.battl3Window = this.transform.Find("Battl3Window").GetComponent<Battl3Window>();

        this.rewardInfoPopup = this.transform.Find("RewardInfoPopup").GetComponent<Battle3RewardInfoPopup>();
        this.rewardInfoPopup.Init();

        this.rewardReceivePopup = this.transform.Find("RewardReceivePopup").GetComponent<Battle3RewardReceivePopup>();
        this.rewardReceivePopup.Init();

        this.helpPopup = this.transform.Find("HelpWindow").GetComponent<BattleHelpWindow>();
        this.helpPopup.Init();
    }

    public void DestroyUI()
    {
        // Clears the singleton first so that Instance does not return the destroyed object.
        _instance = null;
        Destroy(this.gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
}
