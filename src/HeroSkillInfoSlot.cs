using UnityEngine;

/// <summary>
/// <para>Script Name : HeroSkillInfoSlot.cs</para>
/// <para>Created At : 2017. 09. 25.</para>
/// <para>Desc : 바뀐 UI에서 영웅 정보를 보여주는 슬롯 중 스킬 창을 표시하기 위한 클래스</para>
/// </summary>
public class HeroSkillInfoSlot : MonoBehaviour
{
    public bool isGuideBook;

    HeroSkillSlot activeSkillSlot;
    PassiveSkillSlot passiveSkillSlot;

    bool _init;

    /// <summary>
    /// The guide book layout places the skill slots under "Skill/"; otherwise they sit directly
    /// under this object.
    /// </summary>
    void Init()
    {
        if (_init)
            return;

        _init = true;

        Transform tr = transform;
        if (isGuideBook)
        {
            activeSkillSlot = tr.Find("Skill/ActiveSkill").GetComponent<HeroSkillSlot>();
            passiveSkillSlot = tr.Find("Skill/PassiveSkill").GetComponent<PassiveSkillSlot>();
        }
        else
        {
            activeSkillSlot = tr.Find("ActiveSkill").GetComponent<HeroSkillSlot>();
            passiveSkillSlot = tr.Find("PassiveSkill").GetComponent<PassiveSkillSlot>();
        }
    }

    public void Invalidate(Hero mHero)
    {
        Init();

        activeSkillSlot.Invalidate(mHero);
        passiveSkillSlot.Invalidate(mHero);
    }
}
