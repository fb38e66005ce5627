/*
 * Registers Ninject bindings from each interface to its concrete class, so the service and its
 * factory receive a bound buffer reader factory through their constructors.
 */
using Ninject.Modules;
using SteamQuery.Interface;

namespace SteamQuery
{
    public class SteamQueryModule : NinjectModule
    {
        public override void Load()
        {
            this.Bind<ISteamQueryService>().To<SteamQueryService>();
            this.Bind<IBufferReader>().To<BufferReader>();
            this.Bind<IBufferReaderFactory>().To<BufferReaderFactory>();
            this.Bind<ISteamQueryServiceFactory>().To<SteamQueryServiceFactory>();
        }
    }
}
