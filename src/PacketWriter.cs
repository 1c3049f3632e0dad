/*
 * Builds an outgoing packet by appending big-endian values to a growing byte list. Its close
 * method then prefixes the method byte and a 2-byte big-endian total length. The write order used
 * by callers must match the read order PacketReader uses on the other side.
 */
using UnityEngine;
using System.Collections.Generic;

public class PacketWriter
{
    private int _method;
    private List<byte> _buffer;

    public PacketWriter(byte method)
    {
        _buffer = new List<byte>();
        _method = method;
    }

    public void writeByte(byte val)
    {
        _buffer.Add(val);
    }

    public void writeShort(short val)
    {
        byte[] temp = reverceArray(System.BitConverter.GetBytes(val));
        for (int i = 0; i < 2; i++)
        {
            _buffer.Add(temp[i]);
        }
    }

    public void writeInt(int val)
    {
        byte[] temp = reverceArray(System.BitConverter.GetBytes(val));
        for (int i = 0; i < 4; i++)
        {
            _buffer.Add(temp[i]);
        }
    }

    public void writeFloat(float val)
    {
        byte[] temp = reverceArray(System.BitConverter.GetBytes(val));
        for (int i = 0; i < 4; i++)
        {
            _buffer.Add(temp[i]);
        }
    }

    public void writeLong(long val)
    {
        byte[] temp = reverceArray(System.BitConverter.GetBytes(val));
        for (int i = 0; i < 8; i++)
        {
            _buffer.Add(temp[i]);
        }
    }

    /// <summary>
    /// The prefix is the UTF-8 byte count, written as one byte by default or as two with "short",
    /// matching the choice readString makes when reading.
    /// </summary>
    public void writeString(string str, string lenS = "byte")
    {
        byte[] temp = System.Text.Encoding.UTF8.GetBytes(str);
        if (lenS == "short")
        {
            writeShort((short)temp.Length);
        } else
        {
            writeByte((byte)temp.Length);
        }
        for (int i = 0; i < temp.Length; i++)
        {
            _buffer.Add(temp[i]);
        }
    }

    public byte[] close()
    {
        // The length field counts the whole packet including the 3 header bytes: writing one int
        // gives 4 payload bytes and a 7-byte result of method, 00, 07, then the int.
        byte[] result = new byte[_buffer.Count + 3];
        result[0] = (byte)_method;
        byte[] size = reverceArray(System.BitConverter.GetBytes((short)(_buffer.Count + 3)));
        result[1] = size[0];
        result[2] = size[1];
        for (int i = 3; i < _buffer.Count + 3; i++)
        {
            result[i] = _buffer[i - 3];
        }
        return result;
    }

    /// <summary>
    /// Reverses in place on little-endian machines so BitConverter output becomes big-endian;
    /// returns the same array.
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
