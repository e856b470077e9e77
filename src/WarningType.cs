// Shape of a skill warning marker on the ground.
public enum WarningType
{
	Circle,
	Rect,
}
