// Replacement for the SmartFoxServer 2X client's request base: a request is one message to the server, {"t": type, "p": its parameters}.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public abstract class BaseRequest
    {
        internal readonly SFSObject Message = new SFSObject();

        protected BaseRequest(string type, SFSObject parameters)
        {
            Message.PutUtfString("t", type);
            Message.PutSFSObject("p", parameters);
        }
    }
}
