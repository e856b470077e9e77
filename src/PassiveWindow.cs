/*
 * Lets the player settle a hero's extra passive skill after training. Slot 0 shows the current
 * passive and slot 1 the newly offered one. With no current passive only Confirm is shown;
 * otherwise Change and Keep are offered. Each button sends SelectTraniningPassiveSkill with the
 * hero's network id and a skill index. On success the window resets the hero's adventure type,
 * closes itself through BackUI and reopens the training info window in its completed layout.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class PassiveWindow : MonoBehaviour
{
    private SkillInfoSlot[] skillInfoSlot = new SkillInfoSlot[2];
    private Hero mHero = null;
    private GameObject changeButtonObj = null;
    private GameObject keepButtonObj = null;
    private GameObject confirmButtonObj = null;
    /// <summary>
    /// The offered skill from ShowWindow, kept so Confirm and Change can send it.
    /// </summary>
    private int addSkillIndex = 0;
    private LocalizeHelper localHelper = null;

    private bool isInit = false;
    private void Init()
    {
        if (this.isInit)
            return;
        this.isInit = true;

        Transform t = this.transform;
        for (int i = 0; i < 2; ++i)
            this.skillInfoSlot[i] = t.Find(string.Format("Skill{0}", i)).GetComponent<SkillInfoSlot>();

        this.changeButtonObj = t.Find("Buttons/ChangeButton").gameObject;
        this.keepButtonObj = t.Find("Buttons/KeepButton").gameObject;
        this.confirmButtonObj = t.Find("Buttons/ConfirmButton").gameObject;

        this.localHelper = this.GetComponent<LocalizeHelper>();
        // Localization runs only once, on the first Init.
        this.localHelper.Localize();
    }

    public void ShowWindow(Hero h, int skillIndex)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        this.Init();
        // Registers CloseEvent so GameManager's BackUI can hide this window later.
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);

        this.mHero = h;
        this.addSkillIndex = skillIndex;
        // An addPassiveSkill of 0 is shown as an empty passive, so there is nothing to keep and
        // only Confirm is offered.
        if (h.addPassiveSkill == 0)
        {
            this.changeButtonObj.SetActive(false);
            this.keepButtonObj.SetActive(false);
            this.confirmButtonObj.SetActive(true);
        }
        else
        {
            this.changeButtonObj.SetActive(true);
            this.keepButtonObj.SetActive(true);
            this.confirmButtonObj.SetActive(false);
        }

        this.skillInfoSlot[0].Invalidate(h.addPassiveSkill);
        this.skillInfoSlot[1].Invalidate(skillIndex);

        this.gameObject.SetActive(true);
    }

    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    private void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }

    public void ConfirmButton()
    {
        SFSObject sfs = SFSObject.NewInstance();
        // Key "1" is the hero's network id cast to int; key "2" is the skill index to apply.
        sfs.PutInt("1", (int)this.mHero.NetID);
        sfs.PutInt("2", this.addSkillIndex);
        Protocol.SelectTraniningPassiveSkill.Send(sfs,
            (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    // Local hero data changes only after the server accepts. A failure just passes
                    // the code and result to GetSeverErrorToString.
                    this.mHero.addPassiveSkill = this.addSkillIndex;
                    this.mHero.adventureType = AdventureType.None;

                    NonCreateSingleton<GameManager>.Instance.BackUI();
                    BaseUIManager<PopupUIManager>.Instance.trainingInfoWindow.ShowWindow(this.mHero, 0, true);
                }
                else
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
            });
    }

    /// <summary>
    /// Sends the same request with the same success handling as ConfirmButton; only the button it
    /// is wired to differs.
    /// </summary>
    public void ChangeButton()
    {
        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutInt("1", (int)this.mHero.NetID);
        sfs.PutInt("2", this.addSkillIndex);
        Protocol.SelectTraniningPassiveSkill.Send(sfs,
            (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    this.mHero.addPassiveSkill = this.addSkillIndex;
                    this.mHero.adventureType = AdventureType.None;

                    NonCreateSingleton<GameManager>.Instance.BackUI();
                    BaseUIManager<PopupUIManager>.Instance.trainingInfoWindow.ShowWindow(this.mHero, 0, true);
                }
                else
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
            });
    }

    public void KeepButton()
    {
        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutInt("1", (int)this.mHero.NetID);
        // Resends the hero's current passive, so addPassiveSkill stays unchanged locally and only
        // the adventure type is cleared.
        sfs.PutInt("2", this.mHero.addPassiveSkill);
        Protocol.SelectTraniningPassiveSkill.Send(sfs,
            (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    this.mHero.adventureType = AdventureType.None;

                    NonCreateSingleton<GameManager>.Instance.BackUI();
                    BaseUIManager<PopupUIManager>.Instance.trainingInfoWindow.ShowWindow(this.mHero, 0, true);
                }
                else
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
            });
    }
}
