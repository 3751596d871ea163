/*
 * Builds a default help desk dashboard for anonymous users with two widgets, announcements and
 * knowledge base posts, placed side by side, then commits. Widget definitions are found by their
 * Type string among all stored definitions. The dashboard starts with an empty Widgets list so
 * both DashboardWidget entries can be appended before a single AddAsync queues the whole graph.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnonymousPortalDashboardDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            DataAccessResult<WidgetDefinition> widgetDefinitions = await context.WidgetDefinitionRepository.GetAllAsync(new DataQuery());
            // The match is on the exact Type string; FirstOrDefault yields null when no definition
            // has it.
            WidgetDefinition? announcementWidget = widgetDefinitions.Data.FirstOrDefault(x => x.Type == "AnnouncementWidget");
            WidgetDefinition? knowledgeBaseWidget = widgetDefinitions.Data.FirstOrDefault(x => x.Type == "KnowledgeBasePostsWidget");

            Dashboard anonymousUserDashboard = CreateDashboard(context);
            // Arguments are x, y, width and height. Announcements sit at (0,0) and knowledge base
            // posts at (3,0), both 3 wide and 6 high, so the second begins where the first ends
            // (0+3=3).
            anonymousUserDashboard.Widgets.Add(CreateDashboardWidget(announcementWidget.Id, 0, 0, 3, 6, context));
            anonymousUserDashboard.Widgets.Add(CreateDashboardWidget(knowledgeBaseWidget.Id, 3, 0, 3, 6, context));
            await context.DashboardRepository.AddAsync(anonymousUserDashboard);

            await context.CommitAsync();
        }

        /// <summary>
        /// Copies grid position and size into a widget bound to its definition through
        /// DefinitionId.
        /// </summary>
        static DashboardWidget CreateDashboardWidget(Guid widgetId, int x, int y, int width, int height, DAOContext context)
        {
            return new DashboardWidget()
            {
                DralaDexId = context.DralaDexId,
                DefinitionId = widgetId,
                X = x,
                Y = y,
                Width = width,
                Height = height
            };
        }

        /// <summary>
        /// IsDefault is true while IsAgent and IsUser are false. DefaultCode marks the dashboard as
        /// the help desk anonymous default.
        /// </summary>
        static Dashboard CreateDashboard(DAOContext context)
        {
            return new Dashboard()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = "Anonymous dasboard",
                Description = "Default Anonymous User",
                IsDefault = true,
                IsAgent = false,
                IsUser = false,
                Widgets = new List<DashboardWidget>(),
                Module = MHModule.HelpDesk,
                DefaultCode = DashboardDefaultCode.HelpdeskAnonymousDefaultUser,
            };
        }
    }
}
