// Replacement for the SmartFoxServer 2X client's Sfs2X.Entities.Data.ISFSArray: the indexed container of typed values.
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        int Count { get; }

        int GetInt(int index);
        ByteArray GetByteArray(int index);
        short[] GetShortArray(int index);
        ISFSObject GetSFSObject(int index);

        void AddByteArray(ByteArray val);
        void AddShortArray(short[] val);
        void AddSFSObject(ISFSObject val);
    }
}
