/*
 * Read-only client for directory service synchronization logs. The base takes only a DTO type and
 * a list query type, so this client has no create or update commands.
 */
using AutoMapper;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Settings.Synchronization;
using Pelbefen.Web.DTO.Settings.Synchronization.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class DirectoryServiceSynchronizationLogsClient : NewBaseReadClient<DirectoryServiceSynchronizationDto, GetDirectoryServiceSynchronizationListQuery>
    {
        public DirectoryServiceSynchronizationLogsClient(WebApiClient client) : base(client, "api/settings/DirectoryServiceSynchronizationLogs")
        {
        }

        public DirectoryServiceSynchronizationLogsClient WithDomainController()
        {
            // Calls AddWith on _queryDto directly, then returns this so the call can be chained.
            _queryDto.AddWith("DomainController");
            return this;
        }
    }
}
