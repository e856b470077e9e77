/*
 * Shows a yes/no prompt whose callback receives true on Yes, and false through NoButtonClickEvent,
 * which is registered with GameManager.AddUI.
 */
using UnityEngine;
using System;

public class ChoiceWindow : MonoBehaviour
{
    Action<bool> CallBack;

    UILabel InfoLab;

   bool isInit = false;

   private void Init()
   {
      if (isInit)
         return;

      isInit = true;

      Transform trans = transform;

      InfoLab = trans.Find("Info").GetComponent<UILabel>();
   }

    public void ShowPopup(string info, Action<bool> callback)
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(NoButtonClickEvent);

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup_Warring");

        Init();

        CallBack = callback;
        gameObject.SetActive(true);

        InfoLab.text = info;
    }

    public void ShowPopup(int index, Action<bool> callback)
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(NoButtonClickEvent);

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup_Warring");

        Init();

        CallBack = callback;
        gameObject.SetActive(true);

        InfoLab.text = LocalizationData.Instance.GetWord(index);
    }

    /// <summary>
    /// Calls BackUI(false) first, then reports true and hides the window directly rather than
    /// through NoButtonClickEvent.
    /// </summary>
    public void YesButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(false);

        if (CallBack != null)
            CallBack(true);

        Hide();
    }

    /// <summary>
    /// No only calls BackUI. The false report and the Hide call live in NoButtonClickEvent, the
    /// handler registered with AddUI.
    /// </summary>
    public void NoButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    void NoButtonClickEvent()
    {
        if (CallBack != null)
            CallBack(false);

        Hide();
    }
}
