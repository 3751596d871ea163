/*
 * Manages GSM modem configuration records through the generic create, update and list base client
 * at api/settings/gsmModemConfigurations. It adds one call that asks the server to test a
 * configuration.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class GSMModemConfigurationClient : NewBaseClient<GSMModemConfigurationDto, CreateGSMModemConfigurationCommand, UpdateGSMModemConfigurationCommand, GetGSMModemConfigurationsListQuery>
    {
        public GSMModemConfigurationClient(WebApiClient apiClient) : base(apiClient, "api/settings/gsmModemConfigurations")
        {
        }

        public async Task<Boolean> TestConfiguration(TestGSMModemConfigurationCommand command)
        {
            // Posts the test command to the Test segment, tags the response as an Other action and
            // converts it to a plain Boolean result.
            var c = await _client.PostAsync<bool>(this._routeUri.AppendPathSegment("Test"), command);
            c.ActionType = ApiActionType.Other;
            return (Boolean)c;
        }
    }
}
