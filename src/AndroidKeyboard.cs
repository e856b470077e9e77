using UnityEngine;

/// <summary>
/// Wraps a static Java keyboard class. Every call goes through keyboardPlugin, which must be
/// assigned before the first call or it throws.
/// </summary>
public class AndroidKeyboard : NonCreateSingleton<AndroidKeyboard>
{
	AndroidJavaClass keyboardPlugin;

	public delegate void DelegateTextChanged(string str);
	/// <summary>
	/// Static, so only one listener at a time receives text changes; assigning a new one replaces
	/// the previous.
	/// </summary>
	public static DelegateTextChanged delegateTextChanged = null;

	public delegate void DelegateTextCompleted(string result);
	public static DelegateTextCompleted delegateTextCompleted;

	private string text = string.Empty;

	private void Awake()
	{
	}

	/// <summary>
	/// 키보드 열기
	/// </summary>
	/// <param name="type">0 default, 1 number, 2 number + sign , 4 ascii, 8 number + ascii</param>
	/// <param name="count">0 unlimited 또는 자릿수</param>
	public void Open(int type, int count)
	{
		// type and count are passed to the native side unchecked; see the summary above for their
		// allowed values.
		keyboardPlugin.CallStatic("open", type, count);
	}

	/// <summary>
	/// 키보드 닫기
	/// </summary>
	public void Close()
	{
		keyboardPlugin.CallStatic("close");
	}

	/// <summary>
	/// 완료 여부 확인
	/// </summary>
	public bool IsDone()
	{
		return keyboardPlugin.GetStatic<bool>("isDone");
	}

	/// <summary>
	/// 취소 여부 확인
	/// </summary>
	public bool IsCanceled()
	{
		return keyboardPlugin.GetStatic<bool>("isCanceled");
	}

	/// <summary>
	/// 키보드 표시 여부 확인
	/// </summary>
	public bool IsVisible()
	{
		return keyboardPlugin.GetStatic<bool>("isVisible");
	}

	/// <summary>
	/// 텍스트 받아오기
	/// </summary>
	public string GetText()
	{
		return keyboardPlugin.GetStatic<string>("getText");
	}

	/// <summary>
	/// 텍스트 완료됨
	/// </summary>
	private void TextCompleted(string result)
	{
		// The private TextCompleted and TextChanged are not called from C# here; they forward
		// native results to the static delegates when one is assigned.
		if (delegateTextCompleted != null)
		{
			delegateTextCompleted(result);
		}
	}

	/// <summary>
	/// 텍스트 변경됨
	/// </summary>
	private void TextChanged(string str)
	{
		if(delegateTextChanged != null)
		{
			delegateTextChanged(str);
		}
	}
}
