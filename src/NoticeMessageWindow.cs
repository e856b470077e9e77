/*
 * Shows short notice messages in one label. Each ShowWindow call plays a sound, queues its text
 * and restarts the display coroutine. That coroutine shows the head of the queue for showTime
 * seconds and then moves on, hiding the window once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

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
        // An earlier coroutine chain still running is stopped first, so its end cannot hide this
        // message before its showTime is up.
        Dequeue(showTime);
    }
    public void ShowWindow(int index, float showTime = 5)
    {
        SoundManager.Instance.PlayEffect(SoundName.Sound_Notice);
        Init();
        messageQueue.Enqueue(LocalizationData.Instance.GetWord(index));
        Dequeue(showTime);
    }

    /// <summary>
    /// Stopping earlier coroutines first keeps a single display timer running; the showTime from
    /// the latest call applies to every message after it.
    /// </summary>
    void Dequeue(float showTime)
    {
        if (messageQueue.Count > 0)
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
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
