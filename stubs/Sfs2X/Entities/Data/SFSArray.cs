// Replacement for the SmartFoxServer 2X client's Sfs2X.Entities.Data.SFSArray: elements keep the type they were added with, and a getter of another type throws InvalidCastException.
using System.Collections.Generic;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        internal readonly List<object> items = new List<object>();

        public int Count
        {
            get { return items.Count; }
        }

        public int Size()
        {
            return items.Count;
        }

        public int GetInt(int index) { return (int)items[index]; }
        public ByteArray GetByteArray(int index) { return (ByteArray)items[index]; }
        public short[] GetShortArray(int index) { return (short[])items[index]; }
        public ISFSObject GetSFSObject(int index) { return (ISFSObject)items[index]; }

        public void AddByteArray(ByteArray val) { items.Add(val); }
        public void AddShortArray(short[] val) { items.Add(val); }
        public void AddSFSObject(ISFSObject val) { items.Add(val); }
    }
}
