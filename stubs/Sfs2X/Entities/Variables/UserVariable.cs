// Replacement for the SmartFoxServer 2X client's Sfs2X.Entities.Variables namespace: 7 files of the game import it and use nothing from it; this type only makes the namespace exist.
namespace Sfs2X.Entities.Variables
{
    public interface UserVariable
    {
    }
}
