// Replacement for the SmartFoxServer 2X client's Sfs2X.Core.SFSEvent: the names of the events SmartFox delivers; they are also the frame types the server sends.
using System.Collections;

namespace Sfs2X.Core
{
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string EXTENSION_RESPONSE = "extensionResponse";

        public SFSEvent(string type, IDictionary args) : base(type, args)
        {
        }
    }
}
