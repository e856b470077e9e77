// Replacement for the SmartFoxServer 2X client's Sfs2X.Entities.Room: the type of SmartFox.LastJoinedRoom; the game joins no room, so none is ever made.
namespace Sfs2X.Entities
{
    public class Room
    {
    }
}
