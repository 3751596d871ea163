/*
 * Client for mail filter settings at api/settings/mailFilters, using only the generic create,
 * update and list calls of its base.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.MailFilter;
using Pelbefen.Web.DTO.Settings.MailFilter.Commands;
using Pelbefen.Web.DTO.Settings.MailFilter.Queries;

namespace Pelbefen.Web.ApiClient;

public class MailFilterClient : NewBaseClient<
    MailFilterDto,
    CreateMailFilterCommand,
    UpdateMailFilterCommand,
    GetMailFilterListQuery>
{
    public MailFilterClient(WebApiClient apiClient) : base(apiClient, "api/settings/mailFilters") { }
}
