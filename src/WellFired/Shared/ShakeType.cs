/*
 * Shake modes, where Both covers position and rotation and None is 0.
 */
namespace WellFired.Shared
{
	public enum ShakeType
	{
		None,
		Position,
		Rotation,
		Both
	}
}
