/*
 * Read-only client at api/Virtualization/VInfrastructureElement whose generic list type is
 * VCustomAttributeDto, so its GetAllAsync returns custom attributes. Separate calls fetch one
 * element's details data and the tag categories. These calls build their own URLs and return only
 * the response Content.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Virtualization.Queries;
using System.Net.Http;
using static System.Net.Mime.MediaTypeNames;

namespace Pelbefen.Web.ApiClient;
public class VInfrastructureElementClient : NewBaseReadClient<VCustomAttributeDto, GetVCustomAttributeListQuery>
{
    public VInfrastructureElementClient(WebApiClient client) : base(client, "api/Virtualization/VInfrastructureElement")
    {
    }
    public async Task<VInfrastructureElementDetailsDataDto?> GetVInfrastructureElementDetailsData(Guid vIElementId)
    {
        GetVInfrastructureElementDetailsDataQuery query = new GetVInfrastructureElementDetailsDataQuery()
        {
            Id = vIElementId
        };
        // The element id is sent twice: as the last path segment and as the Id query parameter
        // from the query object, as in .../GetVInfrastructureElementDetailsData/{id}?Id={id}.
        ApiResponse<VInfrastructureElementDetailsDataDto> response = await _client.GetAsync<VInfrastructureElementDetailsDataDto>(
            $"{_routeUri}/GetVInfrastructureElementDetailsData/{vIElementId}".SetQueryParams(query).ToString());
        return response.Content;
    }

    public Task<ApiResponse<List<VCustomAttributeDto>>> GetAllAsync(HttpRequest request)
    {
        // Forwards to the base list call without setting any filter on _queryDto.
        return base.GetAllAsync(request);
    }

    public async Task<List<VInfrastructureTagCategoryDto>> GetAllTagCategoryAsync() {
        // The route ends with a slash after GetVInfrastructureTagCategory and carries no query
        // parameters.
        ApiResponse<List<VInfrastructureTagCategoryDto>> reponse = await _client.GetAsync<List<VInfrastructureTagCategoryDto>>(_routeUri + $"/GetVInfrastructureTagCategory/");
        return reponse.Content;
    }
}
