/*
 * Client for mailbox configurations at api/settings/mailboxConfigurations. It adds a test call on
 * top of the generic base operations.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Queries;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;

namespace Pelbefen.Web.ApiClient;

public class MailboxConfigurationClient : NewBaseClient<
   MailboxConfigurationDto,
   CreateMailboxConfigurationCommand,
   UpdateMailboxConfigurationCommand,
   GetMailboxConfigurationsListQuery>
{
    public MailboxConfigurationClient(WebApiClient apiClient) : base(apiClient, "api/settings/mailboxConfigurations") { }

    public async Task<ApiResponse> TestConfiguration(TestMailboxConfigurationCommand command)
    {
        // Posts the test command to the Test sub-route.
        var t =  await _client.PostAsync($"{_routeUri}/Test", command);
        // Overwrites the action type set by PostAsync, marking the result as Other.
        t.ActionType = ApiActionType.Other;
        return t;
    }
}
