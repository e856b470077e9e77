/// <summary>
/// Shape of a skill warning marker on the ground.
/// </summary>
public enum WarningType
{
	Circle,
	Rect,
}
