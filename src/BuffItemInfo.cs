using Script.Data.Enum;

public class BuffItemInfo
{
    public class Buff
    {
        public E_RepuType buffType;
        public E_StatType buffStatType;
        public float buffValue;
    }

    /// <summary>
    /// Created with each info, so the loader can fill buff directly.
    /// </summary>
    public Buff buff = new Buff();
}
