/*
 * Seeds the two MSRA remote management settings with the same upsert as
 * AgentDesktopConfigurationDataSeeder. It overwrites the first stored row for a key or adds a new
 * one, then commits once. Both values are stored as "True".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class AgentDesktopConfigurationMsraDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        Dictionary<string, string> data = new Dictionary<string, string>()
        {
            ["AgentRemoteManagementMsraEnabled"] = true.ToString(),
            ["AgentRemoteManagementMsraInvitationGenerationConfirmation"] = true.ToString(),
        };

        foreach (var (key, value) in data)
        {
            var config = await context.Configuration.GetByKey(key);

            // A null or empty Data list means no row exists yet for the key, so the else branch
            // adds one.
            if (config.Data?.Any() == true)
            {
                config.Data[0].Value = value;
                await context.Configuration.EditAsync(config.Data[0]);
            }
            else
            {
                var newConfig = new Configuration
                {
                    Key = key,
                    Value = value
                };
                await context.Configuration.AddAsync(newConfig);
            }
        }

        // One commit after the loop saves both keys together.
        await context.CommitAsync();
    }
}
