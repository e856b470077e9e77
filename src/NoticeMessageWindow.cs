using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows queued text messages one after another, each for showTime seconds, and hides itself when
/// the queue is empty.
/// </summary>
public class NoticeMessageWindow : MonoBehaviour
{
    UILabel infoLab;

    Queue<string> messageQueue = new Queue<string>();

    bool isInit = false;

    void Init()
    {
        if (isInit == true) return;
        isInit = true;
        infoLab = transform.Find("Info").GetComponent<UILabel>();
    }

    public void ShowWindow(string msg, float showTime = 5)
    {
        SoundManager.Instance.PlayEffect(SoundName.Sound_Notice);
        Init();
        messageQueue.Enqueue(msg);
        // Each ShowWindow starts its own coroutine chain. Messages added while another is showing
        // make chains run in parallel and shorten display times.
        Dequeue(showTime);
    }
    public void ShowWindow(int index, float showTime = 5)
    {
        SoundManager.Instance.PlayEffect(SoundName.Sound_Notice);
        Init();
        messageQueue.Enqueue(LocalizationData.Instance.GetWord(index));
        Dequeue(showTime);
    }

    void Dequeue(float showTime)
    {
        if (messageQueue.Count > 0)
        {
            gameObject.SetActive(true);
            StartCoroutine(C_Dequeue(showTime));
        }
        else if (messageQueue.Count == 0)
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator C_Dequeue(float showTime)
    {
        infoLab.text = messageQueue.Dequeue();
        yield return new WaitForSeconds(showTime);
        Dequeue(showTime);
    }
}
