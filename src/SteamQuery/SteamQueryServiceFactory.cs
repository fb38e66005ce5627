/*
 * Each call builds a new SteamQueryService with its own socket, all sharing the injected buffer
 * reader factory; the caller owns each result and is responsible for disposing it.
 */
using SteamQuery.Interface;

namespace SteamQuery
{
    public class SteamQueryServiceFactory : ISteamQueryServiceFactory
    {
        private readonly IBufferReaderFactory _bufferReaderFactory;

        public SteamQueryServiceFactory(IBufferReaderFactory bufferReaderFactory)
        {
            this._bufferReaderFactory = bufferReaderFactory;
        }

        public ISteamQueryService CreateSteamQueryService()
        {
            return new SteamQueryService(this._bufferReaderFactory);
        }
    }
}
