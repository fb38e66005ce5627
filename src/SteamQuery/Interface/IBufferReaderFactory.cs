/*
 * Gives callers a fresh reader per byte array without constructing one directly.
 */
namespace SteamQuery.Interface
{
    public interface IBufferReaderFactory
    {
        IBufferReader CreateBufferReader(byte[] buffer);
    }
}
