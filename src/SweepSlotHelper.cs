/*
 * Fills and animates one sweep result slot. Invalidate sets a numbered title and loads the shown
 * rewards into up to four icons, leaving them hidden. AnimateReward later reveals the title, the
 * icons in use and all four effects, then scales the icons in a short pop. Invalidate must run
 * first, because the rewardCount it sets decides how many icons appear.
 */
using System.Collections;
using UI.Helper;
using UnityEngine;

public class SweepSlotHelper : UnityEngine.MonoBehaviour
{
    private bool init = false;

    UILabel titleLab;
    UISprite backSpr;

    UI.Helper.RewardIconHelper[] rewardHelper = new UI.Helper.RewardIconHelper[4];
    ParticleSortLayerChanger[] effectObj = new ParticleSortLayerChanger[4];

    /// <summary>
    /// The number of entries in the last data array whose IsShowResult was true.
    /// </summary>
    int rewardCount = 0;

    private void Init()
    {
        if (init)
            return;
        init = true;

        var tr = this.transform;

        this.titleLab = tr.Find("Back/Title").GetComponent<UILabel>();

        this.backSpr = tr.Find("Back").GetComponent<UISprite>();

        for (int i = 0; i < 4; i++)
        {
            this.rewardHelper[i] = tr.Find(string.Format("Back/Grid/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
            this.effectObj[i] = tr.Find(string.Format("Back/Grid/{0}/Effect", i)).GetComponent<ParticleSortLayerChanger>();
            this.effectObj[i].Init();
        }
    }

    public void Invalidate(int n, RewardSimpleData[] data)
    {
        Init();

        for (int i = 0; i < 4; i++)
        {
            this.effectObj[i].gameObject.SetActive(false);
        }

        // Word 90431 is used as a format string that receives n.
        titleLab.text = string.Format(LocalizationData.Instance.GetWord(90431), n);

        // index advances only for shown entries, so shown rewards are packed to the front. With
        // data of shown, hidden, shown, icons 0 and 1 receive entries 0 and 2.
        int index = 0;
        rewardCount = data.Length;
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].IsShowResult)
            {
                rewardHelper[index].Invalidate(data[i], 0);
                rewardHelper[index].gameObject.SetActive(false);

                // Each shown equipment reward adds an EquipObtain quest point.
                if (data[i].type == RewardDataType.Equipment)
                {
                    QuestDataHelper.Instance.AddQuestPoint(QuestType.EquipObtain);
                }

                index++;
            }
            else
            {
                rewardCount--;
            }

        }
    }

    public void AnimateReward()
    {
        StartCoroutine(C_TweenScaleReward());
    }

    IEnumerator C_TweenScaleReward()
    {

        yield return new WaitForSeconds(0.2f);
        titleLab.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);

        for (int i = 0; i < 4; i++)
        {
            // Icons past rewardCount stay hidden, but all four effects are turned on.
            rewardHelper[i].gameObject.SetActive(i < rewardCount);
            effectObj[i].gameObject.SetActive(true);
        }

        float timer = 0.0f;
        float duration = 0.5f;
        float invDuration = 1.0f / duration;

        float power = 0.0f;
        Vector3 tempVec = Vector3.zero;

        // timer grows by deltaTime divided by duration, so it reaches 1 after about 0.5 seconds.
        // Scale is 1 plus 0.2 times the convex curve, so a curve value of 0.5 gives 1.1.
        while (timer < 1f)
        {
            yield return null;
            timer += Time.deltaTime * invDuration;
            power = CurveManager.Instance.convex.Evaluate(timer) * 0.2f + 1.0f;
            tempVec.x = tempVec.y = power;
            for (int i = 0; i < 4; i++)
            {
                rewardHelper[i].transform.localScale = tempVec;
            }
        }
    }
}
