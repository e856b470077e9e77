/*
 * Wraps the Facebook SDK for a singleton: initialization, login and logout, reading the player's
 * own profile, paging through invitable friends, sending app requests and feed shares, and logging
 * app events. Results come back through the public Action fields, so callers subscribe before
 * calling the matching method. Invitable friends build up across pages in a private list driven by
 * a cursor, and every login callback resets that list and cursor. The callbacks pass SDK results
 * through CheckResultSuccess, which yields null on success or an error message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;

/// <summary>
/// One invitable friend parsed from a page of the invitable-friends response; Url is kept even when
/// IsSilhouette is set.
/// </summary>
public class FBUesrProfile
{
    public string Id;
    public string Name;
    public string Url;
    public bool IsSilhouette;
}

public class FacebookManager : NonCreateSingleton<FacebookManager>
{
    /// <summary>
    /// Outcome of GetMyInfo: on success Id, Nickname and ProfileURL are set and Error is null; on
    /// failure only Error is set.
    /// </summary>
    public struct FaceBookMyInfoResult
    {
        public string Id;
        public string Error;
        public string Nickname;
        public string ProfileURL;
    }

    public System.Action OnInit;
    public System.Action<ILoginResult> OnLogin;
    public System.Action OnLogout;
    public System.Action<FaceBookMyInfoResult> OnMyInfo;
    public System.Action OnFeedSend;
    /// <summary>
    /// Updated only by a successful GetMyInfo; a failed request leaves the previous value in place.
    /// </summary>
    public FaceBookMyInfoResult FBMyInfo { get; private set; }

    private bool isInviteableLoading = false;
    /// <summary>
    /// Duplicates are filtered by Id on insert, so a friend seen on two pages is stored once.
    /// </summary>
    private List<FBUesrProfile> InviteableFriendDataList = new List<FBUesrProfile>();
    /// <summary>
    /// Page size sent as the limit parameter on each invitable-friends request.
    /// </summary>
    private int pagingInviteableLimit = 28;
    /// <summary>
    /// Paging cursor: reset by InitInviteableFriends, replaced by the after cursor of each page
    /// that has a next link, set to null once a page's paging block lacks one, and left as is when
    /// a response has no paging block.
    /// </summary>
    private string inviteableNextPage = string.Empty;
    /// <summary>
    /// Invoked at the end of every invitable-friends callback without a null check, so it must be
    /// assigned before CallFBInviteableFriends is used.
    /// </summary>
    public System.Action<bool> onEndInviteableList;
    public System.Action<bool> onEndInvitedList;

    protected override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }

    void Awake()
    {
        // Any login callback, including the already-logged-in path that passes null, clears the
        // invitable friend paging so the next fetch starts from the first page.
        OnLogin += result =>
        {
            InitInviteableFriends();
        };
    }

    private void Start()
    {
        FB.Init(() =>
        {
            UniRx.MainThreadDispatcher.Post(_ => { }, null);
            FB.ActivateApp();
        });
    }

    public bool IsInitialized { get { return FB.IsInitialized; } }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only resuming matters: on resume the app activation is logged again, initializing the
        // SDK first if it is not ready.
        if (!pauseStatus)
        {
            // App resume.
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }

    /// <summary>
    /// Subscribers to OnInit are notified both after a fresh initialization completes and at once
    /// when the SDK was already initialized.
    /// </summary>
    public void Init()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(onInitComplete);
        }
        else
        {
            if(OnInit != null)
                OnInit();
        }
    }

    void onInitComplete()
    {
        UniRx.MainThreadDispatcher.Post(_ => { }, null);

        if(OnInit != null)
            OnInit();
    }


    #region LOGIN, LOGOUT
    public bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    /// <summary>
    /// When already logged in, OnLogin receives null instead of a result, so subscribers must
    /// handle a null ILoginResult.
    /// </summary>
    public void CallFBLogin()
    {
        if (!FB.IsLoggedIn)
        {
            NetworkManager.Instance.LoadingStart();

			var perms = new List<string>() { "user_friends" };
            FB.LogInWithReadPermissions(perms, LoginCallback);
        }
        else
        {
            if (OnLogin != null)
                OnLogin(null);
        }
    }

    // 로그아웃.
    public void CallFBLogout()
    {
        FB.LogOut();
        StartCoroutine("LogOutWait");
    }

    IEnumerator LogOutWait()
    {
        // Polls once per frame until the SDK reports the logout, then fires OnLogout.
        while (FB.IsLoggedIn)
        {
            yield return null;
        }

        if (OnLogout != null)
            OnLogout();
    }

    private void LoginCallback(ILoginResult result)
    {
        if (OnLogin != null)
            OnLogin(result);
    }
    #endregion LOGIN

    #region MY INFO
    public void GetMyInfo()
    {
        NetworkManager.Instance.LoadingStart();

        // The callback reads picture.data.url and picture.data.is_silhouette from the JSON,
        // matching the fields named in this query.
        FB.API("/me?fields=id,name,picture", HttpMethod.GET, (r) =>
        {
            var error = CheckResultSuccess(r);
            if (error == null)
            {
                object dict = Json.Deserialize(r.RawResult);
                
                Dictionary<string, object> obj = dict as Dictionary<string, object>;
                Dictionary<string, object> picture = obj["picture"] as Dictionary<string, object>;
                Dictionary<string, object> data = picture["data"] as Dictionary<string, object>;

                var name = obj["name"] as string;
                var id = obj["id"] as string;
                var url = data["url"] as string;
                var isSilhouette = (bool)data["is_silhouette"];
                
                FaceBookMyInfoResult result = new FaceBookMyInfoResult();
                result.Id = id;
                result.Nickname = name;
                // A default silhouette picture gives an empty ProfileURL, so callers see no URL
                // unless the user has a real photo.
                result.ProfileURL = isSilhouette ? string.Empty : url;

                FBMyInfo = result;

                if (OnMyInfo != null)
                {
                    OnMyInfo(result);
                }
            }
            else
            {
                // On failure FBMyInfo is not touched and subscribers get a result carrying only
                // the error message.
                FaceBookMyInfoResult result = new FaceBookMyInfoResult();
                result.Error = error;

                if (OnMyInfo != null)
                {
                    OnMyInfo(result);
                }
            }
        });
    }
    #endregion

    #region INVITE
    public void InitInviteableFriends()
    {
        InviteableFriendDataList.Clear();
        inviteableNextPage = string.Empty;
        isInviteableLoading = false;
    }

    public void CallFBInviteableFriends()
    {
        // The loading flag blocks overlapping page requests; it is cleared when the callback
        // finishes or by InitInviteableFriends.
        if (!isInviteableLoading)
        {
            isInviteableLoading = true;

            // If the cursor is null no request is sent, yet the loading flag stays set until
            // InitInviteableFriends resets it, so further calls do nothing.
            if (inviteableNextPage != null)
            {
                // Example: with limit 28 and cursor abc the query ends in limit=28&after=abc,
                // asking for up to 28 friends after that cursor.
                var query = string.Format("/me/invitable_friends/?fields=id,name,picture&limit={0}&after={1}", pagingInviteableLimit, inviteableNextPage);

				FB.API(query, HttpMethod.GET, InvateableCallBack);
                NetworkManager.Instance.LoadingStart();
            }
        }
    }

    public List<FBUesrProfile> GetInviteableFriendsList()
    {
        // Returns a new list so callers can't change the cached one, though the profile objects
        // themselves are shared.
        return new List<FBUesrProfile>(InviteableFriendDataList);
    }

    public bool HasNextInviteablePage()
    {
        return inviteableNextPage != null;
    }

    void InvateableCallBack(IResult result)
    {
        // Stops the loading indicator before parsing, whatever the outcome.
        NetworkManager.Instance.LoadingStop();

        var error = CheckResultSuccess(result);
        if (error == null)
        {
            object dict = Json.Deserialize(result.RawResult);
            Dictionary<string, object> obj = dict as Dictionary<string, object>;
            // data parsing
            if (obj.ContainsKey("data"))
            {
                List<object> datas = obj["data"] as List<object>;
                foreach (var item in datas)
                {
                    Dictionary<string, object> d = item as Dictionary<string, object>;
                    Dictionary<string, object> picture = d["picture"] as Dictionary<string, object>;
                    Dictionary<string, object> pictureData = picture["data"] as Dictionary<string, object>;

                    FBUesrProfile tempFD = new FBUesrProfile();
                    tempFD.Id = d["id"] as string;
                    tempFD.Name = d["name"] as string;
                    tempFD.Url = pictureData["url"] as string;
                    tempFD.IsSilhouette = (bool)pictureData["is_silhouette"];

                    if (!InviteableFriendDataList.Exists(data => data.Id == tempFD.Id))
                    {
                        InviteableFriendDataList.Add(tempFD);
                    }
                }
            }

            if (obj.ContainsKey("paging"))
            {
                Dictionary<string, object> nextpage = obj["paging"] as Dictionary<string, object>;
                // A page with both a next link and cursors advances the cursor; any other paging
                // block marks the list as finished.
                if (nextpage.ContainsKey("next") && nextpage.ContainsKey("cursors"))
                {
                    // 루프 돌릴 값
                    inviteableNextPage = (nextpage["cursors"] as Dictionary<string, object>)["after"] as string;
                }
                else
                {
                    // 마지막.
                    inviteableNextPage = null;
                }
            }
        }

        // The listener gets true whenever result.Error is null, a looser test than
        // CheckResultSuccess; because the flag is cleared only after the listener returns, a page
        // request made from inside the listener is ignored.
        onEndInviteableList(result.Error == null);
        isInviteableLoading = false;
    }

    public void CallInviteFriends(string title, string message)
    {
        FB.AppRequest(
            message: message,
            title : title,
            callback: InviteCallback
        );
    }

    void InviteCallback(IResult result)
    {
        var error = CheckResultSuccess(result);
        if (error == null)
        {
            object dict = Json.Deserialize(result.RawResult);
            Dictionary<string, object> obj = dict as Dictionary<string, object>;
            // data parsing
            if (obj.ContainsKey("to"))
            {
                List<string> revInviteListID = new List<string>();
                // Splits the comma-separated recipient ids from the to field and keeps each id
                // once.
                List<string> inviteListID = new List<string>((obj["to"] as string).Split(new[] { ',' })); ;
                foreach(var id in inviteListID)
                {
                    if(!revInviteListID.Exists(data => data == id))
                    {
                        revInviteListID.Add(id);
                    }
                }

                if(revInviteListID.Count == 0)
                {
                    return;
                }
            }
        }
    }
    #endregion INVITE
    
    /// <summary>
    /// Shares a fixed link with the given message as the link description, a fixed link name, no
    /// picture and empty remaining fields.
    /// </summary>
    public void CallFBFeed(string message)
    {  
        string toID = string.Empty;
        string title = "Dragonica";
        string description = string.Empty;
        string shareCaption = message;
        string ref_data = string.Empty;

        var linkURI = new Uri("http://share.example/fr/");
        Uri picture = null;

        FB.FeedShare(
            toId: toID,
            link: linkURI,
            linkName: title,
            linkCaption: description,
            linkDescription: shareCaption,
            picture: picture,
            mediaSource: ref_data,
            callback: FeedCallBack);
    }

    void FeedCallBack(IShareResult result)
    {
        var error = CheckResultSuccess(result);
    }

    #region APP EVENT
    public void AppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
    {
        // Events are dropped while no user is logged in.
        if (!FB.IsLoggedIn)
        {
            return;
        }

        FB.LogAppEvent(logEvent, valueToSum, parameters);
    }
    #endregion APP EVENT
    
    

    #region Common
    /// <summary>
    /// Checks run in order: null result, error text, cancellation, then a non-empty raw body; a
    /// result with both error text and cancellation reports the error, and a cancelled one without
    /// error text reports the cancellation.
    /// </summary>
    public static string CheckResultSuccess(IResult result)
    {
        if (result == null)
        {
            return "FB Error\nNull Responese";
        }

		if (!string.IsNullOrEmpty (result.Error)) 
		{
			return "FB Error\n" + result.Error;
		} 
		else if (result.Cancelled) 
		{
			return "FB Error\nUser Cancelled";
		} 
		else if (!string.IsNullOrEmpty (result.RawResult)) 
		{
			return null;
		} 
		else 
		{
			return "FB Error\nEmpty Responese";
		}
    }

    #endregion
}
