/*
 * Specializes the attribute definition client to the CMDB module and the OrganizationPerson
 * business object, so the list reads and the create below always target that pair without callers
 * passing it.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

public class OrganizationPersonAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
{
    public OrganizationPersonAttributeClient(WebApiClient apiClient) : base(apiClient, "api/core/AttributeDefinitions") { }

    public override Task<List<AttributeDefinitionDto>> GetAllAsync()
    {
        return GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.OrganizationPerson);
    }
    public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(Microsoft.AspNetCore.Http.HttpRequest request)
    {
        return GetAllAsync(request, (int)MHModule.CMDB, (int)BusinessObjectType.OrganizationPerson);
    }

    /// <summary>
    /// Overwrites Module and BusinessObject on the caller's own command object before delegating,
    /// so any values the caller set there are replaced.
    /// </summary>
    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        o.Module = (int)MHModule.CMDB;
        o.BusinessObject = (int)BusinessObjectType.OrganizationPerson;
        return await base.CreateAsync(o);
    }

}
