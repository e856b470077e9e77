/*
 * Defines a fixed set of data unit kinds as EnumBaseType instances, each keyed by a byte and
 * carrying a text description, and lets callers list them or look one up by key.
 */
using EnhancedEnum;
using System.Collections.ObjectModel;

public class DataUnit : EnumBaseType<DataUnit, byte, string>
{
    public static readonly DataUnit INTEGER = new DataUnit(1, "정수");
    public static readonly DataUnit PERMILLE = new DataUnit(2, "천분율");
    public static readonly DataUnit BOOLEAN = new DataUnit(3, "BOOL");
    public static readonly DataUnit STRING = new DataUnit(4, "문자열");
    public static readonly DataUnit LONG = new DataUnit(5, "큰정수");

    public DataUnit(byte key, string desc) : base(key, desc)
    {
    }
    
    public static ReadOnlyCollection<DataUnit> GetValues()
    {
        return EnumBaseType<DataUnit, byte, string>.GetBaseValues();
    }
    
    public static DataUnit GetByKey(byte key)
    {
        return EnumBaseType<DataUnit, byte, string>.GetBaseByKey(key);
    }

    /// <summary>
    /// PERMILLE counts as integer as well, so both key 1 and key 2 give true.
    /// </summary>
    public bool IsInteger
    {
        get { return this == INTEGER || this == PERMILLE; }
    }

    public bool IsLong
    {
        get { return this == LONG; }
    }
}
