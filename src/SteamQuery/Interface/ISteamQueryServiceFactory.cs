/*
 * Produces new query service instances on demand for callers to use.
 */
namespace SteamQuery.Interface
{
    public interface ISteamQueryServiceFactory
    {
        ISteamQueryService CreateSteamQueryService();
    }
}
