/*
 * Drives one row of the mission list. The list view passes a Mission to RenewSlot, which binds the
 * child widgets on first use and then redraws the name, progress, three reward icons and the
 * buttons for the mission's state. The reward button checks inventory room and asks the server for
 * the reward; a second after a successful reply it records follow-up progress, clears the mission
 * locally and reloads the whole mission window. The go button follows the mission's clear point as
 * a shortcut, and closes the mission screen first unless the target is one of the mission tabs.
 */
using UnityEngine;
using UniRx;
using System;
using UI.Helper;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class MissionSlotHelper : MonoBehaviour
{
    private static readonly string NORMAL_SLOT_SPRITENAME = "ui_slotbar_001";
    private static readonly string ON_SLOT_SPRITENAME = "ui_slotbar_001_on";

    UISprite slotSpr;
    UILabel nameLab;
    UISliderExtention gaugeSli;
    UILabel gaugeLab;
    RewardIconHelper[] rewardIcon = new RewardIconHelper[3];
    GameObject rewardBtnObj;
    GameObject goBtnObj;
    UISprite clearSpr;

    /// <summary>
    /// Set by the first Init call; because the list view reuses slots, the widgets are bound only
    /// once per component.
    /// </summary>
    bool init = false;
    Mission data;
    LocalizeHelper localHelper;

    void Init()
    {
        if (init == true) return;
        init = true;
        Transform t = this.transform;
        slotSpr = t.GetComponent<UISprite>();
        nameLab = t.Find("Name").GetComponent<UILabel>();
        gaugeSli = t.Find("Gauge/Bar").GetComponent<UISliderExtention>();
        gaugeLab = t.Find("Gauge/Label").GetComponent<UILabel>();
        // Expects three reward children named 0 to 2 under RewardGrid; Invalidate fills them from
        // data.reward[0] to data.reward[2].
        for (int i = 0; i < 3; i++)
        {
            rewardIcon[i] = t.Find(string.Format("RewardGrid/{0}", i)).GetComponent<RewardIconHelper>();
            rewardIcon[i].Init();
        }
        rewardBtnObj = t.Find("RewardBtn").gameObject;
        goBtnObj = t.Find("GoBtn").gameObject;
        clearSpr = t.Find("Clear").GetComponent<UISprite>();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void RenewSlot(Mission data)
    {
        // Init returns at once after its first run, so every refresh can call it; it has to run
        // before Invalidate touches the widgets.
        Init();
        this.data = data;
        Invalidate();
    }

    void Invalidate()
    {
        nameLab.text = data.Name;
        gaugeSli.value = data.Ratio;
        // Shows progress over target, for example 3/5 when CompleteNum is 3 and value is 5.
        gaugeLab.text = string.Format("{0}/{1}", data.CompleteNum, data.value);
        for (int i = 0; i < 3; i++)
        {
            rewardIcon[i].Invalidate(data.reward[i], 0);
        }
        // State 1 gets the highlighted bar and the reward button, and state 0 gets the go button.
        // State 2 or higher shows only the clear mark.
        slotSpr.spriteName = (data.State == 1) ? ON_SLOT_SPRITENAME : NORMAL_SLOT_SPRITENAME;
        rewardBtnObj.SetActive(data.State == 1);
        goBtnObj.SetActive(data.State == 0);
        clearSpr.enabled = (data.State >= 2);
    }

    public void RewardButtonClick()
    {
        // If any reward would not fit in the inventory, the claim stops before anything is sent.
        for(int i = 0; i < data.reward.Length; i++)
        {
            if (GameDataManager.Instance.CheckInvenSpace(data.reward[i].type, data.reward[i].count) == false)
            {
                return;
            }
        }

        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", data.ID);
        sendObj.PutByte("2", (byte)data.missionGroup);
        // Only the success branch has an effect; a failed request leaves the slot and the window
        // unchanged.
        Protocol.MissionReward.Send(sendObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                if (sfsObject.ContainsKey("1"))
                {
                    GameUpdateData user1 = new GameUpdateData(sfsObject.GetSFSObject("1"));
                    user1.Renew();
                    user1.ShowRewardPopup();
                }
                // The follow-up runs one second later. AddTo ties the timer to this component, so
                // the timer is disposed if the slot is destroyed first.
                Observable .Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
                {
                    if (data.missionGroup == MissionGroup.Daily)
                    {
                        MissionDataHelper.Instance.AddMission(MissionID.CompleteMisstionDaily);
                    }
                    else if (data.missionGroup == MissionGroup.Weekly)
                    {
                        MissionDataHelper.Instance.AddMission(MissionID.MissionWeekly, 1, true);
                    }
                    MissionDataHelper.Instance.ClearMission(data.ID);

                    //미션창 새로고침
                    MissionUIManager.Instance.missionWindow.RenewWindow();
                })
                    .AddTo(this);
            }
        });
    }

    public void GoButtonClick()
    {
        // When CheckShortcut returns false, the method stops here and the mission screen stays
        // open.
        if (data.clearPoint.CheckShortcut() == false) return;
        if (data.clearPoint.Contains("Stage") == true)
        {
            MissionUIManager.Instance.DestoryUI();
        }
        else
        {
            E_GetPoint getPoint = data.clearPoint.ToEnum<E_GetPoint>();
            switch (getPoint)
            {
                case E_GetPoint.Mission_Daily:
                case E_GetPoint.Mission_Weekly:
                case E_GetPoint.Mission_Achive:
                    //미션창을 없앨 필요가 없음
                    break;
                default:
                    MissionUIManager.Instance.DestoryUI();
                    break;
            }
        }
        // Reached in every case that passes CheckShortcut, after the mission screen has been
        // closed where needed.
        data.clearPoint.GoShortcut();
    }
}
