/*
 * Promise lifecycle states; Pending is 0, which is the default value.
 */
namespace WellFired.Promise
{
  public enum PromiseState
  {
    Pending,
    Rejected,
    Resolved
  }
}
