/*
 * Offers to keep the current 3v3 winning streak for a ruby cost. Invalidate shows the streak
 * points, capped at MAX_3v3_WINNING_STREAK_POINT, and the continue price. KeepButtonClick checks
 * the player's rubies before it sends the request. On success it copies the temporary win count
 * into continuityWinCount, disables the keep button on the stage clear window, applies the update
 * data and closes itself.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class Battle3WinKeepPopup : MonoBehaviour
{
    private UILabel pointLab;
    private UILabel costLab;

    private LocalizeHelper localHelper;

    public void Init()
    {
        var t = this.transform;
        this.pointLab = t.Find("Point").GetComponent<UILabel>();
        this.costLab = t.Find("Cost").GetComponent<UILabel>();

        this.localHelper = this.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    public void ShowWindow()
    {
        GameManager.Instance.AddUI(this.CloseEvent, false);

        this.gameObject.SetActive(true);
        this.Invalidate();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    private void Invalidate()
    {
        // Points equal the temporary win count but never go above the set maximum. For example, 7
        // wins with a cap of 5 shows 5p.
        var pointValue = Mathf.Min(GameDataManager.Instance.tempWinCount, Script.Data.Enum.BasisType.MAX_3v3_WINNING_STREAK_POINT.GetInt());

        this.pointLab.text = string.Format("{0} : {1}p", this.localHelper.GetWord(0), pointValue);
        this.costLab.text = string.Format("x{0}", Script.Data.Enum.BasisType.PvP_3v3_CONTINUE_PRICE.GetInt());
    }

    private void CloseEvent()
    {
        this.HideWindow();
    }

    #region ButtonEvents

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }

    public void KeepButtonClick()
    {
        // With too few rubies, a message popup is shown and no request is sent.
        if (GameDataManager.Instance.userInfo.Ruby < Script.Data.Enum.BasisType.PvP_3v3_CONTINUE_PRICE.GetInt())
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83050);
            return;
        }

        Protocol.ContinueWinCount.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if (isSuccess)
            {
                GameDataManager.Instance.continuityWinCount = GameDataManager.Instance.tempWinCount;

                var rUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"));
                BattleUIManager.Instance.stageClearWindow.DisableKeepCountButton();
                rUpdateData.Renew(false);

                GameManager.Instance.BackUI(true);
            }
        });
    }

    #endregion
}
