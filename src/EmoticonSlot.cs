/*
 * An emoticon button whose GameObject name is its number: Awake loads the icon texture from that
 * name and parses it into index. EmoticonButton sends "/" plus the index on the active chat tab,
 * shows it in the chat window and hides the emoticon window. ShowSelect and HideSelect toggle the
 * highlight sprite.
 */
using UnityEngine;
using Sfs2X.Entities.Data;


public class EmoticonSlot : MonoBehaviour
{
    private UITexture iconTex;
    private byte index;
    private UISprite selectSpr;


    void Awake()
    {
        iconTex = transform.Find("Icon").GetComponent<UITexture>();
        iconTex.ItemIcon(string.Format("Emoticon{0}", name));

        // The object name must be a whole number from 0 to 255, or byte.Parse throws.
        index = byte.Parse(name);

        selectSpr = transform.Find("Select").GetComponent<UISprite>();
    }

    void OnDestroy()
    {
        // Unloads the texture that Awake loaded.
        Resources.UnloadAsset(iconTex.mainTexture);
    }

    public void EmoticonButton()
    {
        ChatTab tab = NonCreateSingleton<ChattingManager>.Instance.chatTab;

        if (tab == ChatTab.Channel)
        {
            BaseUIManager<PopupUIManager>.Instance.emoticonWindow.HideWindow();

            ChatInfo info = new ChatInfo(ChatType.Channel);

            info.isSelf = true;
            info.type = ChatType.Channel;
            info.nickname = GameDataManager.Instance.userInfo.NicName;

            // The message is a slash and the slot number, so the object named "7" sends "/7".
            info.text = "/" + index;

            info.leaderIdx = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;

            BaseUIManager<ChatUIManager>.Instance.chatWindow.InputChat(info);
            NonCreateSingleton<ChattingManager>.Instance.InputChat(info.text);
        }
        else if (tab == ChatTab.Wisper)
        {
            // A whisper needs a target nickname that is not the player's own. Each failure shows a
            // message and leaves the emoticon window open.
            if (NonCreateSingleton<ChattingManager>.Instance.wisperNicName.Length < 1)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85180);
                return;
            }
            else if (GameDataManager.Instance.userInfo.NicName == NonCreateSingleton<ChattingManager>.Instance.wisperNicName)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85281);
                return;
            }

            BaseUIManager<PopupUIManager>.Instance.emoticonWindow.HideWindow();

            if (NonCreateSingleton<ChattingManager>.Instance.wisperNicName.Equals(""))
                return;

            ChatInfo ci = new ChatInfo(ChatType.Channel);
            ci.isSelf = true;
            ci.type = ChatType.Wisper;
            ci.nickname = GameDataManager.Instance.userInfo.NicName;

            ci.text = "/" + index;

            ci.leaderIdx = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;

            ci.wisper = NonCreateSingleton<ChattingManager>.Instance.wisperNicName;

            // In the request, key "1" is the target nickname, "2" the text, and "3" the target's
            // user id, which is added only when IsUserId returns a nonzero value.
            SFSObject sfsObject = SFSObject.NewInstance();
            sfsObject.PutUtfString("1", ci.wisper);
            sfsObject.PutUtfString("2", ci.text);

            var userId = NonCreateSingleton<ChattingManager>.Instance.IsUserId(ci.wisper);
            if (userId != 0)
                sfsObject.PutInt("3", userId);

            
            Protocol.SendWisperChat.Send(sfsObject, (isSuccess, s_sfsobject, s_code, s_result) => {
                if (isSuccess)
                {
                    // The whisper is shown locally only after the server reports success, while
                    // channel and guild messages are shown before sending.
                    BaseUIManager<ChatUIManager>.Instance.chatWindow.InputChat(ci);
                }
                else
                {
                    //메세지 전송실패
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85282);
                }
            });
        }
        else if (tab == ChatTab.Guild)
        {
            BaseUIManager<PopupUIManager>.Instance.emoticonWindow.HideWindow();

            // Without a guild nothing is sent, though the window is already hidden.
            if (GuildData.Instance.hasGuild == false)
                return;

            ChatInfo ci = new ChatInfo(ChatType.Channel);
            ci.isSelf = true;
            ci.type = ChatType.Guild;
            ci.nickname = GameDataManager.Instance.userInfo.NicName;

            ci.text = "/" + index;

            ci.leaderIdx = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;

            BaseUIManager<ChatUIManager>.Instance.chatWindow.InputChat(ci);
            NonCreateSingleton<ChattingManager>.Instance.InputGuildChat(ci.text);
        }
    }


    public void ShowSelect()
    {
        selectSpr.enabled = true;
    }

    public void HideSelect()
    {
        selectSpr.enabled = false;
    }
}
