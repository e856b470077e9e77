using UnityEngine;

/// <summary>
/// 길드 UI 매니저
/// </summary>
public class GuildUIManager : BaseUIManager<GuildUIManager>, IBaseUI
{
    public JoinWindow joinWindow;                   ///< 가입 신청 UI
    public GuildRankWindow guildRankWindow;         ///< 길드 랭킹 UI
    public CreateGuildWindow createGuildWindow;     ///< 길드 생성 UI
    public GuildBattleWindow guildBattleWindow;     ///< 길드전 UI
    public DonationWindow donationWindow;           ///< 기부 UI
    public GuildManageWindow guildManageWindow;     ///< 길드 관리 UI
    public GuildBuffWindow guildBuffWindow;         ///< 길드 버프 UI
    public GuildDungeonWindow guildDungeonWindow;   ///< 길드 던전 UI
    public BoardWindow boardWindow;                 ///< 게시판 UI
    public HistoryWindow historyWindow;             ///< 길드 히스토리 UI

    public GuildWindow guildWindow;                 ///< 길드 UI

	#region Interface
	/// <summary>
	/// Registers DestoryEvent with GameManager, so closing through BackUI runs the cleanup there.
	/// </summary>
	public void Init()
	{
		guildWindow = transform.Find("GuildWindow").GetComponent<GuildWindow>();
        guildWindow.Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent);
    }

	public void DestroyUI()
	{
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    /// <summary>
    /// _instance is cleared before Destroy so later Instance calls do not return the destroyed
    /// manager.
    /// </summary>
    private void DestoryEvent()
    {
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.GuildTown);
        Destroy(gameObject);
    }

    public bool IsExitGuild()
    {
        // Returns true and shows the removed-from-guild popup when the server has flagged this
        // player as out of the guild.
        if (GuildData.Instance.isExit.Value == true)
        {
            var popupData = LocalizationData.Instance.GetPopupWord(83098);
            string text = string.Format(popupData.info, GuildData.Instance.guildInfoData.name);

            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, text, popupData.pivot, delegate
            {
                // The UI type is set before DestroyUI so the back path sees GuildBattle.
                Globals.OnUItype = OnUIType.GuildBattle;
                _instance.DestroyUI();
                // 멀티 길드타운 나가기 및 타운으로 돌아가기
                NonCreateSingleton<MultiManager>.Instance.SendGuildTownExit();
            });
            return true;
        }
        return false;
    }
    #endregion
}
