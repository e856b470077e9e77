/*
 * Shows two skill description panels for a hero or a pet and opens skill popups from them. Both
 * Invalidate overloads run Init first, which finds the children named 0 and 1. Only the hero
 * overload stores its hero in mHero, which the info and level-up handlers read, so those handlers
 * need a hero Invalidate to have run first.
 */
using UnityEngine;

public class HeroSkillSlot : MonoBehaviour
{
    bool init;
    bool isSkill1Show;
    bool isSkill2Show;

    SkillDesc[] skillDesc = new SkillDesc[2];

    void Init()
    {
        if (init)
            return;
        init = true;

        Transform t = transform;
        for (int i = 0; i < 2; i++)
        {
            skillDesc[i] = t.Find(i.ToString()).GetComponent<SkillDesc>();
            skillDesc[i].Init();
        }
    }

    Hero mHero;

    public void Invalidate(Hero hero)
    {
        Init();
        mHero = hero;

        SkillInfo info1 = SkillDataManager.Instance.GetSkill((int)hero.Data.firstSkill, (int)hero.skill1Level);
        SkillInfo info2 = SkillDataManager.Instance.GetSkill((int)hero.Data.secondSkill, (int)hero.skill2Level);

        skillDesc[0].Invalidate((int)hero.Data.firstSkill, info1.skillDescIndex, hero,
            (int)hero.skill1Level, false);
        skillDesc[1].Invalidate((int)hero.Data.secondSkill, info2.skillDescIndex, hero,
            (int)hero.skill2Level, false);
    }

    public void Invalidate(Pet pet)
    {
        Init();

        // A pet shows its active skill at level 1 in panel 0 and its passive skill word in panel
        // 1; mHero is left as it was.
        SkillInfo info1 = SkillDataManager.Instance.GetSkill((int) pet.Data.activeSkill, 1);
        skillDesc[0].Invalidate((int) pet.Data.activeSkill, info1.skillDescIndex, pet, false, 1);
        skillDesc[1].Invalidate((int)pet.Data.activeSkill, pet.Data.passiveSkillWord, pet, true, 1);
    }

    public void SkillMotion1()
    {
    }

    public void SkillMotion2()
    {
    }

    /// <summary>
    /// Takes the description index from the current skill level and passes that level to the popup.
    /// </summary>
    public void SKillInfoShow1()
    {
        SkillInfo info = SkillDataManager.Instance.GetSkill((int)mHero.Data.firstSkill, (int)mHero.skill1Level);
        PopupUIManager.Instance.skillInfoWindow.ShowUI((int)mHero.Data.firstSkill, info.skillDescIndex, mHero, (int)mHero.skill1Level, false);
    }

    public void SKillInfoShow2()
    {
        SkillInfo info = SkillDataManager.Instance.GetSkill((int)mHero.Data.secondSkill, (int)mHero.skill2Level);
        PopupUIManager.Instance.skillInfoWindow.ShowUI((int)mHero.Data.secondSkill, info.skillDescIndex, mHero, (int)mHero.skill2Level, false);
    }

    public void SkillInfoHide()
    {
        PopupUIManager.Instance.skillInfoWindow.HideUI();
    }

    public void SkillLevelUpButton(string name)
    {
        if (!GameManager.Instance.IsOpenContent(GameManager.ContentsType.UpgradeSkill, true))
            return;
        // The button's object name is a zero-based panel index, and adding one turns, for example,
        // "0" into skill 1 for the level-up window. The content check runs first, and a
        // non-numeric name makes int.Parse throw.
        int index = int.Parse(name) + 1;
        PopupUIManager.Instance.skillLevelUpWindow.ShowUI(mHero, index);
    }
}
