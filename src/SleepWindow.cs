/*
 * Runs a sleep popup with two panels: Sleep while sleeping, and WakeUp showing elapsed time and
 * reward count. Init must run first because it looks up the child objects, labels and
 * LocalizeHelper. ShowWindow records the start time and registers WakeUpEvent through
 * GameManager.AddUI. WakeUpEvent swaps to the WakeUp panel and registers WakeUPCancelEvent, which
 * swaps back and registers WakeUpEvent again.
 */
using UnityEngine;

public class SleepWindow : MonoBehaviour {
    public GameObject sleepObj;
    GameObject wakeupObj;
    UILabel timeLab;
    UITexture rewardTex;
    UILabel countLab;

    LocalizeHelper localHelper;

    BedInfo data;
    System.DateTime startTime;

    public void Init() { 
        Transform tr = transform;
        sleepObj = tr.Find("Sleep").gameObject;
        wakeupObj = tr.Find("WakeUp").gameObject;

        timeLab = tr.Find("WakeUp/Duration").GetComponent<UILabel>();
        rewardTex = tr.Find("WakeUp/Reward").GetComponent<UITexture>();
        countLab = tr.Find("WakeUp/Count").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowWindow(BedInfo data) {
        GameManager.Instance.AddUI(WakeUpEvent, false);

        gameObject.SetActive(true);
        this.data = data;
        // Elapsed time is later measured against this same clock.
        startTime = GameKeyManager.Instance.CurTime;
        sleepObj.SetActive(true);

        localHelper.Localize();
    }

    void Invalidate_WakePopup() {
        GameManager.Instance.AddUI(WakeUPCancelEvent, false);

        Extensions.ItemIcon(rewardTex, data.reward.RewardId);

        System.TimeSpan span = GameKeyManager.Instance.CurTime - startTime;
        // Word 0 formats the elapsed minutes, a fractional double.
        timeLab.text = string.Format(localHelper.GetWord(0), span.TotalMinutes);

        // One reward is earned for each full rewardTime seconds, capped at maxRewardNum. For
        // example, 650 seconds with a rewardTime of 300 and a cap of 5 gives 2.
        int rewardCnt = Mathf.Min(data.maxRewardNum, (int)((float)span.TotalSeconds / data.rewardTime));
        countLab.text = string.Format(localHelper.GetWord(1), rewardCnt);
    }

    void WakeUpEvent() {
        sleepObj.SetActive(false);
        wakeupObj.SetActive(true);

        Invalidate_WakePopup();
    }

    void WakeUPCancelEvent() {
        wakeupObj.SetActive(false);
        sleepObj.SetActive(true);

        GameManager.Instance.AddUI(WakeUpEvent, false);
    }

    public void WakeupButtonClick() {
        GameManager.Instance.BackUI(true);
    }

    public void CancelButtonClick() {
        GameManager.Instance.BackUI(true);
    }

    public void OkButtonClick() {
        GameManager.Instance.BackUI(false);

        // The status is sent after leaving the UI and before both panels are hidden.
        NonCreateSingleton<MultiManager>.Instance.SendStatus(0, (byte?)0);

        wakeupObj.SetActive(false);
        gameObject.SetActive(false);
    }
}
