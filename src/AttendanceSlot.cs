/*
 * Draws one day of the attendance calendar: the day number, the first reward's icon, a mask over
 * the icon and an optional VIP bonus badge. Invalidate compares the slot's day with
 * RewardDataHelper's current attendance day to choose the mask state. For the current day with the
 * effect flag set, it instead sends the login bonus claim. When the server succeeds, the
 * C_ShowMessage coroutine masks the icon, plays the animation and opens the reward popup.
 */
using System.Collections;
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;

public class AttendanceSlot : MonoBehaviour {

    // ---===data===---
    LoginReward data;

    // ---===Ui===---
    private UILabel numLab;
    private RewardIconHelper rewardIcon;
    private GameObject vipObj;
    private UILabel vipLab;

    // ---===Vfx===---
    private Animation effectAni;

    // ---===etc===---
    private bool awake = false;

    /// <summary>
    /// Guarded by the awake flag so that Invalidate can call it first and get the child references
    /// even when Invalidate runs before Unity has called Awake; later calls return at once.
    /// </summary>
    void Awake()
    {
        if (awake)
            return;

        awake = true;
        Transform tran = transform;
        numLab = tran.Find("Num").GetComponent<UILabel>();
        rewardIcon = tran.Find("RewardIcon").GetComponent<RewardIconHelper>();
        vipObj = tran.Find("Vip").gameObject;
        vipLab = tran.Find("Vip/Label").GetComponent<UILabel>();
        effectAni = tran.Find("RewardIcon/Mask/Sprite").GetComponent<Animation>();
    }
    
    /// <summary>
    /// 슬롯을 갱신한다.
    /// </summary>
    public void Invalidate(LoginReward ri, bool isEffect)
    {
		Awake ();
		
        data = ri;
        rewardIcon.Invalidate(ri.reward[0]);
        numLab.text = ri.minute.ToString();

        int attendDay = RewardDataHelper.Instance.attenceDay;
        // For example, with attenceDay 3, slot 5 is left unmasked, slot 3 either sends the claim
        // or is masked, and slot 1 is masked.
        if (ri.minute > attendDay)
        {
            //이후꺼
            rewardIcon.Invalidate_Mask(false);
        }
        else if (ri.minute == attendDay)
        {
            //현재
            if (isEffect)
            {
                Protocol.GetLoginBonusReward.Send(null, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        // haveAttence is cleared only inside the success branch; on failure this
                        // call never touches the slot's mask.
                        RewardDataHelper.Instance.haveAttence = false;
                        GameUpdateData updateObj = new GameUpdateData(sfsObject.GetSFSObject("1"));
                        updateObj.Renew();
                        StartCoroutine(C_ShowMessage(updateObj));
                    }
                });
            }
            else
            {
                rewardIcon.Invalidate_Mask(true);
            }
        }
        else
        {
            //이전꺼
            rewardIcon.Invalidate_Mask(true);
        }

        // The badge is hidden when vipLevel is 0, but its text is always written; level 2 with
        // rate 3 gives "S2▲ X3".
        vipObj.SetActive(ri.vipLevel != 0);
        vipLab.text = string.Format("S{0}▲ X{1}", ri.vipLevel, ri.vipRewardRate);
    }

    IEnumerator C_ShowMessage(GameUpdateData updateObj)
    {
        // Waits 0.4 s, then masks the icon and plays its animation, then waits 0.5 s more before
        // the reward popup.
        yield return new WaitForSeconds(0.4f);
        rewardIcon.Invalidate_Mask(true);
        effectAni.Play();
        yield return new WaitForSeconds(0.5f); 
        updateObj.ShowRewardPopup();
    }
}
