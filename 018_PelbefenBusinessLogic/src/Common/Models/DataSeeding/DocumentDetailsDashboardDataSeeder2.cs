/*
 * Renames the existing default agent dashboards of the DocumentManagement module that have no
 * SystemTypeCode and no UserIdentity to Default Agent Template. It also sets their DefaultCode to
 * DocumentDetailsDefaultAgent and then commits once.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
internal class DocumentDetailsDashboardDataSeeder2 : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var dashboards = (await context.DashboardRepository.GetAllForAgent(MHModule.DocumentManagement, null, new DataQuery())).Data.ToList();
        foreach (var dashboard in dashboards)
        {
            // Three guards skip a dashboard unless it is default, has no SystemTypeCode value and
            // has a null UserIdentity; only dashboards that pass all three are renamed and edited.
            if (!dashboard.IsDefault) continue;
            var codedIndDefaultAgent = dashboard.SystemTypeCode;
            if (codedIndDefaultAgent.HasValue) continue;
            if (dashboard.UserIdentity != null) continue;
            dashboard.Name = "Default Agent Template";
            dashboard.DefaultCode = DashboardDefaultCode.DocumentDetailsDefaultAgent;
            await context.DashboardRepository.EditAsync(dashboard);
        }

        await context.CommitAsync();
    }

}
