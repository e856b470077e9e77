/*
 * Spline curve kinds valued 0 to 3, with StraightLine as the default.
 */
namespace WellFired
{
  public enum SplineType
  {
    StraightLine, 
    QuadraticBezier, 
    CubicBezier, 
    CatmullRom
  }
}
