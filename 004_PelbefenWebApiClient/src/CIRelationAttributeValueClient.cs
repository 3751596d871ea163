/*
 * CRUD client for attribute values attached to CI relations, built on NewBaseClient against
 * "api/cmdb/cirelationattributevalues"; its one extra method narrows the inherited list query to
 * one relation.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Queries;

namespace Pelbefen.Web.ApiClient;

public class CIRelationAttributeValueClient : NewBaseClient<
    AttributeValueDto,
    CreateCIRelationAttributeValueCommand,
    UpdateCIRelationAttributeValueCommand,
    GetCIRelationAttributeValuesListQuery
>
{
    public CIRelationAttributeValueClient(WebApiClient apiClient)
        : base(apiClient, "api/cmdb/cirelationattributevalues") { }

    public async Task<List<AttributeValueDto>> GetAllForCIRelationAsync(Guid id)
    {
        // The relation filter goes on the inherited _queryDto, which the base list call then
        // reads, so it must be set first.
        _queryDto.ciRelationId = id;
        return await base.GetAllAsync();
    }
}
