/*
 * Checks that a BufferReaderFactory reader walks bytes in order, decoding BinaryWriter's
 * little-endian values and UTF-8 strings ended by a null or by a length, and that it fails on an
 * unterminated string.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace SteamQuery.Tests
{
    public class BufferReaderTests
    {
        [Fact]
        public void ReadsTypedValuesInOrder()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // 7 feeds ReadByte, 1 and 2 feed ReadBytes(2), and the last 1 makes ReadBool true.
            writer.Write(new byte[] { 7, 1, 2, 1 });
            writer.Write((ushort) 0xBEEF);
            writer.Write(-123456);
            writer.Write(0x0102030405060708L);
            writer.Write(1.5f);
            writer.Write(Encoding.UTF8.GetBytes("héllo\0fixedXYnext\0"));
            var reader = new BufferReaderFactory().CreateBufferReader(stream.ToArray());

            Assert.Equal(7, reader.ReadByte());
            Assert.Equal(new byte[] { 1, 2 }, reader.ReadBytes(2));
            Assert.True(reader.ReadBool());
            // Passes only if ReadShort reads the bytes EF BE as unsigned 48879, not as a negative
            // short.
            Assert.Equal(0xBEEF, reader.ReadShort());
            Assert.Equal(-123456, reader.ReadInt());
            Assert.Equal(0x0102030405060708L, reader.ReadLong());
            Assert.Equal(1.5f, reader.ReadFloat());
            Assert.Equal("héllo", reader.ReadString());
            // ReadString(5) needs no terminator, and Skip(2) then passes over XY.
            Assert.Equal("fixed", reader.ReadString(5));
            reader.Skip(2);
            Assert.Equal("next", reader.ReadString());
        }

        [Fact]
        public void StringWithoutNullBeforeEndThrows()
        {
            var reader = new BufferReaderFactory().CreateBufferReader(Encoding.UTF8.GetBytes("abc"));

            Assert.Equal("Reach the end of the buffer", Assert.Throws<Exception>(() => reader.ReadString()).Message);
        }
    }
}
