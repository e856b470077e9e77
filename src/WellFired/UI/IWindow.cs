/*
 * A window that can be closed through CloseWindow.
 */
namespace WellFired.UI
{
  public interface IWindow
  {
    void CloseWindow();
  }
}
