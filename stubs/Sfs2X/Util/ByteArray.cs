// Replacement for the SmartFoxServer 2X client's Sfs2X.Util.ByteArray: a big-endian (network order) byte buffer; writes append, reads go from Position.
using System;
using System.Text;

namespace Sfs2X.Util
{
    public class ByteArray
    {
        private byte[] buffer;
        private int length;

        private int Position { get; set; }

        public ByteArray()
        {
            buffer = new byte[16];
        }

        public ByteArray(byte[] bytes)
        {
            buffer = (byte[])bytes.Clone();
            length = bytes.Length;
        }

        public byte[] Bytes
        {
            get
            {
                byte[] result = new byte[length];
                Array.Copy(buffer, result, length);
                return result;
            }
        }

        private void Append(byte[] data)
        {
            if (length + data.Length > buffer.Length)
                Array.Resize(ref buffer, Math.Max(buffer.Length * 2, length + data.Length));
            Array.Copy(data, 0, buffer, length, data.Length);
            length += data.Length;
        }

        private void AppendBigEndian(byte[] data)
        {
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);
            Append(data);
        }

        public void WriteByte(byte b)
        {
            Append(new byte[] { b });
        }

        public void WriteBool(bool b)
        {
            WriteByte(b ? (byte)1 : (byte)0);
        }

        public void WriteShort(short s)
        {
            AppendBigEndian(BitConverter.GetBytes(s));
        }

        public void WriteInt(int i)
        {
            AppendBigEndian(BitConverter.GetBytes(i));
        }

        public void WriteLong(long l)
        {
            AppendBigEndian(BitConverter.GetBytes(l));
        }

        public void WriteFloat(float f)
        {
            AppendBigEndian(BitConverter.GetBytes(f));
        }

        public void WriteDouble(double d)
        {
            AppendBigEndian(BitConverter.GetBytes(d));
        }

        public void WriteBytes(byte[] data)
        {
            Append(data);
        }

        /// <summary>
        /// The length before the UTF-8 bytes is a 4-byte int here. The library's ByteArray writes a
        /// 2-byte length, so strings here are not held to its 32767-byte limit.
        /// </summary>
        public void WriteUTF(string s)
        {
            byte[] data = Encoding.UTF8.GetBytes(s);
            WriteInt(data.Length);
            Append(data);
        }

        public byte[] ReadBytes(int count)
        {
            if (Position + count > length)
                throw new IndexOutOfRangeException("ByteArray: read past the end (" + (Position + count) + " > " + length + ")");
            byte[] result = new byte[count];
            Array.Copy(buffer, Position, result, 0, count);
            Position += count;
            return result;
        }

        private byte[] ReadBigEndian(int count)
        {
            byte[] data = ReadBytes(count);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);
            return data;
        }

        public byte ReadByte()
        {
            return ReadBytes(1)[0];
        }

        public bool ReadBool()
        {
            return ReadByte() != 0;
        }

        public short ReadShort()
        {
            return BitConverter.ToInt16(ReadBigEndian(2), 0);
        }

        public int ReadInt()
        {
            return BitConverter.ToInt32(ReadBigEndian(4), 0);
        }

        public long ReadLong()
        {
            return BitConverter.ToInt64(ReadBigEndian(8), 0);
        }

        public float ReadFloat()
        {
            return BitConverter.ToSingle(ReadBigEndian(4), 0);
        }

        public double ReadDouble()
        {
            return BitConverter.ToDouble(ReadBigEndian(8), 0);
        }

        public string ReadUTF()
        {
            return Encoding.UTF8.GetString(ReadBytes(ReadInt()));
        }
    }
}
