/*
 * Keeps one persistent toast UI, created from the "Toast UI" prefab on first access to Instance,
 * which also runs Init to wire up its ToastWindow. DestoryUI clears the static reference before
 * destroying the object, so the next Instance access builds a fresh one.
 */
using UnityEngine;
using System; 

public class ToastUIManager : MonoBehaviour
{
	private static ToastUIManager _instance;

	public static bool IsInatance
	{
		get
		{
			return _instance != null;
		}
	}

	public static ToastUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("Toast UI", true));

				_instance = UnityEngine.Object.FindObjectOfType<ToastUIManager> ();

				_instance.Init();

				DontDestroyOnLoad(_instance.gameObject);
			}

			return _instance;
		}
	}

	public ToastWindow toastWindow;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			if (this != _instance)
			{
				Destroy(gameObject);
			}
		}
	}

	public void Init()
	{
		toastWindow = transform.GetComponentInChildren<ToastWindow>();
		toastWindow.Init();
	}

	public void DestoryUI()
	{ 
		_instance = null;

		Destroy(gameObject);
	}
}
