/*
 * Client for organization-person records that adds include flags and lookup reads to the generic
 * base client. The With* methods register related-entity names through AddWith and return the same
 * instance, so includes are chained before a read such as GetAllForPersonAsync. The GetDistinct*
 * methods each send a query object, empty apart from an optional person id, to a dedicated route
 * and return a list of strings whose entries may be null. GetOrganizationPersons fetches chart
 * entries for one organization.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.OrganizationPerson;

namespace Pelbefen.Web.ApiClient;

public class OrganizationPersonsClient : NewBaseClient<OrganizationPersonDto, CreateOrganizationPersonCommand, UpdateOrganizationPersonCommand, GetOrganizationPersonsListQuery>
{
    public OrganizationPersonsClient(WebApiClient client) : base(client, "api/core/organizationpersons")
    {
    }

    /// <summary>
    /// Each With* call adds one fixed name to the include list kept on the instance, e.g.
    /// WithPerson().WithManager() registers Person and then Manager for later reads.
    /// </summary>
    public OrganizationPersonsClient WithOrganization()
    {
        AddWith("Organization");
        return this;
    }
    public OrganizationPersonsClient WithOrganizationalStructure()
    {
        AddWith("OrganizationalStructure");
        return this;
    }

    public OrganizationPersonsClient WithLocationStructure()
    {
        AddWith("LocationStructure");
        return this;
    }

    public OrganizationPersonsClient WithPerson()
    {
        AddWith("Person");
        return this;
    }

    public OrganizationPersonsClient WithManager()
    {
        AddWith("Manager");
        return this;
    }
    
    public OrganizationPersonsClient WithManagerGroup()
    {
        AddWith("ManagerGroup");
        return this;
    }

    /// <summary>
    /// Writes the person filter into the stored query instead of passing it as an argument, then
    /// delegates to the base list read.
    /// </summary>
    public async Task<List<OrganizationPersonDto>> GetAllForPersonAsync(Guid personId)
    {
        _queryDto.PersonId = personId;
        return await base.GetAllAsync();
    }

    public async Task<List<string?>> GetDistinctJobTitlesAsync()
    {
        var requestUri = _routeUri + $"/GetDistinctJobTitles";
        var q = new GetDistinctJobTitlesListQuery();
        return await _client.GetAsync<List<string?>>(requestUri.SetQueryParams(q).ToString());
    }
    /// <summary>
    /// The only distinct lookup that takes a filter; when no personId is given, the query's
    /// PersonId is null.
    /// </summary>
    public async Task<List<string?>> GetDistinctDepartmentsAsync(Guid? personId = null)
    {
        var requestUri = _routeUri + $"/GetDistinctDepartments";
        var q = new GetDistinctDepartmentsListQuery { PersonId = personId };
        return await _client.GetAsync<List<string?>>(requestUri.SetQueryParams(q).ToString());
    }
    public async Task<List<string?>> GetDistinctLocationsAsync()
    {
        var requestUri = _routeUri + $"/GetDistinctLocations";
        var q = new GetDistinctLocationsListQuery();
        return await _client.GetAsync<List<string?>>(requestUri.SetQueryParams(q).ToString());
    }
    public async Task<List<string?>> GetDistinctCitiesAsync()
    {
        var requestUri = _routeUri + $"/GetDistinctCities";
        var q = new GetDistinctCitiesListQuery();
        return await _client.GetAsync<List<string?>>(requestUri.SetQueryParams(q).ToString());
    }

    public async Task<List<string?>> GetDistinctCompaniesAsync()
    {
        var requestUri = _routeUri + $"/GetDistinctCompanies";
        var q = new GetDistinctCompaniesListQuery();
        return await _client.GetAsync<List<string?>>(requestUri.SetQueryParams(q).ToString());
    }
    public async Task<List<string?>> GetDistinctCostCentersAsync()
    {
        var requestUri = _routeUri + $"/GetDistinctCostCenters";
        var q = new GetDistinctCostCentersListQuery();
        return await _client.GetAsync<List<string?>>(requestUri.SetQueryParams(q).ToString());
    }

    /// <summary>
    /// Requests the chart list from the GetOrganizationPerson route, passing the organization id as
    /// the query's Id.
    /// </summary>
    public async Task<List<OrganizationChartPersonDto>> GetOrganizationPersons(Guid orgId)
    {
        var requestUri = _routeUri + $"/GetOrganizationPerson";
        var q = new GetOrganizationPersonsChartQuery { Id = orgId };
        return await _client.GetAsync<List<OrganizationChartPersonDto>>(requestUri.SetQueryParams(q).ToString());
    }
}
