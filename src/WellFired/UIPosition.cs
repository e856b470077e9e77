/*
 * Screen anchor positions: Center is 0, and the four corners follow as 1 to 4.
 */
namespace WellFired
{
  public enum UIPosition
  {
    Center,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
  }
}
