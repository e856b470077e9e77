/*
 * Keeps one instance of the town screen's window manager. The first read of Instance adds the
 * "Town UI" prefab under the UI root, finds the TownUIManager on it and calls Init. Init looks up
 * four child windows by path and sets how each one starts. Awake keeps the first instance across
 * scene loads and destroys any later copy. DestotryUI clears the static reference, so the next
 * read of Instance builds a new screen. It also leaves the guild town and clears Globals.isTown.
 */
using UnityEngine;

public class TownUIManager : MonoBehaviour
{
	private static TownUIManager _instance;

	[HideInInspector]
	public TopMenuWindow topMenuWindow;

	[HideInInspector]
	public TownWindow townWindow;

	[HideInInspector]
	public OptionWindow optionWindow;

	[HideInInspector]
	public ChallengeModeWindow challengeModeWindow;

	public static bool IsInatance => _instance != null;

	public static TownUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("Town UI", true));
				_instance = UnityEngine.Object.FindObjectOfType<TownUIManager>();
				_instance.Init();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			UnityEngine.Object.DontDestroyOnLoad(this);
		}
		else if (this != _instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void Init()
	{
		// These child paths must exist in the prefab, or GetComponent is called on a null
		// Transform.
		topMenuWindow = base.transform.Find("TopMenuWindow").GetComponent<TopMenuWindow>();
		townWindow = base.transform.Find("TownWindow").GetComponent<TownWindow>();
		optionWindow = base.transform.Find("OptionWindow").GetComponent<OptionWindow>();
		challengeModeWindow = base.transform.Find("ChallengeModeWindow").GetComponent<ChallengeModeWindow>();
		townWindow.SetActive(false);
		optionWindow.Init();
		challengeModeWindow.HideWindow(true);
	}

	public void DestotryUI()
	{
		_instance = null;
		UnityEngine.Object.Destroy(base.gameObject);
		NonCreateSingleton<MultiManager>.Instance.GuildTownExit(false);
		Globals.isTown = false;
	}

	public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
	{
		// Only UI_Post and UI_Equipment are mapped; any other value leaves gameObject null.
		GameObject gameObject = null;
		switch (sit)
		{
		case SelectIconType.UI_Post:
			gameObject = base.transform.Find("TopMenuWindow/TopMenu/Menu/MailButton").gameObject;
			break;
		case SelectIconType.UI_Equipment:
			gameObject = base.transform.Find("TownWindow/BottomMenu/Menu/Equip").gameObject;
			break;
		}
		pos = gameObject.transform.position;
		localScale = gameObject.transform.localScale;
		return gameObject;
	}
}
