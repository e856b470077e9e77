/*
 * Shows invite-milestone progress. Init loads the reward list for a category, binds four tooltip
 * slots to the first four rewards, then calls updateCnt to fill a slider and a count label. The
 * Bluetooth category counts BluetoothFriendList entries and marks a milestone done only if its
 * threshold appears in BluetoothRewardList. Any other category counts TotalInviteCnt and marks
 * every reached threshold done. Both need at least four rewards, since indexes 0 to 3 are read
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InviteListHelper : MonoBehaviour
{
    const int rewardCnt = 4;
    int curInvite;
    public List<Reward> reward;
    UITexture[] icon;
    UILabel[] count;
    GameObject[] mask;
    UILabel[] fCount;
    GameObject startLine;
    UISlider slider;
    UILabel countLab;

    public void Init(RewardCategoryType rType)
    {
        reward = RewardDataHelper.Instance.GetRewardList(rType);
        icon = new UITexture[rewardCnt];
        count = new UILabel[rewardCnt];
        mask = new GameObject[rewardCnt];
        fCount = new UILabel[rewardCnt];

        startLine = transform.Find("Reward/Gage/StartLine").gameObject;
        slider = transform.Find("Reward/Gage").GetComponent<UISlider>();
        countLab = transform.Find("Count").GetComponent<UILabel>();

        for (int i = 0; i < rewardCnt; ++i)
        {
            icon[i] = transform.Find(string.Format("Reward/Tooltip/Item{0}/Icon", i + 1)).GetComponent<UITexture>();
            count[i] = transform.Find(string.Format("Reward/Tooltip/Item{0}/Count", i + 1)).GetComponent<UILabel>();
            mask[i] = transform.Find(string.Format("Reward/Tooltip/Item{0}/Complete", i + 1)).gameObject;
            fCount[i] = transform.Find(string.Format("Reward/Tooltip/Item{0}/fCount", i + 1)).GetComponent<UILabel>();

            // Each slot shows only the first rewardData entry of its reward, with condition1 as
            // the threshold label.
            icon[i].ItemIcon(reward[i].rewardData[0].rewardId);
            count[i].text = string.Format("X{0}", reward[i].rewardData[0].count); // 카운트 스트링
            fCount[i].text = reward[i].condition1.ToString();
        }
        updateCnt(rType);
    }

    public void updateCnt(RewardCategoryType rType)
    {
        if (rType == RewardCategoryType.BlutoothInvite)
        {
            curInvite = FriendShipDataHelper.Instance.BluetoothFriendList.Count;
            List<int> recvCount = FriendShipDataHelper.Instance.BluetoothRewardList;
            startLine.SetActive(curInvite > 0);
            for (int i = 0; i < rewardCnt; ++i)
            {
                mask[i].SetActive(recvCount.FirstOrDefault(x => x == reward[i].condition1) > 0);
            }
            // Each reached milestone adds a quarter of the bar. The first unreached one adds its
            // share of the gap from the previous threshold, and then the loop stops. Example:
            // thresholds 5, 10, 20, 30 with 13 invites give 0.25 + 0.25 + (13-10)/(20-10)*0.25 =
            // 0.575.
            float per = 0;
            for (int i = 0; i < reward.Count; i++)
            {
                if (curInvite >= reward[i].condition1)
                    per += 0.25f;
                else
                {
                    per += (float)(curInvite - (i < 1 ? 0 : reward[i - 1].condition1)) / (float)(reward[i].condition1 - (i < 1 ? 0 : reward[i - 1].condition1)) * 0.25f;
                    break;
                }
            }
            slider.value = per;
            // The denominator is the fourth reward's threshold, the last milestone.
            countLab.text = string.Format("({0}/{1})", curInvite, reward[3].condition1);
        }
        else
        {
            curInvite = FriendShipDataHelper.Instance.TotalInviteCnt;
            startLine.SetActive(curInvite > 0);
            for (int i = 0; i < rewardCnt; ++i)
            {
                // Here a milestone counts as complete once the total reaches its threshold; no
                // separate claimed list is checked.
                mask[i].SetActive(curInvite >= reward[i].condition1);
            }
            float per = 0;
            for (int i = 0; i < reward.Count; i++)
            {
                if (curInvite >= reward[i].condition1)
                    per += 0.25f;
                else
                {
                    per += (float)(curInvite - (i < 1 ? 0 : reward[i - 1].condition1)) / (float)(reward[i].condition1 - (i < 1 ? 0 : reward[i - 1].condition1)) * 0.25f;
                    break;
                }
            }
            slider.value = per;
            countLab.text = string.Format("{0} ({1}/{2})", LocalizationData.Instance.GetWord(90409), curInvite, reward[3].condition1);
        }
    }
}
