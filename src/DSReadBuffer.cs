/*
 * Reads primitive values in sequence from a byte array through a BinaryReader over a MemoryStream,
 * each Get advancing the position by the value's width. BinaryReader reads little-endian, so
 * fields must be read in the same order and widths they were written.
 */
using System;
using System.IO;

public class DSReadBuffer
{
    private MemoryStream stream;
    private BinaryReader reader;

    public DSReadBuffer(byte[] readBuffer)
    {
        stream = new MemoryStream(readBuffer);
        reader = new BinaryReader(stream);
    }

    public byte Get()
    {
        return reader.ReadByte();
    }

    public byte[] Get(int count)
    {
        // ReadBytes returns a shorter array, not an error, when fewer than count bytes remain.
        return reader.ReadBytes(count);
    }

    public char GetChar()
    {
        // Reads a fixed 2-byte character, matching DSWriteBuffer.writeChar.
        return (char)reader.ReadUInt16();
    }

    public short GetShort()
    {
        return reader.ReadInt16();
    }

    public int GetInt()
    {
        return reader.ReadInt32();
    }

    public long GetLong()
    {
        return reader.ReadInt64();
    }

    public float GetFloat()
    {
        return reader.ReadSingle();
    }

    public double GetDouble()
    {
        return reader.ReadDouble();
    }

    public void Dispose()
    {
        try
        {
            reader.Close();
            stream.Dispose();
        }
        catch (Exception) { 
            
        }
    }
}
