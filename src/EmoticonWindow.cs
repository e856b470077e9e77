/*
 * Emoticon popup. ShowWindow localizes it once, registers CloseEvent with GameManager.AddUI and
 * then activates it. Both close paths call GameManager.BackUI instead of deactivating the object
 * directly.
 */
using UnityEngine;


public class EmoticonWindow : MonoBehaviour
{
    //로컬라이징 헬퍼
    private LocalizeHelper localHelper;
    private bool isInit;

    void Init()
    {
        if (isInit)
            return;

        isInit = true;

        //UI Connect
        Transform thisTrans = this.transform;

        //localHelper
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        Init();
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
        this.gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }


    public void CloseButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    void CloseEvent()
    {
        // Deactivation step registered with GameManager in ShowWindow.
        this.gameObject.SetActive(false);
    }
}
