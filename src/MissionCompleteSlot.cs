/*
 * Shows one mission-completion reward tier. Init caches the widgets, and RenewSlot stores the
 * mission group and reward and sets the visuals from a state code. The reward button asks the
 * server for the reward. On success, the returned update data is applied and shown, and the whole
 * mission window is refreshed.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class MissionCompleteSlot : MonoBehaviour
{
    private UI.Helper.RewardIconHelper rewardIcon;
    private UILabel nameLab;
    private GameObject rewardBtnObj;
    private GameObject rewardMaskObj;
    private GameObject rewardEffectObj;
    private UISprite clearSpr;

    //Cache
    private MissionGroup type;
    private Reward reward;

    private LocalizeHelper localHelper;

    public void Init()
    {
        Transform tr = transform;
        rewardIcon = tr.Find("Reward").GetComponent<UI.Helper.RewardIconHelper>();
        nameLab = tr.Find("Name").GetComponent<UILabel>();
        rewardBtnObj = tr.Find("RewardBtn").gameObject;
        rewardMaskObj = tr.Find("RewardBtn/Mask").gameObject;
        rewardEffectObj = tr.Find("RewardBtn/Effect").gameObject;
        clearSpr = tr.Find("Clear").GetComponent<UISprite>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void RenewSlot(MissionGroup type, Reward r, int state, int count)
    {
        this.type = type;
        this.reward = r;

        // Only the first reward entry is drawn.
        rewardIcon.Invalidate(r.rewardData[0]);
        // Variable word 0 is used as a format string, and count fills its {0}.
        nameLab.text = string.Format(localHelper.GetWord(0), count);

        // State 0 shows a masked button, 1 shows an active button with its effect, and 2 hides the
        // button and shows the clear mark; any other value hides all four.
        rewardBtnObj.SetActive(state == 0 || state == 1);
        rewardMaskObj.SetActive(state == 0);
        rewardEffectObj.SetActive(state == 1);
        clearSpr.enabled = (state == 2);
    }

    public void RewardButtonClick()
    {
        // Stops before any request is sent when the reward would not fit in the inventory.
        if (!reward.CheckInvenSpace())
            return;

        SFSObject parameter = SFSObject.NewInstance();
        // The mission group is sent as a byte under key "1", so its enum value must fit in a byte.
        parameter.PutByte("1", (byte)type);

        Protocol.MissionCompleteReward.Send(parameter, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                // The update payload is optional, and without it only the window refreshes.
                if (sfsObject.ContainsKey("1"))
                {
                    GameUpdateData renewData = new GameUpdateData(sfsObject.GetSFSObject("1"));
                    renewData.Renew();
                    renewData.ShowRewardPopup();
                }

                MissionUIManager.Instance.missionWindow.RenewWindow();
            }
            else
            {
                // On failure, the protocol and result codes go to the localization error handler.
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }
}
