// Replacement for the SmartFoxServer 2X client's Sfs2X.Entities.Data.SFSObject: values keep the type they were put with, and a getter of another type throws (InvalidCastException; NullReferenceException for an absent key read as a number).
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance()
        {
            return new SFSObject();
        }

        private object Get(string key)
        {
            object val;
            data.TryGetValue(key, out val);
            return val;
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        public bool IsNull(string key)
        {
            return Get(key) == null;
        }

        public int Size()
        {
            return data.Count;
        }

        public string GetDump()
        {
            return GetDump(true);
        }

        public string GetDump(bool format)
        {
            StringBuilder sb = new StringBuilder();
            Dump(sb, this, format, 0);
            return sb.ToString();
        }

        public bool GetBool(string key) { return (bool)Get(key); }
        public byte GetByte(string key) { return (byte)Get(key); }
        public short GetShort(string key) { return (short)Get(key); }
        public int GetInt(string key) { return (int)Get(key); }
        public long GetLong(string key) { return (long)Get(key); }
        public float GetFloat(string key) { return (float)Get(key); }
        public double GetDouble(string key) { return (double)Get(key); }
        public string GetUtfString(string key) { return (string)Get(key); }
        public ByteArray GetByteArray(string key) { return (ByteArray)Get(key); }
        public short[] GetShortArray(string key) { return (short[])Get(key); }
        public int[] GetIntArray(string key) { return (int[])Get(key); }
        public ISFSObject GetSFSObject(string key) { return (ISFSObject)Get(key); }
        public ISFSArray GetSFSArray(string key) { return (ISFSArray)Get(key); }

        public void PutBool(string key, bool val) { data[key] = val; }
        public void PutByte(string key, byte val) { data[key] = val; }
        public void PutShort(string key, short val) { data[key] = val; }
        public void PutInt(string key, int val) { data[key] = val; }
        public void PutLong(string key, long val) { data[key] = val; }
        public void PutFloat(string key, float val) { data[key] = val; }
        public void PutDouble(string key, double val) { data[key] = val; }
        public void PutUtfString(string key, string val) { data[key] = val; }
        public void PutByteArray(string key, ByteArray val) { data[key] = val; }
        public void PutShortArray(string key, short[] val) { data[key] = val; }
        public void PutIntArray(string key, int[] val) { data[key] = val; }
        public void PutSFSObject(string key, ISFSObject val) { data[key] = val; }
        public void PutSFSArray(string key, ISFSArray val) { data[key] = val; }

        internal static void Dump(StringBuilder sb, object val, bool format, int depth)
        {
            string newline = format ? "\n" + new string('\t', depth + 1) : " ";
            string end = format ? "\n" + new string('\t', depth) : " ";
            if (val is SFSObject) {
                sb.Append("{");
                foreach (KeyValuePair<string, object> pair in ((SFSObject)val).data) {
                    sb.Append(newline).Append(pair.Key).Append(": ");
                    Dump(sb, pair.Value, format, depth + 1);
                }
                sb.Append(end).Append("}");
            } else if (val is SFSArray) {
                sb.Append("[");
                foreach (object item in ((SFSArray)val).items) {
                    sb.Append(newline);
                    Dump(sb, item, format, depth + 1);
                }
                sb.Append(end).Append("]");
            } else if (val is ByteArray) {
                sb.Append("(bytes) ").Append(System.BitConverter.ToString(((ByteArray)val).Bytes));
            } else if (val is IEnumerable && !(val is string)) {
                sb.Append("(").Append(val.GetType().Name).Append(") [");
                foreach (object item in (IEnumerable)val)
                    sb.Append(" ").Append(item);
                sb.Append(" ]");
            } else {
                sb.Append("(").Append(val == null ? "null" : val.GetType().Name).Append(") ").Append(val);
            }
        }
    }
}
