/*
 * Shows a claim button for an item piece when ItemDataHelper says it can be obtained, and on
 * confirmation asks the server to complete the piece. Renew stores the id in idx, which
 * GetItemButton and the reply handler reuse. On success, the handler records mission progress,
 * applies and shows the returned rewards, and checks the button again.
 */
using UnityEngine;

using Script.Data.Enum;

public class RewardPieceHelper : MonoBehaviour
{
    private bool awake;
    private int idx;
    private bool isGetItem;
    private GameObject button;

    #region Awake
    void Awake()
    {
        this.awake = true;
        Awake_Piece();
    }

    private void Awake_Piece()
    {
        Transform t = transform;
        this.button = t.Find("Button").gameObject;

    }
    #endregion

    #region Renew
    public void Renew(int index)
    {
        if (!awake)
            Awake();

        idx = index;
        Invalidate(index);
    }

    private void Invalidate(int index)
    {
        isGetItem = ItemDataHelper.Instance.IsGetItem(index);
        this.button.SetActive(isGetItem);
    }
    #endregion

    #region Event
    public void GetItemButton()
    {
        PopupData popupData = LocalizationData.Instance.GetPopupWord(83073);
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popupData.title, popupData.info, popupData.pivot, (isYes) =>
        {
            if (isYes)
            {
                Sfs2X.Entities.Data.SFSObject obj = Sfs2X.Entities.Data.SFSObject.NewInstance();
                // The type byte is 2 for hero ids and 5 for all others, followed by the id itself.
                obj.PutByte("1", this.idx.IsHero()  ? (byte)2 : (byte)5);
                obj.PutInt("2", this.idx);
                Protocol.CompleteItemPiece.Send(obj, GetItemComplete);
            }
        });
    }

	private void GetItemComplete(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
	{
		if (isSuccess)
		{
			// Two mission counters each advance by one per completed piece.
			MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook, 1, false, false);
			MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook1, 1, true, false);
			GameUpdateData gameUpdataData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
			gameUpdataData.Renew(false);
			gameUpdataData.ShowRewardPopup(false, -1);
			// The same id is checked again, so the button follows the item state after the update.
			Invalidate(this.idx);
		}
		else
			LocalizationData.Instance.GetSeverErrorToString(code, result);
	}
    #endregion
}
