// Replacement for the SmartFoxServer 2X client's Sfs2X.Requests.LoginRequest: logs the user into a zone; the server answers with a LOGIN or LOGIN_ERROR event.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class LoginRequest : BaseRequest
    {
        public const string TYPE = "login";

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
            : base(TYPE, Build(userName, password, zoneName, parameters))
        {
        }

        private static SFSObject Build(string userName, string password, string zoneName, ISFSObject parameters)
        {
            SFSObject p = new SFSObject();
            p.PutUtfString("userName", userName);
            p.PutUtfString("password", password);
            p.PutUtfString("zoneName", zoneName);
            p.PutSFSObject("params", parameters ?? new SFSObject());
            return p;
        }
    }
}
