/*
 * Calls the organization contract billing rate endpoints, plus one organizations report endpoint,
 * from a stateful client. The For* methods write filters into the inherited query object and
 * return the same instance, so callers chain them before a read, e.g.
 * ForOrganization(id).GetAllForGrid(request, p). Each read copies only the fields it needs from
 * that stored query into a query object built for that request, whose properties Flurl turns into
 * query-string parameters. The write operations post commands to named action routes and do not
 * touch the stored filters.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class OrganizationContractBillingRateClient : NewBaseClient<OrganizationContractBillingRateDto, CreateOrganizationContractBillingRateCommand, UpdateOrganizationContractBillingRateCommand, GetOrganizationContractBillingRateListQuery>
    {
        public OrganizationContractBillingRateClient(WebApiClient apiClient) : base(apiClient, "api/core/organizationContractsBillingRate") { }


        public OrganizationContractBillingRateClient ForOrganization(Guid organizationId)
        {
            _queryDto.OrganizationId = organizationId;
            return this;
        }

        /// <summary>
        /// Only GetAllContractsBillingRateAvailableToOrganizations reads this list; the grid and
        /// report reads ignore it.
        /// </summary>
        public OrganizationContractBillingRateClient ForOrganizations(List<Guid> organizationIds)
        {
            _queryDto.OrganizationIds = organizationIds;
            return this;
        }

        /// <summary>
        /// Stores the report period selection; only GetAllForDataReport reads these five values.
        /// </summary>
        public OrganizationContractBillingRateClient ForReportRequest(int billingKind, int billingPeriod, int year, int quarter, int month)
        {
            _queryDto.BillingKind = billingKind;
            _queryDto.BillingPeriod = billingPeriod;
            _queryDto.Year = year;
            _queryDto.Quarter = quarter;
            _queryDto.Month = month;
            return this;
        }

        /// <summary>
        /// Builds the grid URL in three layers: the grid paging and sorting parameters first, then
        /// any customFilters values copied from the incoming HTTP request, then the organization id
        /// and With includes from the stored query.
        /// </summary>
        public async Task<ApiResponse<List<OrganizationContractBillingRateGridInlineDto>>> GetAllForGrid(Microsoft.AspNetCore.Http.HttpRequest request, Pelbefen.Web.ApiClient.Extensions.DataSourceRequestQueryParams queryParams)
        {
            GetOrganizationContractBillingRateGridInlineListQuery q = new GetOrganizationContractBillingRateGridInlineListQuery()
            {
                OrganizationId = _queryDto.OrganizationId,
            };
            // With may be null, in which case no includes are added.
            _queryDto.With?.ForEach(x => q.AddWith(x));
            var requestUri = _routeUri + $"/GetAllForGrid";
            var rUri = requestUri.SetQueryParams(queryParams);
            if (request.Query.ContainsKey("customFilters"))
            {
                // Every value of a repeated customFilters key is passed on as a list, not just the
                // first one.
                rUri = rUri.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
            }
            return await _client.GetAsync<List<OrganizationContractBillingRateGridInlineDto>>(rUri.SetQueryParams(q).ToString());
        }

        public async Task<ApiResponse<List<OrganizationBillingResultGridInlineDto>>> GetAllForDataReport(Microsoft.AspNetCore.Http.HttpRequest request, Pelbefen.Web.ApiClient.Extensions.DataSourceRequestQueryParams queryParams)
        {
            // Sends the stored report period, not the organization filters, and targets the
            // organizations route rather than this client's own route.
            GetOrganizationBillingResultListQuery q = new GetOrganizationBillingResultListQuery()
            {
                BillingKind = _queryDto.BillingKind,
                BillingPeriod = _queryDto.BillingPeriod,
                Year = _queryDto.Year,
                Quarter = _queryDto.Quarter,
                Month = _queryDto.Month
            };
            var requestUri = "api/core/organizations" + $"/GetOrganizationBillingResultList";
            var rUri = requestUri.SetQueryParams(queryParams).SetQueryParams(q);
            return await _client.GetAsync<List<OrganizationBillingResultGridInlineDto>>(rUri.ToString());
        }

        public async Task<List<OrganizationContractBillingRateDto>> GetAllContractsBillingRateAvailableToOrganizations()
        {
            // Unlike the grid read, this carries both the single OrganizationId and the
            // OrganizationIds list, along with the With includes.
            GetOrganizationContractBillingRateListQuery q = new GetOrganizationContractBillingRateListQuery()
            {
                OrganizationId = _queryDto.OrganizationId,
                OrganizationIds = _queryDto.OrganizationIds
            };
            _queryDto.With?.ForEach(x => q.AddWith(x));
            var requestUri = _routeUri + $"/GetAllContractsBillingRateAvailableToOrganizations";
            return await _client.GetAsync<List<OrganizationContractBillingRateDto>>(requestUri.SetQueryParams(q).ToString());
        }

        /// <summary>
        /// This and the three command methods below each post to their own action route under this
        /// client's route, and none of them reads the stored filters.
        /// </summary>
        public Task<ApiResponse<OrganizationContractBillingRateDto>> AssignContractBillingRate(AssignContractBillingRateCommand c)
        {
            return _client.PostAsync<OrganizationContractBillingRateDto>(_routeUri + "/AssignContractBillingRate", c);
        }

        public Task<ApiResponse<OrganizationContractBillingRateDto>> CreateOrganizationContractBillingRate(CreateOrganizationContractBillingRateCommand c)
        {
            return _client.PostAsync<OrganizationContractBillingRateDto>(_routeUri + "/CreateContractBillingRate", c);
        }

        public Task<ApiResponse<OrganizationContractBillingRateDto>> UpdateOrganizationContractBillingRate(UpdateOrganizationContractBillingRateCommand u)
        {
            return _client.PostAsync<OrganizationContractBillingRateDto>(_routeUri + "/UpdateContractBillingRate", u);
        }

        public Task<ApiResponse<OrganizationContractBillingRateDto>> DetachContractBillingRate(DetachOrganizationContractBillingRateCommand d)
        {
            return _client.PostAsync<OrganizationContractBillingRateDto>(_routeUri + "/DetachContractBillingRate", d);
        }

        /// <summary>
        /// Looks up by issue alone; the stored organization and report filters are not sent.
        /// </summary>
        public async Task<OrganizationContractBillingRateDto> GetFirstForIssue(Guid issueId)
        {
            var routeUri = _routeUri + "/GetFirstForIssue";
            return await _client.GetAsync<OrganizationContractBillingRateDto>(routeUri.SetQueryParams(new GetOrganizationContractBillingRateFirstForIssueQuery { IssueId = issueId }).ToString());
        }
    }
}
