/*
 * Wraps each given array in a new BufferReader with its own read offset.
 */
using SteamQuery.Interface;

namespace SteamQuery
{
    public class BufferReaderFactory : IBufferReaderFactory
    {
        public IBufferReader CreateBufferReader(byte[] buffer)
        {
            return new BufferReader(buffer);
        }
    }
}
