/*
 * Ways a spline follower sets its orientation, with ManualOrientation as 0.
 */
namespace WellFired
{
  public enum SplineOrientationMode
  {
    ManualOrientation,
    LookAtTransform,
    LookAhead
  }
}
