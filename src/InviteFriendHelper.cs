/*
 * Drives one row of the invite list for a LineUserProfile. FriendInit stores the profile, shows
 * its name, loads its picture in a coroutine, and chooses the button state by comparing UnlockTime
 * with the game clock. The picture reloads on each enable and its texture is destroyed on disable,
 * so the row holds the image only while active. InviteButtonClick checks the daily quota and
 * confirms with the remaining count. It then sends the access token and the AES-encrypted target
 * id. On success it stores the returned counters, the target's new UnlockTime, any reward data and
 * the social point value.
 */
using System.Collections;
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class InviteFriendHelper : MonoBehaviour
{
    bool isAwake, tempFlg;
    LineUserProfile lu;

    UITexture iconTex;
    UILabel nameLab;
    GameObject offObj;
    GameObject offIcon;
    Coroutine cProfile;
    LocalizeHelper localHelper;

    void Awake()
    {
        if (isAwake) return;
        isAwake = true;
        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        offObj = transform.Find("Button_Friend/Off").gameObject;
        offIcon = transform.Find("Button_Friend/Icon").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void FriendInit(LineUserProfile user)
    {
        // lu must be set before the coroutine starts, because setImage reads it immediately.
        lu = user;
        if (!isAwake) Awake();
        // Stops any load already running, so two downloads never write into the same texture.
        if (cProfile != null) StopCoroutine(cProfile);
        cProfile = StartCoroutine(setImage());

        nameLab.text = user.DisplayName;
        // tempFlg is true while UnlockTime is still in the future. During that time the Off object
        // shows and the invite icon hides.
        tempFlg = user.UnlockTime.ToDateTime() > NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        offObj.SetActive(tempFlg);
        offIcon.SetActive(!tempFlg);
    }


    void OnEnable()
    {
        // lu stays null until FriendInit runs, so an enable before the first init loads nothing.
        if (lu != null)
        {
            if (cProfile != null) StopCoroutine(cProfile);
            cProfile = StartCoroutine(setImage());
        }
    }


    void OnDisable()
    {
        DestroyImmediate(iconTex.mainTexture);
    }

    IEnumerator setImage()
    {
        iconTex.gameObject.SetActive(false); // 이미지 갱신 추가
        // Only URLs longer than seven characters are loaded; otherwise the icon stays hidden. The
        // old texture is destroyed before a 4x4 texture replaces it, which LoadImageIntoTexture
        // resizes to the downloaded image. On a download error the icon stays hidden.
        if (lu.ProfileImageURL != null && lu.ProfileImageURL.Length > 7)
        {
            DestroyImmediate(iconTex.mainTexture);
            iconTex.mainTexture = new Texture2D(4, 4, TextureFormat.DXT1, false);
            using (WWW www = new WWW(lu.ProfileImageURL))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    www.LoadImageIntoTexture(iconTex.mainTexture as Texture2D);
                    iconTex.gameObject.SetActive(true);
                }
            }
        }
    }


    public void InviteButtonClick()
    {
        // A DayInviteCnt at or above the daily limit shows message 110111 and sends nothing.
        if (FriendShipDataHelper.Instance.DayInviteCnt >= BasisType.DAY_FRIEND_REQUEST_COUNT.GetInt())
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110111);
            return;
        }
        PopupData popup = LocalizationData.Instance.GetPopupWord(84953);
        // The second line shows the remaining daily invites. For example, a limit of 10 with 3
        // already sent shows 7.
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popup.title, 
            string.Format("{0}\n{1}",
            string.Format(popup.info, lu.DisplayName),
            string.Format(LocalizationData.Instance.GetWord(84523), BasisType.DAY_FRIEND_REQUEST_COUNT.GetInt() - FriendShipDataHelper.Instance.DayInviteCnt)), 
            popup.pivot, isYes =>
        {
            if (isYes)
            {
                var reqObj = SFSObject.NewInstance();
                reqObj.PutUtfString("1", NonCreateSingleton<LoginManager>.Instance.AccessToken);
                reqObj.PutUtfString("2", Globals.getAesEncrype(NonCreateSingleton<NetworkManager>.Instance.GameServerConnector.GetSFSSessionToken(), lu.UserID));
                Protocol.LineFriendInvite.Send(reqObj, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        FriendShipDataHelper.Instance.TotalInviteCnt = sfsObject.GetInt("1");
                        FriendShipDataHelper.Instance.DayInviteCnt = sfsObject.GetByte("2");
                        for (int i = 0; i < FriendShipDataHelper.Instance.lineProfileList.Count; ++i)
                        {
                            // The response carries the target id encrypted in key 33. It is
                            // decrypted with the session token and matched against lineProfileList
                            // to update that profile's UnlockTime, so a later FriendInit draws the
                            // row locked.
                            if (FriendShipDataHelper.Instance.lineProfileList[i].UserID == Globals.getAesDecrypt(NonCreateSingleton<NetworkManager>.Instance.GameServerConnector.GetSFSSessionToken(), sfsObject.GetByteArray("33")))
                            {
                                FriendShipDataHelper.Instance.lineProfileList[i].UnlockTime = sfsObject.GetLong("4");
                                break;
                            }
                        }
                        // Key 5 is optional. When present it is applied as a GameUpdateData and
                        // its reward popup is shown.
                        if (sfsObject.ContainsKey("5"))
                        {
                            GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("5"), false);
                            data.Renew(false);
                            data.ShowRewardPopup(false);
                        }
                        GameDataManager.Instance.SetGoodsPoint(GoodsPointType.SocialPoint, sfsObject.GetInt("6"));

                        offObj.SetActive(true);
                        offIcon.SetActive(false);
                        PopupData pop = LocalizationData.Instance.GetPopupWord(84957);
                        BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(pop.title,
                            string.Format(pop.info, lu.DisplayName), pop.pivot);
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                    }
                });
            }
        });
    }
}
