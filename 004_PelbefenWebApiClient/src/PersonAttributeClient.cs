/*
 * Pins the inherited attribute definition calls to the fixed values 2 and 19. Both list overloads
 * pass them to the base class's parameterized GetAllAsync. CreateAsync writes the same pair onto
 * the command as Module and BusinessObject before handing it to the base class.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Flurl;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.Web.ApiClient;

public class PersonAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
{
    public PersonAttributeClient(WebApiClient apiClient) : base(apiClient, "api/core/AttributeDefinitions")
    {
    }

    /// <summary>
    /// Overridden so that callers of the parameterless list never pass 2 and 19 themselves.
    /// </summary>
    public override Task<List<AttributeDefinitionDto>> GetAllAsync()
    {
        return GetAllAsync(2, 19);
    }

    public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
    {
        return GetAllAsync(request, 2, 19);
    }


    /// <summary>
    /// The caller's command object is changed in place, so any Module or BusinessObject values it
    /// already held are overwritten.
    /// </summary>
    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        // These match the 2 and 19 that the list calls send, so new records use the same values
        // the lists are queried with.
        o.Module = 2;
        o.BusinessObject = 19;
        return await base.CreateAsync(o);
    }
}
