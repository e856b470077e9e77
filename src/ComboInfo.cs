public class ComboInfo
{
    public int id;
    /// <summary>
    /// Both arrays are filled from one row; nothing makes their lengths match.
    /// </summary>
    public int[] inputs;
    public float[] speeds;
}
