/*
 * Presents a language picker with six slots. Show caches each slot's highlight sprite on first
 * use, stores the caller's callback and highlights the current language. Clicking a slot switches
 * the language through LocalizationData, saves it as the option and redraws the highlights.
 * ConfirmButton records the choice, hides the window and runs the stored callback.
 */
using UnityEngine;

public class LanguageWindow : MonoBehaviour
{
    private System.Action callback;

    //Language
    private bool isInit;
    /// <summary>
    /// Slot i holds the object at Grid/i/On/Sprite, and i is compared against the integer value of
    /// Globals.curLanguage in Invalidate_Language.
    /// </summary>
    private GameObject[] languageObj = new GameObject[6];

    private void Init()
    {
        // The guard makes the six Find lookups run only on the first Show.
        if (isInit)
            return;
        isInit = true;

        for (int i = 0; i < 6; i++)
            languageObj[i] = transform.Find(string.Format("Grid/{0}/On/Sprite", i)).gameObject;
    }

    public void Show(System.Action _callback)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup_Warring");

        Init();

        callback = _callback;
        Invalidate_Language();
        gameObject.SetActive(true);
    }

    //Language
    private void Invalidate_Language()
    {
        for (int i = 0; i < 6; i++)
            languageObj[i].SetActive(((int)Globals.curLanguage).Equals(i));
    }
    public void SetLanguageButtonClick(string index)
    {
        // The index arrives as a string from the button, and any value outside "0" to "5" changes
        // nothing but still re-saves and redraws the current language.
        switch (index)
        {
            case "0":
                LocalizationData.Instance.ChangeLanguage(LanguageType.Korean);
                break;
            case "1":
                LocalizationData.Instance.ChangeLanguage(LanguageType.English);
                break;
            case "2":
                LocalizationData.Instance.ChangeLanguage(LanguageType.Taiwan);
                break;
            case "3":
                LocalizationData.Instance.ChangeLanguage(LanguageType.Thailand);
                break;
            case "4":
                LocalizationData.Instance.ChangeLanguage(LanguageType.Indonesia);
                break;
            case "5":
                LocalizationData.Instance.ChangeLanguage(LanguageType.Japan);
                break;
        }

        // This saves Globals.curLanguage as it stands after the switch above.
        NonCreateSingleton<OptionManager>.Instance.LanguageOption = Globals.curLanguage;
        Invalidate_Language();
    }
    public void ConfirmButton()
    {
        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SelectLanguage");
        NonCreateSingleton<OptionManager>.Instance.LanguageOption = Globals.curLanguage;

        gameObject.SetActive(false);
        // Show must have run first so that callback is set.
        callback();
    }
}
