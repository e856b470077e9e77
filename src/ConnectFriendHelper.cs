/*
 * Draws one nearby user in the connect list and shows exactly one of four controls for them:
 * complete, receive, wait or send. FriendInit fills the icon and a "Lv.level name" label, then
 * buttonUpdate picks the state from the friend, bluetooth-friend and sent lists shared through
 * FriendShipDataHelper. SendButton records the user as sent and starts the window's publish
 * coroutine; ReceiveButton asks the server to add the user as a bluetooth friend.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// 친구찾기 팝업에 쓰일 친구헬퍼
/// </summary>
public class ConnectFriendHelper : MonoBehaviour
{
    bool isAwake;

    UITexture iconTex;
    UILabel nameLab;

    GameObject btnSend;
    GameObject btnWait;
    GameObject btnReceive;
    GameObject Complete;

    List<FriendData> gameFriend;
    List<int> bluetoothFriend;
    List<int> sendList;

    NearbyUserData nUser;

    LocalizeHelper localHelper;

    void Awake()
    {
        // FriendInit calls Awake directly, possibly before Unity does, so this guard keeps the
        // setup to a single run.
        if (isAwake)
            return;
        isAwake = true;

        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();

        btnSend = transform.Find("Button_Send").gameObject;
        btnWait = transform.Find("Button_Wait").gameObject;
        btnReceive = transform.Find("Button_Receive").gameObject;

        Complete = transform.Find("Complete").gameObject;

        gameFriend = FriendShipDataHelper.Instance.friendList;
        bluetoothFriend = FriendShipDataHelper.Instance.BluetoothFriendList;
        sendList = FriendShipDataHelper.Instance.BluetoothSendList;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void FriendInit(NearbyUserData user)
    {
        Awake();
        iconTex.ItemIcon(user.leaderId);
        nameLab.text = string.Format("Lv.{0} {1}", user.level, user.name);

        buttonUpdate(user);
    }

    enum bluetoothType
    {
        send,
        wait,
        receive,
        complete
    }

    void buttonUpdate(NearbyUserData user)
    {
        nUser = user;

        bluetoothType state;

        // 완료
        var id = gameFriend.FirstOrDefault(x => x.userId == user.userId);
        // FirstOrDefault on an int list yields 0 when nothing matches, so the > 0 tests mean
        // "found"; an id of 0 can never match.
        int bId = bluetoothFriend.FirstOrDefault(x => x == user.userId);
        // States are checked in priority order: complete over receive, receive over wait, wait
        // over send. Example: a user who is already a game friend shows Complete even if their
        // idList contains our ID.
        if (id != null || bId > 0)
        {
            state = bluetoothType.complete;
        }
        else
        {
            // 맞교환 받기
            int recId = user.idList.FirstOrDefault(x => x == GameDataManager.Instance.userInfo.ID);
            if (recId > 0)
            {
                state = bluetoothType.receive;
            }
            else
            {
                int sendId = sendList.FirstOrDefault(x => x == user.userId);
                if (sendId > 0)
                {
                    state = bluetoothType.wait;
                }
                else
                {
                    state = bluetoothType.send;
                }
            }
        }

        btnSend.SetActive(state == bluetoothType.send);
        btnWait.SetActive(state == bluetoothType.wait);
        btnReceive.SetActive(state == bluetoothType.receive);
        Complete.SetActive(state == bluetoothType.complete);
    }

    /// <summary>
    /// The publish coroutine is started on this list item, so it stops if this item's GameObject is
    /// deactivated.
    /// </summary>
    public void SendButton()
    {
        // sendList is the same list BluetoothPopup.CloseEvent clears, so the wait state lasts only
        // until that happens.
        sendList.Add(nUser.userId);
        // 보낸 사람 리스트에 넣어줌
        buttonUpdate(nUser);
        // 버튼 상태 갱신
        StartCoroutine(FriendShipUIManager.Instance.friendShipWindow.StartPublish());
        // 코루틴 리퀘스트 보내고 ID 갱신되면 다시 Refrash 시킴
    }

    public void ReceiveButton()
    {
        ISFSObject sendObj = SFSObject.NewInstance();
        // Only the user's id is sent, under key "1"; the buttons here are not changed until
        // FriendInit runs again.
        sendObj.PutInt("1", nUser.userId);

        Protocol.AddBlueToothFriend.Send(sendObj, 0);
    }
}
