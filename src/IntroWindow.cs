/*
 * Drives the intro screen: it shows the version label and download progress, then moves the player
 * through terms agreement, server selection, a publisher-specific login window and nickname
 * creation, and finally loads the lobby scene. The nested slot classes look up their widgets by
 * child path once during Awake, and the outer class switches them on and off. ShowIntro first
 * hides every window through IntroSlot.WindowAllOff, then opens the one for the requested step and
 * records it in introType so CloseButtonClick can go back a step. Network, login and popup work is
 * passed to singleton managers, and several steps continue in callbacks or coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;

using Sfs2X.Entities.Data;
using GameDataEnum;
using UnityStandardAssets.ImageEffects;
using Sfs2X.Requests;

public class IntroWindow : MonoBehaviour
{
	/// <summary>
	/// Starts true, and C_GuestMode may overwrite it after fetching the guest-mode flag from the
	/// server.
	/// </summary>
	private bool isGuestMode = true;

	/// <summary>
	/// Returns the MD5 digest of the UTF-8 bytes of the input as lowercase hexadecimal. Each of the
	/// 16 digest bytes becomes two characters, so the result is always 32 characters long and the
	/// final PadLeft leaves it unchanged.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hashed bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Convert.ToString gives no leading zero for small bytes, so PadLeft restores it. For
			// example, 0x0A becomes "a" and is padded to "0a", which keeps every byte at exactly
			// two characters.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	#region AWAKE
	/// <summary>
	/// Each value is one intro step. ShowIntro maps each value to the window or manager call that
	/// displays it.
	/// </summary>
	public enum IntroType
	{
		BundleDownload,
		ProvisionAgree,
		ServerSelect,
		ServerList, 
		Login,
		ExistMember,
		CreateNickname,
	}
	private IntroSlot introSlot;
	private IntroType introType;
	public CUIListView serverListView;
	public GameObject logoObj;
	public GameObject videoObj;
	public GameObject logoutBtnObj;
	public GameObject nicnameCloseBtn;

	private GameObject iconLogoObj;
	private GameObject iconLogTwObj;

	/// <summary>
	/// Lets Init run the setup itself when Unity has not yet called Awake, so the slot fields are
	/// never used before they are filled.
	/// </summary>
	private bool awake;
	private void Awake()
	{
		// The flag is set before any other setup step, so Init will not run Awake a second time
		// once it has started.
		awake = true;
		Transform t = transform;

		introSlot = new IntroSlot();
		introSlot.Awake(t);

		// Each Awake_ helper looks up its own child object by name. The lookups in IntroSlot.Awake
		// and in these helpers both assume the prefab hierarchy they name.
		Awake_Bundle();
		Awake_Server();
		Awake_Login();
		Awake_Nickname();

		iconLogoObj         = t.Find("Intro/Town/Logo").gameObject;
		iconLogTwObj        = t.Find("Intro/Town/Logo_Tw").gameObject;

		// Exactly one of the two logos stays active. The "TW" language code selects the Logo_Tw
		// object, and every other code selects the default logo.
		if(Globals.GetLanguageCode().ToUpper().Equals("TW"))
		{
			iconLogTwObj.SetActive(true);
			iconLogoObj.SetActive(false);
		}
		else
		{
			iconLogTwObj.SetActive(false);
			iconLogoObj.SetActive(true);
		}
	}

	/// <summary>
	/// The blur component belongs to the UI camera, not to this object, so it would stay enabled
	/// after this window is destroyed unless it is switched off here.
	/// </summary>
	private void OnDestroy()
	{
		if(blur != null)
		{
			blur.enabled = false;
		}
	}
	#endregion


	#region INTRO
	public void Init()
	{
		// Builds the slots on demand so introSlot is never null when it is reset.
		if(awake == false) Awake();
        // Resets the screen to show only the logo: the intro panel is hidden and every step window
        // is closed.
        introSlot.Init();
	}

	public void CheckGuestMode()
	{
		StartCoroutine(C_GuestMode());
	}

	/// <summary>
	/// Fetches a "version:flag" string from the guest-mode URL. For example, "12:1" with
	/// CLIENT_VERSION 12 sets isGuestMode to true, "12:0" sets it to false, and "11:1" with version
	/// 12 sets it to false because the versions differ.
	/// </summary>
	IEnumerator C_GuestMode()
	{
		bool loop = true;
		bool isRetry = false;
		while (loop)
		{
			using (WWW www = new WWW(Globals.GUEST_MODE_URL))
			{
				// Yields one frame at a time until the request finishes, so the main thread is
				// never blocked.
				while (www.isDone == false)
				{
					yield return null;
				}
				if (string.IsNullOrEmpty(www.error) == false)
				{
					isRetry = true;
					// This break leaves the outer while loop, so after a request error the
					// coroutine ends and isGuestMode keeps its previous value.
					break;
				}
				else
				{
					loop = false;
					string strGuestMode = www.text;
					string[] arr = strGuestMode.Split(':');
					int ver = int.Parse(arr[0]);
					// Only the exact text "0" turns guest mode off. Any other value after the
					// colon turns it on.
					bool isGuest = (arr[1].Equals("0") == true) ? false : true;

					if(NetworkManager.Instance.CLIENT_VERSION == ver)
					{
						isGuestMode = isGuest;
					}
					else
					{
						isGuestMode = false;
					}
				}
			}
			yield return null;
		}
	}

	public void BundleDownload()
	{
		StartCoroutine(C_Start());
	}

	bool splashEnd;
	/// <summary>
	/// Swaps the logo for the intro panel, fills in the version label, and sets splashEnd, which
	/// C_Complete_Bundle waits for before moving on.
	/// </summary>
	IEnumerator C_Start()
	{
		introSlot.logoTex.enabled = false;
        introSlot.introObj.SetActive(true);
		splashEnd = true;
		// Builds a label such as "Ver1.2.3 Real", using the game version followed by Real or Dev
		// depending on the server type.
		introSlot.gameVersion.text = "Ver" + GameManager.Instance.GameVersion + " " + ((Globals.curServerType == Globals.ServerType.Real) ? "Real" : "Dev");
		yield return null;
	}

	public void ShowIntroMessage(string msg)
	{
		introSlot.introMessge.gameObject.SetActive(true);
		introSlot.introMessge.GetComponentInChildren<UILabel>().text = msg;
	}

	public void HideIntroMessage()
	{
		introSlot.introMessge.GetComponentInChildren<UILabel>().text = string.Empty;
		introSlot.introMessge.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides every window first, so each step shows only its own UI. The ServerSelect and
	/// ServerList cases also refresh their contents before they become visible.
	/// </summary>
	public void ShowIntro(IntroType _it)
	{
		introType = _it;
		introSlot.WindowAllOff();
		switch(introType)
		{
		case IntroType.BundleDownload:
			introSlot.bundleTran.gameObject.SetActive(true);
			break;
		case IntroType.ProvisionAgree:
			// The terms step uses the provision manager's own UI instead of a window in this
			// hierarchy, and it passes no callback.
			ProvisionUIManager.Instance.Show(true, null);
			break;
		case IntroType.ServerSelect:
			introSlot.serverSelectTran.gameObject.SetActive(true);
			Invalidata_ServerSelect();
			introSlot.serverSelectTran.Find("WarringMsg").gameObject.SetActive(false);
			break;
		case IntroType.ServerList:
			Invalidate_Server();
			introSlot.serverListTran.gameObject.SetActive(true);
			break;
		case IntroType.Login:
			// The permission window appears until PermissionButtonClick stores PERMISSION_AGREE as
			// 1. After that it stays hidden on later visits.
			if(PlayerPrefs.GetInt("PERMISSION_AGREE", 0) == 0)
			{
				introSlot.permissionWindow.gameObject.SetActive(true);
			}
			else{
				introSlot.permissionWindow.gameObject.SetActive(false);
			}
			// The login UI depends on the publisher. Facebook shows its window only when the user
			// is not already logged in. LINE hides its guest button. CBT logs in as a guest at
			// once without showing a window. INPUT pre-fills the existing-member form. PUBLISH
			// shows the Google and guest buttons but hides the Apple button.
			if(Globals.PublisherType == Globals.E_Publisher.QUARONIA_FACEBOOK)
			{
				if(FacebookManager.Instance.IsLoggedIn == false)
				{
					introSlot.fbLoginWindow.gameObject.SetActive(true);
				}
			}
			else if(Globals.PublisherType == Globals.E_Publisher.QUARONIA_LINE)
			{
				introSlot.lineLoginWindow.gameObject.SetActive(true);
				introSlot.lineGuestLoginButton.SetActive(false);
			}						
			else if(Globals.PublisherType == Globals.E_Publisher.QUARONIA_CBT)
			{
				LoginManager.Instance.Login(LoginManager.E_LoginType.Guest);
			}						
			else if(Globals.PublisherType == Globals.E_Publisher.QUARONIA_INPUT)
			{
				loginSlot.Init_Exist();
				introSlot.existTran.gameObject.SetActive(true);
			}
			else if(Globals.PublisherType == Globals.E_Publisher.QUARONIA_PUBLISH)
			{
				introSlot.quaroniaLoginWindow.gameObject.SetActive(true);
				introSlot.googleLoginButton.gameObject.SetActive(true);
				introSlot.appleLoginButton.gameObject.SetActive(false);
				introSlot.guestLoginButton.gameObject.SetActive(true);
			}
			break;
		case IntroType.ExistMember:
			loginSlot.Init_Exist();
			introSlot.existTran.gameObject.SetActive(true);
			break;
		case IntroType.CreateNickname:
			AdbrixManager.Instance.FirstTimeExperience("CharacterNameCreateStart");
			introSlot.nicknameTran.gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Maps the current step to the step before it. For BundleDownload, ProvisionAgree and
	/// ServerSelect there is no earlier step, so nothing happens.
	/// </summary>
	public void CloseButtonClick()
	{
		switch(introType)
		{
		case IntroType.ServerList:
			// ShowIntro refreshes the server selection again when it opens it, so the selection
			// runs twice on this path.
			Invalidata_ServerSelect();
			ShowIntro(IntroType.ServerSelect);
			break;
		case IntroType.Login:
			ShowIntro(IntroType.ServerSelect);
			break;
		case IntroType.ExistMember:
			ShowIntro(IntroType.Login);
			break;
		case IntroType.CreateNickname:
			ShowIntro(IntroType.Login);
			break;
		}
	}
	#endregion

	#region BUNDLE
	private BundleSlot bundleSlot;
	void Awake_Bundle()
	{
		Transform t = transform.Find("BundleWindow");

		bundleSlot = new BundleSlot();
		bundleSlot.Awake(t);
	}

	public void StartBundleMsg()
	{
		bundleSlot.titleLab.text = LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_VERSION_START);
	}

	public void Invalidate_Bundle(float _progress)
	{
		bundleSlot.Invalidate(_progress);
	}

	/// <summary>
	/// Averages the progress of all parallel downloads for the gauge. For example, [1.0, 0.5, 0.0]
	/// gives 1.5 / 3 = 0.5. The isResources argument only chooses which title text the gauge uses.
	/// </summary>
	public void Invalidate_Bundle(List<float> _progress, bool isResources = false)
	{
		float num = _progress.Count;
		float total = 0;
		for (int i = 0; i < num; i++)
		{
			total += _progress[i];
		}
		
		if (isResources == true)
		{
			bundleSlot.InvalidatebyResources(total / num);
		}
		else
		{
			bundleSlot.Invalidate(total / num);
		}
	}
	public void Res_Load(int max, int count)
	{
		bundleSlot.ResLoad(max, count);
	}

	public void DataResDownLoad(int max , int count)
	{
		bundleSlot.DataResDownLoad(max, count);
	}

	/// <summary>
	/// Fills the gauge at once, then lets the coroutine decide the next step.
	/// </summary>
	public void Complete_Bundle()
	{
		bundleSlot.gaugeSli.value = 1;
		StartCoroutine(C_Complete_Bundle());
	}

	public void Complete_DataDowon()
	{
		bundleSlot.titleLab.text = LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_COMPLETE);
	}

	/// <summary>
	/// Waits until C_Start has set splashEnd, so the next step never opens before the intro panel
	/// is visible. Then it goes to the lobby directly when login is skipped, runs an automatic
	/// login when direct login is set, and otherwise shows the terms agreement.
	/// </summary>
	IEnumerator C_Complete_Bundle()
	{
		while(splashEnd == false)
		{
			yield return null;
		}
		
		if(Globals.loginSkip == true)
		{
			GoLobby();
		}
		else
		{
			if(Globals.isDirectLogin == true)
			{
				LoginManager.Instance.AutoLogin();
			}
			else
			{
				ShowIntro(IntroType.ProvisionAgree);
			}
		}
	}

	/// <summary>
	/// When the user has a guild, the guild info is fetched first and the lobby scene loads only
	/// after it has been stored. If that request fails, the error text is looked up and the lobby
	/// is not loaded.
	/// </summary>
	public void GoLobby()
	{
		bundleSlot.titleLab.text = LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_COMPLETE);

		if (GuildData.Instance.hasGuild == true)
		{
			Protocol.GetMyGuildInfo.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
			{
				if (isSuccess == true)
				{
					// The guild data is read from key "1" of the response object.
					ISFSObject guildInfo = sfsObject.GetSFSObject("1");
					GuildData.Instance.SetGuildInfo(guildInfo);

					LoadingManager.Load("Lobby_Town_RE", LoaingType.Basic, null);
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
			LoadingManager.Load("Lobby_Town_RE", LoaingType.Basic, null);
			Globals.isTown = true;
		}
	}
	#endregion

	#region SERVER
	UISprite curServerStateSpr;
	UILabel curServerStateLab;
	UILabel curServerNameLab;
	UILabel curUserNameLab;

	GameObject startBtnMaskObj;

	/// <summary>
	/// Connects the server list view to the sorted server list: the view asks OnGetServerSlotCount
	/// for the number of rows and OnUpdateServerSlot for each row's contents.
	/// </summary>
	void Awake_Server()
	{
		Transform t = transform.Find("Server");
		curServerNameLab            = t.Find("SelectWindow/Bg/Label").GetComponent<UILabel>();
		curUserNameLab              = t.Find("SelectWindow/Bg/Name").GetComponent<UILabel>();
		curServerStateLab           = t.Find("SelectWindow/Bg/StateLab").GetComponent<UILabel>();
		curServerStateSpr           = t.Find("SelectWindow/Bg/On").GetComponent<UISprite>();
		startBtnMaskObj             = t.Find("SelectWindow/Button_Start/Mask").gameObject;
		serverListView.OnUpdateItem = OnUpdateServerSlot;
		serverListView.OnGetItemCount = OnGetServerSlotCount;
	}

	/// <summary>
	/// The index comes from the list view and refers to a position in gameServerSortList, the same
	/// list whose size OnGetServerSlotCount reports.
	/// </summary>
	void OnUpdateServerSlot(int index, GameObject go)
	{
		ServerSlot slot = go.GetComponent<ServerSlot>();
		slot.Invalidate(NetworkManager.Instance.gameServerSortList[index]);
	}

	int OnGetServerSlotCount()
	{
		return NetworkManager.Instance.gameServerSortList.Count;
	}

	/// <summary>
	/// Passes true to the list view's Init so it rebuilds its rows from the current sorted server
	/// list.
	/// </summary>
	void Invalidate_Server()
	{
		serverListView.Init(true);
	}

	/// <summary>
	/// Shows the name, state and user name for the server in Globals.ConnectServer, then covers the
	/// start button with a mask when entering is blocked.
	/// </summary>
	void Invalidata_ServerSelect()
	{
		GameServerInfo info = null;
		// On the first run, the first server in the sorted list is stored as the last connection,
		// which requires that list to contain at least one server.
		if (PlayerPrefs.HasKey("Last_Connection_Server") == false)
		{
			GameServerInfo defaultInfo = NetworkManager.Instance.gameServerSortList[0];
			PlayerPrefs.SetInt("Last_Connection_Server", defaultInfo.serverNo);
		}
		
		info = NetworkManager.Instance.gameServerList[Globals.ConnectServer];
		
		curServerNameLab.text = info.serverName;
		Extensions.SetServerState(curServerStateLab, curServerStateSpr, info.serverState, info.serverConfusion);

		// The "unknown" placeholder is shown as an empty label.
		string userName = (Globals.ServerUserName() == "unknown") ? string.Empty : Globals.ServerUserName();
		curUserNameLab.text = userName;

		// Entry is blocked when the server is in CheckOut state, or when it is in Saturation and
		// the user has no name on it (empty or "unknown"). InGameServerData applies the same rules
		// when the player actually tries to enter.
		if (info.serverState == ServerStateType.CheckOut)
		{
			startBtnMaskObj.SetActive(true);
		}
		else
		{
			startBtnMaskObj.SetActive(info.serverConfusion == ServerConfusionType.Saturation && (Globals.ServerUserName() == string.Empty || Globals.ServerUserName() == "unknown"));
		}
	}

	public void ServerSelectButtonClick()
	{
		ShowIntro(IntroType.ServerList);
	}

	/// <summary>
	/// Shows the spinner and moves the connection state machine to InGameInfoDataStep1, but only
	/// from AuthLogin, AssetBundleDownloadStart or None. In any other state it shows the spinner
	/// and leaves the state unchanged.
	/// </summary>
	public void ServerStartButtonClick()
	{
		NetworkManager.Instance.isStay = true;
		BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();
		if(NetworkManager.Instance.CurrentConnectionState == ConnectionState.AuthLogin || NetworkManager.Instance.CurrentConnectionState == ConnectionState.AssetBundleDownloadStart || NetworkManager.Instance.CurrentConnectionState == ConnectionState.None)
			NetworkManager.Instance.CurrentConnectionState = ConnectionState.InGameInfoDataStep1;
	}

	#region GameServerIn
	/// <summary>
	/// Applies the same gates as the start-button mask. A server in CheckOut state returns
	/// silently, while a saturated server with no user name shows message 85316. Otherwise it
	/// either switches an in-game login to the Re state or starts loading and sends the
	/// login-server request.
	/// </summary>
	public void InGameServerData()
	{
		GameServerInfo info = NetworkManager.Instance.gameServerList[Globals.ConnectServer];
		if (info.serverState == ServerStateType.CheckOut)
		{
			return;
		}

		if(info.serverConfusion == ServerConfusionType.Saturation)
		{
			string userName = Globals.ServerUserName();
			if(userName == "unknown" || userName == string.Empty)
			{
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85316);
				return;
			}
		}

		AdbrixManager.Instance.FirstTimeExperience("GameStartButtonClickEnd");
		
		if(NetworkManager.Instance.CurrentConnectionState == ConnectionState.InGameLogin)
		{
			NetworkManager.Instance.CurrentConnectionState = ConnectionState.Re;
		}
		else
		{
			NetworkManager.Instance.LoadingStart();
			SFSObject sfsObject = SFSObject.NewInstance();
			// Key "1" holds the session token, passed together with the user email through
			// Globals.getAesEncrype. Key "2" holds the selected server number cast to a byte.
			sfsObject.PutUtfString("1", Globals.getAesEncrype(NetworkManager.Instance.LoginServerConnector.GetSFSSessionToken(), NetworkManager.Instance.mServerInfo.UserEmail));
			sfsObject.PutByte("2", (byte)NetworkManager.Instance.gameServerList[Globals.ConnectServer].serverNo);
			Protocol.LoginServerInfo.Send(sfsObject);
		}
	}
	#endregion

	#endregion

	#region LOGIN

	public LoginSlot loginSlot;
	void Awake_Login()
	{
		Transform t = transform.Find("Login");

		loginSlot = new LoginSlot();
		loginSlot.Awake(t);
	}

	/// <summary>
	/// Opens the warning popup only when no login is already in progress. The actual login waits
	/// for GuestLoginOk.
	/// </summary>
	public void GuestLoginButtonClick()
	{
		if (LoginManager.Instance.isProcessing == true) return;
		introSlot.guestLoginWarningPopup.SetActive(true);
	}

	/// <summary>
	/// Closes the warning, then logs in as a guest only if the terms are accepted. If they are
	/// declined, nothing further happens.
	/// </summary>
	public void GuestLoginOk()
	{
		introSlot.guestLoginWarningPopup.SetActive(false);
		ProvisionUIManager.Instance.Show(true, isOk => {
			if(isOk == true)
			{
				LoginManager.Instance.Login(LoginManager.E_LoginType.Guest);
			}
		});
	}

	public void GuestLoginCancel()
	{
		introSlot.guestLoginWarningPopup.SetActive(false);
	}

	/// <summary>
	/// Requires two confirmations before the guest login: first the terms, then a yes/no notice
	/// popup.
	/// </summary>
	public void GuestLoginConfirmButtonClick()
	{
		ProvisionUIManager.Instance.Show(true, isOk => {
			if(isOk == true)
			{
				BasisPopupUIManager.Instance.selectWindow.ShowPopup(LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_NOTICE), LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_GUEST_POP_UP), UIWidget.Pivot.Center, isYes => {
					if(isYes == true)
					{
						LoginManager.Instance.Login(LoginManager.E_LoginType.Guest);
					}
				});
			}
		});
	}

	/// <summary>
	/// Clears the stay flag and the spinner, then starts the game server data download through
	/// GusetLoginButton.
	/// </summary>
	public void ShowGuestLoginPopop()
	{
		NetworkManager.Instance.isStay = false;
		BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
		GusetLoginButton();
	}

	public void GusetLoginButton()
	{
		NetworkManager.Instance.GameServerConnector.DataDownLoad();
	}

	public void LineLoginButton()
	{
	}

	private void OnLineLink(LineUserAuth userAuth)
	{
        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
	}

	public void InputLoginButtonClick()
	{
		LoginManager.Instance.Login(LoginManager.E_LoginType.InputLogin);
	}

	/// <summary>
	/// Each social login button ignores clicks while a login is in progress and logs in only after
	/// the terms are accepted.
	/// </summary>
	public void FBLoginButtonClick()
	{
		if (LoginManager.Instance.isProcessing == true) return;
		ProvisionUIManager.Instance.Show(true, isYes =>
		{
			if (isYes == true)
			{
				LoginManager.Instance.Login(LoginManager.E_LoginType.FaceBook);
			}
		});
	}

	public void LineLoginButtonClick()
	{
		ProvisionUIManager.Instance.Show(true, isYes =>
		{
			if (isYes == true)
			{
				LoginManager.Instance.Login(LoginManager.E_LoginType.Line);
				introSlot.lineGuestLoginConfirmPopup.SetActive(false);
				// This path shows the spinner after starting the login, which the other provider
				// buttons do not do.
				BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();
			}
		});
	}

	public void GameCenterLoginButtonClick()
	{
		if (LoginManager.Instance.isProcessing == true) return;

		ProvisionUIManager.Instance.Show(true, isYes =>
		{
			if (isYes == true)
			{
				LoginManager.Instance.Login(LoginManager.E_LoginType.GameCenter);
				introSlot.lineGuestLoginConfirmPopup.SetActive(false);
			}
		});
	}

	public void TwitterLoginButtonClick()
	{
		if (LoginManager.Instance.isProcessing == true) return;
		ProvisionUIManager.Instance.Show(true, isYes =>
		{
			if (isYes == true)
			{
				LoginManager.Instance.Login(LoginManager.E_LoginType.Twitter);
				introSlot.lineGuestLoginConfirmPopup.SetActive(false);
			}
		});
	}

	public void GooglePlayLoginButtonClick()
	{
		if (LoginManager.Instance.isProcessing == true) return;
		ProvisionUIManager.Instance.Show(true, isYes => 
		{
			if (isYes == true)
			{
				LoginManager.Instance.Login(LoginManager.E_LoginType.GooglePlus);
				introSlot.lineGuestLoginConfirmPopup.SetActive(false);
			}
		});
	}

	/// <summary>
	/// The stored flag and the hidden window do not depend on the permission result, because the
	/// callback does nothing. ShowIntro reads the same PERMISSION_AGREE key to decide whether to
	/// show this window again.
	/// </summary>
	public void PermissionButtonClick()
	{
		PermissionManager.Instance.CheckPermissions(Globals.NEED_PERMISSIONS, isOk =>
		{
			if (isOk == true)
			{
			}
		});
		introSlot.permissionWindow.gameObject.SetActive(false);
		PlayerPrefs.SetInt("PERMISSION_AGREE", 1);
	}
	#endregion

	public void Logout()
	{
		LoginManager.Instance.Logout();
	}

	#region NICKNAME
	private NicknameSlot nicknameSlot;
	/// <summary>
	/// Looks up the nickname widgets and sets the close button's visibility.
	/// </summary>
	void Awake_Nickname()
	{
		Transform t = transform.Find("NicknameWindow");

		nicknameSlot = new NicknameSlot();
		nicknameSlot.Awake(t);

		if(Globals.PublisherType == Globals.E_Publisher.QUARONIA_CBT)
		{
			nicnameCloseBtn.SetActive(false);
		}else{
			nicnameCloseBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the confirm button and stops the scale tween on the name label.
	/// </summary>
	public void NicknameSubmit()
	{
        nicknameSlot.createBtnObj.SetActive(true);
		nicknameSlot.nicknameTween.enabled = false;
	}

	/// <summary>
	/// Removes symbol markup from the input first. It then returns silently if the name equals the
	/// current one, and otherwise checks, in order, for bad words, for allowed characters and for a
	/// length of 2 to 10. Only a name that passes all checks resets the tutorial and sends the
	/// change request under key "26".
	/// </summary>
	public void NicknameConfirmButtonClick()
	{
		string ret = NGUIText.StripSymbols(nicknameSlot.nicknameInput.value);
		if (GameDataManager.Instance.userInfo.NicName.Equals(ret))
		{
			return;
		}
		if (BadwordData.Instance.IsBadWord(ret, false))
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_USE_BAD_WORD));
		}
		else if (ret.IsCanLanguage() == false)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_NOT_USE_SEPCIAL_WORD));
		}
		else if (ret.IsRangeString(2, 10) == false)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_CHARACTER_NICKNAME_LIMIT));
		}
		else
		{
			Globals.ResetTutorial();
            
			SFSObject sfs = SFSObject.NewInstance();
			sfs.PutUtfString("26", ret);
			Protocol.UserNameChange.Send(sfs);
		}
	}

	/// <summary>
	/// Reads and strips the input the same way as NicknameConfirmButtonClick, so the stored name
	/// matches the one sent as long as the input has not changed since. The change date is set from
	/// the local clock, and the intro cut scene plays last.
	/// </summary>
	public void NicNameChange()
	{
		AdbrixManager.Instance.FirstTimeExperience("CharacterNameCreateEnd");
		GameDataManager.Instance.userInfo.LastNameChangeDate = DateTime.Now;
		GameDataManager.Instance.userInfo.NicName = NGUIText.StripSymbols(nicknameSlot.nicknameInput.value);
		Globals.SetUserName(GameDataManager.Instance.userInfo.NicName);
		IntroCutSceneUIManager.Instance.cutSceneWindow.Play();
	}
	#endregion

	#region VIDEO
	/// <summary>
	/// Opens the video, fades the UI camera blur in the background, and mutes the music until
	/// CloseVideoButton restores it.
	/// </summary>
	public void VideoButtonClick()
	{
		videoObj.SetActive(true);
		StartCoroutine(SetBlur(1.0f));
		SoundManager.Instance.MuteBGM(true);

	}

	/// <summary>
	/// Looks up the UI camera when NGUI has none yet, and stores its Blur component in the blur
	/// field so CloseVideoButton and OnDestroy can switch it off. Over PlayTime seconds, t goes
	/// from 0 past 1. With PlayTime 1 and t at 0.5, iterations is (int)2.5 = 2 and spread is 0.5.
	/// The component is disabled when t passes 1.
	/// </summary>
	private IEnumerator SetBlur(float PlayTime)
	{
		if(UICamera.currentCamera == null)
		{
			UICamera.currentCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		}

		blur = UICamera.currentCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>();
		blur.enabled = true;

		float t = 0.0f;
        while (t <= 1.0f)
        {
            t += Time.deltaTime / PlayTime;
            blur.iterations = (int)Mathf.Lerp(5, 0, t);
            blur.blurSpread = Mathf.Lerp(1f, 0f, t);
            yield return null;
        }
        blur.enabled = false;
	}

	/// <summary>
	/// Also turns the blur off in case the fade is still running. The blur check is needed because
	/// the field stays null until SetBlur has run once.
	/// </summary>
	public void CloseVideoButton()
	{
		videoObj.SetActive(false);
		if(blur != null)
		{
			blur.enabled = false;
		}
		SoundManager.Instance.MuteBGM(false);
	}

    private UnityStandardAssets.ImageEffects.Blur blur;
    #endregion

    #region SLOT
	/// <summary>
	/// Holds references to the intro windows and login widgets, found by child path under the
	/// window root.
	/// </summary>
	public class IntroSlot
	{
		public UITexture logoTex;
		public GameObject introObj;
		public Transform bundleTran;
		public Transform serverSelectTran;
		public Transform serverListTran;
		public Transform existTran;
		public Transform nicknameTran;
		public UILabel gameVersion;

		public Transform fbLoginWindow;

		public Transform lineLoginWindow;

		public Transform quaroniaLoginWindow;
		public GameObject permissionWindow;

		public GameObject lineGuestLoginButton;
		public GameObject lineGuestLoginConfirmPopup;
		public Transform introMessge;
		public GameObject lineGuestLoninPopup;

		public GameObject googleLoginButton;
		public GameObject appleLoginButton;
        public GameObject guestLoginButton;

		public GameObject guestLoginWarningPopup;

		public void Awake(Transform t)
		{
			logoTex = t.Find("Logo").GetComponent<UITexture>();
			introObj = t.Find("Intro").gameObject;
			bundleTran = t.Find("BundleWindow");
			nicknameTran = t.Find("NicknameWindow");
			serverSelectTran = t.Find("Server/SelectWindow");
			serverListTran = t.Find("Server/ListWindow");
			existTran = t.Find("Login/ExistWindow");
			quaroniaLoginWindow = t.Find("Login/QuaroniaLoginWindow");
			// The permission window is found under the publish login window, so hiding that window
			// hides the permission window too.
			permissionWindow = quaroniaLoginWindow.transform.Find("PermissionWindow").gameObject;
			googleLoginButton = t.Find("Login/QuaroniaLoginWindow/Button_Google").gameObject;
			appleLoginButton = t.Find("Login/QuaroniaLoginWindow/Button_Apple").gameObject;
			fbLoginWindow = t.Find("Login/FBLoginWindow");
			lineLoginWindow = t.Find("Login/LineLoginWindow");
			lineGuestLoginButton = t.Find("Login/LineLoginWindow/Button_Guest").gameObject;
			lineGuestLoginConfirmPopup = t.Find("Login/LineLoginWindow/GuestLoginConfirmPopup").gameObject;
			gameVersion = t.Find("Intro/Label").GetComponent<UILabel>();
			introMessge = t.Find("Intro/Message");
			lineGuestLoninPopup = t.Find("Server/GuestLoginConfirmPopup").gameObject;
			guestLoginButton = t.Find("Login/QuaroniaLoginWindow/Button_Guest").gameObject;
			guestLoginWarningPopup = t.Find("Login/QuaroniaLoginWindow/GuestLoginConfirmPopup").gameObject;
		}

		public void Init()
		{
			logoTex.enabled = true;
			introObj.SetActive(false);
			WindowAllOff();
		}

		/// <summary>
		/// Hides each step window and popup. Children such as the permission window and the LINE
		/// confirm popup are hidden along with their parent windows.
		/// </summary>
		public void WindowAllOff()
		{
			bundleTran.gameObject.SetActive(false);
			serverSelectTran.gameObject.SetActive(false);
			serverListTran.gameObject.SetActive(false);
			existTran.gameObject.SetActive(false);
			nicknameTran.gameObject.SetActive(false);
			fbLoginWindow.gameObject.SetActive(false);
			lineLoginWindow.gameObject.SetActive(false);
			introMessge.gameObject.SetActive(false);
			lineGuestLoninPopup.SetActive(false);
			quaroniaLoginWindow.gameObject.SetActive(false);
			guestLoginWarningPopup.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Wraps the download gauge and title. Every update writes both the gauge and a progress text.
	/// </summary>
	private class BundleSlot
	{
		public UISlider gaugeSli;
		public UILabel titleLab;

		public void Awake(Transform t)
		{
			gaugeSli = t.Find("Bar/Gauge").GetComponent<UISlider>();
			titleLab = t.Find("Title/Label").GetComponent<UILabel>();
		}

		/// <summary>
		/// The label shows a one-based file counter and the progress as a percentage. For example,
		/// a progress of 0.4567 on the first of three files reads "(1/3)" with about 45.67% using
		/// the current culture's percent format.
		/// </summary>
		public void Invalidate(float _progress)
		{
			gaugeSli.value = _progress;
			titleLab.text = string.Format("{0}...({1}/{2}) ({3:P2})", LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_DATEILD_DOWNLOAD),
				AssetBundleManager.Instance.curDowonLoadCount+1, AssetBundleManager.Instance.maxDownLoadCount, _progress);
		}

		public void InvalidatebyResources(float _progress)
		{
			gaugeSli.value = _progress;
			titleLab.text = string.Format("{0} ({1}/{2}) ({3:P2})", LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_RESOURECSBUNDLE_DOWNLOAD),
				AssetBundleManager.Instance.curDowonLoadCount+1, AssetBundleManager.Instance.maxDownLoadCount, _progress);
		}

		/// <summary>
		/// count is zero-based. For example, count 2 with max 5 sets the gauge to 3 / 5 = 0.6 and
		/// the label to "(3/5)". DataResDownLoad works the same way with a different title.
		/// </summary>
		public void ResLoad(int max,int count)
		{
			gaugeSli.value = (float)(count +1) / max;
			titleLab.text = string.Format("{0} ({1}/{2})", LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_RESOURECSBUNDLE_DOWNLOAD),
				(count + 1),max);
		}

		public void DataResDownLoad(int max, int count)
		{
			gaugeSli.value = (float)(count + 1) / max;
			titleLab.text = string.Format("{0} ({1}/{2})", LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_DATA_RESOURCES_LOAD),
				(count + 1), max);
		}
	}
    
	public class LoginSlot
	{
		public UIInput existIdInput;

		public void Awake(Transform t)
		{
			existIdInput = t.Find("ExistWindow/Inner/Input_Id").GetComponent<UIInput>();
		}

		/// <summary>
		/// Pre-fills the ID field with the last stored email. If none has been saved, Unity's
		/// GetString returns an empty string.
		/// </summary>
		public void Init_Exist()
		{
			existIdInput.value = PlayerPrefs.GetString("UserEmail");
		}
	}

	//-- SIGN UP
	private class NicknameSlot
	{
		public UIInput nicknameInput;
        public GameObject createBtnObj;
		public TweenScale nicknameTween;

		public void Awake(Transform t)
		{
            nicknameInput = t.Find("Inner/Input_Name").GetComponent<UIInput>();
            createBtnObj = t.Find("Button_Confirm").gameObject;
			nicknameTween = t.Find("Inner/Input_Name/Label").GetComponent<TweenScale>();
		}
    }
    #endregion
}
