/*
 * Client for organization types under "api/core/organizationtypes": create, update and list calls
 * come from NewBaseClient. GetAllWithSystemCode filters the base list by setting SystemCode on the
 * instance's shared query object. GetOrganizationTypeIdBySystemCode builds its own query object
 * and sends it to the GetOrganizationTypeId sub-route, so the shared filters do not affect it.
 */
using System;
using System.Collections.Generic;
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.OrganizationType;
using Pelbefen.Web.DTO.Core.OrganizationType.Commands;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class OrganizationTypesClient(WebApiClient apiClient) : NewBaseClient<OrganizationTypeDto,
		CreateOrganizationTypeCommand,
		UpdateOrganizationTypeCommand,
		GetOrganizationTypesListQuery
	>(apiClient, "api/core/organizationtypes")
	{
		public async Task<List<OrganizationTypeDto>> GetAllWithSystemCode(Guid systemCode)
		{
			// This writes to the shared _queryDto, so the value stays on this instance for any
			// later base list call it makes.
			_queryDto.SystemCode = systemCode;
			return await base.GetAllAsync();
		}


		public async Task<Guid?> GetOrganizationTypeIdBySystemCode(Guid code)
		{
			var queryDto = new GetOrganizationTypeIdQuery();
			queryDto.SystemCode = code;

			var uriString = (_routeUri + "/GetOrganizationTypeId").SetQueryParams(queryDto).ToString();
			return await _client.GetAsync<Guid?>(uriString.ToString());
		}
	}
}
