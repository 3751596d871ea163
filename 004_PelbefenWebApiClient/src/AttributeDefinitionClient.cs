/*
 * Read client for attribute definitions under api/core/AttributeDefinitions with three extra
 * queries, each built from its own query object rather than the shared one.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Flurl;

namespace Pelbefen.Web.ApiClient;

public class AttributeDefinitionClient : NewBaseReadClient<AttributeDefinitionDto, GetAttributeDefinitionListQuery>
{
    public AttributeDefinitionClient(WebApiClient client) : base(client, "api/core/AttributeDefinitions") { }

    /// <summary>
    /// Returns the whole ApiResponse instead of only the list, so a caller can check success and
    /// status before using the content; the caller's query is sent as given.
    /// </summary>
    public Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllWithResponseAsync(GetAttributeDefinitionListQuery query)
    {
        return _client.GetAsync<List<AttributeDefinitionDto>>(_routeUri.SetQueryParams(query));
    }

    public async Task<List<AttributeDefinitionDto>> GetAllUserDefinedAsync()
    {
        var query = new GetAllUserDefinedAttributeDefinitionQuery();
        return await _client.GetAsync<List<AttributeDefinitionDto>>((_routeUri + "/GetAllUserDefinedAttributeDefinition").SetQueryParams(query));
    }

    /// <summary>
    /// Both the business object and the list of data types go into the query string of the
    /// GetAttributeDefinitionForTypeAndBusinessObject action.
    /// </summary>
    public async Task<List<AttributeDefinitionDto>> GetForTypeAndBusinessObjectAsync(BusinessObjectType businessObject, List<AttributeDataType> dataTypes)
    {
        var query = new GetAttributeDefinitionForTypeAndBusinessObjectQuery()
        {
            BusinessObject = businessObject,
            AttributeDataTypes = dataTypes
        };
        return await _client.GetAsync<List<AttributeDefinitionDto>>((_routeUri + "/GetAttributeDefinitionForTypeAndBusinessObject").SetQueryParams(query));
    }
}
