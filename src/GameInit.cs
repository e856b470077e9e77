/*
 * Prepares the game at scene start. Awake resets static flags and singleton state, fixes frame
 * pacing and the cache limit, initialises the IAP and push managers, then hands off to the init
 * coroutine. init fills the data tables and connects network loading events to the spinner. It
 * then plays a timed logo fade, starts the bundle download and sound, and finally calls auto
 * login, either at once or after the language window closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Script.Data.Enum;

public class GameInit : MonoBehaviour
{
	private void Awake()
	{
		NonCreateSingleton<NetworkManager>.Instance.eventDic.Clear();
		// Globals and NoticeUIManager fields are static, so they keep values across scene loads;
		// they are reset here before startup continues.
		Globals.isUITutorialClick = false;
		
		// VSync is turned off because Unity ignores targetFrameRate while vSyncCount is nonzero;
		// together these cap rendering at 30 frames per second.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;

		NoticeUIManager.isNoticeOnShow = false;
		
		// Restores normal time, since the WaitForSeconds steps in init run on scaled time and
		// would never finish with a timeScale of 0.
		Time.timeScale = 1;

		NonCreateSingleton<GameManager>.Instance.DetectingHack();
		NonCreateSingleton<IAPManager>.Instance.Init();
		NonCreateSingleton<NetworkManager>.Instance.SetLoginCount(0);

		Globals.curLanguage = NonCreateSingleton<OptionManager>.Instance.LanguageOption;


		Globals.loginSkip = false;
		/// AssetBundle 삭제, 다운로드 이기 때문에 이전 버젼의 캐싱들을 삭제함
		if (NonCreateSingleton<AssetBundleManager>.IsInatance)
			NonCreateSingleton<AssetBundleManager>.Instance.UnLoadAssetBundle();	

		// 1024 * 1024 * 1024 = 1,073,741,824 bytes, a 1 GiB limit on Unity's download cache.
		Caching.maximumAvailableDiskSpace = 1024 * 1024 * 1024;
		
		
		NonCreateSingleton<PushManager>.Instance.Init();

		// Runs as a coroutine so the timed steps spread over frames and Awake returns at once.
		StartCoroutine(init());
	}
	private IEnumerator init () {
		InitTable ();

		if (LoadingUIManager.IsInatance)
			LoadingUIManager.Instance.DestoryUI ();

		// From here on, the spinner shows and hides whenever the network manager raises its
		// loading start and stop events.
		NonCreateSingleton<NetworkManager>.Instance.OnLoadingStart += BasisPopupUIManager.Instance.spinerWindow.ShowSpiner;
		NonCreateSingleton<NetworkManager>.Instance.OnLoadingStop += BasisPopupUIManager.Instance.spinerWindow.HideSpiner;

		BasisPopupUIManager.Instance.fadeWindow.OnFadeDirectly ();

		IntroUIManager.Instance.introWindow.Init ();
		// Logo timeline: 1 s after the intro window's Init the logo appears with Fade(false, 1f),
		// 1.3 s later Fade(true, 1f) runs, and 1.1 s after that the logo hides with Fade(false,
		// 1f), about 3.4 s in total.
		yield return new WaitForSeconds (1f);

		IntroUIManager.Instance.introWindow.logoObj.SetActive(true);
		BasisPopupUIManager.Instance.fadeWindow.Fade (false, 1f);

		yield return new WaitForSeconds (1.3f);
		BasisPopupUIManager.Instance.fadeWindow.Fade (true, 1f);

		yield return new WaitForSeconds(1.1f);
		IntroUIManager.Instance.introWindow.logoObj.SetActive(false);
		BasisPopupUIManager.Instance.fadeWindow.Fade (false, 1f);

		// A plain call, so init does not wait for the download before moving on to login.
		IntroUIManager.Instance.introWindow.BundleDownload ();

		NonCreateSingleton<SoundManager>.Instance.Play();
		
		// For this publisher type auto login starts at once with no language prompt.
		if(Globals.PublisherType == Globals.E_Publisher.QUARONIA_CBT)
		{
			NonCreateSingleton<LoginManager>.Instance.AutoLogin();
		}
		else
		{
			// The PlayerPrefs key is the Language enum name. When it is missing, login is passed
			// as the language window's callback and waits for the player's choice.
			if(!PlayerPrefs.HasKey(OptionManager.Mode.Language.ToString()))
			{
				BasisPopupUIManager.Instance.languageWindow.Show(()=>{
					NonCreateSingleton<LoginManager>.Instance.AutoLogin();
				});
			}
			else
			{
				NonCreateSingleton<LoginManager>.Instance.AutoLogin();
			}
		}
	}

	private void CheckProvisionAgree() {
		if (!PlayerPrefs.HasKey("ProvisionAgree")) {
			IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.ProvisionAgree);
		} else {
			NonCreateSingleton<LoginManager>.Instance.AutoLogin();
		}
	}

	/// <summary>
	/// 번들 매니속 파일 다운로드
	/// </summary>
	/// <returns>The down asset bundle.</returns>
	private IEnumerator DownAssetBundle()
	{
		if(Globals.IsAssetBundleMode)
		{
			yield return StartCoroutine(NonCreateSingleton<AssetBundleManager>.Instance.DownMaifest());
			yield return StartCoroutine(NonCreateSingleton<AssetBundleManager>.Instance.DownBundle());   
		} else {
			IntroUIManager.Instance.introWindow.Complete_Bundle ();
		}
	}

	private void OnDestroy()
	{
		// Guarded by IsInatance so nothing is torn down when no intro UI exists.
		if(IntroUIManager.IsInatance)
			IntroUIManager.Instance.DestoryUI(0f);
	}

	public static bool isFinish = false;

	/// <summary>
	/// Called first in init and synchronously, so the tables are filled before any window below is
	/// set up.
	/// </summary>
	private void InitTable () {
		CameraEffectData.Instance.Init();
		StageEventData.Instance.Init();
		LocalizationData.Instance.Init();
	}
}
