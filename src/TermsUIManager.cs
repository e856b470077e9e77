/*
 * Keeps one persistent instance of the Terms UI and provides a coroutine that fetches two text
 * pages. Instance builds the UI from the "Terms UI" prefab on first access, and Awake destroys any
 * later duplicate.
 */
using UnityEngine;
using System.Collections;

public class TermsUIManager : MonoBehaviour
{
	private static TermsUIManager _instance;
	private bool IsTermsConfirm;
	private bool IsPersonalConfirm;

	public static bool IsInatance
	{
		get
		{
			return _instance != null;
		}
	}

	public static TermsUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("Terms UI"));

				_instance = UnityEngine.Object.FindObjectOfType<TermsUIManager> ();

				DontDestroyOnLoad(_instance.gameObject);
			}

			return _instance;
		}
	}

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

	public IEnumerator DownTerms()
	{
		// Nothing is fetched once the "Terms" key exists in PlayerPrefs; otherwise the two
		// requests run one after the other, each yield waiting for its download.
		if(PlayerPrefs.HasKey("Terms"))
		{
			yield break;
		}

		WWW terms = new WWW("http://terms.gamestudio.example/terms_text.php");
		yield return terms;

		WWW personal = new WWW("http://terms.gamestudio.example/personal_text.php");
		yield return personal;
	}

	public void TermsButtonClick()
	{

	}

	public void PersonalButtonClick()
	{

	}
}
