/*
 * UI depth layers Front, Middle and Back, valued 0 to 2.
 */
namespace WellFired
{
  public enum UILayer
  {
    Front,
    Middle,
    Back
  }
}
