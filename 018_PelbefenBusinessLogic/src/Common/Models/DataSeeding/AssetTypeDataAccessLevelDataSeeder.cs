/*
 * Creates, for the agent and non-agent user conditional groups, a data access group named in the
 * tenant's language and two access levels under it that grant any asset type and any configuration
 * item type. SeedDataAsync picks the group names from context.UserLanguage and calls
 * SeedAccessLevels once per conditional group. SeedAccessLevels reuses a group found by that name
 * or creates one linked to the conditional group found by system code, then adds the two levels
 * with names in the same language and commits.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds user conditional access levels using <see cref="AssetTypeDataAccessLevelParams"/>.
/// </summary>
public class AssetTypeDataAccessLevelDataSeeder : IDataSeeder
{
    /// <summary>
    /// The agent group is seeded before the non-agent group, and each SeedAccessLevels call commits
    /// its own changes when it has a group.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Only EN_US, PL_PL and DE_DE are matched; for any other language neither call runs and
        // nothing is seeded.
        if (context.UserLanguage == LanguageCode.EN_US)
        {
            await SeedAccessLevels(context, "The default access level for the agent", SystemTypeCode.UserConditionalGroup_UserIsAgent);
            await SeedAccessLevels(context, "Default Access Level for Non Agent (Read Only)", SystemTypeCode.UserConditionalGroup_UserIsNotAgent);

        }
        else if (context.UserLanguage == LanguageCode.PL_PL)
        {
            await SeedAccessLevels(context, "Domyślny poziom dostępu dla agenta", SystemTypeCode.UserConditionalGroup_UserIsAgent);
            await SeedAccessLevels(context, "Domyślny poziom dostępu dla nie agenta (Tylko odczyt)", SystemTypeCode.UserConditionalGroup_UserIsNotAgent);

        }
        else if (context.UserLanguage == LanguageCode.DE_DE)
        {
            await SeedAccessLevels(context, "Die Standardzugriffsebene für den Agenten", SystemTypeCode.UserConditionalGroup_UserIsAgent);
            await SeedAccessLevels(context, "Standardzugriffsebene für Nicht-Agenten (schreibgeschützt)", SystemTypeCode.UserConditionalGroup_UserIsNotAgent);

        }
    }

    /// <summary>
    /// The name is used both to look up an existing access group and to name a new one, and the
    /// system code selects the conditional group a new one is linked to.
    /// </summary>
    public async Task SeedAccessLevels(DAOContext context, string condDataAccessGroupName, Guid condGroupSystemCode)
    {
        // The language is read again to choose the level names; with a language other than the
        // three handled below, a newly created group is added to the context but no levels are
        // added and nothing is committed.
        LanguageCode userLanguage = context.UserLanguage;
        LanguageCode EN = LanguageCode.EN_US;
        LanguageCode PL = LanguageCode.PL_PL;
        LanguageCode DE = LanguageCode.DE_DE;

        // Find or create UserConditionalDataAccessGroup
        var group = (await context.UserConditionalDataAccessGroupRepository.GetAllWithName(new DataQuery(), condDataAccessGroupName)).Data?.FirstOrDefault();
        // A null Data or an empty result both leave group null, which leads to creating one.
        if (group == null)
        {
            var ucConditionalGroup = (await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(), condGroupSystemCode)).Data?.FirstOrDefault();

            // If no conditional group has the given code, no access group is created, group stays
            // null and every branch below skips adding levels.
            if (ucConditionalGroup != null)
            {
                // A new group gets a fresh Id, the tenant's DralaDexId and AccessLevel None, and
                // is linked to the conditional group by its Id.
                group = new UserConditionalDataAccessGroup()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = condDataAccessGroupName,
                    UserConditionalGroupId = ucConditionalGroup.Id,
                    AccessLevel = global::Pelbefen.Shared.Common.AccessLevel.None
                };
                // The group is only added here; the commit in the matching language branch below
                // saves it together with its levels.
                await context.UserConditionalDataAccessGroupRepository.AddAsync(group);
            }
        }

        // The three language branches differ only in the two level names; the level types, the
        // empty AccessDenied and the AccessGranted JSON are identical.
        if (userLanguage == EN)
        {
            if (group != null)
            {
                // Levels are added whether the group was found or just created, so running this
                // again for an existing group adds another pair of levels to it.
                var levels = new[]
                {
                    new UserConditionalDataAccessLevel()
                    {
                        Name = "All resource types",
                        AccessLevelType = DataAccessLevelType.AssetTypeDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new AssetTypeDataAccessLevelParams { AnyAssetType = true }),
                        UserConditionalDataAccessGroupId = group.Id,
                    },
                    new UserConditionalDataAccessLevel()
                    {
                        Name = "All types of configuration items",
                        AccessLevelType = DataAccessLevelType.ConfigurationItemTypeDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemTypeDataAccessLevelParams { AnyConfigurationItemType = true }),
                        UserConditionalDataAccessGroupId = group.Id,
                    }
                };

                // Both levels point at group.Id, which for a new group is the Guid assigned above
                // before anything was committed.
                foreach (var level in levels)
                {
                    await context.UserConditionalDataAccessLevelRepository.AddAsync(level);
                }

                // One commit saves the new group, if one was created, and both levels.
                await context.CommitAsync();
            }
        }
        else if (userLanguage == PL)
        {
            if (group != null)
            {
                var levels = new[]
                {
                    new UserConditionalDataAccessLevel()
                    {
                        Name = "Wszystkie type zasobów",
                        AccessLevelType = DataAccessLevelType.AssetTypeDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new AssetTypeDataAccessLevelParams { AnyAssetType = true }),
                        UserConditionalDataAccessGroupId = group.Id,
                    },
                    new UserConditionalDataAccessLevel()
                    {
                        Name = "Wszystkie type elementów konfiguracji",
                        AccessLevelType = DataAccessLevelType.ConfigurationItemTypeDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemTypeDataAccessLevelParams { AnyConfigurationItemType = true }),
                        UserConditionalDataAccessGroupId = group.Id,
                    },
                };

                foreach (var level in levels)
                {
                    await context.UserConditionalDataAccessLevelRepository.AddAsync(level);
                }

                await context.CommitAsync();
            }
        }
        else if (userLanguage == DE)
        {
            if (group != null)
            {
                var levels = new[]
                {
                    new UserConditionalDataAccessLevel()
                    {
                        Name = "Alle Ressourcentypen",
                        AccessLevelType = DataAccessLevelType.AssetTypeDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new AssetTypeDataAccessLevelParams { AnyAssetType = true }),
                        UserConditionalDataAccessGroupId = group.Id,
                    },
                    new UserConditionalDataAccessLevel()
                    {
                        Name = "Alle Typen von Konfigurationselementen",
                        AccessLevelType = DataAccessLevelType.ConfigurationItemTypeDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemTypeDataAccessLevelParams { AnyConfigurationItemType = true }),
                        UserConditionalDataAccessGroupId = group.Id,
                    }
                };

                foreach (var level in levels)
                {
                    await context.UserConditionalDataAccessLevelRepository.AddAsync(level);
                }

                await context.CommitAsync();
            }
        }
    }

}
