/*
 * Holds the fields decoded from one server info reply, plus the measured round-trip time in Ping.
 * The enums take raw reply bytes directly by value: ServerType and ServerEnvironment use character
 * codes such as 'd' (100) for Dedicated, while Visibility and Vac use 0 and 1. Properties from
 * Port onward keep their defaults unless the reply's extra-data flag marks them present.
 */
namespace SteamQuery
{
    public class ServerInfo
    {
        public long Ping { get; set; }
        public byte Protocol { get; set; }
        public string Name { get; set; }
        public string Map { get; set; }
        public string Folder { get; set; }
        public string Game { get; set; }
        public ushort Id { get; set; }
        public byte Players { get; set; }
        public byte MaxPlayers { get; set; }
        public byte Bots { get; set; }
        public ServerType ServerType { get; set; }
        public ServerEnvironment ServerEnvironment { get; set; }
        public Visibility Visibility { get; set; }
        public Vac Vac { get; set; }
        public string Version { get; set; }
        public ushort Port { get; set; }
        public long SteamId { get; set; }
        public ushort SourceTvPort { get; set; }
        public string SourceTvName { get; set; }
        public string Keywords { get; set; }
        public long GameId { get; set; }
    }

    public enum ServerType
    {
        Dedicated = 'd',
        NonDedicated = 'i',
        SourceTv = 'p'
    }

    public enum ServerEnvironment
    {
        Linux = 'l',
        Windows = 'w',
        MacOld = 'm',
        Mac = 'o'
    }

    public enum Visibility
    {
        Public = 0,
        Private = 1
    }

    public enum Vac
    {
        Unsecured = 0,
        Secured = 1
    }
}
