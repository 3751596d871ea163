/*
 * Deletes the duplicate default client views of the GridAssets grid; they are loaded together with
 * their UI configurations, data filters and conditional groups.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    internal class RemovePortalSwitchDuplicatedAssetsViewsDataSeeder:IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var defaultViews = (await context.UIViewDefinition.GetByViewCode("GridAssets",new DataQuery().AddWith("UIConfigurations").AddWith("UIViewDataFilters").AddWith("ViewDefinitionUserConditionalGroups"))).Data;
            foreach (var item in defaultViews)
            {
                // The four name spellings, with or without "template" and with or without a
                // trailing space, count as the same view; the match whose DefaultCode is
                // AssetDefaultClient is kept, and every other match is removed before the single
                // commit below.
                if ((item.Name == "Default client template" || item.Name == "Default client template " || item.Name == "Default client " || item.Name == "Default client") && item.DefaultCode != GridDefaultCode.AssetDefaultClient)
                {
                    await context.UIViewDefinition.RemoveAsync(item.Id);
                }
            }
            await context.CommitAsync();
        }
    }
}
