/*
 * Offers a choice between entering the open-world dungeon alone and looking for a party. The solo
 * path sends a dungeon-join request directly. The party path closes this popup and opens the party
 * search window. The close button tears down the whole party UI through PartyUIManager.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

public class PartyJoinPopup : MonoBehaviour
{
    public void Init()
    {

    }

    public void ShowPopup()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        this.gameObject.SetActive(true);

        // Invalidate is empty, so opening the popup only plays the sound and activates the object.
        this.Invalidate();
    }
    
    public void HidePopup()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }

    private void Invalidate()
    {
        
    }

    //	1. 버튼 이벤트 처리
    public void CloseButtonClick()
    {
        // Destroys the whole party UI rather than popping this popup off the GameManager stack.
        BaseUIManager<PartyUIManager>.Instance.DestroyUI();
    }

    public void SoloButtonClick()
    {
        ISFSObject sendData = SFSObject.NewInstance();
        sendData.PutInt("1", Globals.openWorldDungeonIndex);
        // Sends the account's leader hero id, where the party paths send
        // MultiManager.selectedHeroNetId.
        sendData.PutInt("2", (int)GameDataManager.Instance.userInfo.LeaderID);

        // Uses the start spawn saved in PlayerPrefs for this dungeon, and falls back to 1 when no
        // value is stored; for dungeon 3 the key is "OPENWORLD_START_SPAWN_3".
        int spawn = 1;
        if (PlayerPrefs.HasKey(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex)))
            spawn = PlayerPrefs.GetInt(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex));
        sendData.PutShort("3", (short)(spawn));

        Protocol.DungeonRoomJoin.Send(sendData);
    }

    public void PartyButtonClick()
    {
        this.HidePopup();
        BaseUIManager<PartyUIManager>.Instance.SearchWindow.ShowWindow();
    }
}
