/*
 * Abstracts the check for whether a file exists at a given path.
 */
namespace WellFired.Shared
{
	public interface IIOHelper
	{
		bool FileExists(string file);
	}
}
