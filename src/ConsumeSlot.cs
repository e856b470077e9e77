/*
 * Draws one reward tier of the consume event and lets the player claim it. Invalidate reads the
 * shared MissionEventData for the consume event. It compares the user's event count with this
 * tier's completeCount, and the tier index with the number of tiers already claimed (rewardCount),
 * to pick one of three button states. ButtonClick acts only in the Get state: it sends a claim
 * request, applies any returned reward, bumps rewardCount and reshows the bonus window's
 * ConsumeEvent tab.
 */
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class ConsumeSlot : MonoBehaviour
{
    #region Variable
    private ButtonState buttonState;
    /// <summary>
    /// Number of reward icons per tier; Init looks up children "Reward/0" through "Reward/3".
    /// </summary>
    private const int MAX_REWARD = 4;

    private MissionEventData data;

    private UILabel rubyLab;
    private UILabel titleLab;
    private UILabel infoLab;
    private RewardIconHelper[] rewards = new RewardIconHelper[4];
    private UIGrid grid;

    private UILabel buttonLab;
    private GameObject maskObj;
    private GameObject onObj;
    private UILabel needLab;
    private LocalizeHelper localHelper;
    private int index;
    private bool isInit;
    #endregion

    #region Method
    /// <summary>
    /// Lazy lookup guarded by isInit, so repeated Invalidate calls walk the hierarchy only once.
    /// </summary>
    private void Init()
    {
        if (isInit)
            return;
        isInit = true;
        var trans = transform;
        rubyLab = trans.Find("Ruby/Label").GetComponent<UILabel>();
        titleLab = trans.Find("Title").GetComponent<UILabel>();
        infoLab = trans.Find("Info").GetComponent<UILabel>();
        for (int i = 0; i < MAX_REWARD; i++)
            rewards[i] = trans.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();
        grid = trans.Find("Reward").GetComponent<UIGrid>();
        buttonLab = trans.Find("Button/Label").GetComponent<UILabel>();
        maskObj = trans.Find("Button/Mask").gameObject;
        onObj = trans.Find("On").gameObject;
        needLab = trans.Find("Button/Need/Label").GetComponent<UILabel>();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Invalidate(EventReward2 _data)
    {
        Init();
        // Fetched again on every call and cast to MissionEventData; index is the tier's position
        // in data.eventList.
        data = (MissionEventData)EventDataHelper.Instance.GetEventData(evenTab.ConsumeEvent);
        index = _data.index;
        for (int i = 0; i < 4; i++)
        {
            // _data.reward must hold at least four entries, one per icon.
            rewards[i].Invalidate(_data.reward[i]);
        }
        grid.repositionNow = true;
        rubyLab.text = data.eventList[index].completeCount.ToString();

        // Title and info start with the same text; both branches below overwrite infoLab with a
        // progress string.
        var str = string.Format("[FF6666][{0}][-] [FFFFFF]{1}[-]", data.eventList[index].completeCount, localHelper.GetWord(2));
        titleLab.text = infoLab.text = str;
        
        // Example: userEventCount 50, rewardCount 2. Index 1 (needs 30) is Complete, index 2
        // (needs 40) is Get, and index 3 (needs 50) stays Ing. Tiers must be claimed in order, so
        // index 3 waits for index 2.
        if (data.userEventCount >= data.eventList[index].completeCount)
        {
            if (index < data.rewardCount)
            {
                buttonState = ButtonState.Complete;
                buttonLab.text = localHelper.GetWord(1);
                maskObj.SetActive(true);
                onObj.SetActive(false);
            }
            else if (index == data.rewardCount)
            {
                buttonState = ButtonState.Get;
                buttonLab.text = localHelper.GetWord(0);
                maskObj.SetActive(false);
                onObj.SetActive(true);
            }
            else
            {
                buttonState = ButtonState.Ing;
                buttonLab.text = localHelper.GetWord(0);
                maskObj.SetActive(true);
                onObj.SetActive(false);
            }
            // The count has reached the threshold, so progress shows the threshold twice, e.g.
            // "30/30".
            str = string.Format("{0}/{0}", data.eventList[index].completeCount);
            infoLab.text = str;
        }
        else
        {
            // Example: 12 of 30 gives "[FF6666]12[-]/30", with the current count in red.
            str =  string.Format("[FF6666]{0}[-]/{1}", data.userEventCount, data.eventList[index].completeCount);
            infoLab.text = str;
            buttonState = ButtonState.Ing;
            buttonLab.text = localHelper.GetWord(0);
            maskObj.SetActive(true);
            onObj.SetActive(false);
        }
    }

    public void ButtonClick()
    {
        // Only the single tier in the Get state (index == rewardCount) sends a request.
        if (buttonState != ButtonState.Get)
            return;
        SFSObject sfsObj = SFSObject.NewInstance();
        sfsObj.PutInt("1", data.eventId);
        Protocol.GetGameEventReward.Send(sfsObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Result_Get");
                // 보상정산
                if (sfsObject.ContainsKey("1"))
                {
                    // Rewards are applied and the popup is shown only when the response carries
                    // key "1".
                    var gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    gameUpdateData.Renew(false);
                    gameUpdateData.ShowRewardPopup();
                }
                // Incrementing locally moves the Get state to the next tier once the window is
                // reshown.
                data.rewardCount++;
                BaseUIManager<BonusUIManager>.Instance.window.ShowWindow(BonusTab.ConsumeEvent);
            }
        });
    }
    #endregion
}
