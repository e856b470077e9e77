using Script.Data.DNData;

/// <summary>
/// Adds nothing to SkillInfo; all data comes from the base constructor.
/// </summary>
public class AssistSkillInfo : SkillInfo
{
    public AssistSkillInfo(SkillData data) : base(data)
    {
    }
}
