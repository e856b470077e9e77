/*
 * Transition styles, from a hard Cut at 0 to four directional wipes.
 */
namespace WellFired.Shared
{
	public enum TypeOfTransition
	{
		Cut,
		Dissolve,
		WipeLeft,
		WipeRight,
		WipeUp,
		WipeDown
	}
}
