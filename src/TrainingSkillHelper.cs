/*
 * Fills one list row with a skill's icon, title and description. The description is built for the
 * user's leader hero.
 */
using UnityEngine;
using UI.Helper;

public class TrainingSkillHelper : MonoBehaviour
{
    private UITexture iconTex;
    private UILabel nameLab;
    private UILabel descLab;

    private bool init = false;
    private SkillInfo data;

    private void Init()
    {
        if (init)
            return;
        this.init = true;

        Transform t = transform;
        this.iconTex = t.Find("Icon").GetComponent<UITexture>();
        this.nameLab = t.Find("Name").GetComponent<UILabel>();
        this.descLab = t.Find("Desc").GetComponent<UILabel>();
    }

    /// <summary>
    /// Init runs lazily here, so a row can be filled as soon as the list view hands it out.
    /// </summary>
    public void RenewSlot(SkillInfo si)
    {
        this.Init();
        this.data = si;
        this.Invalidate();
    }

    private void Invalidate()
    {
        SkillWord sw = LocalizationData.Instance.GetSkillWord(this.data.skillDescIndex);
        this.iconTex.ItemIcon(this.data.Icon);
        this.nameLab.text = sw.Title;
        this.descLab.text = sw.GetInfo(HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID), this.data);
    }
}
