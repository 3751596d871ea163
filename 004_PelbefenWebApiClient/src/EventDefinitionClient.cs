/*
 * Read-only client for event definitions at api/core/EventDefinitions, filtered by module and
 * business object.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.EventDefinition;
using Pelbefen.Web.DTO.Core.EventDefinition.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Pelbefen.Web.ApiClient;

public class EventDefinitionClient : NewBaseReadClient<EventDefinitionDto, GetEventDefinitionListQuery>
{
    public EventDefinitionClient(WebApiClient apiClient) : base(apiClient, "api/core/EventDefinitions")
    {
    }

    public Task<List<EventDefinitionDto>> GetAll(int? module, int? businessObject)
    {
        // Both filters are written to the shared query object even when null, so a null here
        // clears a filter that an earlier call set.
        _queryDto.Module = module;
        _queryDto.BusinessObject = businessObject;
        return base.GetAllAsync();
    }
}
