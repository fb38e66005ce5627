/*
 * Reads values in sequence from a byte array, where each Read or Skip call consumes data at the
 * current offset and moves it forward, so callers must read fields in exactly the order they
 * appear. Multi-byte numbers are decoded as little-endian on any host, and strings are UTF-8,
 * either zero-terminated or of a given length.
 */
using System;
using System.Text;
using SteamQuery.Interface;

namespace SteamQuery
{
    public class BufferReader : IBufferReader
    {
        /// <summary>
        /// Offset of the next unread byte; starts at zero and is advanced by every read and by
        /// Skip.
        /// </summary>
        private int _position;

        private readonly byte[] _buffer;

        public BufferReader(byte[] buffer)
        {
            _buffer = buffer;
        }

        public byte ReadByte()
        {
            return _buffer[_position++];
        }

        public byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            Array.Copy(_buffer, _position, buffer, 0, count);
            _position += count;
            return buffer;
        }

        /// <summary>
        /// Returns the bytes before the next zero and leaves the offset just past that zero, so the
        /// terminator is consumed but not returned. Example: from offset 0 over 'a', 'b', 0 the
        /// loop stops at 2, the offset becomes 3 and the result has 3 - 0 - 1 = 2 bytes. Throws if
        /// a nonzero final byte of the buffer is reached.
        /// </summary>
        public byte[] ReadBytesToNull()
        {
            int startPosition = _position;

            while (_buffer[_position] != 0)
            {
                if (_position >= _buffer.Length - 1)
                {
                    throw new Exception("Reach the end of the buffer");
                }

                _position++;
            }

            _position++;

            byte[] result = new byte[_position - startPosition - 1];
            Array.Copy(_buffer, startPosition, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// Example: bytes 0x34, 0x12 give 0x1234 (4660); on big-endian hosts they are reversed
        /// first so the result is the same.
        /// </summary>
        public ushort ReadShort()
        {
            byte[] bytes = ReadBytes(2);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return BitConverter.ToUInt16(bytes, 0);
        }

        public int ReadInt()
        {
            byte[] bytes = ReadBytes(4);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return BitConverter.ToInt32(bytes, 0);
        }

        public long ReadLong()
        {
            byte[] bytes = ReadBytes(8);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return BitConverter.ToInt64(bytes, 0);
        }

        public float ReadFloat()
        {
            byte[] bytes = ReadBytes(4);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return BitConverter.ToSingle(bytes, 0);
        }

        public string ReadString()
        {
            return Encoding.UTF8.GetString(ReadBytesToNull());
        }

        public string ReadString(int length)
        {
            return Encoding.UTF8.GetString(ReadBytes(length));
        }

        public bool ReadBool()
        {
            return ReadByte() == 1;
        }

        public void Skip(int count)
        {
            _position += count;
        }
    }
}
