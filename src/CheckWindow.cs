/*
 * Shows a one-button notice with a warning sound and registers CloseEvent with GameManager through
 * AddUI. The Yes button goes through GameManager.BackUI rather than closing the window itself.
 * CloseEvent runs the stored callback, if there is one, and then hides the window.
 */
using UnityEngine;
using System;

public class CheckWindow : MonoBehaviour
{
    Action CallBack;

    UILabel InfoLab;

    UnityEngine.GameObject yesButtonObj;
    UnityEngine.GameObject noButtonObj;

    bool isInit = false;

   /// <summary>
   /// Caches the widget references on the first show only. Later calls return at once.
   /// </summary>
   private void Init()
   {
      if (isInit)
         return;

      isInit = true;

      Transform trans = transform;

      InfoLab = trans.Find("Info").GetComponent<UILabel>();

      yesButtonObj = trans.Find("Button/YesButton").gameObject;
      noButtonObj = trans.Find("Button/NoButton").gameObject;
   }

    public void ShowPopup(string info, bool isYes, Action callback = null)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup_Warring");

        Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        CallBack = callback;
        gameObject.SetActive(true);

        // Exactly one of the two buttons is shown: Yes when isYes is true, and No otherwise.
        yesButtonObj.SetActive(isYes);
        noButtonObj.SetActive(!isYes);

        InfoLab.text = info;
    }

    public void ShowPopup(int index, bool isYes, Action callback = null)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup_Warring");

        Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        CallBack = callback;
        gameObject.SetActive(true);

        yesButtonObj.SetActive(isYes);
        noButtonObj.SetActive(!isYes);

        InfoLab.text = LocalizationData.Instance.GetWord(index);
    }

    public void YesButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    void CloseEvent()
    {
        if (CallBack != null)
            CallBack();

        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
