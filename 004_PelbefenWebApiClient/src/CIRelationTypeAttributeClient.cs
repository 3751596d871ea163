/*
 * CRUD client for relation-type attributes at "api/cmdb/cirelationtypeattributes". It offers
 * chainable include methods and a relation-type filter that is set on the inherited _queryDto
 * before the base list call. It also has a delete that removes one attribute and reports only the
 * HTTP status.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Queries;
using System.Net;

namespace Pelbefen.Web.ApiClient;

public class CIRelationTypeAttributeClient : NewBaseClient<
    CIRelationTypeAttributeDto,
    CreateCIRelationTypeAttributeCommand,
    UpdateCIRelationTypeAttributeCommand,
    GetCIRelationTypeAttributeListQuery
>
{
    public CIRelationTypeAttributeClient(WebApiClient apiClient)
        : base(apiClient, "api/cmdb/cirelationtypeattributes") { }

    public CIRelationTypeAttributeClient WithConfigurationItemRelationAttribute()
    {
        AddWith("ConfigurationItemRelationAttribute");
        return this;
    }

    public CIRelationTypeAttributeClient WithConfigurationItemRelationType()
    {
        AddWith("ConfigurationItemRelationType");
        return this;
    }

    public async Task<List<CIRelationTypeAttributeDto>> GetAllForCIRelationTypeAsync(Guid id)
    {
        _queryDto.ciRelationTypeId = id;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Both GUIDs go into the path as ".../RemoveAttribute/{ciTypeId}/{attributeId}", and only the
    /// status code comes back, so callers judge the outcome by the code alone.
    /// </summary>
    public async Task<HttpStatusCode> RemoveAttribute(Guid ciTypeId, Guid attributeId)
    {
        var response = await _client.DeleteAsync($"{_routeUri}/RemoveAttribute/{ciTypeId}/{attributeId}");
        return response.StatusCode;
    }
}
