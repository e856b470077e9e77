/*
 * Lets a player pick one of twenty emblems, name a guild and create it on the server. The choice
 * is kept as a 1-based id in curEmblemId. The arrow and grid handlers change it, and Invalidate
 * redraws the selection marker and the large emblem. CreateButtonClick checks the rejoin cooldown,
 * the balance and the name in turn, and stops with a popup at the first failure. On success it
 * fetches the full guild info before tearing down the no-guild UI.
 */
using UnityEngine;
using System;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using System.Text;


public class GuildCreateTab : MonoBehaviour
{
    UITexture emblemTex;
    UIInput nameIpt;
    UITexture costTex;
    UILabel costLab;

    /// <summary>
    /// One selection marker per emblem; index i stands for emblem id i + 1.
    /// </summary>
    UISprite[] emblemSelectSpr = new UISprite[20];

    LocalizeHelper localHelper;

    public void Init()
    {
        Transform t = transform;
        emblemTex = t.Find("Icon").GetComponent<UITexture>();
        nameIpt = t.Find("Name").GetComponent<UIInput>();
        costTex = t.Find("Cost").GetComponent<UITexture>();
        costLab = t.Find("Cost/Cost").GetComponent<UILabel>();
        for (int i = 0; i < 20; ++i)
        {
            // Grid icons are set once, in Init, from the names "Guild1" to "Guild20".
            t.Find(string.Format("ScrollBg/Scroll/Grid/{0}/Icon", i)).GetComponent<UITexture>().ItemIcon(string.Format("Guild{0}", i + 1));
            emblemSelectSpr[i] = t.Find(string.Format("ScrollBg/Scroll/Grid/{0}/Select", i)).GetComponent<UISprite>();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    int curEmblemId;
    public void ShowWindow()
    {
        gameObject.SetActive(true);
        // Each opening resets the choice to the first emblem.
        curEmblemId = 1;
        Invalidate();
    }

    private void Invalidate()
    {
        for (int i = 0; i < 20; ++i)
            emblemSelectSpr[i].enabled = i == curEmblemId - 1;

        emblemTex.ItemIcon("Guild" + curEmblemId);
        costTex.ItemIcon(49001);
        costLab.text = BasisType.GUILD_CREAT_SHEKEL.GetInt().ToString(); ;
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void CreateButtonClick() //NGUI EventDelegate
    {
        if (!GuildData.Instance.canGuildCreat)
        {
            // The cooldown ends GUILD_REJOIN_LIMIT_TIME seconds after the last exit. The span
            // shown is that moment minus the current time: with a 3600-second limit, checked 1200
            // seconds after exit, 2400 seconds remain.
            DateTime exitTime = GameDataManager.Instance.TimeDateList[GameDateKey.LAST_GUILD_EXIT_DATE.getCode()].AddSeconds(BasisType.GUILD_REJOIN_LIMIT_TIME.GetInt());
            TimeSpan span = exitTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
            PopupData popupData = LocalizationData.Instance.GetPopupWord(83080);
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, string.Format(popupData.info, span.GetTimeSpanToString()), popupData.pivot, null);
            return;
        }

        if (GameDataManager.Instance.userInfo.Shekel < BasisType.GUILD_CREAT_SHEKEL.GetInt())
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83082);
            return;
        }

        // The limit counts bytes under Encoding.Default, not characters, so a character that
        // encodes to several bytes uses more of the 12.
        int length = Encoding.Default.GetBytes(nameIpt.value).Length;
        if (length < 1 || length > 12)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83083);
            return;
        }
        if (BadwordData.Instance.IsBadWord(nameIpt.value))
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(LocalizationData.Instance.GetInWord(36));
            return;
        }
        if (!nameIpt.value.IsCanLanguage())
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(LocalizationData.Instance.GetInWord(37));
            return;
        }

        // The name is checked for length, bad words and allowed language before it is sent.
        ISFSObject sendObject = SFSObject.NewInstance();
        sendObject.PutUtfString("1", nameIpt.value);
        sendObject.PutUtfString("2", string.Empty);
        sendObject.PutByte("3", (byte)curEmblemId);
        sendObject.PutByte("4", (byte)2);

        Protocol.CreateGuild.Send(sendObject, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("YOUR_GUILD_ACHIEVEMENT_ID");
                NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("CreateGuildComplete");

                GuildData.Instance.guildInfoData.id = sfsObject.GetInt("1");
                // The balance is set from the value in the reply rather than reduced locally.
                GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, sfsObject.GetInt("2"));

                // A second request fetches the new guild's full info; the HUD name and the UI
                // switch happen only after it succeeds.
                Protocol.GetMyGuildInfo.Send(null, (isSuccess1, sfsObject1, code1, result1) =>
                {
                    if (isSuccess1)
                    {
                        ISFSObject getGuildInfoSFSObject = sfsObject1.GetSFSObject("1");
                        GuildData.Instance.SetGuildInfo(getGuildInfoSFSObject);

                        GuildTownInit.Instance.myHeroCont.townhudCont.SetName(GuildData.Instance.guildInfoData.name, GameDataManager.Instance.userInfo.NicName, -1, -1, -1);

                        BaseUIManager<UnGuildUIManager>.Instance.DestroyUI();
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code1, result1);
                    }
                });
            }
            else
            {
                // Server errors from either request go to GetSeverErrorToString with the reply's
                // code and result.
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    public void LeftButtonClick() //NGUI EventDelegate
    {
        // The arrows stop at emblem 1 and emblem 20 instead of wrapping.
        if (curEmblemId == 1) return;

        curEmblemId--;
        Invalidate();
    }

    public void RightButtonClick() //NGUI EventDelegate
    {
        if (curEmblemId == 20) return;

        curEmblemId++;
        Invalidate();
    }

    public void EmblemButtonClick(string index) //NGUI EventDelegate
    {
        int idx = int.Parse(index);
        // Grid buttons pass a 0-based slot index, which becomes the 1-based emblem id here.
        curEmblemId = idx + 1;
        Invalidate();
    }
}
