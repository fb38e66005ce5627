/*
 * Queries the stub SourceServer end to end on an OS-chosen loopback port, with its loop on a
 * background task, and compares every ServerInfo property but Ping by reflection; a second test
 * expects a named exception when nothing listens.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Ninject;
using SteamQuery.Interface;
using Xunit;

namespace SteamQuery.Tests
{
    public class SteamQueryServiceTests
    {
        private static ISteamQueryService CreateService()
        {
            return new StandardKernel(new SteamQueryModule()).Get<ISteamQueryServiceFactory>().CreateSteamQueryService();
        }

        /// <summary>
        /// No case covers a challenge without the optional fields.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void QueryServerParsesEveryField(bool extraData, bool challenge)
        {
            var expected = new ServerInfo
            {
                Protocol = 17, Name = "Test Server", Map = "de_dust2", Folder = "cstrike", Game = "Counter-Strike",
                Id = 240, Players = 5, MaxPlayers = 24, Bots = 2, ServerType = ServerType.SourceTv,
                ServerEnvironment = ServerEnvironment.Windows, Visibility = Visibility.Private, Vac = Vac.Secured, Version = "1.0.0.71"
            };
            // Left unset, these stay 0 or null, so BuildReply writes an empty flag byte and no
            // trailing fields; once they are set, every optional branch is taken.
            if (extraData)
            {
                expected.Port = 27015;
                expected.SteamId = 90071992547409920L;
                expected.SourceTvPort = 27020;
                expected.SourceTvName = "Test TV";
                expected.Keywords = "a,b";
                expected.GameId = 730;
            }

            using (var server = new SourceServer.SourceServer(0, expected, challenge))
            using (var service = CreateService())
            {
                // Serve loops until Receive fails, which happens when the server is disposed at
                // the end of the using block.
                Task.Run(server.Serve);
                var actual = service.QueryServer(new IPEndPoint(IPAddress.Loopback, server.Port));

                // BuildReply never writes Ping, so it cannot match.
                foreach (var property in typeof(ServerInfo).GetProperties().Where(p => p.Name != "Ping"))
                {
                    Assert.Equal(property.GetValue(expected), property.GetValue(actual));
                }
            }
        }

        [Fact]
        public void QueryWithNoServerThrows()
        {
            int port;
            // Binding port 0 and then releasing it yields a free loopback port that most likely
            // has no listener.
            using (var unused = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                port = ((IPEndPoint) unused.Client.LocalEndPoint).Port;
            }

            using (var service = CreateService())
            {
                var exception = Assert.ThrowsAny<Exception>(() => service.QueryServer(new IPEndPoint(IPAddress.Loopback, port)));
                // ThrowsAny also accepts derived types, so the exact type is checked by name.
                Assert.Equal("SteamQueryServiceException", exception.GetType().Name);
                Assert.Equal("failed to receive query response", exception.Message);
            }
        }
    }
}
