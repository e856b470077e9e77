/*
 * Reports, through IsContextSetupComplete, whether a context has finished its setup.
 */
namespace WellFired.Initialization
{
  public interface IInitializationContext
  {
    bool IsContextSetupComplete();
  }
}
