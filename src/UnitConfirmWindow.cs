/*
 * Confirmation popup for unit upgrade or fusion. ShowPopup fills in the title and info and shows
 * the reinforce or fusion object. It then starts a 1.4-second delay before the unit display and
 * Yes button appear. YesButtonClick runs the stored callback, turns both effect objects off and
 * hides the popup.
 */
using System;
using System.Collections;
using UnityEngine;

public class UnitConfirmWindow : MonoBehaviour
{
    private Action CallBack;

    private UILabel TitelLab;
    private UILabel InfoLab;

    private GameObject renderObj;
    private GameObject reinforceObj;
    private GameObject fusionObj;

    private GameObject confirmButtonObj;

    /// <summary>
    /// Guards Awake so that ShowPopup can run the lookups itself when it is called before Unity has
    /// awakened the object, without repeating them later.
    /// </summary>
    private bool isAwake = false;

    private void Awake()
    {
        if (isAwake)
            return;
        else
        {
            isAwake = true;

            this.TitelLab   = transform.Find("Title").GetComponent <UILabel> ();
            this.InfoLab    = transform.Find("Unit/Info").GetComponent <UILabel> ();

            renderObj       = transform.Find("Unit")        .gameObject;
            reinforceObj    = transform.Find("Reinforce")   .gameObject;
            fusionObj       = transform.Find("Fusion")      .gameObject;

            confirmButtonObj = transform.Find("YesButton").gameObject;
        }
    }

    public void ShowPopup(string title, string info, bool isTranscendence = false, bool isUpgrade = false, Action callback = null)
    {        
        if (!isAwake)
            Awake();
        
        renderObj.SetActive(false);
        
        if (isUpgrade)
            reinforceObj.SetActive(true);
        else
            fusionObj.SetActive(true);

        CallBack = callback;
        // Activation must come before StartCoroutine below, because Unity does not start
        // coroutines on an inactive GameObject.
        this.gameObject.SetActive(true);
        this.TitelLab.text = title;
        this.InfoLab.text = info;
        if (isTranscendence)
            this.InfoLab.color = Color.red;
        else
            this.InfoLab.color = Color.white;
        StartCoroutine(C_ShowPopup());
    }


    private IEnumerator C_ShowPopup()
    {
        // The Yes button stays hidden during the delay, so the callback cannot be triggered before
        // the unit display is shown.
        confirmButtonObj.SetActive(false);
        yield return new WaitForSeconds(1.4f);
        renderObj.SetActive(true);
        confirmButtonObj.SetActive(true);
    }

    public void YesButtonClick()
    {
        if (CallBack != null)
            CallBack();

        reinforceObj.SetActive(false);
        fusionObj.SetActive(false);
        Hide();
    }

    private void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
