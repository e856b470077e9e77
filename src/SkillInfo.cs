using Script.Data.DNData;
using Script.Data.Enum;
using UnityEngine;

/// <summary>
/// One skill row converted for play; Create picks the subclass from skill_type.
/// </summary>
public class SkillInfo
{
    public int index;
    public string prefabName;
    public string Icon;
    public int skillDescIndex;
    public SkillType skillType;
    public AttackSkillType attackSkillType;
    public AssistSkillType assistSkillType;
    public AssistTargetType assistTargetType;
    public RushType rushType;
    public RepeatType repeatType;
    public E_StatType buffType;
    public E_ElementType buffElement;
    public DebuffType debuffType;
    public float range;
    public float speed;
    public float damage;
    public float aggroPoint;
    public float cooltime;
    public float colliderDelay;
    public float effectDelay;
    public float duration;
    public float holdTime;
    public float rushDuration;
    public float buffDuration;
    public int cameraEffect;
    public Vector3 colliderPos;
    public Vector3 colliderSize;
    public bool onChild;
    public bool isSkill;
    public bool isChain;
    /// <summary>
    /// Starts at 1 so that LevelRate is 1 until a level is set.
    /// </summary>
    public int skillLevel = 1;

    public SkillInfo(SkillData data)
    {
        index = data.id;
        // Prefab and icon ids are kept as strings.
        prefabName = data.prefab_id.ToString();
        Icon = data.icon_id.ToString();
        skillDescIndex = data.skill_desc_text_id;
        skillType = (SkillType)data.skill_type;
        attackSkillType = (AttackSkillType)data.attack_skill_type;
        assistSkillType = (AssistSkillType)data.assist_skill_type;
        assistTargetType = (AssistTargetType)data.assist_target_type;
        rushType = (RushType)data.rush_type;
        // is_repeat is read as a RepeatType value, not as a flag.
        repeatType = (RepeatType)data.is_repeat;
        buffType = (E_StatType)data.buff_type;
        buffElement = (E_ElementType)data.buff_attribute;
        debuffType = (DebuffType)data.debuff_type;
        // The table keeps every measure in thousandths.
        range = data.attack_range.IntToPermil();
        speed = data.speed.IntToPermil();
        damage = data.damage.IntToPermil();
        aggroPoint = data.aggro_point.IntToPermil();
        cooltime = data.cool_time.IntToPermil();
        colliderDelay = data.collider_delay.IntToPermil();
        effectDelay = data.effect_delay.IntToPermil();
        duration = data.duration.IntToPermil();
        holdTime = data.hold_time.IntToPermil();
        rushDuration = data.rush_duration.IntToPermil();
        buffDuration = data.buff_duration.IntToPermil();
        cameraEffect = data.camera_effect;
        // The table's y goes to world z; world y is fixed at 0 for the position and at 1 for the
        // size.
        colliderPos = new Vector3(data.collider_pos_x.IntToPermil(), 0f, data.collider_pos_y.IntToPermil());
        colliderSize = new Vector3(data.collider_size_x.IntToPermil(), 1f, data.collider_size_y.IntToPermil());
        isSkill = data.is_skill.ToBool();
        isChain = data.is_sub_chain.ToBool();
    }

    public static SkillInfo Create(SkillData data)
    {
        // Any skill_type other than Assist or Passive, unknown values included, becomes an
        // AttackSkillInfo.
        switch ((SkillType)data.skill_type)
        {
            case SkillType.Assist:
                return new AssistSkillInfo(data);
            case SkillType.Passive:
                return new PassiveSkillInfo(data);
            default:
                return new AttackSkillInfo(data);
        }
    }

    // Each level above 1 adds HeroSkillLevelUp (thousandths) of the base value.
    float LevelRate
    {
        // For example, at a rate of 0.1, level 3 gives 1 + 2 × 0.1 = 1.2, and level 1 always gives
        // 1.
        get { return 1f + (skillLevel - 1) * CalcParamType.HeroSkillLevelUp.GetFloat(); }
    }

    /// <summary>
    /// The collider position as read, with no level scaling.
    /// </summary>
    public Vector3 offset
    {
        get { return colliderPos; }
    }

    /// <summary>
    /// Only damage and buffDuration scale with level.
    /// </summary>
    public float curDamage
    {
        get { return damage * LevelRate; }
    }

    public float curBuffDuration
    {
        get { return buffDuration * LevelRate; }
    }
}
