using System;
using Sfs2X.Entities.Data;
using SealServerCommon.util;

namespace ServerDefine
{
    // Where the chosen game server is, as the auth server answers LoginServerInfo. The server sends
    // it; the client never does.
    public class LogingInfoData : DataObjectBase
    {
        public string ip;
        public int port;
        public int updateKey;
        public int zoneIndex;
        public AppVersionStatus status;

        public LogingInfoData(ISFSObject obj) : base(obj) { }

        public override ISFSObject ToSFSObject()
        {
            throw new NotSupportedException();
        }

        public override void Parse(ISFSObject obj)
        {
            ip = obj.GetUtfString("1");
            port = obj.GetInt("2");
            updateKey = obj.GetInt("3");
            zoneIndex = obj.GetInt("4");
            status = (AppVersionStatus)obj.GetByte("5");
        }
    }
}
