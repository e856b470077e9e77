using Script.Data.DNData;

/// <summary>
/// Adds nothing to SkillInfo; the type alone marks a skill passive.
/// </summary>
public class PassiveSkillInfo : SkillInfo
{
    public PassiveSkillInfo(SkillData data) : base(data)
    {
    }
}
