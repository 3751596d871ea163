/*
 * Gives the agent read-write access group "all objects" levels for organizations of any type and
 * for all widget definitions. It also gives the client read-only group a widget-definition level.
 * If the agent group is missing, the method returns before adding anything, so the client group
 * gets nothing either. The level name follows the context's user language, and all levels are
 * added and then saved in one commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Google.Apis.Auth;
using MimeKit;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.Core;
using static System.Collections.Specialized.BitVector32;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class OrganizationAndWidgetDefinitionDataAccessLevelDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The same empty query is reused for both group lookups.
        var dataQuery = new DataQuery() { };

        var condGroups = await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(dataQuery,
            SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite);

        var adminCondGroup = condGroups.Data.FirstOrDefault();

        // The early return happens before the level list is built, so no level is stored for any
        // group.
        if (adminCondGroup == null)
            return;

		// Polish and German get their own name. Every other language falls back to the English
		// "All objects".
		string allName = context.UserLanguage switch
		{
			LanguageCode.PL_PL => "Wszystkie elementy",
			LanguageCode.DE_DE => "Alle Elemente",
			_ => "All objects"
		};

		var levels = new List<UserConditionalDataAccessLevel>
        {
            new()
            {
                // AccessDenied is an empty string, not a JSON object. AccessGranted holds the
                // serialized parameters, with AnyType set so organizations of every type are
                // covered.
                Name = allName,
                UserConditionalDataAccessGroupId = adminCondGroup.Id,
                AccessLevelType = DataAccessLevelType.OrganizationWithTypeDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new OrganizationWithTypeDataAccessLevelParams
                {
                    AnyType = true,
                }),
            },
			new()
			{
				Name = allName,
				UserConditionalDataAccessGroupId = adminCondGroup.Id,
				AccessLevelType = DataAccessLevelType.WidgetDefinitionDataAccessLevel,
				AccessDenied = "",
				AccessGranted = JsonConvert.SerializeObject(new WidgetDefinitionDataAccessLevelParams
				{
                    AnyObject = true
				}),
			}
		};
        // The clients' read-only group reads the widget definitions too, so the widgets of their
        // dashboards (the client template's) can be shown.
        var clientCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(dataQuery,
            SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly)).Data.FirstOrDefault();
        // Unlike the agent group, a missing client group does not stop the method. The two agent
        // levels are still added.
        if (clientCondGroup != null)
        {
            levels.Add(new()
            {
                Name = allName,
                UserConditionalDataAccessGroupId = clientCondGroup.Id,
                AccessLevelType = DataAccessLevelType.WidgetDefinitionDataAccessLevel,
                AccessDenied = "",
                AccessGranted = JsonConvert.SerializeObject(new WidgetDefinitionDataAccessLevelParams { AnyObject = true }),
            });
        }
        // Each level is added one by one. Nothing is saved until the single commit below.
        foreach (var level in levels)
        {
            await context.UserConditionalDataAccessLevelRepository.AddAsync(level);
        }

        await context.CommitAsync();
    }
}
