// Replacement for the SmartFoxServer 2X client's Sfs2X.Requests.ExtensionRequest: a command to the server extension; null parameters are sent as an empty object. The client joins no room and has no UDP link, so room and useUDP change nothing.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class ExtensionRequest : BaseRequest
    {
        public const string TYPE = "extension";

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room, bool useUDP)
            : base(TYPE, Build(extCmd, parameters))
        {
        }

        private static SFSObject Build(string extCmd, ISFSObject parameters)
        {
            SFSObject p = new SFSObject();
            p.PutUtfString("cmd", extCmd);
            p.PutSFSObject("params", parameters ?? new SFSObject());
            return p;
        }
    }
}
