/*
 * Queries one server endpoint for its info, and is disposable so its resources can be released.
 */
using System;
using System.Net;

namespace SteamQuery.Interface
{
    public interface ISteamQueryService : IDisposable
    {
        ServerInfo QueryServer(IPEndPoint endPoint);
    }
}
