/*
 * Downloads this platform's asset bundle manifest and then every bundle it lists. Loaded bundles
 * are kept in bundleDic by name, and preloaded UI prefabs are kept in BundleObjList.
 * DownAssetBundle drives the chain: the manifest download is retried until it succeeds, DownBundle
 * splits bundles into cached and missing ones and asks before downloading, and down() fetches the
 * missing ones in parallel while the intro window shows progress. Every URL starts from the static
 * BaseDownloadingURL, which Initialize builds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class AssetBundleManager : NonCreateSingleton<AssetBundleManager>
{
	// Development server base url
	public static string BaseDownloadingURL { get { return m_BaseDownloadingURL; } set { m_BaseDownloadingURL = value; } }

	// Asset bundle folder name
	const string kAssetBundlesPath = "/AssetBundles/";

	// Assetbundle manifest
	AssetBundleManifest m_AssetBundleManifest = null;

	/// <summary>
	/// The folder name from GetPlatformFolderForAssetBundles; it is both a URL segment and the file
	/// name of the manifest bundle.
	/// </summary>
	private string platformFolderForAssetBundles = string.Empty;

	// for video
	private bool isVideoPlay = false;
	private bool isAssetBundleDownloading = false;

	/// <summary>
	/// downlist and downProgress are parallel lists: each bundle to download is added together with
	/// a 0 progress entry, so index i in one matches index i in the other.
	/// </summary>
	private List<string> downlist = new List<string>();
	private List<string> cashinglist = new List<string>();
	private List<float> downProgress = new List<float>();
	public int maxDownLoadCount = 0;
	public int curDowonLoadCount = 0;
	public float progress = 0.0f;
	public int resDownCount = 0;

	public bool isCashing = false;

	/// <summary>
	/// Holds UI prefabs keyed by asset name only; C_CashingUI fills it and LoadAsset checks it
	/// first for GameObjects.
	/// </summary>
	public Dictionary<string,UnityEngine.Object> BundleObjList = new Dictionary<string, UnityEngine.Object>();
	/// <summary>
	/// Holds loaded bundles keyed by bundle name; because Dictionary.Add is used, each name may be
	/// added only once.
	/// </summary>
	public Dictionary<string, AssetBundle> bundleDic = new Dictionary<string, AssetBundle>();

	void Awake()
	{
		Initialize();
	}
		
	public void PlayVideo()
	{
		if(!isAssetBundleDownloading) return;
	}

	string GetStreamingAssetsPath()
	{
		return Application.streamingAssetsPath;
	}

	private void VideoFinish()
	{
		isVideoPlay = false;
	}

	/// <summary>
	/// 초기화 AssetBundlePathManager에서 binary파일을 다운로드 받는 주소를 만듦
	/// </summary>
	public void Initialize()
	{
		platformFolderForAssetBundles = GetPlatformFolderForAssetBundles(Application.platform);

		string baseUrl = GetRelativePath();

		BaseDownloadingURL = baseUrl + kAssetBundlesPath + platformFolderForAssetBundles + "/";
	}

	public void DownAssetBundle()
	{
        BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();

        // Rebuilds the URL here because GetRelativePath reads the current server type and status.
        Initialize();
		StartCoroutine(C_DownAssetBundle());
	}

	IEnumerator C_DownAssetBundle()
	{
        BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();
        IntroUIManager.Instance.introWindow.StartBundleMsg();
		yield return StartCoroutine(AssetBundleManager.Instance.DownMaifest());
		// Keeps retrying until a manifest loads; each pass first waits while the device has no
		// network.
		while (m_AssetBundleManifest == null)
		{
			while (Application.internetReachability == NetworkReachability.NotReachable)
			{
				yield return null;
			}
			yield return StartCoroutine(AssetBundleManager.Instance.DownMaifest());
		}
		yield return StartCoroutine(AssetBundleManager.Instance.DownBundle());
    }

    public IEnumerator DownMaifest()
    {
        Initialize();
        // The manifest bundle is named after the platform folder, for example
        // .../AssetBundles/Android/Android.
        using (WWW manifest = new WWW(BaseDownloadingURL + platformFolderForAssetBundles))
        {
            yield return manifest;

            // On failure the manifest stays null, which makes C_DownAssetBundle try again.
            if (!string.IsNullOrEmpty(manifest.error) || manifest.assetBundle == null)
            {
                yield break;
            }

            m_AssetBundleManifest = manifest.assetBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
            manifest.assetBundle.Unload(false);
        }
    }
	public IEnumerator DownBundle()
	{
        IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.BundleDownload);

        downlist.Clear();
		cashinglist.Clear();
		downProgress.Clear();

		string[] AssetBundles = m_AssetBundleManifest.GetAllAssetBundles();
		int aa = AssetBundles.Length;

		for(int i = 0; i < aa; i++)
		{
			// A bundle counts as cached only if its URL together with the manifest's current hash
			// is in the cache, so a changed bundle is downloaded again.
			if(!Caching.IsVersionCached(BaseDownloadingURL + AssetBundles[i],m_AssetBundleManifest.GetAssetBundleHash(AssetBundles[i])))
			{
				downlist.Add(AssetBundles[i]);
				downProgress.Add(0.0f);
			}
			else
			{
				cashinglist.Add(AssetBundles[i]);
			}
		}

		NetworkManager.Instance.LoginServerConnector.Disconnect();

		while (!Caching.ready)
		{
			yield return null;
		}

		int cashingCount = cashinglist.Count;
		for(int i = 0; i < cashingCount; i++)
		{
			using (var www = WWW.LoadFromCacheOrDownload(BaseDownloadingURL + cashinglist[i], m_AssetBundleManifest.GetAssetBundleHash(cashinglist[i])))
			{
				// Polls each frame until the load finishes or reports an error.
				do
				{
					yield return null;
				}
				while (!www.isDone && string.IsNullOrEmpty(www.error));

				if (!string.IsNullOrEmpty(www.error))
				{
					// A failing cached bundle is moved to the download list instead.
					downlist.Add(cashinglist[i]);
					downProgress.Add(0.0f);
					continue;
				}

				bundleDic.Add(cashinglist[i], www.assetBundle);
			}
		}

        bool isDownBUndle = false;
        if (downlist.Count > 0)
        {
            // Downloading starts only after the player accepts; declining records an event and
            // kills the process.
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(string.Empty, LocalizationData.Instance.GetInWord(40), UIWidget.Pivot.Center, (bool isYes) =>
            {
                if (isYes)
                {
                    isDownBUndle = true;
                }
                else
                {
                    AdbrixManager.Instance.FirstTimeExperience("LogOutGame");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                                                                    
            }
            , 0, false, string.Empty);
        }
        else
        {
            isDownBUndle = true;
        }


        // Holds the coroutine until the popup is answered, or passes at once when nothing needs
        // downloading.
        while (!isDownBUndle)
        {
            yield return null;
        }

        // down() runs as its own coroutine, so DownBundle ends without waiting for the downloads.
        StartCoroutine(down());
    }

	IEnumerator down()
	{
		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
		sw.Start();

		maxDownLoadCount = downlist.Count;

		if(maxDownLoadCount > 0)
			isAssetBundleDownloading = true;
		
		int ConcurrentDownCount = 5;

		curDowonLoadCount = 0;
		int resDownMaxCount = 0;
		while(resDownMaxCount < maxDownLoadCount)
		{ 
			// A new download starts whenever started minus finished is 5 or less, so up to six run
			// at once; for example, with 6 started and 0 finished it waits.
			while(resDownMaxCount - curDowonLoadCount > ConcurrentDownCount)
			{
				IntroUIManager.Instance.introWindow.Invalidate_Bundle(downProgress, false);
				yield return null;
			}

			AsyncDownAssetBundle(resDownMaxCount++);

		}

		// Waits until every started download has completed. A bundle that fails is retried once a
		// second until it loads.
		while(resDownMaxCount != curDowonLoadCount)
		{
			IntroUIManager.Instance.introWindow.Invalidate_Bundle(downProgress, false);
			yield return null;
		}

		isAssetBundleDownloading = false;

		AdbrixManager.Instance.FirstTimeExperience("AssetBundleDownloadEnd");
		StartCoroutine(C_CashingUI());


        IntroUIManager.Instance.introWindow.Complete_Bundle();

        // downlist is not cleared after downloading, so this branch runs whenever any bundle was
        // downloaded; otherwise the intro moves on to the server screen that Globals.ConnectServer
        // selects.
        if (downlist.Count > 0)
        {
            AdbrixManager.Instance.FirstTimeExperience("AssetBundleDownloadStart");
            NetworkManager.Instance.SetLoginCount(1);
        }
        else
        {
            if (Globals.ConnectServer == 0)
            {
                IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.ServerList);
            }
            else
            {
                IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.ServerSelect);
            }
        }
    }

	IEnumerator StayInternetReach() 
	{
		while (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			yield return null;
		}

		StartCoroutine(down());
	}

	/// <summary>
	/// Asynchronously downloads the asset bundles. 
	/// </summary>
	private void AsyncDownAssetBundle(int i)
	{
		var progress = new ScheduledNotifier<float> ();

		// Writes into the progress slot that shares this bundle's index; the intro window reads
		// these values every frame.
		progress.Subscribe (x =>
			{
				downProgress[i] = x;
			});

		ObservableWWW.LoadFromCacheOrDownload(BaseDownloadingURL + downlist[i],m_AssetBundleManifest.GetAssetBundleHash(downlist[i]), progress)
			.CatchIgnore ((WWWErrorException ex) =>
				{
					// Retries the same index a second later, with a new progress subscription.
					Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => AsyncDownAssetBundle(i));
				})
				.Subscribe (b =>
					{
						// A success stores the bundle and counts it as finished, which lets down()
						// start another download or end.
						bundleDic.Add(downlist[i],b);
						curDowonLoadCount++;
					});
	}

	public void CashingUI()
	{
		// Only sets the flag, and only on low-end devices; it loads nothing.
		if(Globals.isLowDevice && !isCashing)
		{
			isCashing = true;
		}
	}

	/// <summary>
	/// Replaces each material's shader with the one Shader.Find returns for the same name, skipping
	/// empty slots and materials without a shader; the object is changed in place and returned.
	/// </summary>
	static GameObject ReShader(GameObject obj)
	{
		GameObject go = obj;
		Renderer[] rs = go.GetComponentsInChildren<Renderer>(true);

		for(int i = 0; i < rs.Length; ++i)
		{
			Material[] mts = rs[i].sharedMaterials;

			for(int j = 0; j < mts.Length; j++)
			{
				if(mts[j] == null)
					continue;

				if(mts[j].shader == null)
					continue;

				Shader s = Shader.Find(mts[j].shader.name);
				if(s!=null)
					rs[i].sharedMaterials[j].shader = s;
			}
		}

		return go;
	}

	public IEnumerator C_CashingUI()
	{
		DateTime delt = System.DateTime.Now;
		AdbrixManager.Instance.FirstTimeExperience("ResourceLoadStart");

		AssetBundle ab = null;
		// Expects the ui.unity3d bundle to have been loaded already by DownBundle or down().
		bundleDic.TryGetValue("ui.unity3d", out ab);
		isCashing = true;
		AssetBundleRequest request = ab.LoadAllAssetsAsync<GameObject>();
		yield return request;

		int maxCount = request.allAssets.Length;
		for(int i = 0; i < maxCount; i++)
		{
			// When two prefabs share a name, the first one stays cached.
			if(BundleObjList.ContainsKey(request.allAssets[i].name))
				continue;

			BundleObjList.Add(request.allAssets[i].name, request.allAssets[i] as GameObject);
			// Waits three frames after each cached prefab to spread the work over time.
			yield return null;
			yield return null;
			yield return null;
		}

		AdbrixManager.Instance.FirstTimeExperience("ResourceLoadEnd");
	}

	public void ClearCache()
	{

		if(Globals.isLowDevice)
		{
			isCashing = false;
			BundleObjList.Clear();
		}
	}

	public void LoadAssetAsync(string assetBundleName, string assetName, System.Action<UnityEngine.Object> callback)
	{
		StartCoroutine(GameObjectLoadAsset(assetBundleName, assetName, callback));
	}

	private IEnumerator GameObjectLoadAsset(string assetBundleName, string assetName, System.Action<UnityEngine.Object> callback)
	{
		// Outside asset bundle mode, or when the bundle is not loaded, callback is never called;
		// it may receive null when the bundle lacks the asset.
		if(Globals.IsAssetBundleMode)
		{
			AssetBundle ab = null;
			bundleDic.TryGetValue(assetBundleName, out ab);
			if(ab == null) {
				yield break;
			}

			AssetBundleRequest request = ab.LoadAssetAsync(assetName);

			yield return request;

			callback(request.asset);
		}

		yield return null;
	}

	public T LoadAsset<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
	{
		T result = null;

		// Serves GameObject requests from BundleObjList by asset name alone, whichever bundle was
		// asked for.
		if(typeof(T).Equals(typeof(GameObject)) && BundleObjList.ContainsKey(assetName))
		{
			return BundleObjList[assetName] as T;
		}

		AssetBundle ab = null;
		bundleDic.TryGetValue(assetBundleName, out ab);

		// Any exception, including the one raised when the bundle is not loaded, is swallowed and
		// null is returned.
		try
		{
			result = ab.LoadAsset<T>(assetName);
		}
		catch(Exception)
		{
		}

		return result;
	}
		
	public AssetBundle GetAssetBundle(string bundleName)
	{
		if(bundleDic.ContainsKey(bundleName)) 
		{
			return bundleDic[bundleName];
		}
		else
		{
			return null;
		}
	}
		
	private void findAssetBundleName(string path, out string bundleName, out string assetName)
	{
		bundleName = null;
		// Needs at least two path segments: "ui/prefabs/button" gives bundle prefabs and asset
		// button.
		string[] split_path = path.Split(new string[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);
		bundleName = split_path[split_path.Length - 2];
		assetName = split_path[split_path.Length - 1];
	}

	public void UnLoadAssetBundle()
	{
		foreach(var loadedAssetBundle in bundleDic)
		{
			// Unload(true) also destroys the assets loaded from each bundle, so the prefab cache
			// is cleared too.
			loadedAssetBundle.Value.Unload(true);
		}

		bundleDic.Clear();
		BundleObjList.Clear();
	}


	public string GetRelativePath()
	{  
		if( Application.isEditor )                  
		{
			// Use the build output folder directly.
			return "file://" + System.Environment.CurrentDirectory.Replace("\\", "/"); // eg: D:/AssetBundles/[Platforms]
		}
		else if (Application.isMobilePlatform || Application.isConsolePlatform)
		{
			if (Globals.InBundle) {
				return GetStreamingAssetsPath();
			}
			else
			{
				// Picks a remote root: the test root for the Dev server or either listed app
				// status, the real root for the Real server, and a third root otherwise.
				if (Globals.curServerType == Globals.ServerType.Dev
					|| NetworkManager.Instance.mServerInfo.status == AppVersionStatus.AUTH_TOSS
					|| NetworkManager.Instance.mServerInfo.status == AppVersionStatus.TOSS_RECEIVE)
				{
					return "https://cdn.studio.example/sealrpg/global/test";
				}
				else if (Globals.curServerType == Globals.ServerType.Real)
				{
					return "https://cdn.studio.example/sealrpg/global/real";
				}
				else
				{
					return "https://downloads.publisher.example/SealRPG/Global";
				}
			}
		}          
		else                                        // For standalone player.
			return "file://" + Application.streamingAssetsPath;
	}



	private static string m_BaseDownloadingURL = "";



	/// <summary>
	/// Gets the platform name of the given platform.
	/// </summary>
	/// <returns>The platform name.</returns>
	/// <param name="platform">Platform.</param>
	private static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
	{
		// Unlisted platforms return null, which concatenates as an empty segment, giving
		// .../AssetBundles//.
		switch(platform)
		{
		case RuntimePlatform.Android:
			return "Android";
		case RuntimePlatform.IPhonePlayer:
			return "iOS";
		case RuntimePlatform.WindowsPlayer:
			return "Windows";
		case RuntimePlatform.OSXPlayer:
			return "OSX";
		default:
			return null;
		}
	}
}
