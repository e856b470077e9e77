/*
 * Compares a skill before and after training side by side and lets the player keep the old one or
 * take the new one. ShowWindow stores the hero and both skills, locks UI movement, registers its
 * close event with GameManager and draws both panels. Either button unlocks UI movement, passes
 * the chosen skill's index to the training window's ChangeSkill and closes the popup through
 * BackUI. Init must run before ShowWindow, because it caches the localizer and widgets;
 * TrainingUIManager.Init calls it.
 */
using UnityEngine;

public class TrainingResultPopup : MonoBehaviour
{
    private LocalizeHelper localHelper;
    private UITexture beforeIconTex;
    private UILabel beforeNameLab;
    private UILabel beforeDescLab;
    private UITexture afterIconTex;
    private UILabel afterNameLab;
    private UILabel afterDescLab;

    private SkillInfo beforeSkill;
    private SkillInfo afterSkill;
    private Hero selectedHero;

    public void Init()
    {
        this.localHelper = this.GetComponent<LocalizeHelper>();
        Transform t = this.transform;
        this.beforeIconTex = t.Find("Window/Before/Skill/Icon").GetComponent<UITexture>();
        this.beforeNameLab = t.Find("Window/Before/Skill/Name").GetComponent<UILabel>();
        this.beforeDescLab = t.Find("Window/Before/Skill/Desc").GetComponent<UILabel>();
        this.afterIconTex = t.Find("Window/After/Skill/Icon").GetComponent<UITexture>();
        this.afterNameLab = t.Find("Window/After/Skill/Name").GetComponent<UILabel>();
        this.afterDescLab = t.Find("Window/After/Skill/Desc").GetComponent<UILabel>();
    }

    public void ShowWindow(Hero selectedHero, SkillInfo beforeSkill, SkillInfo afterSkill)
    {
        // uiMoveLock stays true until one of the two buttons clears it.
        NonCreateSingleton<GameManager>.Instance.uiMoveLock = true;
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);
        this.localHelper.Localize();

        this.selectedHero = selectedHero;
        this.beforeSkill = beforeSkill;
        this.afterSkill = afterSkill;
        this.gameObject.SetActive(true);
        this.RenewWindow();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void RenewWindow()
    {
        this.Invalidate();
    }

    /// <summary>
    /// Both panels build their descriptions for the same selected hero, each from its own skill's
    /// description index.
    /// </summary>
    private void Invalidate()
    {
        SkillWord sw = LocalizationData.Instance.GetSkillWord(this.beforeSkill.skillDescIndex);
        this.beforeIconTex.ItemIcon(this.beforeSkill.Icon);
        this.beforeNameLab.text = sw.Title;
        this.beforeDescLab.text = sw.GetInfo(this.selectedHero, this.beforeSkill);

        sw = LocalizationData.Instance.GetSkillWord(this.afterSkill.skillDescIndex);
        this.afterIconTex.ItemIcon(this.afterSkill.Icon);
        this.afterNameLab.text = sw.Title;
        this.afterDescLab.text = sw.GetInfo(this.selectedHero, this.afterSkill);
    }

    private void CloseEvent()
    {
        this.HideWindow();
    }

    /// <summary>
    /// Keeps the pre-training skill by sending its index to the training window.
    /// </summary>
    public void KeepButtonClick(bool back = false)
    {
        NonCreateSingleton<GameManager>.Instance.uiMoveLock = false;
        BaseUIManager<TrainingUIManager>.Instance.trainingWindow.ChangeSkill(this.beforeSkill.index);
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    public void ChangeButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.uiMoveLock = false;
        BaseUIManager<TrainingUIManager>.Instance.trainingWindow.ChangeSkill(this.afterSkill.index);
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }
}
