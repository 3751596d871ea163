/*
 * Reads organization contract billing rate unit multipliers through two GET helpers on top of the
 * inherited client. Neither helper reads the inherited query state. Each one builds its own query
 * object and lets Flurl turn that object's properties into query-string parameters.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;

namespace Pelbefen.Web.ApiClient
{
    public class OrganizationContractBillingRateUnitMultiplierClient : NewBaseClient<OrganizationContractBillingRateUnitMultiplierDto, CreateOrganizationContractBillingRateUnitMultiplierCommand, UpdateOrganizationContractBillingRateUnitMultiplierCommand, GetOrganizationContractBillingRateUnitMultiplierListQuery>
    {
        public OrganizationContractBillingRateUnitMultiplierClient(WebApiClient apiClient) : base(apiClient, "api/core/OrganizationContractBillingRateUnitMultiplier") { }
        /// <summary>
        /// Sends a freshly created, unfilled list query, so any filters or includes stored on the
        /// instance are not applied to this list.
        /// </summary>
        public async Task<List<OrganizationContractBillingRateUnitMultiplierDto>> GetAllForListAsync()
        {
            var requestUri = _routeUri + $"/GetAllForList";
            var d = new GetOrganizationContractBillingRateUnitMultiplierListQuery();
            var rUri = requestUri.SetQueryParams(d);
            return await _client.GetAsync<List<OrganizationContractBillingRateUnitMultiplierDto>>(rUri.ToString());
        }

        /// <summary>
        /// Returns the multiplier for one person wrapped in ApiResponse, unlike the list read,
        /// which returns the list type directly.
        /// </summary>
        public async Task<ApiResponse<OrganizationContractBillingRateUnitMultiplierDto>> GetForPersonAsync(Guid personId)
        {
            var requestUri = _routeUri + $"/GetForPerson";
            var d = new GetOrganizationContractBillingRateUnitMultiplierForPersonQuery { PersonId = personId };
            var rUri = requestUri.SetQueryParams(d);
            return await _client.GetAsync<OrganizationContractBillingRateUnitMultiplierDto>(rUri.ToString());
        }

    }

}
