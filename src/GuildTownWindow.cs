/*
 * Button handlers for the guild town screen, covering the chat, the point shop, the guild dungeon
 * tab and the return to the lobby town. Init localizes the window and subscribes to the guild's
 * exit flag. When that flag turns true, a confirmation popup is shown, and confirming leaves the
 * guild town and loads the lobby scene.
 */
using System;
using UnityEngine;
using UniRx;
using Sfs2X.Entities.Data;

public class GuildTownWindow : MonoBehaviour
{
    LocalizeHelper localHelper;

    public void Init()
    {
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
        // AddTo(this) ties the subscription to this component's lifetime. Each call to Init adds
        // one more subscription.
        GuildData.Instance.isExit.Subscribe(UpdateExitGuild).AddTo(this);
    }

    public void ShowWindow()
    {
        BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
    }

    void UpdateExitGuild(bool isExit)
    {
        // Only a change to true reacts; false values are ignored.
        if (isExit == false)
            return;

        PopupData popupData = LocalizationData.Instance.GetPopupWord(83098);
        string text = string.Format(popupData.info, GuildData.Instance.guildInfoData.name);

        BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, text, popupData.pivot, () =>
        {
            // The guild town is exited before the lobby scene load starts, and Globals.isTown is
            // set once that load has been started.
            MultiManager.Instance.GuildTownExit(true);
            LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple);
            Globals.isTown = true;
        });
    }

    public void PointShopButton()
    {
        // 포인트샵 버튼
        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
    }

    public void TownButtonClick()
    {
        // Leaving the guild town happens first, in both branches.
        MultiManager.Instance.GuildTownExit(true);

        if (GuildData.Instance.hasGuild)
        {
            // A member's guild info is refreshed from the server before the lobby loads. If the
            // request fails, only the error text is shown and no scene is loaded.
            Protocol.GetMyGuildInfo.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    ISFSObject guildSFSObject = sfsObject.GetSFSObject("1");

                    GuildData.Instance.SetGuildInfo(guildSFSObject);

                    LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple);
                    Globals.isTown = true;
                }
                else
                {
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });
        }
        else
        {
            LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple);
            Globals.isTown = true;
        }
    }

    public void UpdateButton()
    {
        // The update button and the guild battle button both show the same message popup.
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90530);
    }

    public void DungeonButtonClick()
    {
        BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Dungeon);
    }

    public void GuildBattleButton()
    {
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90530);
    }
}
