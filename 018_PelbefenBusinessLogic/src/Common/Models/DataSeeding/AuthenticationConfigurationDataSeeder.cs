/*
 * Derives the single AutomaticAuthentication setting from two per-mode flags. It loads three
 * configuration entries, reuses the AutomaticAuthentication entry or creates one for
 * context.DralaDexId, and picks the mode from the flags. It then writes the mode's integer value
 * as a string, adds or edits the entry, and commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class AuthenticationConfigurationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var entities = (await context.Configuration.GetByKeys(new List<string> { ConfigurationKey.AutomaticDomainAccountAuthentication, ConfigurationKey.AutomaticDomainAccountAuthenticationWithAgent, ConfigurationKey.AutomaticAuthentication })).Data;

        var newEntity = entities.FirstOrDefault(x => x.Key == ConfigurationKey.AutomaticAuthentication);
        var isNew = newEntity == null;
        if (newEntity == null)
        {
            newEntity = new Configuration() { Key = ConfigurationKey.AutomaticAuthentication, DralaDexId = context.DralaDexId };
        }

        var newValue = AutomaticAuthenticationType.None;
        // The agent flag wins when both flags are "1". Only the exact string "1" counts as
        // enabled, and with neither flag set the result stays None.
        if (entities.Any(x => x.Key == ConfigurationKey.AutomaticDomainAccountAuthenticationWithAgent && x.Value == "1"))
        {
            newValue = AutomaticAuthenticationType.ActiveDirectoryViaAgent;
        }
        else if (entities.Any(x => x.Key == ConfigurationKey.AutomaticDomainAccountAuthentication && x.Value == "1"))
        {
            newValue = AutomaticAuthenticationType.ActiveDirectory;
        }

        // An existing entry's value is overwritten on every run with the freshly derived mode.
        newEntity.Value = ((int)newValue).ToString();
        // isNew was recorded before Value was set, so a newly built entry goes to AddAsync and a
        // loaded one goes to EditAsync.
        if (isNew)
        {
            await context.Configuration.AddAsync(newEntity);
        }
        else
        {
            await context.Configuration.EditAsync(newEntity);
        }

        await context.CommitAsync();
    }
}
