/*
 * Reads typed values in sequence from one received packet, starting after the 3-byte header
 * (method byte plus 2-byte length) that PacketWriter.close puts in front. Each read copies its
 * bytes, flips them to the machine's byte order through reverceArray and advances the shared
 * cursor. Values must therefore be read in exactly the order and widths the sender wrote them.
 */
using UnityEngine;

public class PacketReader
{
    /// <summary>
    /// Starts at 3 so the first read skips the method byte and the two length bytes.
    /// </summary>
    private int _position = 3;
    private byte[] _buffer;

    public PacketReader(byte[] buffer)
    {
        _buffer = buffer;
    }

    public int position { set { _position = value; } get { return _position; } }

    public long readLong()
    {
        byte[] temp = new byte[8];
        for (int i = 0; i < temp.Length; i++)
        {
            temp[i] = _buffer[_position + i];
        }
        // Wire order is big-endian; on little-endian machines the 8 bytes are reversed before
        // BitConverter reads them, e.g. 00 00 00 00 00 00 01 02 gives 258.
        temp = reverceArray(temp);
        long val = System.BitConverter.ToInt64(temp, 0);
        _position += 8;
        return val;
    }

    public int readInt()
    {
        byte[] temp = new byte[4];
        for (int i = 0; i < temp.Length; i++)
        {
            temp[i] = _buffer[_position + i];
        }
        temp = reverceArray(temp);
        int val = System.BitConverter.ToInt32(temp, 0);
        _position += 4;
        return val;
    }

    public float readFloat()
    {
        byte[] temp = new byte[4];
        for (int i = 0; i < temp.Length; i++)
        {
            temp[i] = _buffer[_position + i];
        }
        temp = reverceArray(temp);
        float val = System.BitConverter.ToSingle(temp, 0);
        _position += 4;
        return val;
    }

    public short readShort()
    {
        byte[] temp = new byte[2];
        for (int i = 0; i < temp.Length; i++)
        {
            temp[i] = _buffer[_position + i];
        }
        temp = reverceArray(temp);
        short val = System.BitConverter.ToInt16(temp, 0);
        _position += 2;
        return val;
    }

    public byte readByte()
    {
        byte val = _buffer[_position];
        _position++;
        return val;
    }

    /// <summary>
    /// "short" reads a 2-byte big-endian length; any other value, including the default, reads a
    /// 1-byte length (0 to 255). The length counts UTF-8 bytes, not characters.
    /// </summary>
    public string readString(string strL = "byte")
    {
        int len;
        if (strL == "short")
        {
            byte[] temp = new byte[2];
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = _buffer[_position + i];
            }
            temp = reverceArray(temp);
            len = System.BitConverter.ToInt16(temp, 0);
            _position += 2;
        }
        else
        {
            len = _buffer[_position];
            _position++;
        }
        byte[] stringBuffer = new byte[len];
        for (int i = 0; i < stringBuffer.Length; i++)
        {
            stringBuffer[i] = _buffer[_position + i];
        }
        string str = System.Text.Encoding.UTF8.GetString(stringBuffer);
        _position += len;
        return str;
    }

    public int length { get { return _buffer.Length; } }
    /// <summary>
    /// On little-endian machines this reverses the given array in place and returns that same
    /// array; on big-endian machines it returns it unchanged.
    /// </summary>
    private byte[] reverceArray(byte[] array)
    {
        if (System.BitConverter.IsLittleEndian)
        {
            byte[] temp = new byte[array.Length];
            array.CopyTo(temp, 0);
            for (int i = 0; i < temp.Length; i++)
            {
                array[i] = temp[temp.Length - (i + 1)];
            }
        }
        return array;
    }
}
