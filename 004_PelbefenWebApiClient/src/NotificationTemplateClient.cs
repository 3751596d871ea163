/*
 * Manages notification templates under api/Core/NotificationTemplates. Adds a filtered list read
 * and a request for a template with its placeholders filled in for one issue.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Commands;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class NotificationTemplateClient : NewBaseClient<NotificationTemplateDto, CreateNotificationTemplateCommand, UpdateNotificationTemplateCommand, GetNotificationTemplateListQuery>
    {

        public NotificationTemplateClient(WebApiClient client) : base(client, "api/Core/NotificationTemplates")
        {
        }


        /// <summary>
        /// The three filters are written into the shared query and stay there for later reads.
        /// Passing null clears a filter that an earlier call set.
        /// </summary>
        public Task<List<NotificationTemplateDto>> GetAllAsync(int? notificationType, int? module, int? businessObject)
        {
            _queryDto.NotificationType = notificationType;
            _queryDto.Module = module;
            _queryDto.BusinessObject = businessObject;
            return base.GetAllAsync();
        }

        public async Task<NotificationTemplateDto> GetNotificationTemplateWithReplacedPlaceholdersQuery(Guid notificationId, Guid issueId)
        {
            var query = new GetNotificationTemplateWithReplacedPlaceholdersQuery()
            {
                Id = notificationId,
                IssueId = issueId
            };
            // Returns the response as the DTO, which relies on a conversion from
            // ApiResponse<NotificationTemplateDto>.
            var response = await _client.GetAsync<NotificationTemplateDto>($"{_routeUri}/GetNotificationTemplateWithReplacedPlaceholdersQuery".SetQueryParams(query));
            return response;
        }

    }
}
