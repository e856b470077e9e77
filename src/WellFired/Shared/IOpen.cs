/*
 * Abstracts opening a folder so that the given file is displayed.
 */
namespace WellFired.Shared
{
  public interface IOpen
  {
    void OpenFolderToDisplayFile(string filePath);
  }
}
