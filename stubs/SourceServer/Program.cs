// Stand-in for a Source game server: dotnet run -- PORT SETTINGS serves the ServerInfo in the JSON settings file on 127.0.0.1:PORT, behind a challenge.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using SteamQuery;

namespace SourceServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            var serverInfo = JsonSerializer.Deserialize<ServerInfo>(File.ReadAllText(args[1]), options);
            using (var server = new SourceServer(int.Parse(args[0]), serverInfo, true))
            {
                Console.WriteLine("Listening on 127.0.0.1:" + server.Port);
                server.Serve();
            }
        }
    }
}
