/*
 * Sets up a UILabel: Awake gives it the game's UI bitmap font, and OnEnable, when isUse is set,
 * loads text textId on first enable and again after a language switch. OnClick reads the link
 * under the last touch point, splits it on '#', and dispatches on its first part to a server
 * request, a detail window or a party join.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class UILabelFontSetup : MonoBehaviour
{
    /// <summary>
    /// Language of the text last loaded; Awake already stores the current one, so the first load
    /// depends on isFirst rather than a mismatch.
    /// </summary>
    private LanguageType type;

    private bool isFirst = true;
    public bool isUse;
    public int textId;

    private UILabel label;

    private void Awake()
    {
        label = GetComponent<UILabel>();

        label.bitmapFont = GameManager.Instance.GetUIFont();

        type = Globals.curLanguage;
    }

    private void OnEnable()
    {
        if (!isUse) return;

        // Example: enabled once, language changed while hidden, then enabled again, and the text
        // is reloaded; re-enabling with the same language keeps the old text.
        if (isFirst || type != Globals.curLanguage)
        {
            isFirst = false;
            type = Globals.curLanguage;

            label.text = LocalizationData.Instance.GetInWord(textId);
        }
    }

    private void OnClick()
    {
        string url = label.GetUrlAtPosition(UICamera.lastWorldPosition);

        if (string.IsNullOrEmpty(url)) return;

        // Links are parts joined by '#', e.g. "User#123" gives data[1] = "123"; a party link also
        // reads data[2] and data[3].
        string[] data = url.Split('#');

        if(data[0].Equals("User"))
        {
            SFSObject sfsObject = SFSObject.NewInstance();
            sfsObject.PutInt("1", int.Parse(data[1]));
            sfsObject.PutByte("2", (byte)Globals.eServerType.Chatting);

            Protocol.GetPlayInfo.Send(sfsObject, (isSuccess, rSfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    VisitUserData vData = new VisitUserData();

                    // Slots the reply does not fill stay null.
                    Hero[] heroList = new Hero[3];

                    ISFSArray array = rSfsObject.GetSFSArray("1");

                    heroList[0] = null;
                    heroList[1] = null;
                    heroList[2] = null;

                    for (int i = 0; i < array.Count; i++)
                    {
                        ISFSObject heroSfs = array.GetSFSObject(i);
                        heroList[i] = new Hero();

                        heroList[i].ID = heroSfs.GetInt("1");
                        heroList[i].curGrade = (byte)heroSfs.GetByte("2");
                        heroList[i].curLevel = (byte)heroSfs.GetByte("3");
                        heroList[i].curStrength = (byte)heroSfs.GetByte("4");
                        heroList[i].curTranscend = (byte)heroSfs.GetByte("5");
                        heroList[i].NetID = heroSfs.GetInt("6");

                        // The ID read from the reply is set before SetHeroData loads data by it,
                        // and RenewBasicStat runs after that load.
                        heroList[i].SetHeroData(heroList[i].ID);
                        heroList[i].RenewBasicStat();
                    }

                    vData.hero = heroList;
                    vData.level = rSfsObject.GetInt("2");
                    vData.vipLevel = rSfsObject.GetByte("3");
                    vData.guildName = rSfsObject.GetUtfString("4");
                    vData.fightPoint = rSfsObject.GetInt("5");
                    vData.iconId = rSfsObject.GetInt("6");
                    vData.uid = int.Parse(data[1]);
                    // The shown name comes from the chat manager's dictionary, keyed by the linked
                    // user id, not from the server reply.
                    vData.name = ChattingManager.Instance.UserIdDic[vData.uid];

                    VisitUIManager.Instance.visitWindow.ShowWindow(vData, true);
                }
            });
        }
        else if(data[0].Equals("Hero"))
        {
            Hero hero = ChattingManager.Instance.GetHeroLink(int.Parse(data[1]));
            HeroDetailUIManager.Instance.heroDetailWindow.ShowWindowByChat(hero);
        }
        else if(data[0].Equals("Pet"))
        {
            Pet pet = ChattingManager.Instance.GetPetLink(int.Parse(data[1]));
            PetDetailUIManager.Instance.petDetailWindow.ShowWindow(pet);
        }
        else if(data[0].Equals("Party"))
        {
            // Party links are refused with message 90533 while the user's CurrentMaxStage is below
            // the level read with key 58001.
            if(GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt(58001))
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90533);
                return;
            }

            SFSObject sfsObject = SFSObject.NewInstance();
            sfsObject.PutInt("1", int.Parse(data[1]));
            sfsObject.PutInt("2", int.Parse(data[2]));
            sfsObject.PutInt("3", int.Parse(data[3]));
            sfsObject.PutInt("4", (int)GameDataManager.Instance.userInfo.LeaderID);

            // The join request is registered with ServerChangeHandler before it is sent.
            ServerChangeHandler.SetServerChangeFunc(Protocol.PartyRoomJoin.Send, sfsObject, true);
            Protocol.PartyRoomJoin.Send(sfsObject, 0);
        }
        else if(data[0].Equals("Equip"))
        {
            Equipment equip = ChattingManager.Instance.GetEquipLink(int.Parse(data[1]));
            EquipDetailUIManager.Instance.Window.ShowWindow(equip);
        }
    }
}
