using Script.Data.Enum;

/// <summary>
/// Four parallel slots: options[i], values[i] and buffElement[i] belong to the same slot.
/// </summary>
public class SetOptionInfoData
{
    public int id;
    public E_StatType[] options = new E_StatType[4];
    public float[] values = new float[4];
    public E_ElementType[] buffElement = new E_ElementType[4];
}
