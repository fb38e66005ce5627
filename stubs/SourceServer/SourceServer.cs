// Stand-in for a Source game server: answers each A2S_INFO request on loopback with an info reply built from a ServerInfo,
// or, when it asks for a challenge, first with a challenge reply that the request must then carry at its end.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SteamQuery;

namespace SourceServer
{
    /// <summary>
    /// Answers only A2S_INFO, so any other query, such as A2S_PLAYER or A2S_RULES, gets no reply,
    /// whereas a real Source server answers those too.
    /// </summary>
    public class SourceServer : IDisposable
    {
        private static readonly byte[] Request = Encoding.Latin1.GetBytes("\xff\xff\xff\xffTSource Engine Query\0");

        private readonly UdpClient _client;

        private readonly byte[] _reply;

        private readonly byte[] _challenge;

        public SourceServer(int port, ServerInfo serverInfo, bool challenge)
        {
            // Binds loopback only, so unlike a real server it cannot be queried from other hosts.
            _client = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            _reply = BuildReply(serverInfo);
            if (challenge)
            {
                _challenge = new byte[] { 0xff, 0xff, 0xff, 0xff, (byte) 'A', 0, 0, 0, 0 };
                Random.Shared.NextBytes(_challenge.AsSpan(5));
            }
        }

        public int Port
        {
            get { return ((IPEndPoint) _client.Client.LocalEndPoint).Port; }
        }

        public void Serve()
        {
            var remote = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] request;
                try
                {
                    request = _client.Receive(ref remote);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }

                if (_challenge != null && request.SequenceEqual(Request))
                {
                    _client.Send(_challenge, _challenge.Length, remote);
                }
                else if (request.SequenceEqual(_challenge == null ? Request : Request.Concat(_challenge.Skip(5))))
                {
                    _client.Send(_reply, _reply.Length, remote);
                }
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        private static byte[] BuildReply(ServerInfo info)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(new byte[] { 0xff, 0xff, 0xff, 0xff, (byte) 'I', info.Protocol });
            WriteString(writer, info.Name);
            WriteString(writer, info.Map);
            WriteString(writer, info.Folder);
            WriteString(writer, info.Game);
            writer.Write(info.Id);
            writer.Write(new byte[] { info.Players, info.MaxPlayers, info.Bots, (byte) info.ServerType, (byte) info.ServerEnvironment, (byte) info.Visibility, (byte) info.Vac });
            WriteString(writer, info.Version);

            bool sourceTv = info.SourceTvPort != 0 || info.SourceTvName != null;
            writer.Write((byte) ((info.Port != 0 ? 0x80 : 0) | (info.SteamId != 0 ? 0x10 : 0) | (sourceTv ? 0x40 : 0) | (info.Keywords != null ? 0x20 : 0) | (info.GameId != 0 ? 0x01 : 0)));
            if (info.Port != 0)
            {
                writer.Write(info.Port);
            }
            if (info.SteamId != 0)
            {
                writer.Write(info.SteamId);
            }
            if (sourceTv)
            {
                writer.Write(info.SourceTvPort);
                WriteString(writer, info.SourceTvName);
            }
            if (info.Keywords != null)
            {
                WriteString(writer, info.Keywords);
            }
            if (info.GameId != 0)
            {
                writer.Write(info.GameId);
            }
            return stream.ToArray();
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write(Encoding.UTF8.GetBytes((value ?? "") + "\0"));
        }
    }
}
