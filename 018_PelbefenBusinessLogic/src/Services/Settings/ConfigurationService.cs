/*
 * Resolves a configuration value by key, either from the ungrouped entries or by walking a
 * configuration group hierarchy.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.Settings;

public class ConfigurationService
{
    public ConfigurationService()
    {
    }



    public async Task<string?> GetConfigurationValue(DAOContext context, string key, Guid? configurationGroupId)
    {
        if (configurationGroupId == null)
        {
            var configuations = (await context.Configuration.GetByKey(key)).Data;
            var configurationValue = configuations?.FirstOrDefault()?.Value;
            return configurationValue;
        }

        var ids = (await context.ConfigurationGroup.GetHierarchyIdsWithoutRoot(configurationGroupId.Value)).Select(x => (Guid?)x).ToList();
        // The null group is checked first, then each id returned by the hierarchy query. Every
        // match overwrites keyValue, so the last group in that list with a value wins, and the
        // ungrouped value is used only when no group defines the key. Null is returned if nothing
        // matches.
        ids.Insert(0, null);
        string? keyValue = null;
        foreach (var groupId in ids)
        {
            var configuation = (await context.Configuration.GetByKey(key, groupId)).Data?.FirstOrDefault();
            if (configuation != null)
            {
                keyValue = configuation.Value;
            }
        }
        return keyValue;
    }
}
