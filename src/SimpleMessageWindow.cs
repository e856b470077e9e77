/*
 * Shows short warning messages in a single label, each with a warning sound, by routing every
 * ShowWindow overload through a shared queue. Dequeue restarts the C_Dequeue coroutine, which
 * shows the next queued message, waits one second and calls Dequeue again. Once the queue is
 * empty, the window is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows warning messages one at a time in the order they arrive; each shows at once and the
/// latest stays for 1 second.
/// </summary>
public class SimpleMessageWindow : MonoBehaviour 
{
    /// <summary>
    /// Each enqueue is followed by a Dequeue whose coroutine removes the message before its first
    /// wait, so the queue is normally empty again once a ShowWindow call returns.
    /// </summary>
    private Queue<string> messageQueue = new Queue<string>();
    private UILabel infoLab;

    private bool isInit = false;
    private void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        infoLab = transform.Find("Info").GetComponent<UILabel>();
    }

    public void ShowWindow(string msg)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup_Warring");
        Init();
        // An earlier C_Dequeue still running is stopped first, so its end cannot hide this message
        // before its 1 second is up.
        messageQueue.Enqueue(msg);
        Dequeue();
    }

    public void ShowWindow(int index)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup_Warring");
        Init();
        messageQueue.Enqueue(LocalizationData.Instance.GetWord(index));
        Dequeue();
    }

    public void ShowWindowInven(Script.Data.Enum.InvenType type)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup_Warring");
        Init();
        PopupData data;
        string msg = string.Empty;
        // Types other than Hero, Pet and Equip leave msg as an empty string, which is still queued
        // and shown.
        switch (type)
        {
            case Script.Data.Enum.InvenType.Hero:
                data = LocalizationData.Instance.GetPopupWord(84919);
                // The popup text serves as a format string for the current count and the maximum;
                // for example, a text of {0}/{1} with 45 and 50 gives 45/50.
                msg = string.Format(data.info, HeroDataHelper.Instance.Count, HeroDataHelper.Instance.MaxCount);
                break;
            case Script.Data.Enum.InvenType.Pet:
                data = LocalizationData.Instance.GetPopupWord(84920);
                msg = string.Format(data.info, PetDataHelper.Instance.Count, PetDataHelper.Instance.MaxCount);
                break;
            case Script.Data.Enum.InvenType.Equip:
                data = LocalizationData.Instance.GetPopupWord(84921);
                msg = string.Format(data.info, EquipmentDataHelper.Instance.Count, EquipmentDataHelper.Instance.MaxCount);
                break;
        }
        messageQueue.Enqueue(msg);
        Dequeue();
    }

    private void Dequeue()
    {
        if (messageQueue.Count > 0)
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(C_Dequeue());
        }
        else if (messageQueue.Count == 0)
        {
            gameObject.SetActive(false);
        }
    }

    private IEnumerator C_Dequeue()
    {
        infoLab.text = messageQueue.Dequeue();
        yield return new WaitForSeconds(1.0f);
        Dequeue();
    }
}
