/*
 * Keeps one UI root shared across the game and loads UI prefabs by name. An already loaded bundle
 * object is preferred, then the "ui.unity3d" bundle or Resources. An instance's Awake registers
 * its own GameObject as the root and keeps it across scene loads.
 */
using UnityEngine;
using SealManager;

public class UIBase : MonoBehaviour
{
	private static GameObject uiroot = null;

	public static UICamera CurUICamera = null;

	public static GameObject UIROOT
	{ 
		get 
		{
			// Lazily instantiates "UI/UI Root" from Resources the first time the root is read
			// while none is set.
			if (uiroot == null)
			{
				uiroot = Instantiate(Resources.Load("UI/UI Root")) as GameObject;
			}

			return uiroot;
		} 

		set 
		{ 
			uiroot = value; 
		} 
	}

	#region collection property
	/// <summary>
	/// Gets the UI prefab.
	/// </summary>
	/// <param name = "name">Name.</param>
	public static GameObject GetUIPrefab(string name, bool isBundle = true)
	{
		// The name is lowercased before both lookups; "TutorialWindow" is searched as
		// "tutorialwindow", including in the Resources path.
		name = name.ToLower();

        if (NonCreateSingleton<AssetBundleManager>.Instance.BundleObjList.ContainsKey(name))
		{
            return NonCreateSingleton<AssetBundleManager>.Instance.BundleObjList[name] as GameObject;
		}
		else
		{
			GameObject gameObj = null;

			if (isBundle)
			{    
                gameObj = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("ui.unity3d", name);	
			}
			else
			{
				gameObj = Resources.Load ("UI/" + name) as GameObject;
			}

			return gameObj;
		}
	}
	#endregion

	private void Awake()
	{
		UIROOT = this.gameObject;
		DontDestroyOnLoad(this);
	}

	public void DestoryUI()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
