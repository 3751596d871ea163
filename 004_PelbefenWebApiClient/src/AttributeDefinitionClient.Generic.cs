/*
 * Abstract base for attribute definition clients that fills in module, business object and an
 * optional data type on the shared query before the inherited list reads. SetDataType stores the
 * type on the instance, and both reads copy it, so it applies to every later read until it is
 * changed.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Microsoft.AspNetCore.Http;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient;

public abstract class AttributeDefinitionClient<TQueryDto> : NewBaseClient<AttributeDefinitionDto, CreateAttributeDefinitionCommand, UpdateAttributeDefinitionCommand, TQueryDto> where TQueryDto : DataQuery, new() {
    public AttributeDefinitionClient(WebApiClient client, string routeUri) : base(client, routeUri) { }

    protected int? DataType
    {
        get;
        set;
    }

    public void SetDataType(int dataType)
    {
        this.DataType = dataType;
    }

    /// <summary>
    /// Precondition: TQueryDto must be GetAttributeDefinitionListQuery or derived from it;
    /// otherwise the as cast yields null and setting Module throws a NullReferenceException.
    /// </summary>
    public Task<List<AttributeDefinitionDto>> GetAllAsync(int module, int businessObject)
    {
        ((_queryDto as GetAttributeDefinitionListQuery)!).Module = module;
        ((_queryDto as GetAttributeDefinitionListQuery)!).BusinessObject = businessObject;
        ((_queryDto as GetAttributeDefinitionListQuery)!).DataType = DataType;
        return base.GetAllAsync();
    }

    public Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request, int module, int businessObject)
    {
        ((_queryDto as GetAttributeDefinitionListQuery)!).Module = module;
        ((_queryDto as GetAttributeDefinitionListQuery)!).BusinessObject = businessObject;
        ((_queryDto as GetAttributeDefinitionListQuery)!).DataType = DataType;
        return base.GetAllAsync(request);
    }
}
