// Stand-in for the Unity engine's UNET (UnityEngine.Networking): NetworkWriter, a growing byte buffer.
// Layout: ints, shorts and floats little-endian; bool one byte; string as a ushort byte count then UTF-8;
// packed uints in the variable-length form (1 byte up to 240, then a marker byte and 2..8 bytes).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Each value is appended at m_Position and the buffer doubles whenever it fills, so ToArray
    /// copies only the bytes written.
    /// </summary>
    public class NetworkWriter
    {
        const int MaxStringLength = 1024 * 32;
        byte[] m_Buffer = new byte[64];
        int m_Position;

        public NetworkWriter() { }

        public byte[] ToArray()
        {
            var copy = new byte[m_Position];
            Array.Copy(m_Buffer, copy, m_Position);
            return copy;
        }

        void WriteByte(byte value)
        {
            if (m_Position == m_Buffer.Length)
                Array.Resize(ref m_Buffer, m_Buffer.Length * 2);
            m_Buffer[m_Position++] = value;
        }

        void WriteBytes(byte[] bytes, int count)
        {
            for (int i = 0; i < count; i++)
                WriteByte(bytes[i]);
        }

        void WriteLittleEndian(ulong value, int byteCount)
        {
            for (int i = 0; i < byteCount; i++)
                WriteByte((byte)(value >> (8 * i)));
        }

        public void WritePackedUInt32(uint value)
        {
            WritePackedUInt64(value);
        }

        public void WritePackedUInt64(ulong value)
        {
            if (value <= 240)
            {
                WriteByte((byte)value);
            }
            else if (value <= 2287)
            {
                WriteByte((byte)((value - 240) / 256 + 241));
                WriteByte((byte)((value - 240) % 256));
            }
            else if (value <= 67823)
            {
                WriteByte(249);
                WriteByte((byte)((value - 2288) / 256));
                WriteByte((byte)((value - 2288) % 256));
            }
            else
            {
                // Marker 250..255 says how many little-endian bytes follow (3..8).
                int count = 3;
                while (count < 8 && (value >> (8 * count)) != 0)
                    count++;
                WriteByte((byte)(247 + count));
                WriteLittleEndian(value, count);
            }
        }

        public void Write(int value) { WriteLittleEndian((uint)value, 4); }
        public void Write(short value) { WriteLittleEndian((ushort)value, 2); }
        public void Write(bool value) { WriteByte(value ? (byte)1 : (byte)0); }
        public void Write(float value) { WriteLittleEndian((uint)BitConverter.SingleToInt32Bits(value), 4); }

        public void Write(string value)
        {
            if (value == null)
            {
                WriteLittleEndian(0, 2);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length >= MaxStringLength)
                throw new IndexOutOfRangeException("Serialize(string) too long: " + bytes.Length);
            WriteLittleEndian((ulong)bytes.Length, 2);
            WriteBytes(bytes, bytes.Length);
        }

        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        public void Write(MessageBase msg) { msg.Serialize(this); }
    }
}
