/*
 * Fills a skill description widget from skill data: the icon is this object's texture, with Name
 * and Info labels beneath it. One overload serves a hero at a given level and one serves a pet.
 * Neither Invalidate calls Init, so Init must run first, because it is the only place the widget
 * fields are assigned.
 */
using UnityEngine;


public class SkillDesc : MonoBehaviour
{
    public bool isLevel;
    #region Link
    UITexture iconTex;
    UILabel nameLab;
    UILabel infoLab;
    UILabel levelLab;
    #endregion

    /// <summary>
    /// Level is looked up only when isLevel is set; the hero overload writes levelLab, so it
    /// expects isLevel to be set before Init runs.
    /// </summary>
    public void Init()
    {
        Transform tr = transform;

        iconTex = tr.GetComponent<UITexture>();
        nameLab = tr.Find("Name").GetComponent<UILabel>();
        infoLab = tr.Find("Info").GetComponent<UILabel>();

        if (isLevel)
            levelLab = tr.Find("Level").GetComponent<UILabel>();
    }

    public void Invalidate(int skillId, int skillWordId, Hero hero, int level, bool isPassive = false)
    {
        SkillInfo skill = SkillDataManager.Instance.GetSkill(skillId, level);
        iconTex.ItemIcon(skill.Icon);

        SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillWordId);
        // isPassive comes from the caller rather than from the skill's type; only non-passive
        // titles get the cooldown suffix.
        if (isPassive)  
            nameLab.text = skillWord.Title;
        else
            nameLab.text = string.Format(skillWord.Title + " ({0}{1})", skill.cooltime, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));

        infoLab.text = skillWord.GetInfo(hero, skill);

        levelLab.text = string.Format("Lv.{0}", level);
    }

    public void Invalidate(int skillId, int skillWordId, Pet pet, bool isPassive = false, int skillLevel = 1)
    {
        // Unlike the hero overload, this takes the skill from skillDic by id and sets skillLevel
        // on it directly; the id must be a key of skillDic.
        SkillInfo skill = SkillDataManager.Instance.skillDic[skillId];
        skill.skillLevel = skillLevel;
        iconTex.ItemIcon(skill.Icon);

        SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillWordId);
        if (isPassive)
            nameLab.text = skillWord.Title;
        else
            nameLab.text = string.Format(skillWord.Title + " ({0}{1})", skill.cooltime, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));

        // The description is wrapped in an NGUI colour tag, [RRGGBBAA] ... [-], so the pet text
        // renders in a fixed tint.
        infoLab.text = string.Format("[E5CFB8FF]{0}[-]", skillWord.GetInfo(pet, skill));
    }
}
