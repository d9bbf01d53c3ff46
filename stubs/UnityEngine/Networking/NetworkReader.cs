// Stand-in for the Unity engine's UNET (UnityEngine.Networking): NetworkReader, reads what NetworkWriter wrote.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Reads values in the order and byte layout that NetworkWriter writes them, moving one
    /// position forward through the buffer.
    /// </summary>
    public class NetworkReader
    {
        readonly byte[] m_Buffer;
        int m_Position;

        public NetworkReader() : this(new byte[0]) { }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }
        public NetworkReader(byte[] buffer) { m_Buffer = buffer; }

        byte ReadByte()
        {
            if (m_Position >= m_Buffer.Length)
                throw new IndexOutOfRangeException("NetworkReader:ReadByte out of range:" + ToString());
            return m_Buffer[m_Position++];
        }

        ulong ReadLittleEndian(int byteCount)
        {
            ulong value = 0;
            for (int i = 0; i < byteCount; i++)
                value |= (ulong)ReadByte() << (8 * i);
            return value;
        }

        public uint ReadPackedUInt32()
        {
            ulong value = ReadPackedUInt64();
            if (value > uint.MaxValue)
                throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + value);
            return (uint)value;
        }

        public ulong ReadPackedUInt64()
        {
            byte a0 = ReadByte();
            if (a0 <= 240)
                return a0;
            if (a0 <= 248)
                return 240 + 256 * (ulong)(a0 - 241) + ReadByte();
            if (a0 == 249)
            {
                ulong hi = ReadByte();
                return 2288 + 256 * hi + ReadByte();
            }
            return ReadLittleEndian(a0 - 247);
        }

        public int ReadInt32() { return (int)(uint)ReadLittleEndian(4); }
        public short ReadInt16() { return (short)(ushort)ReadLittleEndian(2); }
        public bool ReadBoolean() { return ReadByte() != 0; }
        public float ReadSingle() { return BitConverter.Int32BitsToSingle((int)(uint)ReadLittleEndian(4)); }

        public string ReadString()
        {
            // Unlike Unity, which throws once a string's byte count reaches 32 KiB, this checks
            // the count only against the end of the buffer.
            int count = (int)ReadLittleEndian(2);
            if (count == 0)
                return "";
            if (m_Position + count > m_Buffer.Length)
                throw new IndexOutOfRangeException("ReadString out of range: " + count + " " + ToString());
            string value = Encoding.UTF8.GetString(m_Buffer, m_Position, count);
            m_Position += count;
            return value;
        }

        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(this);
            return msg;
        }

        public override string ToString()
        {
            return "NetBuf sz:" + m_Buffer.Length + " pos:" + m_Position;
        }
    }
}
