/*
 * Gives the admin agent, agent and client read-only access groups an organizational-unit level
 * that covers every unit. Each of the three system groups is looked up by its own code with a
 * fresh query, and the same result variable is reused between lookups. Each group is handled on
 * its own: a missing one is skipped while the others still get their level. All additions are
 * saved by one commit.
 */
using Google.Apis.Auth;
using MimeKit;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Threading.Tasks;
using static System.Collections.Specialized.BitVector32;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class OrganizationalStructureDataAccessLevelDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var condGroups = await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(),
            SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite);

        // Only the first group with each system code is used. Any further groups with the same
        // code get no level.
        var adminCondGroup = condGroups.Data.FirstOrDefault();

        condGroups = await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(),
            SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite);
        var agentCondGroup = condGroups.Data.FirstOrDefault();

        condGroups = await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(),
           SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly);
        var clientCondGroup = condGroups.Data.FirstOrDefault();

		// Polish and German get their own name. Every other language uses the English "All
		// objects".
		string allName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Wszystkie elementy",
            LanguageCode.DE_DE => "Alle Elemente",
            _ => "All objects"
        };

		if (adminCondGroup != null)
        {
            // This level uses the organizational-unit type, with AnyOrganizationalUnit set so no
            // unit is left out. AccessDenied stays an empty string.
            var condLevel = new UserConditionalDataAccessLevel
            {
                UserConditionalDataAccessGroupId = adminCondGroup.Id,
                Name = allName,
                AccessLevelType = DataAccessLevelType.OrganizationalUnitDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new OrganizationalStructureDataAccessLevelParams
                {
                    AnyOrganizationalUnit = true,
                }),
            };
            await context.UserConditionalDataAccessLevelRepository.AddAsync(condLevel);
        }

        // The agent group gets the same level as the admin group, differing only in the group Id.
        if (agentCondGroup != null)
        {
            var condLevel = new UserConditionalDataAccessLevel
            {
                UserConditionalDataAccessGroupId = agentCondGroup.Id,
                Name = allName,
                AccessLevelType = DataAccessLevelType.OrganizationalUnitDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new OrganizationalStructureDataAccessLevelParams
                {
                    AnyOrganizationalUnit = true,
                }),
            };
            await context.UserConditionalDataAccessLevelRepository.AddAsync(condLevel);
        }

        // The client read-only group also gets full organizational-unit access under the same
        // shared name.
        if (clientCondGroup != null)
        {
            var condLevel = new UserConditionalDataAccessLevel
            {
                UserConditionalDataAccessGroupId = clientCondGroup.Id,
                Name = allName,
                AccessLevelType = DataAccessLevelType.OrganizationalUnitDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new OrganizationalStructureDataAccessLevelParams
                {
                    AnyOrganizationalUnit = true,
                }),
            };
            await context.UserConditionalDataAccessLevelRepository.AddAsync(condLevel);
        }

        // The commit runs even when all three lookups found nothing, in which case nothing is
        // saved.
        await context.CommitAsync();
    }
}
