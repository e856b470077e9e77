/*
 * Draws one title slot and lets the player equip or unequip it. RenewSlot stores the title and
 * redraws. The equip and have properties are recomputed from live user and list data on every
 * read, so each redraw reflects the current state. A click on the check box sends the choice to
 * the server, and the success callback updates the stored title ID and the other UI that shows it.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using SealServerCommon;

public class ReputationHelper : MonoBehaviour
{
    /// <summary>
    /// True when this slot's title is the user's current title.
    /// </summary>
    private bool equip
    {
        get
        {
            return data.ID == (int)GameDataManager.Instance.userInfo.ReputationID;
        }
    }
    private bool have
    {
        get
        {
            return ReputationDataHelper.Instance.haveReputationList.Contains(data.ID);
        }
    }
    private static readonly string SLOT_NORMAL_SPRITENAME = "ui_slotbar_006";
    private static readonly string SLOT_ON_SPRITENAME = "ui_slotbar_006_on";
    private bool init = false;

    #region Get/Set
    private Reputation data;
    #endregion

    #region MyRegion
    private UISprite slotSpr;
    private UITexture IconTex;
    private UILabel nameLab;
    private UILabel buffLab;
    private UILabel missionLab;
    private UISprite checkSpr;
    private GameObject maskObj;

    private GameObject checkObj;
    #endregion

    LocalizeHelper localHelper;
    /// <summary>
    /// Also runs the LocalizeHelper once. Invalidate then reads its word 0 as the buff format and
    /// word 1 as the mission format.
    /// </summary>
    private void Init()
    {
        if (init) return;
        init = true;
        Transform t = transform;
        slotSpr = t.GetComponent<UISprite>();
        IconTex = t.Find("Icon").GetComponent<UITexture>();
        nameLab = t.Find("Icon/Label").GetComponent<UILabel>();
        buffLab = t.Find("Buff").GetComponent<UILabel>();
        missionLab = t.Find("Mission").GetComponent<UILabel>();
        checkSpr = t.Find("CheckBox/Check").GetComponent<UISprite>();
        checkObj = t.Find("CheckBox").gameObject;
        maskObj = t.Find("Mask").gameObject;
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// 업데이트 슬롯
    /// </summary>
    /// <param name="data"></param>
    public void RenewSlot(Reputation data)
    {
        Init();
        this.data = data;
        Invalidate();
    }

    private void Invalidate()
    {
        IconTex.ItemIcon(data.ID);
        nameLab.text = data.Name;
        buffLab.text = string.Format(localHelper.GetWord(0), data.Buff);
        // For this one ID, the mission text comes from the first quest in questDic whose reward is
        // this title. If no quest matches, the label keeps its earlier text.
        if(data.ID == 72020)
        {
            foreach(var d in QuestDataHelper.Instance.questDic)
            {
                if(d.Value.reward.rewardId == data.ID)
                {
                    missionLab.text = string.Format(localHelper.GetWord(1),LocalizationData.Instance.GetString(d.Value.index));
                    break;
                }
            }
        }
        else
        {
            missionLab.text = string.Format(localHelper.GetWord(1), data.Mission);
        }
        // An equipped slot gets the check mark and the highlighted bar. A slot the user does not
        // own is masked and has no check box.
        checkSpr.enabled = equip;
        slotSpr.spriteName = equip ? SLOT_ON_SPRITENAME : SLOT_NORMAL_SPRITENAME;
        maskObj.SetActive(!have);
        checkObj.SetActive(have);
    }
    /// <summary>
    /// Static, so one 0.5 s throttle is shared by all slots. A click at 10.0 s blocks every slot
    /// until Time.time passes 10.5 s.
    /// </summary>
    private static float btnTimer = 0;
    public void CheckButtonClick()
    {
        if (!have) return;
        if(Time.time > btnTimer)
        {
            btnTimer = Time.time + 0.5f;
            SFSObject sfsObj = SFSObject.NewInstance();
            // Sends 0 when this title is already equipped, which unequips it; otherwise it sends
            // the title ID.
            sfsObj.PutInt("23", equip ? 0 : data.ID);
            NetworkManager.OnSFSEvent bgw = (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode) =>
            {
                if (isSuccess)
                {
                    // The ID stored here is the one in the server reply, not the value that was
                    // sent.
                    GameDataManager.Instance.userInfo.ReputationID = sfsObject.GetInt("23");
                    TownUIManager.Instance.topMenuWindow.SetReputationName();
                    MultiManager.Instance.MultiCharDatas[GameDataManager.Instance.userInfo.ID].controller.pc.townhudCont.SetTitle((int)GameDataManager.Instance.userInfo.ReputationID);
                    //칭호창 에게 알림
                    UserInfoUIManager.Instance.reputationPopup.RenewWindow();
                }
            };

            Protocol.SetTitle.Send(sfsObj, bgw);
        }
    }
}
