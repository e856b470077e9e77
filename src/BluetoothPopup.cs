/*
 * Runs the nearby-search window: while it is enabled, a light marker steps across ten grid
 * positions with a fade. When the shared nearby-user list has entries, a connect popup lists them
 * through the CUIListView callbacks. userLIst and sendList point at lists held by the friendship
 * window and FriendShipDataHelper, so clearing them in CloseEvent empties those lists too.
 * OpenPopup sets up references through Awake, activates the window and registers CloseEvent with
 * GameManager.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 주변 찾기 창.
/// </summary>
public class BluetoothPopup : MonoBehaviour
{
    public CUIListView itemLIst;
    GameObject connectPopup;    //  친구 주변 찾는 팝업
    private System.Collections.Generic.List<NearbyUserData> userLIst;
    private System.Collections.Generic.List<int> sendList;

    int idx;
    Transform lightOn;
    /// <summary>
    /// Local x positions of the ten Grid children named 0 to 9, read in Awake; ConnectAnimation
    /// moves the light to each in turn.
    /// </summary>
    float[] lightPos = new float[10];

    LocalizeHelper localHelper;
    private bool awake = false;

    void Awake()
    {
        this.transform.Find("Window").GetComponent<UITexture>().mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("texture.unity3d", "ui_window_bluetooth");

        lightOn = this.transform.Find("Window/Light/On");

        for (int i = 0; i < lightPos.Length; i++)
            lightPos[i] = this.transform.Find(string.Format("Window/Light/Grid/{0}", i)).localPosition.x;

        connectPopup = this.transform.Find("ConnectPopup").gameObject;

        // These assignments share the list objects rather than copying them, so entries added
        // elsewhere show here and clears made here are seen there.
        userLIst = FriendShipUIManager.Instance.friendShipWindow._userList;
        sendList = FriendShipDataHelper.Instance.BluetoothSendList;

        itemLIst.OnUpdateItem = OnUpdateFriend;
        itemLIst.OnGetItemCount = OnGetCountFriend;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void OnUpdateFriend(int index, GameObject go)
    {
        // 친구 아이템 업데이트
        var helper = go.GetComponent<ConnectFriendHelper>();
        helper.FriendInit(userLIst[index]);
    }

    public int OnGetCountFriend()
    {
        return userLIst.Count;
    }


    public void OpenPopup()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        
        // The flag makes OpenPopup run Awake itself at most once, so the fields are set before the
        // window is activated.
        if (awake == false)
        {
            awake = true;
            Awake();
        }

        gameObject.SetActive(true);

        connectPopup.SetActive(false);

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
    }

    public void CloseEvent()
    {
        userLIst.Clear();
        sendList.Clear();

        FriendShipUIManager.Instance.friendShipWindow.NearbyApiClose();
    }

    public void RefreshConnect()
    {
        if (userLIst.Count > 0)
        {
            if (connectPopup.activeSelf == false)
            {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

                connectPopup.SetActive(true);
                itemLIst.Init(true);
            }
            else
            {
                // Example: with 3 users the list gets Reset(true), with 5 it gets Refresh(); an
                // empty user list hides the connect popup instead.
                if (userLIst.Count > 4)
                    itemLIst.Refresh();
                else
                    itemLIst.Reset(true);
            }
        }
        else
        {
            connectPopup.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Started by name so that StopCoroutine with the same string in OnDisable can stop it; idx
        // is a field, so the sweep resumes where it left off.
        StartCoroutine("ConnectAnimation");
    }

    void OnDisable()
    {
        StopCoroutine("ConnectAnimation");
    }

    IEnumerator ConnectAnimation()
    {
        while (true)
        {
            // idx wraps from the tenth position back to 0; each step fades in to alpha 1 over 0.3
            // s, then out to 0.1 over 0.2 s, so one full sweep takes 5 s.
            lightOn.localPosition = Vector3.right * lightPos[idx++];

            if (idx >= lightPos.Length)
                idx = 0;

            TweenAlpha.Begin(lightOn.gameObject, 0.3f, 1f);
            yield return new WaitForSeconds(0.3f);

            TweenAlpha.Begin(lightOn.gameObject, 0.2f, 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
