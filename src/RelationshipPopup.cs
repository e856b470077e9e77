/*
 * Popup that shows friends in a recycling list view, with four fixed special-friend slots beside
 * it. OpenPopup uses the general friend list for type 0 and the line friend list for any other
 * type. It hooks OnUpdateFriend and OnGetCountFriend into the list view and fills each special
 * slot from the special-friend dictionary, or with null when that type has no entry. The first
 * OpenPopup also runs Init to find the slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class RelationshipPopup : MonoBehaviour
{
    public CUIListView itemList;

    List<FriendData> friendList;
    /// <summary>
    /// The type last opened, so that RefreshPopup rebuilds the same list.
    /// </summary>
    int tempType;
    LocalizeHelper localHelper;
    bool init = false;

    DropFriendHelper[] specialfriend = new DropFriendHelper[4];

    void Init()
    {
        for (int i = 0; i < 4; ++i)
        {
            specialfriend[i] = transform.Find(string.Format("List/FriendShipHelper {0}", i)).GetComponent<DropFriendHelper>();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Binds the row at index to the friend at the same position in the list chosen by OpenPopup.
    /// </summary>
    public void OnUpdateFriend(int index, GameObject go)
    {
        RelationFriendHelper helper = go.GetComponent<RelationFriendHelper>();
        helper.FriendInit(friendList[index]);
    }

    public int OnGetCountFriend()
    {
        return friendList.Count;
    }
    public void RefreshPopup()
    {
        OpenPopup(tempType);
    }

    public void OpenPopup(int type)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        gameObject.SetActive(true);
        tempType = type;
        if (!init)
        {
            init = true;
            Init();
        }

        if (type == 0)
            friendList = FriendShipDataHelper.Instance.friendList;
        else
            friendList = FriendShipDataHelper.Instance.lineFriendList;

        // The callbacks must be set before Init so that the list view can count and fill its rows.
        itemList.OnUpdateItem = OnUpdateFriend;
        itemList.OnGetItemCount = OnGetCountFriend;
        itemList.Init();

        for (int i = 0; i < 4; ++i)
        {
            // Slot i maps to FriendType value i + 1.
            if (FriendShipDataHelper.Instance.specialFriend.ContainsKey(Constant.ToEnum<FriendType>(i + 1)))
                specialfriend[i].SetInit(FriendShipDataHelper.Instance.specialFriend[Constant.ToEnum<FriendType>(i + 1)]);
            else
                specialfriend[i].SetInit(null);
        }
    }

    public void CloseButton()
    {
        // Refreshes the friendship window's new-item button before hiding the popup.
        BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.UpdateNewButton();
        gameObject.SetActive(false);
    }

}
