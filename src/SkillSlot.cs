/*
 * Shows one skill in a slot. Init caches the icon on this object plus the optional children picked
 * by the inspector flags. The Invalidate methods then fill name, description, level and the
 * level-up effect. The plain Invalidate treats skill id 0 as an empty slot and shows localized
 * placeholder words that differ for fixed and non-fixed slots; any other id shows the level-1
 * skill. The two active variants show an explicit level.
 */
using UnityEngine;


public class SkillSlot : MonoBehaviour
{
    public bool isRock;
    public bool isLevel;
    public bool haveLevelUpEffect;

    #region Link 
    UITexture iconTex;
    UILabel nameLab;
    UILabel descLab;
    UnityEngine.GameObject rockObj;
    UILabel levelLab;
    UnityEngine.GameObject levelUpEffectObj;

    bool init;
    #endregion

    /// <summary>
    /// Info is optional by presence, while Rock, Level and LevelUpEffect are looked up only when
    /// their flags are set; unset fields stay null.
    /// </summary>
    void Init()
    {
        if (init)
            return;

        init = true;

        Transform tr = transform;

        iconTex = tr.GetComponent<UITexture>();
        nameLab = tr.Find("Name").GetComponent<UILabel>();

        if (tr.Find("Info") != null)
            descLab = tr.Find("Info").GetComponent<UILabel>();

        if (isRock)
            rockObj = tr.Find("Rock").gameObject;

        if (isLevel)
            levelLab = tr.Find("Level").GetComponent<UILabel>();

        if (haveLevelUpEffect)
            levelUpEffectObj = tr.Find("LevelUpEffect").gameObject;
    }

    public void Invalidate(bool isRock, int skillId, int skillWordId, Hero hero, bool isFix = true)
    {
        Init();

        // The parameter shadows the field of the same name: the field decides whether Rock was
        // looked up, and the parameter decides whether it is shown.
        this.rockObj.SetActive(isRock);

        // Id 0 clears the icon and shows placeholder words; only the non-fixed branch also blanks
        // the level label.
        if (skillId == 0)
        {
            if (isFix)
            {
                iconTex.mainTexture = null;
                nameLab.text = LocalizationData.Instance.GetWord(110017);
                if (descLab != null)
                    descLab.text = LocalizationData.Instance.GetWord(110019);
            }
            else
            {
                iconTex.mainTexture = null;
                nameLab.text = LocalizationData.Instance.GetWord(110018);
                if (descLab != null)
                    descLab.text = LocalizationData.Instance.GetWord(110020);

                if (isLevel)
                    levelLab.text = string.Empty;
            }

            return;
        }

        // Level 1 is always used here, so the icon and description come from the base level.
        SkillInfo skill = SkillDataManager.Instance.GetSkill(skillId, 1);
        iconTex.ItemIcon(skill.Icon);
        
        SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillWordId);
        nameLab.text = skillWord.Title;
        if (descLab != null)
            descLab.text = skillWord.GetInfo(hero, skill);
    }

    public void InvalidateByActive(int skillId, int skillWordId, Hero hero, int level, bool playEffect)
    {
        Init();
        
        SkillInfo skill = SkillDataManager.Instance.GetSkill(skillId, level);
        iconTex.ItemIcon(skill.Icon);
        
        SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillWordId);
        nameLab.text = skillWord.Title;
        
        // The level label uses the compact form, e.g. "Lv4" for level 4, without a dot.
        levelLab.text = string.Format("Lv{0}", level);

        // The effect is only switched on here; this class never turns it off again.
        if (haveLevelUpEffect && playEffect)
            levelUpEffectObj.SetActive(true);
    }

    public void InvalidateByActiveDesc(int skillId, int skillWordId, Hero hero, int level, bool playEffect)
    {
        Init();

        SkillInfo skill = SkillDataManager.Instance.GetSkill(skillId, level);
        iconTex.ItemIcon(skill.Icon);

        SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillWordId);
        // For title X, cooltime 5 and level 2, the name reads "X (5<sec word>) Lv.2", while the
        // level label below shows "Lv2".
        nameLab.text = string.Format("{0} ({1}{2}) Lv.{3}", skillWord.Title, skill.cooltime,
            LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC), level);
        if (descLab != null)
            descLab.text = skillWord.GetInfo(hero, skill);

        levelLab.text = string.Format("Lv{0}", level);

        if (haveLevelUpEffect && playEffect)
            levelUpEffectObj.SetActive(true);
    }
}
