/*
 * Binds one row of the general friend list. FriendInit fills the name label, the icon from the
 * leader id, the special-friend tag and mask, and a marker for friends who are also in the
 * Bluetooth friend list. Awake caches the children once, and FriendInit calls it itself if Unity
 * has not yet done so. The same FriendData is also handed to a FriendDataHelper on the icon, and
 * the visit button fetches the friend's play info and opens the visit window.
 */
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Script;
using Sfs2X.Entities.Data;

public class RelationFriendHelper : MonoBehaviour
{
    private bool isAwake = false;
    FriendData friendData;
    private UITexture iconTex;
    private GameObject bIcon;
    private UILabel nameLab;

    private int[] LABEL_INDEX = new int[]
    {
        84663, 84664, 84665, 84666
    };
    /// <summary>
    /// Slot i is shown only for friend type i + 1.
    /// </summary>
    private UILabel[] specialLbls = new UILabel[4];
    private UILabel[] shadowLbls = new UILabel[4];
    private GameObject iconMask;

    private FriendDataHelper fdh;
    private LocalizeHelper localHelper;

    void Awake()
    {
        if (isAwake)
            return;
        isAwake = true;

        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        bIcon = transform.Find("Icon/Bluetooth").gameObject;
        nameLab = transform.Find("Name").GetComponent<UILabel>();

        for (int i = 0; i < specialLbls.Length; ++i)
        {
            specialLbls[i] = transform.Find(string.Format("Special/{0}", i)).GetComponent<UILabel>();
            shadowLbls[i] = specialLbls[i].transform.Find("Shadow").GetComponent<UILabel>();
            specialLbls[i].text = string.Format("< {0} >", LocalizationData.Instance.GetWord(LABEL_INDEX[i]));
            shadowLbls[i].text = string.Format("< {0} >", LocalizationData.Instance.GetWord(LABEL_INDEX[i]));
        }
        iconMask = transform.Find("Icon/Mask").gameObject;
        // The FriendDataHelper on the icon child receives each friend bound in FriendInit.
        fdh = transform.Find("Icon").GetComponent<FriendDataHelper>();


        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void FriendInit(FriendData data)
    {
        if (!isAwake)
            Awake();

        friendData = data;
        fdh.data = data;

        for (int i = 0; i < specialLbls.Length; ++i)
        {
            specialLbls[i].gameObject.SetActive(friendData.type == (i + 1));
        }
        // Any positive type, which also selects one of the special slots when it is 1 to 4, shows
        // the mask over the icon.
        iconMask.SetActive(friendData.type > 0);
        // FirstOrDefault returns the matching id, or 0 when the id is absent, so the marker shows
        // only when the id is in the list and positive.
        bIcon.SetActive(FriendShipDataHelper.Instance.BluetoothFriendList.FirstOrDefault(x => x == data.userId) > 0);
        // For level 12 this gives "Lv.12 <title> <name>", with no second name appended.
        nameLab.text = string.Format("Lv.{0} {1} {2}", friendData.level, ReputationDataHelper.Instance.GetName(friendData.titleId), friendData.name);
        iconTex.ItemIcon(friendData.leaderId);
    }


    /// <summary>
    /// Entry i of the hero array fills slot i and unfilled slots stay null; each hero gets static
    /// data and stats via SetHeroData and RenewBasicStat before the visit window opens. A failed
    /// request does nothing.
    /// </summary>
    public void VisitButtonClick()
    {
        SFSObject reqSF = SFSObject.NewInstance();
        reqSF.PutInt("1", friendData.userId);
        reqSF.PutByte("2", (byte)1);
        Protocol.GetPlayInfo.Send(reqSF, (isSuccess, sfsObject, code, result) =>
            {
            if (isSuccess)
            {
                VisitUserData userData = new VisitUserData();
                Hero[] heros = new Hero[3];
                ISFSArray heroArray = sfsObject.GetSFSArray("1");

                heros[0] = null;
                heros[1] = null;
                heros[2] = null;
                for (int i = 0; i < heroArray.Count; i++)
                {
                    ISFSObject hObject = heroArray.GetSFSObject(i);
                    heros[i] = new Hero();
                    heros[i].ID = (ObscuredInt)hObject.GetInt("1");
                    heros[i].curGrade = (ObscuredInt)hObject.GetByte("2");
                    heros[i].curLevel = (ObscuredInt)hObject.GetByte("3");
                    heros[i].curStrength = (ObscuredInt)hObject.GetByte("4");
                    heros[i].curTranscend = (ObscuredInt)hObject.GetByte("5");
                    heros[i].NetID = (ObscuredInt)hObject.GetInt("6");
                    heros[i].SetHeroData((int)heros[i].ID);
                    heros[i].RenewBasicStat();
                }
                userData.hero = heros;

                userData.level = sfsObject.GetInt("2");
                userData.vipLevel = sfsObject.GetByte("3");
                userData.guildName = sfsObject.GetUtfString("4");
                userData.fightPoint = sfsObject.GetInt("5");

                userData.iconId = friendData.leaderId;
                userData.name = friendData.name;
                userData.uid = friendData.userId;
                userData.isFriend = true;

                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(userData, true);
            }
        });
    }
}
