/*
 * Seeds the dashboard widget that shows the issue access list panel. SeedDataAsync builds one
 * WidgetDefinition through CreateWidget, adds it to the widget repository and commits. The title
 * is a system translation keyed by the panel type, and the panel type is also serialized into the
 * widget's JSON parameters.
 */
using Pelbefen.Shared.Dashboards;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Dashboards.Widgets;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class IssueAccessPermissionListWidgetDataSeeder: IDataSeeder
	{
		public async Task SeedDataAsync(DAOContext context)
		{
            // The arguments go in English, Polish, German, Spanish order, matching CreateWidget's
            // en, pl, de, es parameters.
            var userWidget = CreateWidget(IssuePanelType.IssueAccessListPanel, "Permissions/Accesses",
					"Uprawnienia/dostępy",
					"Berechtigungen/Zugriffe",
					"Permisos/Accesos", context);

			await context.WidgetDefinitionRepository.AddAsync(userWidget);
            await context.CommitAsync();

		}

        private static WidgetDefinition CreateWidget(IssuePanelType type, string en, string pl, string de, string es, DAOContext context)
        {
            WidgetDefinition definition = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Title = Translation.CreateSystem($"WidgetDefinition_{type.ToString()}", en, pl, de, es),
                Type = "IssueDetailsPanelWidget",
                Parameters = JsonConvert.SerializeObject(new WidgetIssueDetailsPanelParameters(type)),
                IsUser = false,
            };

            return definition;
        }
    }
}
