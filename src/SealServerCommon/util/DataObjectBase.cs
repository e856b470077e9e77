using Sfs2X.Entities.Data;

namespace SealServerCommon.util
{
    // A server data object that reads itself from, and writes itself to, an SFSObject.
    public abstract class DataObjectBase
    {
        public DataObjectBase() { }

        public DataObjectBase(ISFSObject obj)
        {
            Parse(obj);
        }

        public abstract ISFSObject ToSFSObject();

        public abstract void Parse(ISFSObject obj);
    }
}
