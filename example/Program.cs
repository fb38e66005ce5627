/*
 * Queries one Source server named on the command line and prints every public ServerInfo property
 * by reflection, using a query service made by a factory that the SteamQueryModule kernel
 * supplies.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Ninject;
using SteamQuery;
using SteamQuery.Interface;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var kernel = new StandardKernel(new SteamQueryModule());
            var factory = kernel.Get<ISteamQueryServiceFactory>();
            // First throws if the host has no IPv4 address, and args[1] must parse as the port.
            var address = Dns.GetHostAddresses(args[0]).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            using (var service = factory.CreateSteamQueryService())
            {
                var serverInfo = service.QueryServer(new IPEndPoint(address, int.Parse(args[1])));
                foreach (var property in typeof(ServerInfo).GetProperties())
                {
                    Console.WriteLine(property.Name + ": " + property.GetValue(serverInfo));
                }
            }
        }
    }
}
