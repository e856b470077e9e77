/*
 * Draws one row of the friend-invite list: the friend's leader hero icon, the name with level, and
 * the fight point. It switches between the invite and cancel buttons. The selection lives in
 * PartyInvitePopup.selectedFriendId, which this row reads when drawn and writes when clicked.
 * Because the list view reuses rows, the selected look is rebuilt from that shared id on every
 * Invalidate.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class PartyInviteHelper : MonoBehaviour
{
    private HeroIconHelper heroIcon;
    private UILabel nameLab;
    private UILabel fightPointLab;
    private GameObject inviteBtnObj;
    private GameObject cancelBtnObj;
    private GameObject selectObj;

    private FriendData data;

    private LocalizeHelper localHelper;

    private bool init = false;
    /// <summary>
    /// Guarded by the init flag, so the child lookups and localization run once per object, even
    /// though Invalidate calls this method on every redraw.
    /// </summary>
    private void Init()
    {
        if (this.init)
            return;

        this.init = true;

        var tran = this.transform;

        this.heroIcon = tran.Find("Icon").GetComponent<HeroIconHelper>();
        this.nameLab = tran.Find("Name").GetComponent<UILabel>();
        this.fightPointLab = tran.Find("FightPoint").GetComponent<UILabel>();
        this.inviteBtnObj = tran.Find("InviteBtn").gameObject;
        this.cancelBtnObj = tran.Find("CancelBtn").gameObject;
        this.selectObj = tran.Find("Select").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Invalidate(FriendData info = null)
    {
        this.Init();

        // A null argument redraws the last stored friend; the first call must pass a friend, or
        // data is null and the lookups below fail.
        if (info != null)
            this.data = info;

        Hero hero = HeroDataHelper.Instance.heroDic[data.leaderId].tempHero();
        this.heroIcon.Invalidate(hero);
        this.nameLab.text = string.Format("Lv.{0} {1}", data.level, data.name);
        // The fight point comes from a temporary Hero built from the friend's leader id, not from
        // a field of FriendData.
        this.fightPointLab.text = string.Format("[FFBF80]{0}[-] {1}", LocalizationData.Instance.GetWord(85018), hero.FightPoint);

        // The row is marked as selected only when its userId equals the popup's shared selection,
        // so reused rows do not keep an old selection.
        bool isInvited = data.userId.Equals(BaseUIManager<PartyUIManager>.Instance.InvitePopup.selectedFriendId);
        inviteBtnObj.SetActive(!isInvited);
        cancelBtnObj.SetActive(isInvited);
        selectObj.SetActive(isInvited);
    }

    public void ReleaseCheck()
    {
        inviteBtnObj.SetActive(true);
        cancelBtnObj.SetActive(false);
        selectObj.SetActive(false);
    }

    public void ApplyCheck()
    {
        inviteBtnObj.SetActive(false);
        cancelBtnObj.SetActive(true);
        selectObj.SetActive(true);
    }

    public void InviteButtonClick()
    {
        // Clears every row first and then marks this one, so at most one visible row looks
        // selected.
        BaseUIManager<PartyUIManager>.Instance.InvitePopup.AllReleaseInvite();
        BaseUIManager<PartyUIManager>.Instance.InvitePopup.selectedFriendId = this.data.userId;
        this.ApplyCheck();
    }

    public void CancelButtonClick()
    {
        // -1 is the value OkButtonClick treats as "no friend chosen".
        BaseUIManager<PartyUIManager>.Instance.InvitePopup.selectedFriendId = -1;
        this.ReleaseCheck();
    }
}
