// Replacement for the SmartFoxServer 2X client's Sfs2X.Protocol.Serialization.DefaultSFSDataSerializer: the binary form of SFSObject/SFSArray (a type tag before each value, big-endian) and the framing of the TCP link (a 4-byte length, then one binary SFSObject).
using System;
using System.Collections.Generic;
using System.IO;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Protocol.Serialization
{
    public static class DefaultSFSDataSerializer
    {
        private static ByteArray Object2Binary(SFSObject obj)
        {
            ByteArray buffer = new ByteArray();
            WriteValue(buffer, obj);
            return buffer;
        }

        private static SFSObject Binary2Object(ByteArray buffer)
        {
            return (SFSObject)ReadValue(buffer);
        }

        public static void WriteFrame(Stream stream, SFSObject message)
        {
            ByteArray frame = new ByteArray();
            byte[] body = Object2Binary(message).Bytes;
            frame.WriteInt(body.Length);
            frame.WriteBytes(body);
            byte[] bytes = frame.Bytes;
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        public static SFSObject ReadFrame(Stream stream)
        {
            byte[] header = ReadFully(stream, 4);
            if (header == null)
                return null;
            byte[] body = ReadFully(stream, new ByteArray(header).ReadInt());
            if (body == null)
                return null;
            return Binary2Object(new ByteArray(body));
        }

        private static byte[] ReadFully(Stream stream, int count)
        {
            byte[] result = new byte[count];
            int done = 0;
            while (done < count) {
                int n = stream.Read(result, done, count - done);
                if (n <= 0)
                    return null;
                done += n;
            }
            return result;
        }

        private static void WriteValue(ByteArray buffer, object val)
        {
            if (val == null) {
                buffer.WriteByte((byte)SFSDataType.NULL);
            } else if (val is bool) {
                buffer.WriteByte((byte)SFSDataType.BOOL);
                buffer.WriteBool((bool)val);
            } else if (val is byte) {
                buffer.WriteByte((byte)SFSDataType.BYTE);
                buffer.WriteByte((byte)val);
            } else if (val is short) {
                buffer.WriteByte((byte)SFSDataType.SHORT);
                buffer.WriteShort((short)val);
            } else if (val is int) {
                buffer.WriteByte((byte)SFSDataType.INT);
                buffer.WriteInt((int)val);
            } else if (val is long) {
                buffer.WriteByte((byte)SFSDataType.LONG);
                buffer.WriteLong((long)val);
            } else if (val is float) {
                buffer.WriteByte((byte)SFSDataType.FLOAT);
                buffer.WriteFloat((float)val);
            } else if (val is double) {
                buffer.WriteByte((byte)SFSDataType.DOUBLE);
                buffer.WriteDouble((double)val);
            } else if (val is string) {
                buffer.WriteByte((byte)SFSDataType.UTF_STRING);
                buffer.WriteUTF((string)val);
            } else if (val is ByteArray) {
                byte[] bytes = ((ByteArray)val).Bytes;
                buffer.WriteByte((byte)SFSDataType.BYTE_ARRAY);
                buffer.WriteInt(bytes.Length);
                buffer.WriteBytes(bytes);
            } else if (val is short[]) {
                short[] shorts = (short[])val;
                buffer.WriteByte((byte)SFSDataType.SHORT_ARRAY);
                buffer.WriteInt(shorts.Length);
                foreach (short s in shorts)
                    buffer.WriteShort(s);
            } else if (val is int[]) {
                int[] ints = (int[])val;
                buffer.WriteByte((byte)SFSDataType.INT_ARRAY);
                buffer.WriteInt(ints.Length);
                foreach (int i in ints)
                    buffer.WriteInt(i);
            } else if (val is SFSObject) {
                Dictionary<string, object> data = ((SFSObject)val).data;
                buffer.WriteByte((byte)SFSDataType.SFS_OBJECT);
                // The key count is written as a 4-byte int here, while the library writes an
                // SFSObject's or SFSArray's count as a 2-byte short, so this binary form does not
                // match the library's.
                buffer.WriteInt(data.Count);
                foreach (KeyValuePair<string, object> pair in data) {
                    buffer.WriteUTF(pair.Key);
                    WriteValue(buffer, pair.Value);
                }
            } else if (val is SFSArray) {
                List<object> items = ((SFSArray)val).items;
                buffer.WriteByte((byte)SFSDataType.SFS_ARRAY);
                buffer.WriteInt(items.Count);
                foreach (object item in items)
                    WriteValue(buffer, item);
            } else {
                throw new ArgumentException("SFSObject: no binary form for a value of type " + val.GetType());
            }
        }

        private static object ReadValue(ByteArray buffer)
        {
            SFSDataType type = (SFSDataType)buffer.ReadByte();
            switch (type) {
                case SFSDataType.NULL: return null;
                case SFSDataType.BOOL: return buffer.ReadBool();
                case SFSDataType.BYTE: return buffer.ReadByte();
                case SFSDataType.SHORT: return buffer.ReadShort();
                case SFSDataType.INT: return buffer.ReadInt();
                case SFSDataType.LONG: return buffer.ReadLong();
                case SFSDataType.FLOAT: return buffer.ReadFloat();
                case SFSDataType.DOUBLE: return buffer.ReadDouble();
                case SFSDataType.UTF_STRING: return buffer.ReadUTF();
                case SFSDataType.BYTE_ARRAY: return new ByteArray(buffer.ReadBytes(buffer.ReadInt()));
                case SFSDataType.SHORT_ARRAY: {
                    short[] shorts = new short[buffer.ReadInt()];
                    for (int i = 0; i < shorts.Length; i++)
                        shorts[i] = buffer.ReadShort();
                    return shorts;
                }
                case SFSDataType.INT_ARRAY: {
                    int[] ints = new int[buffer.ReadInt()];
                    for (int i = 0; i < ints.Length; i++)
                        ints[i] = buffer.ReadInt();
                    return ints;
                }
                case SFSDataType.SFS_OBJECT: {
                    SFSObject obj = new SFSObject();
                    int count = buffer.ReadInt();
                    for (int i = 0; i < count; i++) {
                        string key = buffer.ReadUTF();
                        obj.data[key] = ReadValue(buffer);
                    }
                    return obj;
                }
                case SFSDataType.SFS_ARRAY: {
                    SFSArray array = new SFSArray();
                    int count = buffer.ReadInt();
                    for (int i = 0; i < count; i++)
                        array.items.Add(ReadValue(buffer));
                    return array;
                }
            }
            throw new InvalidDataException("SFSObject: unknown type tag " + (int)type);
        }
    }
}
