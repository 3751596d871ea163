using System.Net.Http.Json;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Shared;


namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Client for configuration groups under the "api/settings/configurationGroups" route; list
    /// queries are built from the shared query object held by the base client.
    /// </summary>
    public class ConfigurationGroupClient : NewBaseClient<ConfigurationGroupDto, CreateConfigurationGroupCommand, UpdateConfigurationGroupCommand, GetConfigurationGroupsListQuery>
    {

        public ConfigurationGroupClient(Client.WebApiClient client) : base(client, "api/settings/configurationGroups")
        {

        }


        public Task<List<ConfigurationGroupDto>> GetAllForParentAsync(Guid? parentId)
        {
            // A null parent asks for root groups only; otherwise the query is filtered by the
            // given parent id. Both the flag and the id are set on the shared query on every
            // call, so nothing from an earlier call on this instance carries over.
            _queryDto.OnlyRoots = parentId == null;
            _queryDto.ParentId = parentId;

            return GetAllAsync();
        }
    }
}
