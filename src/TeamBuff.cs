using Script.Data.Enum;

public class TeamBuff
{
    public int id;
    public int teamType;
    public int[] needId;
    public E_StatType buffType;
    public int buffValue;
    public int buffLevel;

    public float curBuffValue
    {
        // Level 1 gives the base permil value and each further level adds one TeambuffLevelUp step
        // of it; with a step of 0.1, level 3 gives base × 1.2.
        get { return buffValue.IntToPermil() * (1f + (buffLevel - 1) * CalcParamType.TeambuffLevelUp.GetFloat()); }
    }

    public int upgradePrice01
    {
        get { return CalcParamType.TeambuffLevelMaterial.GetInt() * buffLevel; }
    }

    public int upgradePrice02
    {
        get { return CalcParamType.TeambuffLevelPrice.GetInt() * buffLevel; }
    }

    /// <summary>
    /// A shallow copy: the copy shares the same needId array.
    /// </summary>
    public TeamBuff DeepCopy()
    {
        return (TeamBuff)MemberwiseClone();
    }
}
