/*
 * Appends primitives to an in-memory stream and returns the buffer from each write so calls can be
 * chained. Numbers are converted with BitConverter in the machine's byte order, and getData must
 * be the last call because it closes the writer and the stream.
 */
using System;
using System.IO;
using System.Text;

public class DSWriteBuffer
{
    private MemoryStream stream;
    private BinaryWriter writer;

    public DSWriteBuffer()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    public DSWriteBuffer write(byte value)
    {
        writer.Write(value);
        return this;
    }

    public DSWriteBuffer write(byte[] value)
    {
        // Writes the raw bytes with no length prefix, so the reader needs the count from
        // elsewhere.
        writer.Write(value);
        return this;
    }

    public DSWriteBuffer writeChar(char value)
    {
        writer.Write(BitConverter.GetBytes(value));
        return this;
    }

    public DSWriteBuffer writeShort(short value)
    {
        writer.Write(BitConverter.GetBytes(value));
        return this;
    }

    public DSWriteBuffer writeInt(int value)
    {
        writer.Write(BitConverter.GetBytes(value));
        return this;
    }

    public DSWriteBuffer writeLong(long value)
    {
        writer.Write(BitConverter.GetBytes(value));
        return this;
    }

    public DSWriteBuffer writeFloat(float value)
    {
        writer.Write(BitConverter.GetBytes(value));
        return this;
    }

    public DSWriteBuffer writeDouble(double value)
    {
        writer.Write(BitConverter.GetBytes(value));
        return this;
    }

    public byte[] getData()
    {
        // ToArray copies the contents before closing; any write after this throws
        // ObjectDisposedException.
        byte[] result = stream.ToArray();
        writer.Close();
        stream.Close();
        return result;
    }
}
