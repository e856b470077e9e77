/*
 * Runs an options window with three tab panels: account details with external sign-in linking and
 * coupons, volume and toggle settings, and language choice. Awake finds the child widgets by
 * hierarchy path and stores them in fields once. ShowWindow registers CloseEvent with GameManager,
 * lights the chosen tab's button and panel, and refreshes only that panel from the game's data
 * singletons. Each provider link (Facebook, Twitter, Google, Game Center) runs the same chain:
 * sign in with the provider, send CheckAuthAccount with its credentials, and, if the reply holds
 * key "1", ask the player before sending LinkAuthAccount. The lineObj row is hidden while an
 * attempt runs and shown again on the failure and refusal paths.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Sfs2X.Entities.Data;
using TwitterKit.Unity;
using UI.Helper;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The component must sit on an object that has TabGrid and Main children laid out as the lookup
/// paths below expect, and a LocalizeHelper component beside it.
/// </summary>
public class OptionWindow : MonoBehaviour
{
	/// <summary>
	/// The enum values double as array indexes 0 to 2 for tabButton and tabObj, and as the numeric
	/// string that TabButtonClick parses.
	/// </summary>
	public enum OptionTab
	{
		Account,
		Option,
		Language
	}

	/// <summary>
	/// The tab passed to the last ShowWindow call; it decides which panel is active and which
	/// refresh ran.
	/// </summary>
	private OptionWindow.OptionTab type;

	private LocalizeHelper localHelper;

	/// <summary>
	/// Init runs Awake when this is false.
	/// </summary>
	private bool awake;

	private RewardIconHelper icon;

	private UILabel idLab;

	private UILabel nicNameLab;

	private UILabel levelLab;

	private UISlider expSli;

	/// <summary>
	/// Parent row of the provider link buttons; it is hidden during a link attempt and shown again
	/// when an attempt ends without linking.
	/// </summary>
	private GameObject lineObj;

	private GameObject appleLoginLinkButton;

	private GameObject googleLoginLinkButton;

	private GameObject couponObj;

	private UIInput couponInput;

	private UILabel buildDate;

	/// <summary>
	/// Public, but Awake_Account replaces it with the child found under Buttons/googleAchievement
	/// and activates it.
	/// </summary>
	public GameObject GoogleAchievementButton;

	private static Action<bool> bse;

	/// <summary>
	/// The array sizes set the loop counts elsewhere: 3 tabs to match the enum, 8 option slots to
	/// match Invalidate_Option's indexes, and 6 language sprites to match the "0" to "5" cases in
	/// SetLanguageButtonClick.
	/// </summary>
	private TabButtonHelper[] tabButton = new TabButtonHelper[3];

	private GameObject[] tabObj = new GameObject[3];

	private OptionSlot[] optionSlot = new OptionSlot[8];

	private UISprite[] languageSpr = new UISprite[6];

	/// <summary>
	/// All widget lookups run before Localize so the helper works on a fully built panel; if no
	/// LocalizeHelper is on this object, GetComponent returns null and the Localize call throws.
	/// </summary>
	private void Awake()
	{
		this.Awake_Tab();
		this.Awake_Account();
		this.Awake_Option();
		this.Awake_Language();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	/// <summary>
	/// Leaves the window inactive after setup, so it only appears through ShowWindow.
	/// </summary>
	public void Init()
	{
		if (!this.awake)
		{
			this.Awake();
		}
		this.HideWindow();
	}

	/// <summary>
	/// TabButtonClick also routes through here, so every tab switch calls AddUI again with
	/// CloseEvent as well as showing the panel.
	/// </summary>
	public void ShowWindow(OptionWindow.OptionTab tabType)
	{
		NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.CloseEvent), false);
		this.type = tabType;
		// The loop casts each index to the enum; for tabType Option (1), only index 1 gets an
		// enabled button and an active panel, and 0 and 2 are turned off.
		for (int i = 0; i < 3; i++)
		{
			this.tabButton[i].Enable(this.type == (OptionWindow.OptionTab)i);
			this.tabObj[i].SetActive(this.type == (OptionWindow.OptionTab)i);
		}
		// Only the chosen panel is refreshed, so the data on the other panels is updated the next
		// time their tab is shown.
		switch (tabType)
		{
		case OptionWindow.OptionTab.Account:
			this.Invaildate_Account();
			break;
		case OptionWindow.OptionTab.Option:
			this.Invalidate_Option();
			break;
		case OptionWindow.OptionTab.Language:
			this.Invalidate_Language();
			break;
		}
		// Activation comes last, so the window first appears with the refreshed values.
		base.gameObject.SetActive(true);
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Closing goes through GameManager.BackUI rather than calling HideWindow directly, keeping the
	/// UI stack that ShowWindow registered with in step.
	/// </summary>
	public void CloseButtonClick()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	private void CloseEvent()
	{
		this.HideWindow();
	}

	/// <summary>
	/// Tab buttons must be named "TabGrid/0" to "TabGrid/2"; a missing child makes Find return
	/// null, and the following GetComponent call then throws.
	/// </summary>
	private void Awake_Tab()
	{
		Transform transform = base.transform;
		for (int i = 0; i < 3; i++)
		{
			this.tabButton[i] = transform.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
		}
		this.tabObj[0] = transform.Find("Main/Account").gameObject;
		this.tabObj[1] = transform.Find("Main/Option").gameObject;
		this.tabObj[2] = transform.Find("Main/Language").gameObject;
	}

	/// <summary>
	/// The button passes its tab index as text, for example "2" gives Language; int.Parse throws
	/// FormatException on text that is not a number.
	/// </summary>
	public void TabButtonClick(string _index)
	{
		this.ShowWindow(Constant.ToEnum<OptionWindow.OptionTab>(int.Parse(_index)));
	}

	/// <summary>
	/// The version label is written once here and not on refresh, for example "Ver1.2.3 Real" on
	/// the real server and "Ver1.2.3 Dev" on any other server type.
	/// </summary>
	private void Awake_Account()
	{
		Transform transform = base.transform.Find("Main/Account");
		this.icon = transform.Find("UserInfo/Icon").GetComponent<RewardIconHelper>();
		this.idLab = transform.Find("UserInfo/Id").GetComponent<UILabel>();
		this.nicNameLab = transform.Find("UserInfo/NicName").GetComponent<UILabel>();
		this.levelLab = transform.Find("UserInfo/Level").GetComponent<UILabel>();
		this.expSli = transform.Find("UserInfo/Exp").GetComponent<UISlider>();
		this.lineObj = transform.Find("Line").gameObject;
		this.appleLoginLinkButton = this.lineObj.transform.Find("AppleLoginLink").gameObject;
		this.googleLoginLinkButton = this.lineObj.transform.Find("GoogleLoginLink").gameObject;
		this.couponObj = transform.Find("Coupon").gameObject;
		this.couponInput = transform.Find("Coupon/Input").GetComponent<UIInput>();
		this.buildDate = transform.Find("Label").GetComponent<UILabel>();
		this.buildDate.text = string.Format("Ver{0} {1}", NonCreateSingleton<GameManager>.Instance.GameVersion, (Globals.curServerType == Globals.ServerType.Real) ? "Real" : "Dev");
		this.GoogleAchievementButton = transform.Find("Buttons/googleAchievement").gameObject;
		this.GoogleAchievementButton.SetActive(true);
	}

	/// <summary>
	/// Builds the leader hero's icon with a packed grade of curGrade * 10 + curTranscend, so grade
	/// 5 with transcend 2 gives 52.
	/// </summary>
	private void Invaildate_Account()
	{
		UserInfo userInfo = GameDataManager.Instance.userInfo;
		Hero hero = HeroDataHelper.Instance.GetHero((int)userInfo.LeaderID);
		int grade = (int)hero.curGrade * 10 + (int)hero.curTranscend;
		global::RewardSimpleData reward = new global::RewardSimpleData(RewardDataType.Hero, (int)hero.ID, 0, grade, 1);
		this.icon.Invalidate(reward, 0);
		// The labels use bracketed hex colour tags closed by [-]; the caption comes from the
		// helper's words 0 to 2 and the value follows in white.
		this.idLab.text = string.Format("[FFBF80]{0}:[-] [FFFFFF]{1}[-]", this.localHelper.GetWord(0), Globals.ServerAccountKey);
		this.nicNameLab.text = string.Format("[FFBF80]{0}:[-] [FFFFFF]{1}[-]", this.localHelper.GetWord(1), userInfo.NicName);
		this.levelLab.text = string.Format("[FFBF80]{0}:[-] [FFFFFF]{1}[-]", this.localHelper.GetWord(2), userInfo.Level);
		this.expSli.value = (float)SystemLevelUpData.Instance.GetGage(userInfo.totalExp);
		// Each refresh empties the coupon field, shows word 3 as its placeholder and drops focus,
		// so leftover text from a previous visit does not remain.
		this.couponInput.defaultText = this.localHelper.GetWord(3);
		this.couponInput.value = string.Empty;
		this.couponInput.isSelected = false;
		// The link row appears only when LoginType is None. In that case the Google button is
		// shown and the Apple button hidden; any other login type hides the whole row.
		if (NonCreateSingleton<LoginManager>.Instance.LoginType == LoginManager.E_LoginType.None)
		{
			this.lineObj.SetActive(true);
			googleLoginLinkButton.SetActive(true);
			this.appleLoginLinkButton.SetActive(false);
		}
		else
		{
			this.lineObj.SetActive(false);
		}
		// The coupon block is shown only while the server status is SERVICE.
		this.couponObj.SetActive(NonCreateSingleton<NetworkManager>.Instance.mServerInfo.status == AppVersionStatus.SERVICE);
	}

	/// <summary>
	/// Configures Play Games to request an ID token and activates it as the Social platform on
	/// every call, then signs in only if needed; if sign-in fails, nothing is shown.
	/// </summary>
	public void GoogleAchievement()
	{
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration configuration = new GooglePlayGames.BasicApi
			.PlayGamesClientConfiguration.Builder()
			.RequestIdToken()
			.Build();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(configuration);
		GooglePlayGames.PlayGamesPlatform.Activate();
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(delegate(bool isAuchSuccess)
			{
				if (isAuchSuccess)
				{
					Social.ShowAchievementsUI();
				}
			});
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}

	/// <summary>
	/// Copies the same ServerAccountKey that the Id label shows, then confirms with a localized
	/// message.
	/// </summary>
	public void ClipBoardAccoundID()
	{
		UniClipboard.SetText(Globals.ServerAccountKey);
		var simpleMessageWindow = BasisPopupUIManager.Instance.simpleMessageWindow;
		simpleMessageWindow.ShowWindow(85324);
	}

	/// <summary>
	/// Nothing starts until the player answers yes; the spinner and hidden link row then stay until
	/// one of the Facebook handlers ends the attempt.
	/// </summary>
	public void FBConnectionButton()
	{
		var selectWindow = BasisPopupUIManager.Instance.selectWindow;
		selectWindow.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Facebook"), string.Format(LocalizationData.Instance.GetWord(113113), "Facebook"), UIWidget.Pivot.Center, delegate(bool isYes)
		{
			if (isYes)
			{
				var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
				spinerWindow.ShowSpiner();
				// All three handlers are added before Init starts, because Init may call back at
				// once. Each handler is removed when it runs or when its step is skipped, so one click
				// leads to one link attempt.
				NonCreateSingleton<FacebookManager>.Instance.OnLogin += this.OnFBLink;
				NonCreateSingleton<FacebookManager>.Instance.OnMyInfo += this.OnFBMyInfo;
				NonCreateSingleton<FacebookManager>.Instance.OnInit += this.OnFBInit;
				this.lineObj.SetActive(false);
				NonCreateSingleton<FacebookManager>.Instance.Init();
			}
		}, 0, false, string.Empty);
	}

	/// <summary>
	/// If the player is already logged in, OnLogin will not fire, so its handler is removed here
	/// and the flow skips straight to GetMyInfo, whose result reaches OnFBMyInfo.
	/// </summary>
	public void OnFBInit()
	{
		NonCreateSingleton<FacebookManager>.Instance.OnInit -= this.OnFBInit;
		if (!NonCreateSingleton<FacebookManager>.Instance.IsLoggedIn)
		{
			NonCreateSingleton<FacebookManager>.Instance.CallFBLogin();
		}
		else
		{
			NonCreateSingleton<FacebookManager>.Instance.OnLogin -= this.OnFBLink;
			NonCreateSingleton<FacebookManager>.Instance.GetMyInfo();
		}
	}

	/// <summary>
	/// The spinner is shown again because the provider step may have cleared it. Here a null text
	/// means success, so a null fbResult while already logged in also counts as success and goes on
	/// to GetMyInfo.
	/// </summary>
	public void OnFBLink(ILoginResult fbResult)
	{
		var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
		spinerWindow.ShowSpiner();
		NonCreateSingleton<FacebookManager>.Instance.OnLogin -= this.OnFBLink;
		string text = null;
		if (fbResult != null || !NonCreateSingleton<FacebookManager>.Instance.IsLoggedIn)
		{
			text = FacebookManager.CheckResultSuccess(fbResult);
		}
		if (text == null)
		{
			NonCreateSingleton<FacebookManager>.Instance.GetMyInfo();
		}
		else
		{
			// On an error GetMyInfo is never called, so the OnMyInfo handler is removed here to
			// keep a stale subscription from catching a later request.
			this.lineObj.SetActive(true);
			NonCreateSingleton<FacebookManager>.Instance.OnMyInfo -= this.OnFBMyInfo;
			var spinerWindow2 = BasisPopupUIManager.Instance.spinerWindow;
			spinerWindow2.HideSpiner();
			var confirmationWindow = BasisPopupUIManager.Instance.confirmationWindow;
			confirmationWindow.ShowPopup("FBAuthError", text, UIWidget.Pivot.Center, null);
		}
	}

	/// <summary>
	/// Sends the Facebook user id and the current access token as a nested object under key "2",
	/// with a provider byte under key "1", to CheckAuthAccount.
	/// </summary>
	public void OnFBMyInfo(FacebookManager.FaceBookMyInfoResult fbResult)
	{
		var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
		spinerWindow.HideSpiner();
		NonCreateSingleton<FacebookManager>.Instance.OnMyInfo -= this.OnFBMyInfo;
		if (string.IsNullOrEmpty(fbResult.Error))
		{
			string id = NonCreateSingleton<FacebookManager>.Instance.FBMyInfo.Id;
			string tokenString = AccessToken.CurrentAccessToken.TokenString;
			var selectWindow = SFSObject.NewInstance();
			var confirmationWindow2 = SFSObject.NewInstance();
			confirmationWindow2.PutUtfString("1", id);
			confirmationWindow2.PutUtfString("2", tokenString);
			selectWindow.PutByte("1", (Byte)2);
			selectWindow.PutSFSObject("2", confirmationWindow2);
			// A reply holding key "1" leads to a second prompt whose text includes that value;
			// without it the link is sent at once and play continues.
			Protocol.CheckAuthAccount.Send(selectWindow, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					if (sfsObject.ContainsKey("1"))
					{
						var selectWindow1 = BasisPopupUIManager.Instance.selectWindow;
						selectWindow1.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Facebook"), string.Format(LocalizationData.Instance.GetWord(85133), "Facebook", sfsObject.GetUtfString("1")), UIWidget.Pivot.Center, delegate(bool isYes)
						{
							if (isYes)
							{
								SFSObject outObj = SFSObject.NewInstance();
								outObj.PutByte("1", (byte)LoginManager.E_LoginType.FaceBook);
								// After the player accepts, a successful link switches the
								// session: the login type and auto-login preference change, the
								// server key is replaced from the reply's "2" int and "1" string,
								// and GoIntro is called.
								Protocol.LinkAuthAccount.Send(outObj, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
								{
									if (isSuccess1)
									{
										LoginManager.E_LoginType loginType = LoginManager.E_LoginType.FaceBook;
										NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
										PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 2);
										Globals.SetServerKey(sfsObject1.GetInt("2"), sfsObject1.GetUtfString("1"), string.Empty, -1);
										NonCreateSingleton<GameManager>.Instance.GoIntro();
									}
									else
									{
										var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
										confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Facebook"),
											string.Format(LocalizationData.Instance.GetWord(113112), "Facebook"),
											UIWidget.Pivot.Center, delegate() {
												// On failure the Facebook session is logged out so
												// the next attempt starts from a fresh sign-in.
												NonCreateSingleton<FacebookManager>.Instance.CallFBLogout();
												this.lineObj.SetActive(true);
											});
									}
								});
							}
							else
							{
								NonCreateSingleton<FacebookManager>.Instance.CallFBLogout();
								this.lineObj.SetActive(true);
							}
						}, 0, false, string.Empty);
					}
					else
					{
						var outObj = SFSObject.NewInstance();
						outObj.PutByte("1", (byte)LoginManager.E_LoginType.FaceBook);
						// The direct link keeps the current server key and only records the new
						// login type, the auto-login preference and the access token before
						// showing a success message.
						Protocol.LinkAuthAccount.Send(outObj, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
						{
							if (isSuccess1)
							{
								LoginManager.E_LoginType loginType = LoginManager.E_LoginType.FaceBook;
								NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
								PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 2);
								NonCreateSingleton<LoginManager>.Instance.AccessToken = AccessToken.CurrentAccessToken.TokenString;
								var simpleMessageWindow = BasisPopupUIManager.Instance.simpleMessageWindow;
								simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(113111), "Facebook"));
							}
							else
							{
								var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
								confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Facebook"),
									string.Format(LocalizationData.Instance.GetWord(113112), "Facebook"), UIWidget.Pivot.Center, delegate() {
										NonCreateSingleton<FacebookManager>.Instance.CallFBLogout();
										this.lineObj.SetActive(true);
									});
							}
						});
					}
				}
				else
				{
					// A failed CheckAuthAccount call shows the generic failure popup, and the
					// logout and row restore run only when that popup is dismissed.
					var confirmationWindow22 = BasisPopupUIManager.Instance.confirmationWindow;
					confirmationWindow22.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Facebook"),
						string.Format(LocalizationData.Instance.GetWord(113112), "Facebook"), UIWidget.Pivot.Center, delegate() {
							NonCreateSingleton<FacebookManager>.Instance.CallFBLogout();
							this.lineObj.SetActive(true);
						});
				}
			});
		}
		else
		{
			var confirmationWindow2 = BasisPopupUIManager.Instance.confirmationWindow;
			confirmationWindow2.ShowPopup("FBDataError", fbResult.Error, UIWidget.Pivot.Center, null);
			this.lineObj.SetActive(true);
		}
	}

	/// <summary>
	/// Uses a single OnLogin handler, which OnTwitterLink removes as its first step.
	/// </summary>
	public void TWConnectionButton()
	{
		var selectWindow = BasisPopupUIManager.Instance.selectWindow;
		selectWindow.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Twitter"), string.Format(LocalizationData.Instance.GetWord(113113), "Twitter"), UIWidget.Pivot.Center, delegate(bool isYes)
		{
			if (isYes)
			{
				var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
				spinerWindow.ShowSpiner();
				this.lineObj.SetActive(false);
				Singleton<TwitterGameManager>.Instance.OnLogin += this.OnTwitterLink;
				Singleton<TwitterGameManager>.Instance.Login();
			}
		}, 0, false, string.Empty);
	}

	/// <summary>
	/// A null session means no Twitter sign-in happened, so only the link row is restored.
	/// </summary>
	public void OnTwitterLink(TwitterSession session)
	{
		Singleton<TwitterGameManager>.Instance.OnLogin -= this.OnTwitterLink;
		var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
		spinerWindow.HideSpiner();
		if (session != null)
		{
			// The Twitter request carries the user id, the auth token and the token secret as keys
			// "1" to "3" of the nested object.
			var selectWindow = SFSObject.NewInstance();
			var confirmationWindow2 = SFSObject.NewInstance();
			confirmationWindow2.PutUtfString("1", session.id.ToString());
			confirmationWindow2.PutUtfString("2", session.authToken.token);
			confirmationWindow2.PutUtfString("3", session.authToken.secret);
			selectWindow.PutByte("1", (byte)LoginManager.E_LoginType.Twitter);
			selectWindow.PutSFSObject("2", confirmationWindow2);
			Protocol.CheckAuthAccount.Send(selectWindow, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					if (sfsObject.ContainsKey("1"))
					{
						var selectWindow1 = BasisPopupUIManager.Instance.selectWindow;
						selectWindow1.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Twitter"), string.Format(LocalizationData.Instance.GetWord(85133), "Twitter", sfsObject.GetUtfString("1")), UIWidget.Pivot.Center, delegate(bool isYes)
						{
							if (isYes)
							{
								SFSObject sFSObject2 = SFSObject.NewInstance();
								sFSObject2.PutByte("1", (byte)LoginManager.E_LoginType.Twitter);
								Protocol.LinkAuthAccount.Send(sFSObject2, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
								{
									if (isSuccess1)
									{
										LoginManager.E_LoginType loginType = LoginManager.E_LoginType.Twitter;
										NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
										PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 7);
										Globals.SetServerKey(sfsObject1.GetInt("2"), sfsObject1.GetUtfString("1"), string.Empty, -1);
										NonCreateSingleton<GameManager>.Instance.GoIntro();
									}
									else
									{
										var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
										confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Twitter"),
											string.Format(LocalizationData.Instance.GetWord(113112), "Twitter"), UIWidget.Pivot.Center, delegate() {
												Singleton<TwitterGameManager>.Instance.Logout();
												this.lineObj.SetActive(true);
											});
									}
								});
							}
							else
							{
								Singleton<TwitterGameManager>.Instance.Logout();
								this.lineObj.SetActive(true);
							}
						}, 0, false, string.Empty);
					}
					else
					{
						var outObj = SFSObject.NewInstance();
						outObj.PutByte("1", (byte)LoginManager.E_LoginType.Twitter);
						Protocol.LinkAuthAccount.Send(outObj, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
						{
							if (isSuccess1)
							{
								LoginManager.E_LoginType loginType = LoginManager.E_LoginType.Twitter;
								NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
								PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 7);
								// Twitter needs both the token and the secret kept in
								// LoginManager, and the Twitter user id is written into the server
								// info's UserEmail field.
								NonCreateSingleton<LoginManager>.Instance.AccessToken = session.authToken.token;
								NonCreateSingleton<LoginManager>.Instance.Secret = session.authToken.secret;
								NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = session.id.ToString();
								var simpleMessageWindow = BasisPopupUIManager.Instance.simpleMessageWindow;
								simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(113111), "Twitter"));
							}
							else
							{
								var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
								confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Twitter"),
									string.Format(LocalizationData.Instance.GetWord(113112), "Twitter"), UIWidget.Pivot.Center, delegate() {
										Singleton<TwitterGameManager>.Instance.Logout();
										this.lineObj.SetActive(true);
									});
							}
						});
					}
				}
				else
				{
					var confirmationWindow22 = BasisPopupUIManager.Instance.confirmationWindow;
					confirmationWindow22.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Twitter"),
						string.Format(LocalizationData.Instance.GetWord(113112), "Twitter"), UIWidget.Pivot.Center, delegate() {
							Singleton<TwitterGameManager>.Instance.Logout();
							this.lineObj.SetActive(true);
						});
				}
			});
		}
		else
		{
			this.lineObj.SetActive(true);
		}
	}

	/// <summary>
	/// When the user is already authenticated, the handler is called directly with true, so one
	/// method handles both the signed-in and the fresh sign-in case.
	/// </summary>
	public void GoogleConnectionButton()
	{
		var selectWindow = BasisPopupUIManager.Instance.selectWindow;
		selectWindow.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Google"), string.Format(LocalizationData.Instance.GetWord(113113), "Google"), UIWidget.Pivot.Center, delegate(bool isYes)
		{
			if (isYes)
			{
				var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
				spinerWindow.ShowSpiner();
				this.lineObj.SetActive(false);
				GooglePlayGames.BasicApi.PlayGamesClientConfiguration configuration = new GooglePlayGames.BasicApi
					.PlayGamesClientConfiguration.Builder()
					.RequestIdToken()
					.Build();
				GooglePlayGames.PlayGamesPlatform.InitializeInstance(configuration);
				GooglePlayGames.PlayGamesPlatform.Activate();
				if (!Social.localUser.authenticated)
				{
					Social.localUser.Authenticate(OnGooglePlusLink);
				}
				else
				{
					this.OnGooglePlusLink(true);
				}
			}
		}, 0, false, string.Empty);
	}

	/// <summary>
	/// The ID token sent as key "2" is available only because the configuration built in
	/// GoogleConnectionButton asks for it with RequestIdToken.
	/// </summary>
	public void OnGooglePlusLink(bool isAuthSuccess)
	{
		var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
		spinerWindow.HideSpiner();
		if (isAuthSuccess)
		{
			var selectWindow = SFSObject.NewInstance();
			var confirmationWindow2 = SFSObject.NewInstance();
			confirmationWindow2.PutUtfString("1", Social.localUser.id);
			confirmationWindow2.PutUtfString("2", GooglePlayGames.PlayGamesPlatform.Instance.GetIdToken());
			selectWindow.PutByte("1", (byte)LoginManager.E_LoginType.GooglePlus);
			selectWindow.PutSFSObject("2", confirmationWindow2);
			Protocol.CheckAuthAccount.Send(selectWindow, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					if (sfsObject.ContainsKey("1"))
					{
						var selectWindow1 = BasisPopupUIManager.Instance.selectWindow;
						selectWindow1.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Google"), string.Format(LocalizationData.Instance.GetWord(85133), "Google", sfsObject.GetUtfString("1")), UIWidget.Pivot.Center, delegate(bool isYes)
						{
							if (isYes)
							{
								SFSObject sFSObject2 = SFSObject.NewInstance();
								sFSObject2.PutByte("1", (byte)LoginManager.E_LoginType.GooglePlus);
								Protocol.LinkAuthAccount.Send(sFSObject2, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
								{
									if (isSuccess1)
									{
										LoginManager.E_LoginType loginType = LoginManager.E_LoginType.GooglePlus;
										NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
										PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 3);
										Globals.SetServerKey(sfsObject1.GetInt("2"), sfsObject1.GetUtfString("1"), string.Empty, -1);
										NonCreateSingleton<GameManager>.Instance.GoIntro();
									}
									else
									{
										var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
										confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Google"),
											string.Format(LocalizationData.Instance.GetWord(113112), "Google"), UIWidget.Pivot.Center, delegate() {
												// The Google paths sign out of Play Games on every
												// refusal or failure, so the next link attempt shows
												// account selection again.
												GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
												this.lineObj.SetActive(true);
											});
									}
								});
							}
							else
							{
								GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
								this.lineObj.SetActive(true);
							}
						}, 0, false, string.Empty);
					}
					else
					{
						var outObj = SFSObject.NewInstance();
						outObj.PutByte("1", (byte)LoginManager.E_LoginType.GooglePlus);
						Protocol.LinkAuthAccount.Send(outObj, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
						{
							if (isSuccess1)
							{
								LoginManager.E_LoginType loginType = LoginManager.E_LoginType.GooglePlus;
								NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
								PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 3);
								// On a direct link, the ID token becomes LoginManager's access
								// token and the platform user id goes into UserEmail.
								NonCreateSingleton<LoginManager>.Instance.AccessToken = GooglePlayGames.PlayGamesPlatform.Instance.GetIdToken();
								NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = Social.localUser.id;
								var simpleMessageWindow = BasisPopupUIManager.Instance.simpleMessageWindow;
								simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(113111), "Google"));
							}
							else
							{
								var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
								confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Google"),
									string.Format(LocalizationData.Instance.GetWord(113112), "Google"), UIWidget.Pivot.Center, delegate() {
										GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
										this.lineObj.SetActive(true);
									});
							}
						});
					}
				}
				else
				{
					var confirmationWindow22 = BasisPopupUIManager.Instance.confirmationWindow;
					confirmationWindow22.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Google"),
						string.Format(LocalizationData.Instance.GetWord(113112), "Google"), UIWidget.Pivot.Center, delegate() {
							GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
							this.lineObj.SetActive(true);
						});
				}
			});
		}
		else
		{
			this.lineObj.SetActive(true);
		}
	}

	/// <summary>
	/// Follows the same pattern as Twitter, using GameCenterDataManager's OnLogin event, which
	/// OnAppleLink removes on entry.
	/// </summary>
	public void AppleConnectionButton()
	{
		var selectWindow = BasisPopupUIManager.Instance.selectWindow;
		selectWindow.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Gamecenter"), string.Format(LocalizationData.Instance.GetWord(113113), "Gamecenter"), UIWidget.Pivot.Center, delegate(bool isYes)
		{
			if (isYes)
			{
				var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
				spinerWindow.ShowSpiner();
				this.lineObj.SetActive(false);
				NonCreateSingleton<GameCenterDataManager>.Instance.OnLogin += this.OnAppleLink;
				NonCreateSingleton<GameCenterDataManager>.Instance.Login();
			}
		}, 0, false, string.Empty);
	}

	/// <summary>
	/// The signature dictionary must hold publicKeyUrl, signature, salt and timestamp; indexing a
	/// missing key throws KeyNotFoundException before anything is sent.
	/// </summary>
	public void OnAppleLink(bool isAuthSuccess, Dictionary<string, string> signature)
	{
		NonCreateSingleton<GameCenterDataManager>.Instance.OnLogin -= this.OnAppleLink;
		var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
		spinerWindow.HideSpiner();
		if (isAuthSuccess)
		{
			var selectWindow = SFSObject.NewInstance();
			var confirmationWindow2 = SFSObject.NewInstance();
			confirmationWindow2.PutUtfString("1", NonCreateSingleton<GameCenterDataManager>.Instance.UserID);
			confirmationWindow2.PutUtfString("2", signature["publicKeyUrl"]);
			confirmationWindow2.PutUtfString("3", signature["signature"]);
			confirmationWindow2.PutUtfString("4", signature["salt"]);
			confirmationWindow2.PutUtfString("5", signature["timestamp"]);
			selectWindow.PutByte("1", (byte)LoginManager.E_LoginType.GameCenter);
			selectWindow.PutSFSObject("2", confirmationWindow2);
			Protocol.CheckAuthAccount.Send(selectWindow, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					if (sfsObject.ContainsKey("1"))
					{
						var selectWindow1 = BasisPopupUIManager.Instance.selectWindow;
						selectWindow1.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Gamecenter"), string.Format(LocalizationData.Instance.GetWord(85133), "Gamecenter", sfsObject.GetUtfString("1")), UIWidget.Pivot.Center, delegate(bool isYes)
						{
							if (isYes)
							{
								SFSObject sFSObject2 = SFSObject.NewInstance();
								sFSObject2.PutByte("1", (byte)LoginManager.E_LoginType.GameCenter);
								Protocol.LinkAuthAccount.Send(sFSObject2, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
								{
									if (isSuccess1)
									{
										LoginManager.E_LoginType loginType = LoginManager.E_LoginType.GameCenter;
										NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
										PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 4);
										Globals.SetServerKey(sfsObject1.GetInt("2"), sfsObject1.GetUtfString("1"), string.Empty, -1);
										NonCreateSingleton<GameManager>.Instance.GoIntro();
									}
									else
									{
										var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
										confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Gamecenter"),
											string.Format(LocalizationData.Instance.GetWord(113112), "Gamecenter"), UIWidget.Pivot.Center, delegate() {
												// Unlike the other providers, the Game Center
												// failure and refusal paths only restore the link
												// row and make no sign-out call.
												this.lineObj.SetActive(true);
											});
									}
								});
							}
							else
							{
								this.lineObj.SetActive(true);
							}
						}, 0, false, string.Empty);
					}
					else
					{
						var outObj = SFSObject.NewInstance();
						outObj.PutByte("1", (byte)LoginManager.E_LoginType.GameCenter);
						Protocol.LinkAuthAccount.Send(outObj, delegate(bool isSuccess1, SFSObject sfsObject1, Protocol code1, ReturnCode result1)
						{
							if (isSuccess1)
							{
								LoginManager.E_LoginType loginType = LoginManager.E_LoginType.GameCenter;
								NonCreateSingleton<LoginManager>.Instance.ChangeLoginType(loginType);
								PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", 4);
								// Game Center stores no token: AccessToken is cleared and the four
								// signature fields are kept in LoginManager instead.
								NonCreateSingleton<LoginManager>.Instance.AccessToken = string.Empty;
								NonCreateSingleton<LoginManager>.Instance.PublicKeyURL = signature["publicKeyUrl"];
								NonCreateSingleton<LoginManager>.Instance.Signature = signature["signature"];
								NonCreateSingleton<LoginManager>.Instance.Salt = signature["salt"];
								NonCreateSingleton<LoginManager>.Instance.TimeStamp = signature["timestamp"];
								NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = NonCreateSingleton<GameCenterDataManager>.Instance.UserID;
								var simpleMessageWindow = BasisPopupUIManager.Instance.simpleMessageWindow;
								simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(113111), "Gamecenter"));
							}
							else
							{
								var confirmationWindow21 = BasisPopupUIManager.Instance.confirmationWindow;
								confirmationWindow21.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Gamecenter"),
									string.Format(LocalizationData.Instance.GetWord(113112), "Gamecenter"), UIWidget.Pivot.Center, delegate() {
										this.lineObj.SetActive(true);
									});
							}
						});
					}
				}
				else
				{
					var confirmationWindow22 = BasisPopupUIManager.Instance.confirmationWindow;
					confirmationWindow22.ShowPopup(string.Format(LocalizationData.Instance.GetWord(113110), "Gamecenter"),
						string.Format(LocalizationData.Instance.GetWord(113112), "Gamecenter"), UIWidget.Pivot.Center, delegate() {
							this.lineObj.SetActive(true);
						});
				}
			});
		}
		else
		{
			this.lineObj.SetActive(true);
		}
	}

	private void OnLineLink(LineUserAuth userAuth)
	{
		var spinerWindow = BasisPopupUIManager.Instance.spinerWindow;
		spinerWindow.HideSpiner();
	}

	public void LineConnectionButton()
	{
	}

	/// <summary>
	/// Empty input returns with no message; input that fails CheckInputID gets a localized error
	/// with "(1)" appended, and no request is sent.
	/// </summary>
	public void CouponButtonClick()
	{
		if (string.IsNullOrEmpty(couponInput.value))
			return;

		if (!couponInput.value.CheckInputID())
		{
			string text = string.Format("{0}({1})", LocalizationData.Instance.GetWord(85357), 1);
			var confirmationWindow = BasisPopupUIManager.Instance.confirmationWindow;
			confirmationWindow.ShowPopup("Error", text, UIWidget.Pivot.Center, null);
		}
		else
		{
			SFSObject outObj = SFSObject.NewInstance();
			outObj.PutUtfString("1", couponInput.value);
			// Only a successful reply is handled. If it carries key "1", that object is wrapped as
			// GameUpdateData, applied through Renew and shown as a reward popup; a failed call
			// shows nothing here.
			Protocol.UseCouponCode.Send(outObj, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					couponInput.defaultText = localHelper.GetWord(3);
					if (sfsObject.ContainsKey("1"))
					{
						global::GameUpdateData item = new global::GameUpdateData(sfsObject.GetSFSObject("1"), false);
						item.Renew(false);
						item.ShowRewardPopup(false, -1);
					}
				}
			});
		}
	}

	public void PolicyButtonClick()
	{
	}

	public void CafeButtonClick()
	{
		GLink.sharedInstance().executeHome();
	}

	public void BlockInfoButton()
	{
		BaseUIManager<BlockUIManager>.Instance.blockWindow.ShowWindw();
	}

	/// <summary>
	/// An empty noticeUrl shows a localized message instead of the notice; a null noticeUrl would
	/// throw on Length.
	/// </summary>
	public void EventButtonClick()
	{
		if (GameDataManager.Instance.noticeUrl.Length == 0)
		{
			var simpleMessageWindow = BasisPopupUIManager.Instance.simpleMessageWindow;
			simpleMessageWindow.ShowWindow(85067);
		}
		else
		{
			GameDataManager.Instance.ShowNotice(false, false, false);
		}
	}

	public void NoticeButton()
	{
		GLink.sharedInstance().executeNotice();
	}

	/// <summary>
	/// Opens the support request form in the system browser through Application.OpenURL.
	/// </summary>
	public void CustomerCenterButtonClick()
	{
		Application.OpenURL("https://helpdesk.example/hc/en-us/requests/new");
	}

	public void LogoutButtonClick()
	{
		NonCreateSingleton<LoginManager>.Instance.Logout();
	}

	/// <summary>
	/// Slots must be named "Main/Option/Grid/0" to "Main/Option/Grid/7", and each child needs an
	/// OptionSlot component.
	/// </summary>
	private void Awake_Option()
	{
		Transform transform = base.transform;
		for (int i = 0; i < this.optionSlot.Length; i++)
		{
			this.optionSlot[i] = transform.Find(string.Format("Main/Option/Grid/{0}", i)).GetComponent<OptionSlot>();
		}
	}

	/// <summary>
	/// Each slot index is tied to one OptionManager setting, so reordering the grid children
	/// changes which setting a slot shows.
	/// </summary>
	private void Invalidate_Option()
	{
		this.optionSlot[0].Invalidate(NonCreateSingleton<OptionManager>.Instance.BGMVolume);
		this.optionSlot[1].Invalidate(NonCreateSingleton<OptionManager>.Instance.SoundVolume);
		this.optionSlot[2].Invalidate(NonCreateSingleton<OptionManager>.Instance.VoiceVolume);
		this.optionSlot[3].Invalidate(NonCreateSingleton<OptionManager>.Instance.ScreenSleep);
		this.optionSlot[4].Invalidate(NonCreateSingleton<OptionManager>.Instance.PushAlarm);
		this.optionSlot[5].Invalidate(NonCreateSingleton<OptionManager>.Instance.EventPushAlarm);
		this.optionSlot[6].Invalidate(NonCreateSingleton<OptionManager>.Instance.BattleAlarm);
		// Slot 7 is given the negation of isFriendBattle, so it shows as on when isFriendBattle is
		// false.
		this.optionSlot[7].Invalidate(!NonCreateSingleton<OptionManager>.Instance.isFriendBattle);
	}

	/// <summary>
	/// Each language child must hold an "On/Sprite" UISprite, which serves as the selection mark.
	/// </summary>
	private void Awake_Language()
	{
		Transform transform = base.transform.Find("Main/Language/Grid");
		for (int i = 0; i < this.languageSpr.Length; i++)
		{
			this.languageSpr[i] = transform.Find(string.Format("{0}/On/Sprite", i)).GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// Only the sprite whose index equals Globals.curLanguage cast to int stays enabled; with index
	/// 1 current, only sprite 1 is lit and the other five are off.
	/// </summary>
	private void Invalidate_Language()
	{
		for (int i = 0; i < this.languageSpr.Length; i++)
		{
			this.languageSpr[i].enabled = ((int)Globals.curLanguage == i);
		}
	}

	/// <summary>
	/// The button index strings "0" to "5" select Korean, English, Taiwan, Thailand, Indonesia and
	/// Japan in turn; null or any other string changes no language, but the save and refresh below
	/// still run.
	/// </summary>
	public void SetLanguageButtonClick(string index)
	{
		string text = index;
		if (text != null)
		{
			if (!(text == "0"))
			{
				if (!(text == "1"))
				{
					if (!(text == "2"))
					{
						if (!(text == "3"))
						{
							if (!(text == "4"))
							{
								if (text == "5")
								{
									LocalizationData.Instance.ChangeLanguage(LanguageType.Japan, true);
								}
							}
							else
							{
								LocalizationData.Instance.ChangeLanguage(LanguageType.Indonesia, true);
							}
						}
						else
						{
							LocalizationData.Instance.ChangeLanguage(LanguageType.Thailand, true);
						}
					}
					else
					{
						LocalizationData.Instance.ChangeLanguage(LanguageType.Taiwan, true);
					}
				}
				else
				{
					LocalizationData.Instance.ChangeLanguage(LanguageType.English, true);
				}
			}
			else
			{
				LocalizationData.Instance.ChangeLanguage(LanguageType.Korean, true);
			}
		}
		// Saves whatever Globals.curLanguage holds after ChangeLanguage, so the stored option
		// follows the language that is actually active.
		NonCreateSingleton<OptionManager>.Instance.LanguageOption = Globals.curLanguage;
		this.Invalidate_Language();
		// Relocalizes this window's own labels; other open windows are not touched here.
		this.localHelper.Localize();

		// Renews the HUDs of active town NPCs and players found by FindObjectsOfType, since their
		// labels were drawn in the previous language.
		var townNPCs = UnityEngine.Object.FindObjectsOfType<TownNPCController>();
		for (int i = 0; i < townNPCs.Length; i++)
		{
			townNPCs[i].RenewHUD();
		}
		var players = UnityEngine.Object.FindObjectsOfType<PlayerController>();
		for(int i = 0; i < players.Length; i++)
        {
			players[i].RenewHUD();
        }
	}
}
