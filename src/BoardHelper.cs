/*
 * Drives one row of the guild message board list. Init fills the icon, author name and message
 * from a GuildBoardData and shows or hides the more and delete buttons. Deleting asks for
 * confirmation in a popup, then sends ModifyGuildBBS with the post id. Only after the server
 * accepts does it ask the board tab to drop the row.
 */
using UnityEngine;
using System;
using Sfs2X.Entities.Data;

public class BoardHelper : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so Init can run the child lookups itself when it is called before Unity has
    /// awakened the object.
    /// </summary>
    private bool awake;
    public static DateTime curTime;
    private GuildBoardData info;
    private UITexture iconTex;
    private UILabel nameLab;
    private UILabel messageLab;

    private GameObject deleteButtonObj;
    private GameObject moreObj;

    private void Awake()
    {
        if(awake)
            return;

        awake = true;
        // Each child path must exist in the prefab, because Find returns null and the chained
        // GetComponent call then throws.
        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        messageLab = transform.Find("Info/Message").GetComponent<UILabel>();
        moreObj = transform.Find("MoreButton").gameObject;
        deleteButtonObj = transform.Find("DeleteButton").gameObject;
    }

	public void Init(GuildBoardData _info, bool isMoreButton, bool onManager)
	{
		if(!awake)
            Awake();
		
		info = _info;
        iconTex.ItemIcon(info.leaderHeroId);
        nameLab.text = info.name;
        messageLab.text = info.text;
        moreObj.SetActive(isMoreButton);
        deleteButtonObj.SetActive(onManager);		
	}

    public void DeleteGuildBoardButton()
    {
        // Does nothing once the player has left the guild, so no popup or request is made.
        if(GuildData.Instance.IsExitGuild())
            return;

        PopupData popup = LocalizationData.Instance.GetPopupWord(83085);
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popup.title, popup.info, popup.pivot, (isOk) =>
        {
            if (isOk)
            {
                ISFSObject sfs = SFSObject.NewInstance();
                sfs.PutInt("1", info.id);
                sfs.PutUtfString("2", string.Empty);
                sfs.PutByte("3", 1);

                // The row is removed locally only on success. On failure the code and result go to
                // the localized server-error lookup.
                Protocol.ModifyGuildBBS.Send(sfs, (isSuccess, sfsObject, code, result) =>
                {
                    if(isSuccess)
                        GuildUIManager.Instance.guildWindow.boardTab.RemoveGuildBoard(info.id);
                    else
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                });
            }
        });
    }

    public void MoreButtonClick()
    {
        // Paging is delegated to the shared board window, which decides whether another page
        // exists.
        GuildUIManager.Instance.boardWindow.NextPage();
    }
}
