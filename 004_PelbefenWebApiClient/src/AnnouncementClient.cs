/*
 * CRUD client for help desk announcements, with fluent include options and widget and confirmation
 * queries. Each With method adds one related collection or object name and returns the same
 * instance, so calls chain before a fetch. The widget list, pending-for-user list and
 * pending-check calls are GETs whose results come back unwrapped. ConfirmAnnouncement posts and
 * returns an ApiResponse carrying a CommandResult.
 */
using Flurl;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class AnnouncementClient : NewBaseClient<AnnouncementDto,
        CreateAnnouncementCommand, UpdateAnnouncementCommand,
        GetAnnouncementListQuery>
    {
        public AnnouncementClient(WebApiClient client) : base(client, "api/HelpDesk/Announcements") { }

        public AnnouncementClient WithAnnouncementUserConditionalGroups()
        {
            AddWith("AnnouncementUserConditionalGroups");
            return this;
        }

        public AnnouncementClient WithAnnouncementUserGroups()
        {
            AddWith("AnnouncementUserGroups");
            return this;
        }

        public AnnouncementClient WithAnnouncementOrganizationalStructures()
        {
            AddWith("AnnouncementOrganizationalStructures");
            return this;
        }

        public AnnouncementClient WithWidgetDefinition()
        {
            AddWith("WidgetDefinition");
            return this;
        }

        public AnnouncementClient WithConfirmations()
        {
            AddWith("Confirmations");
            return this;
        }

        /// <summary>
        /// The request itself is a GET to GetListForWidget, with the widget id as a query
        /// parameter.
        /// </summary>
        [HttpPost("GetListForWidget")]
        public virtual async Task<List<AnnouncementDto>> GetListForWidget(Guid widgetDefinitionId)
        {
            var query = new GetAnnouncementListForWidgetQuery();
            query.WidgetDefinitionId = widgetDefinitionId;

            return await _client.GetAsync<List<AnnouncementDto>>(_routeUri.AppendPathSegment("GetListForWidget")
                 .SetQueryParams(query));
        }

        /// <summary>
        /// Sends no parameters. The route segment is the method name via nameof, so renaming the
        /// method changes the URL.
        /// </summary>
        public virtual async Task<List<AnnouncementDto>> GetAnnouncementRequiringConfirmationForUser() =>
            await _client.GetAsync<List<AnnouncementDto>>(_routeUri.AppendPathSegment(nameof(GetAnnouncementRequiringConfirmationForUser)));

        /// <summary>
        /// userId is sent as the query's PersonId, and the server's bool answer is returned
        /// directly.
        /// </summary>
        public virtual async Task<bool> HasPendingConfirmation(Guid announcementId, Guid userId)
        {
            var query = new GetHasPendingConfirmationQuery
            {
                AnnouncementId = announcementId,
                PersonId = userId
            };
            return await _client.GetAsync<bool>(_routeUri.AppendPathSegment(nameof(HasPendingConfirmation))
                .SetQueryParams(query));
        }

        /// <summary>
        /// Posts the confirmation command to the ConfirmAnnouncement sub-route, whose name also
        /// comes from nameof.
        /// </summary>
        public Task<ApiResponse<CommandResult>> ConfirmAnnouncement(ConfirmAnnouncementCommand c)
        {
            return _client.PostAsync<CommandResult>($"{_routeUri}/{nameof(ConfirmAnnouncement)}",
                c);
        }
    }
}
