/// <summary>
/// Holds one global buff: its skill type, its power and an icon index.
/// </summary>
public class GlobalBuffInfo {
	public BuffSkillType type;
	public float power;
	public int iconIndex;
}
