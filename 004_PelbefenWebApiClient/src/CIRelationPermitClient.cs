/*
 * Client for CI relation permits on "api/cmdb/cirelationpermits". The With methods add include
 * names and return the instance for chaining. The two GetAllFor methods each set one filter on the
 * inherited _queryDto and run the base list. GetDerivedPermitsForType builds its own query but
 * copies the accumulated With list, so earlier With calls still apply.
 */
using Flurl;
using Flurl.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries;

namespace Pelbefen.Web.ApiClient;

public class CIRelationPermitClient : NewBaseClient<
    CIRelationPermitDto,
    CreateCIRelationPermitCommand,
    UpdateCIRelationPermitCommand,
    GetCIRelationPermitsListQuery
>
{
    public CIRelationPermitClient(WebApiClient apiClient)
        : base(apiClient, "api/cmdb/cirelationpermits") { }

    public CIRelationPermitClient WithChildConfigurationItemType()
    {
        AddWith("ChildConfigurationItemType");
        return this;
    }

    public CIRelationPermitClient WithParentConfigurationItemType()
    {
        AddWith("ParentConfigurationItemType");
        return this;
    }

    public CIRelationPermitClient WithConfigurationItemRelationType()
    {
        AddWith("ConfigurationItemRelationType");
        return this;
    }

    public async Task<List<CIRelationPermitDto>> GetAllForCITypeAsync(Guid id)
    {
        // Each GetAllFor method sets only its own field and clears no other, so a filter set by
        // one call is still on _queryDto for a later call on the same instance.
        _queryDto.ciTypeId = id;
        return await base.GetAllAsync();
    }

    public async Task<List<CIRelationPermitDto>> GetAllForCIRelationTypeAsync(Guid id)
    {
        _queryDto.ciRelationType = id;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Returns permits that a type can create (as parent or child) directly or through an ancestor type.
    /// </summary>
    public async Task<List<CIRelationPermitDto>> GetDerivedPermitsForType(Guid ciTypeId)
    {
        var q = new GetCIRelationDerivedPermitsQuery
        {
            CITypeId = ciTypeId,
            With = _queryDto.With
        };

        // Produces "{_routeUri}/derivedpermits?CITypeId=..."; the false argument means the segment
        // is not fully encoded, and a null With is left out.
        var url = _routeUri
            .AppendPathSegment("derivedpermits", false)
            .SetQueryParams(q, NullValueHandling.Ignore);

        return await _client.GetAsync<List<CIRelationPermitDto>>((string)url);
    }
}
