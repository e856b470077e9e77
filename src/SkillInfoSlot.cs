/*
 * Shows one skill's icon, its name with cooldown and its description, or fixed placeholder texts
 * when the id is 0.
 */
using UnityEngine;

public class SkillInfoSlot : MonoBehaviour
{
    private UITexture iconTex;
    private UILabel nameLab;
    private UILabel infoLab;

    private bool init = false;

    private void Init()
    {
        if (this.init)
            return;
        this.init = true;

        this.iconTex = this.transform.GetComponent<UITexture>();
        this.nameLab = this.transform.Find("Name").GetComponent<UILabel>();
        this.infoLab = this.transform.Find("Info").GetComponent<UILabel>();

    }

    public void Invalidate(int skillId)
    {
        this.Init();

        // Id 0 clears the icon and shows the placeholder name and info texts instead of looking up
        // a skill.
        if (skillId == 0)
        {
            this.iconTex.mainTexture = null;
            this.nameLab.text = "추가 패시브";
            this.infoLab.text = "보유한 패시브가 없습니다.";
        }
        else
        {
            // Level 1 data is used. With a cooldown of 5, the name reads as the title, then " (5",
            // the localized seconds word and ")". The description is built for a new Hero object.
            SkillInfo si = SkillDataManager.Instance.GetSkill(skillId, 1);

            this.iconTex.ItemIcon(si.Icon);
            SkillWord sw = LocalizationData.Instance.GetSkillWord(si.skillDescIndex);
            this.nameLab.text = string.Format("{0} ({1}{2})", sw.Title, si.cooltime, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));
            this.infoLab.text = sw.GetInfo(new Hero(), si);
        }
    }
}
