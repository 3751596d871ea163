/*
 * Reads and changes schedule definitions on the core scheduleDefinitions route, with create,
 * update and list behaviour inherited from NewBaseClient. Fluent setters write configuration-item
 * ids and "with" includes onto the instance's query DTO and return the same client, so they must
 * run before the call they affect. The assign and detach helpers post commands to their own
 * sub-routes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Web.DTO.Core.ScheduleDefinition.Commands;
using Flurl;

namespace Pelbefen.Web.ApiClient
{
    public class ScheduleDefinitionClient : NewBaseClient<ScheduleDefinitionDto, CreateScheduleDefinitionCommand, UpdateScheduleDefinitionCommand, GetScheduleDefinitionsListQuery>
    {

        public ScheduleDefinitionClient(WebApiClient apiClient) : base(apiClient, "api/core/scheduleDefinitions")
        {
        }

        /// <summary>
        /// Returns this instance so the call can be chained, for example
        /// ForConfigurationItems(ids).WithExcludedDates().
        /// </summary>
        public ScheduleDefinitionClient ForConfigurationItems(List<Guid> ciIds)
        {
            this._queryDto.CIIds = ciIds;
            return this;
        }

        public ScheduleDefinitionClient WithExcludedDates()
        {
            this.AddWith(nameof(ScheduleDefinitionDto.ExcludedDates));
            return this;
        }

        public async Task<List<ScheduleDefinitionDto>> GetAllScheduleAvailableToCIs()
        {
            // A fresh query is built, and only CIIds and the With entries are copied across; other
            // fields on the instance's DTO are not sent, and a null With list is skipped.
            var queryDto = new GetScheduleDefinitionsListQuery();
            queryDto.CIIds = this._queryDto.CIIds;
            this._queryDto.With?.ForEach(x => queryDto.AddWith(x));
            var uri = this._routeUri + "/GetAllScheduleAvailableToCIs";
            // The explicit cast turns the ApiResponse into the returned list.
            return (List<ScheduleDefinitionDto>)await _client.GetAsync<List<ScheduleDefinitionDto>>(uri.SetQueryParams(queryDto, Flurl.NullValueHandling.Ignore));
        }

        public Task<ApiResponse<ScheduleDefinitionDto>> AssignScheduleToConfigurationItems(AssignScheduleCommand c)
            => _client.PostAsync<ScheduleDefinitionDto>(this._routeUri + "/AssignScheduleToCI", c);

        public async Task<ApiResponse> DetachScheduleDefinitionFromConfigurationItems(DetachScheduleDefinitionFromCICommand c)
        {
            var response = await _client.PostAsync(_routeUri + "/DetachScheduleFromCI", c);
            // The response is marked as a delete action even though the request is a POST.
            response.ActionType = ApiActionType.Delete;
            return response;
        }

    }
}
