/*
 * Anything advanced through a single parameterless Update call.
 */
namespace WellFired.Shared.StateMachine
{
  public interface IUpdateable
  {
    void Update();
  }
}
