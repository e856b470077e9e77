/*
 * List entry that shows a title's name, buff and a toggle. ApplyButton asks for confirmation and
 * sends the chosen title ID to the server. Apply then ticks the toggle and refreshes the top menu
 * when the server answers.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Sfs2X.Entities.Data;

public class ReputationItem : MonoBehaviour
{
    private bool isAwake = false;
    
    #region Get / Set
    private Reputation reputation;
    #endregion


    #region MyRegion
    private UILabel nameLab;
    private UILabel infoLab;
    private UIToggle toggle;
    #endregion
    private void Awake()
    {
        if (isAwake) return;

        isAwake = true;
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        infoLab = transform.Find("Info").GetComponent<UILabel>();
        toggle = transform.Find("Toggle").GetComponent<UIToggle>();
    }

    public void Init(Reputation r)
    {
        if (isAwake == false)   Awake();
        // The GameObject name must parse as an integer, since int.Parse throws otherwise.
        int index = int.Parse(name);
        reputation = r;
        nameLab.text = string.Format("<{0}>",ReputationDataHelper.Instance.GetName(r.ID));
        // The buff value is multiplied by 100 before formatting.
        infoLab.text = StatTypeExtensions.ToString(r.reputationType, r.buffType,r.GetBuffValue()*100f);
        toggle.Set(r.ID == (int)GameDataManager.Instance.userInfo.ReputationID);
    }

    public void ApplyButton()
    {
        if (Globals.tutorialClickEvent)
        {
            Globals.tutorialClickEvent = false;
        }
        // Re-applying the current title does nothing, not even the confirmation popup.
        if (reputation.ID == (int)GameDataManager.Instance.userInfo.ReputationID) return;
        PopupData popData = LocalizationData.Instance.GetPopupWord(83012);

        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popData.title, popData.info, popData.pivot, (bool isOK) =>
        {
            if (isOK)
            {
                // The callback is registered before Send, so it is in place when the reply
                // arrives.
                Protocol.ServerCallbackEvent = Apply;
               SFSObject sfsObj = SFSObject.NewInstance();
                sfsObj.PutInt("23", reputation.ID);
                Protocol.SetTitle.Send(sfsObj);
            }
        });
    }

    private void Apply()
    {
        toggle.value = true;
        TownUIManager.Instance.topMenuWindow.SetReputationName();
    }
}
