/*
 * Gives the agent-admin and agent read-write conditional data access groups, found by their system
 * type codes, an access level that grants every rule definition. A group that already has any rule
 * definition access level is left alone, so repeated runs add nothing new. All additions are saved
 * by one commit at the end.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <inheritdoc />
public class RuleDefinitionAccessLevelDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        // Both lookups take only the first group per system type code and read without change
        // tracking; only each group's Id is used afterwards.
        var adminCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite)).Data.FirstOrDefault();
        var agentCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite)).Data.FirstOrDefault(); ;

        // Any user language other than Polish or German falls back to the English name.
        var allName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Wszystkie definicje reguł",
            LanguageCode.DE_DE => "Alle Regeldefinitionen",
            _ => "All rule definitions",
        };

        // Serialized once and reused, so both new levels carry the same JSON with
        // AnyRuleDefinitions set to true.
        var accessGranted = JsonConvert.SerializeObject(new RuleDefinitionDataAccessLevelParams() { AnyRuleDefinitions = true});

        var conditionalGroups = new List<UserConditionalDataAccessGroup> {adminCondGroup, agentCondGroup };

        foreach (var group in conditionalGroups)
        {
            // The check is per group and per access level type, so a level of another type does
            // not block the new one.
            var anyFormSaveExists = await context.UserConditionalDataAccessLevelRepository.ExistsByAccessLevelTypeForGroup(group.Id, DataAccessLevelType.RuleDefinitionDataAccessLevel);

            if (anyFormSaveExists == false)
            {
                var newAccessLevel = new UserConditionalDataAccessLevel
                {
                    UserConditionalDataAccessGroupId = group.Id,
                    Name = allName,
                    AccessLevelType = DataAccessLevelType.RuleDefinitionDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = accessGranted,
                };

                await context.UserConditionalDataAccessLevelRepository.AddAsync(newAccessLevel);
            }
        }

        await context.CommitAsync();
    }
}
