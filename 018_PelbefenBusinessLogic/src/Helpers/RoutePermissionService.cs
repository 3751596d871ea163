/*
 * Looks up the permission number that a route requires for a given dralaDexId. The route map is
 * read once per id from a JSON configuration entry, then cached in a static dictionary that every
 * instance shares. Route keys are lowercased, so lookups ignore case.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using System.Collections.Concurrent;

namespace Pelbefen.BusinessLogic.Helpers;

public class RoutePermissionService
{
    private static ConcurrentDictionary<Guid, Dictionary<string, int>> routeMaps = new ConcurrentDictionary<Guid, Dictionary<string, int>>();

    private readonly DAOContextFactory contextFactory;
    public RoutePermissionService(DAOContextFactory contextFactory)
    {
        this.contextFactory = contextFactory;
    }

    public async Task<int?> GetRequiredPermission(Guid dralaDexId, string route)
    {
        // A missing configuration entry is not cached, so later calls query it again.
        if (!routeMaps.TryGetValue(dralaDexId, out var routeMap))
        {
            using (var daoContext = contextFactory.CreateContextForHorizon(dralaDexId, LanguageCode.EN_US))
            {
                var configens = await daoContext.Configuration.GetByKey(ConfigurationKey.ApiRouteMap);
                var config = configens.Data?.FirstOrDefault();
                if (config == null)
                {
                    return null;
                }

                routeMap = JsonConvert.DeserializeObject<Dictionary<string, int>>(config.Value);
                // Keys that differ only in case keep the first value, so {"/Api/X":3,"/api/x":5}
                // becomes {"/api/x":3}.
                routeMap = routeMap.ToList().DistinctBy(x => x.Key.ToLower()).ToDictionary(x => x.Key.ToLower(), x => x.Value);

                // If another call cached this id first, its map is kept, but this call still
                // answers from its own copy.
                routeMaps.AddOrUpdate(dralaDexId, routeMap, (mhId, existing) =>
                {
                    return existing;
                });
            }
        }

        if (routeMap.TryGetValue(route.ToLower(), out var requiredPermission))
        {
            return requiredPermission;
        }

        return null;
    }

}
