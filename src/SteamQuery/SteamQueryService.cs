/*
 * Sends a query datagram over UDP, answers a challenge reply if one comes back, and decodes the
 * final reply into a ServerInfo through a reader from the injected factory. One socket is created
 * per service instance, reused across QueryServer calls and closed by Dispose. Socket failures on
 * send or receive, including timeouts, surface as SteamQueryServiceException with the original
 * exception inside.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using SteamQuery.Interface;

namespace SteamQuery
{
    public class SteamQueryService : ISteamQueryService
    {
        private readonly Socket _socket;

        private readonly IBufferReaderFactory _bufferReaderFactory;

        public SteamQueryService(IBufferReaderFactory bufferReaderFactory)
        {
            this._bufferReaderFactory = bufferReaderFactory;
            // A 2000 ms receive timeout makes Receive throw instead of blocking indefinitely when
            // the server stays silent.
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp) 
            {
                SendTimeout = 2000,
                ReceiveTimeout = 2000
            };
        }

        public ServerInfo QueryServer(IPEndPoint endPoint)
        {
            var request = new byte[]
            {
                0xff, 0xff, 0xff, 0xff,
                0x54, 0x53, 0x6f, 0x75, 0x72, 0x63, 0x65, 0x20, 0x45, 0x6e, 0x67, 0x69, 0x6e, 0x65, 0x20, 0x51, 0x75, 0x65, 0x72, 0x79, 0x00
            };
            // A single 10 KB buffer serves both receives, and the reader later spans the whole
            // array, not just the received length.
            var response = new byte[10 * 1024];

            // Timing starts before the send and stops after the last receive, so Ping includes any
            // challenge round trip.
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            try
            {
                _socket.SendTo(request, endPoint);
            }
            catch (SocketException e)
            {
                throw new SteamQueryServiceException("failed to send query request", e);
            }

            try
            {
                _socket.Receive(response);
                // Offset 4 is the first byte after the four-byte header.
                if (response[4] == 0x41)
                {
                    // the server answered with a challenge: ask again with the challenge at the end of the request
                    var challengeRequest = new byte[request.Length + 4];
                    // The 25-byte request is copied unchanged and the four bytes after the reply's
                    // type byte are appended, giving 29 bytes; the second reply overwrites the
                    // first in the same buffer.
                    request.CopyTo(challengeRequest, 0);
                    Array.Copy(response, 5, challengeRequest, request.Length, 4);
                    _socket.SendTo(challengeRequest, endPoint);
                    _socket.Receive(response);
                }
            }
            catch (SocketException e)
            {
                throw new SteamQueryServiceException("failed to receive query response", e);
            }

            stopwatch.Stop();

            var bufferReader = this._bufferReaderFactory.CreateBufferReader(response);

            // Skips the four-byte header and the type byte so decoding starts at offset 5.
            bufferReader.Skip(5);
            // Initializers run in textual order and each read advances the shared offset, so
            // reordering them would shift every later field.
            var serverInfo = new ServerInfo
            {
                Ping = stopwatch.ElapsedMilliseconds,
                Protocol = bufferReader.ReadByte(),
                Name = bufferReader.ReadString(),
                Map = bufferReader.ReadString(),
                Folder = bufferReader.ReadString(),
                Game = bufferReader.ReadString(),
                Id = bufferReader.ReadShort(),
                Players = bufferReader.ReadByte(),
                MaxPlayers = bufferReader.ReadByte(),
                Bots = bufferReader.ReadByte(),
                ServerType = (ServerType) bufferReader.ReadByte(),
                ServerEnvironment = (ServerEnvironment) bufferReader.ReadByte(),
                Visibility = (Visibility) bufferReader.ReadByte(),
                Vac = (Vac) bufferReader.ReadByte(),
                Version = bufferReader.ReadString()
            };

            // Each bit of this flag marks an optional field that follows, and the fields must be
            // read in this order. Example: 0xB1 sets 0x80, 0x20, 0x10 and 0x01, so Port, SteamId,
            // Keywords and GameId are read in that sequence while the SourceTV pair is skipped.
            byte extraDataFlag = bufferReader.ReadByte();
            if ((extraDataFlag & 0x80) > 0)
            {
                serverInfo.Port = bufferReader.ReadShort();
            }

            if ((extraDataFlag & 0x10) > 0)
            {
                serverInfo.SteamId = bufferReader.ReadLong();
            }

            if ((extraDataFlag & 0x40) > 0)
            {
                serverInfo.SourceTvPort = bufferReader.ReadShort();
                serverInfo.SourceTvName = bufferReader.ReadString();
            }

            if ((extraDataFlag & 0x20) > 0)
            {
                serverInfo.Keywords = bufferReader.ReadString();
            }

            if ((extraDataFlag & 0x01) > 0)
            {
                serverInfo.GameId = bufferReader.ReadLong();
            }

            return serverInfo;
        }

        public void Dispose()
        {
            _socket.Dispose();
        }
    }

    /// <summary>
    /// Internal, so code outside this assembly can catch it only as Exception.
    /// </summary>
    [Serializable]
    internal class SteamQueryServiceException : Exception
    {
        public SteamQueryServiceException()
        {
        }

        public SteamQueryServiceException(string message) : base(message)
        {
        }

        public SteamQueryServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SteamQueryServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
