/*
 * Works out the value of each requested configuration key by stacking override lists from the
 * lowest priority to the highest, where each later list replaces earlier entries that have the
 * same key. GetConfiguration starts from root configuration-group values, then applies
 * organizational-structure values, and then the first present of location structure, agent or
 * user. Agent and user resolution combine their structure stacks in the order set by the
 * AgentDesktopConfigurationPriority setting. They then add either a configuration group's values
 * or the entity's own overrides, unless inheritance is forced to Full. Every layer is merged
 * through OverrideSet, and every read goes through the one DAOContext.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Settings;

/// <summary>
/// Собирает все типы оверрайдов по их приоритетам.
/// </summary>
public class ConfigurationOverrideService
{
    /// <summary>
    /// Data context behind every repository read; the service keeps no other state between calls.
    /// </summary>
    private readonly DAOContext context;

    public ConfigurationOverrideService(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Location, agent and user are else-if branches, so at most one applies and location wins.
    /// With both LocationStructureId and AgentId set, only the location layer is added on top of
    /// the organizational layer. The forced group and inheritance type from the query go to
    /// whichever structure, agent or user call runs.
    /// </summary>
    public async Task<List<ConfigurationOverrideDto>> GetConfiguration(GetConfigurationOverrideListQuery query)
    {
        // A null group id gives only the root group's values, so this baseline is never null and
        // can be passed to OverrideSet as the target.
        var configurationSet = await GetConfigurationGroupConfiguration(query.ConfigurationKeys, null);
        if (query.OrganizationalStructureId.HasValue)
        {
            var organizationalStructureConf = await GetOrganizationalStructureConfiguration(
                query.ConfigurationKeys,
                query.OrganizationalStructureId.Value,
                query.OverrideWithConfigurationGroupId,
                query.OverrideInheritanceType);
            OverrideSet(configurationSet, organizationalStructureConf);
        }

        if (query.LocationStructureId.HasValue)
        {
            var locationStructureConf = await GetLocationStructureConfiguration(
                query.ConfigurationKeys,
                query.LocationStructureId.Value,
                query.OverrideWithConfigurationGroupId,
                query.OverrideInheritanceType);
            OverrideSet(configurationSet, locationStructureConf);
        }
        else if (query.AgentId.HasValue)
        {
            var agentConf = await GetAgentConfiguration(
                query.ConfigurationKeys,
                query.AgentId.Value,
                query.OverrideWithConfigurationGroupId,
                query.OverrideInheritanceType);
            // For an unknown agent GetAgentConfiguration returns null, which OverrideSet ignores,
            // so the earlier layers are returned unchanged.
            OverrideSet(configurationSet, agentConf);
        }
        else if (query.UserId.HasValue)
        {
            var userConf = await GetUserConfiguration(
                query.ConfigurationKeys,
                query.UserId.Value,
                query.OverrideWithConfigurationGroupId,
                query.OverrideInheritanceType);
            // An unknown user likewise yields null, and the result stays at the root and
            // organizational layers.
            OverrideSet(configurationSet, userConf);
        }

        return configurationSet;
    }

    /// <summary>
    /// Result layers in order: structure values, then either a configuration group or the person's
    /// own overrides. Returns null rather than an empty list when the person does not exist.
    /// </summary>
    public async Task<List<ConfigurationOverrideDto>> GetUserConfiguration(
        List<string> keys,
        Guid id,
        Guid? forceConfigurationGroupId,
        ConfigurationInheritanceType? forceInheritanceType)
    {
        var configuration = new List<ConfigurationOverrideDto>();

        var person = (await context.PersonDAORepository.GetAsync(id)).Data.FirstOrDefault();
        if (person == null)
        {
            // Null, not an empty list, marks an unknown person; callers must handle it.
            return null;
        }

        var orgPersons = (await context.OrganizationPersonRepository.GetAllForPersonAsNoTrackingAsync(id)).Data;
        // Each id comes from the first membership that has one, so the two ids may come from
        // different memberships, and later memberships are ignored.
        var organizationalStructureId = orgPersons.FirstOrDefault(x => x.OrganizationalStructureId.HasValue)?.OrganizationalStructureId;
        var locationStructureId = orgPersons.FirstOrDefault(x => x.LocationStructureId.HasValue)?.LocationStructureId;

        // Получаем конфигурации
        var organizationalStructureConf = new List<ConfigurationOverrideDto>();
        if (organizationalStructureId.HasValue)
        {
            // No force arguments are passed, so every level in the stack uses its own group or its
            // own custom overrides.
            organizationalStructureConf = await GetOrganizationalStructureConfiguration(keys, organizationalStructureId.Value);
        }

        var locationStructureConf = new List<ConfigurationOverrideDto>();
        if (locationStructureId.HasValue)
        {
            locationStructureConf = await GetLocationStructureConfiguration(keys, locationStructureId.Value);
        }

        // Приоритезируем 
        if (organizationalStructureConf.Any() || locationStructureConf.Any())
        {
            // The list applied second wins on shared keys. With the LocationStructure setting,
            // location values go in first and organizational values then replace them; with any
            // other value the order is reversed.
            if (await GetInheritancePriorityAsync() == AgentDesktopConfigurationPriority.LocationStructure)
            {
                OverrideSet(configuration, locationStructureConf);
                OverrideSet(configuration, organizationalStructureConf);
            }
            else
            {
                OverrideSet(configuration, organizationalStructureConf);
                OverrideSet(configuration, locationStructureConf);
            }
        }

        // Если наследование супер приоритетно
        if (forceInheritanceType == ConfigurationInheritanceType.Full)
        {
            // Full keeps only the structure layers and skips both the person's group and the
            // personal overrides.
            return configuration;
        }

        List<ConfigurationOverrideDto> userConfigurationGroupConfiguration;
        // Custom always takes personal overrides. A null type uses the person's group when there
        // is one. ConfigurationGroup takes the group path even without a group;
        // forceConfigurationGroupId wins over the person's group. If both are null, only root
        // group values are added.
        if ((forceInheritanceType != ConfigurationInheritanceType.Custom)
            && (person.AgentConfigurationGroupId.HasValue || forceInheritanceType == ConfigurationInheritanceType.ConfigurationGroup))
        {
            // Берём конфигурацию через группу конфигурации 
            userConfigurationGroupConfiguration = await GetConfigurationGroupConfiguration(keys, forceConfigurationGroupId ?? person.AgentConfigurationGroupId);
            OverrideSet(configuration, userConfigurationGroupConfiguration);
        }
        else
        {
            // Берём только персональную конфигурацию
            var agentConfiguration = (await context.ConfigurationOverrides.GetAllByPersonAsNoTrackingAsync(keys, person.Id)).Data
                .ConvertAll(c => new ConfigurationOverrideDto()
                {
                    UserId = person.Id,
                    Key = c.Key,
                    Value = c.Value,
                    SourceName = person.FullName,
                });
            // Personal overrides carry the person's id as UserId and the full name as source, and
            // they replace structure values on shared keys.
            OverrideSet(configuration, agentConfiguration);
        }

        return configuration;
    }

    /// <summary>
    /// Mirrors GetUserConfiguration but finds structures through the agent's asset that is not
    /// liquidated. Returns null for an unknown agent.
    /// </summary>
    public async Task<List<ConfigurationOverrideDto>> GetAgentConfiguration(
        List<string> keys,
        Guid id,
        Guid? forceConfigurationGroupId,
        ConfigurationInheritanceType? forceInheritanceType)
    {
        var configuration = new List<ConfigurationOverrideDto>();

        var agent = (await context.AgentRepository.GetAsync(id)).Data.FirstOrDefault();
        if (agent == null)
        {
            return null;
        }

        var asset = await context.AssetRepository.GetAssetByAgentIdExcludedLiquidated(agent.Id);
        var organizationalStructureConf = new List<ConfigurationOverrideDto>();
        // With no such asset, both structure lists stay empty and the priority setting is not
        // read.
        if (asset?.OrganizationalStructureId != null)
        {
            organizationalStructureConf = await GetOrganizationalStructureConfiguration(keys, asset.OrganizationalStructureId.Value);
        }

        var locationStructureConf = new List<ConfigurationOverrideDto>();
        if (asset?.LocationStructureId != null)
        {
            locationStructureConf = await GetLocationStructureConfiguration(keys, asset.LocationStructureId.Value);
        }

        // Приоритезируем 
        if (organizationalStructureConf.Any() || locationStructureConf.Any())
        {
            if (await GetInheritancePriorityAsync() == AgentDesktopConfigurationPriority.LocationStructure)
            {
                OverrideSet(configuration, locationStructureConf);
                OverrideSet(configuration, organizationalStructureConf);
            }
            else
            {
                OverrideSet(configuration, organizationalStructureConf);
                OverrideSet(configuration, locationStructureConf);
            }
        }

        // Если наследование супер приоритетно
        if (forceInheritanceType == ConfigurationInheritanceType.Full)
        {
            return configuration;
        }

        if (forceInheritanceType != ConfigurationInheritanceType.Custom
            && (agent.ConfigurationGroupId.HasValue || forceInheritanceType == ConfigurationInheritanceType.ConfigurationGroup))
        {
            var agentConfigurationGroupConfiguration = await GetConfigurationGroupConfiguration(keys, forceConfigurationGroupId ?? agent.ConfigurationGroupId);
            OverrideSet(configuration, agentConfigurationGroupConfiguration);
        }
        else
        // Берём только персональную конфигурацию
        {
            var agentConfiguration = (await context.ConfigurationOverrides.GetAllByAgentAsNoTrackingAsync(keys, agent.Id)).Data
                .ConvertAll(c => new ConfigurationOverrideDto()
                {
                    AgentId = agent.Id,
                    Key = c.Key,
                    Value = c.Value,
                    SourceName = agent.Name ?? agent.NetworkName,
                });
            OverrideSet(configuration, agentConfiguration);
        }

        return configuration;
    }

    /// <summary>
    /// Walks the levels returned by GetStack. Each level adds its group's values when it has a
    /// group, otherwise its own overrides. Levels later in the returned order replace earlier ones
    /// on shared keys.
    /// </summary>
    public async Task<List<ConfigurationOverrideDto>> GetOrganizationalStructureConfiguration(
        List<string> keys,
        Guid id,
        Guid? forceConfigurationGroupId = default,
        ConfigurationInheritanceType? forceInheritanceType = default)
    {
        var ous = await context.OrganizationalStructuresRepository.GetStack(id);
        var configuration = new List<ConfigurationOverrideDto>();
        foreach (var ou in ous)
        {
            var priority = ou.AgentConfigurationGroupId.HasValue
                ? ConfigurationInheritanceType.ConfigurationGroup
                : ConfigurationInheritanceType.Custom;
            // The forced type is applied only to the level whose Id equals the requested id. Every
            // other level keeps the mode taken from its own group.
            if (forceInheritanceType.HasValue && id == ou.Id)
            {
                priority = forceInheritanceType.Value;
            }

            if (priority == ConfigurationInheritanceType.Full)
            {
                // Full adds nothing for that level, leaving what the other levels supply.
                continue;
            }

            if (priority == ConfigurationInheritanceType.ConfigurationGroup)
            {
                // forceConfigurationGroupId replaces the group of every level that takes this
                // path, not only the requested one. Root values are included, and the source is
                // prefixed with the level name.
                var ouConfigurationGroupConfiguration = await GetConfigurationGroupConfiguration(keys, forceConfigurationGroupId ?? ou.AgentConfigurationGroupId, false, ou.Name);
                OverrideSet(configuration, ouConfigurationGroupConfiguration);
            }
            else
            {
                var ouConfiguration = (await context.ConfigurationOverrides.GetAllByOrganizationalStructureAsNoTrackingAsync(keys, ou.Id)).Data
                .ConvertAll(c => new ConfigurationOverrideDto
                {
                    OrganizationalStructureId = ou.Id,
                    Key = c.Key,
                    Value = c.Value,
                    SourceName = ou.Name,
                });
                OverrideSet(configuration, ouConfiguration);
            }
        }

        return configuration;
    }

    /// <summary>
    /// Same algorithm as GetOrganizationalStructureConfiguration, applied to the location stack;
    /// entries are tagged with LocationStructureId.
    /// </summary>
    public async Task<List<ConfigurationOverrideDto>> GetLocationStructureConfiguration(
        List<string> keys,
        Guid id,
        Guid? forceConfigurationGroupId = default,
        ConfigurationInheritanceType? forceInheritanceType = default)
    {
        var lss = await context.LocationStructureRepository.GetStack(id);
        var configuration = new List<ConfigurationOverrideDto>();
        foreach (var ls in lss)
        {
            var priority = ls.AgentConfigurationGroupId.HasValue
                ? ConfigurationInheritanceType.ConfigurationGroup
                : ConfigurationInheritanceType.Custom;
            if (forceInheritanceType.HasValue && id == ls.Id)
            {
                priority = forceInheritanceType.Value;
            }

            if (priority == ConfigurationInheritanceType.Full)
            {
                continue;
            }

            if (priority == ConfigurationInheritanceType.ConfigurationGroup)
            {
                var lsConfigurationGroupConfiguration = await GetConfigurationGroupConfiguration(keys, forceConfigurationGroupId ?? ls.AgentConfigurationGroupId, false, ls.Name);
                OverrideSet(configuration, lsConfigurationGroupConfiguration);
            }
            else
            {
                var lsConfiguration = (await context.ConfigurationOverrides.GetAllByLocationStructureAsNoTrackingAsync(keys, ls.Id)).Data
                .ConvertAll(c => new ConfigurationOverrideDto
                {
                    LocationStructureId = ls.Id,
                    Key = c.Key,
                    Value = c.Value,
                    SourceName = ls.Name,
                });
                OverrideSet(configuration, lsConfiguration);
            }
        }

        return configuration;
    }

    private async Task<List<ConfigurationOverrideDto>> GetConfigurationGroupConfiguration(List<string> keys, Guid? configurationGroupId, bool withoutRoot = false, string sourceName = null)
    {
        // The null entry stands for the root: GetByKeys with a null group id fetches values that
        // belong to no group.
        var configurationGroups = new List<ConfigurationGroup> { null };
        if (configurationGroupId.HasValue)
        {
            if (withoutRoot)
            {
                // withoutRoot only takes effect when a group id is given; without an id the root
                // entry always remains.
                configurationGroups.Clear();
            }
            var defaultConfigurationGroup = await context.ConfigurationGroup.GetHierarchyWithoutRoot(configurationGroupId.Value);
            configurationGroups.AddRange(defaultConfigurationGroup);
        }

        var data = new List<ConfigurationOverrideDto>();
        // Root values go first and the hierarchy follows in the order returned, so later groups
        // replace earlier ones on shared keys.
        foreach (var group in configurationGroups)
        {
            var configuration = (await context.Configuration.GetByKeys(keys, group?.Id)).Data
                .ConvertAll(c => new ConfigurationOverrideDto
                {
                    ConfigurationGroupId = c.ConfigurationGroupId,
                    Key = c.Key,
                    Value = c.Value,
                    SourceName = group?.Name != null
                        ? !string.IsNullOrWhiteSpace(sourceName) ? $"{sourceName} ({group?.Name})" : group?.Name
                        : null,
                });

            OverrideSet(data, configuration);
        }
        return data;
    }

    /// <summary>
    /// Меняет значения на те, что на входе, если они там есть.
    /// Если нет, то остаётся пред-идущее
    /// </summary>
    private void OverrideSet(
        List<ConfigurationOverrideDto> set,
        List<ConfigurationOverrideDto> another)
    {
        if (another == null)
        {
            return;
        }

        // Changes set in place. With set {A=1, B=2} and another {B=3, C=4} the result is {A=1,
        // B=3, C=4}, and replaced keys move to the end. Duplicate keys within another are all
        // kept.
        set.RemoveAll(x => another.Any(y => x.Key == y.Key));
        set.AddRange(another);
    }

    private async Task<AgentDesktopConfigurationPriority> GetInheritancePriorityAsync()
    {
        // When the key is missing, the default is the name of LocationStructure. Enum.Parse is
        // case-sensitive here and throws if the stored value matches no member.
        var priorityValue = await context.Configuration.GetValueByKey("AgentDesktopConfigurationPriority", AgentDesktopConfigurationPriority.LocationStructure.ToString());
        return Enum.Parse<AgentDesktopConfigurationPriority>(priorityValue);
    }
}
