using System;
using Script.Data.DNData;

public class AttackSkillInfo : SkillInfo
{
    public float curseDamage;
    public float absorbHp;
    public int debuffIndex;
    public int nextSkillIndex;
    public int repeatCount;
    public float[] repeatInterval;

    public AttackSkillInfo(SkillData data) : base(data)
    {
        curseDamage = data.curse_damage.IntToPermil();
        absorbHp = data.absorb_hp.ShortToPermil();
        debuffIndex = data.debuff_id;
        nextSkillIndex = data.next_effect_id;
        repeatCount = data.repeat_count;
        // Hit times counted from the first one, '#'-separated like the other list columns.
        string[] times = data.repeat_interval.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        // An empty column gives an empty array, and RemoveEmptyEntries drops stray separators, so
        // "100##200" yields two times. A non-integer entry throws.
        repeatInterval = new float[times.Length];
        for (int i = 0; i < times.Length; i++)
            repeatInterval[i] = int.Parse(times[i]).IntToPermil();
    }
}
