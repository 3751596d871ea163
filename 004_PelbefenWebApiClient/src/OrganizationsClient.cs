/*
 * Client for organizations under "api/core/organizations", built on NewBaseClient's create, update
 * and list calls. Calls follow one of two paths. Fluent With* and ForCostCenter calls, and several
 * list methods, write into the inherited _queryDto and then delegate to base.GetAllAsync, so
 * filters set earlier on the same instance travel with that request. Other methods build a fresh
 * query object, turn it into query-string parameters with Flurl and call a dedicated sub-route
 * through _client. Grid and list variants also copy the data-source parameters of the incoming
 * HttpRequest into the URL.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Organization.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.OrganizationRelation.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
	public class OrganizationsClient(WebApiClient client) : NewBaseClient<OrganizationDto,
		CreateOrganizationCommand,
		UpdateOrganizationCommand,
		GetOrganizationsListQuery
	>(client, "api/core/organizations")
	{
		/// <summary>
		/// Each With* method passes one name to AddWith and returns this, so several can be chained
		/// before a base fetch.
		/// </summary>
		public OrganizationsClient WithOrganizationType()
		{
			AddWith("OrganizationType");
			return this;
		}


		public OrganizationsClient WithCostCenters()
		{
			AddWith("CostCenters");
			return this;
		}


		public OrganizationsClient WithContacts()
		{
			AddWith("Contacts");
			return this;
		}


		public OrganizationsClient WithSLAContracts()
		{
			AddWith("SLAContracts");
			return this;
		}


		public OrganizationsClient WithOrganizationContractBillingRates()
		{
			AddWith("OrganizationContractBillingRates");
			return this;
		}


		/// <summary>
		/// Both the collection name and the dotted path to its Attribute are registered, so two
		/// entries are added in one call.
		/// </summary>
		public OrganizationsClient WithAttributeValues()
		{
			AddWith("AttributeValues");
			AddWith("AttributeValues.Attribute");
			return this;
		}


		/// <summary>
		/// Sets the filter on the shared query object and returns this, so it applies to a base
		/// list call made later on the same instance.
		/// </summary>
		public OrganizationsClient ForCostCenter(Guid costCenterId)
		{
			_queryDto.CostCenterId = costCenterId;
			return this;
		}


		/// <summary>
		/// Reuses the base list endpoint, narrowed by AssignedToDocumentId on the shared query.
		/// </summary>
		public async Task<List<OrganizationDto>> GetAllRelatedToDocument(Guid id)
		{
			_queryDto.AssignedToDocumentId = id;
			return await base.GetAllAsync();
		}


		/// <summary>
		/// A new, empty query object is serialized, so none of the shared filters or With* names
		/// reach this sub-route. Only the response Content is returned.
		/// </summary>
		public async Task<List<OrganizationListDto>> GetAllWithOrganizationalStructure()
		{
			var queryDto = new GetOrganizationsWithOrganizationalStructureListQuery();
			var uriString = (_routeUri + "/GetAllWithOrganizationalStructure").SetQueryParams(queryDto).ToString();
			return (await _client.GetAsync<List<OrganizationListDto>>(uriString)).Content;
		}


		public async Task<List<OrganizationListDto>> GetAllWithLocationStructureAsync()
		{
			var queryDto = new GetOrganizationsWithLocationStructureListQuery();
			var uriString = (_routeUri + "/GetAllWithLocationStructure").SetQueryParams(queryDto).ToString();
			return (await _client.GetAsync<List<OrganizationListDto>>(uriString)).Content;
		}


		/// <summary>
		/// contextId is assigned even when null, which replaces any earlier context value on the
		/// shared query.
		/// </summary>
		public async Task<List<OrganizationDto>> GetAllRelatedToIssue(Guid id, Guid? contextId)
		{
			_queryDto.AssignedToIssueId = id;
			_queryDto.AssignedToIssueContextId = contextId;
			return await base.GetAllAsync();
		}


		/// <summary>
		/// The domain controller id is sent as ADSynchronizationConfigurationId. The task is
		/// returned without awaiting, so the caller awaits the POST.
		/// </summary>
		public Task<ApiResponse> SynchronizeWithActiveDirectory(Guid domainControllerId, Guid organizationUnitId)
		{
			var route = _routeUri.AppendPathSegment("SynchronizeWithActiveDirectory", false);
			return _client.PostAsync(route, new SynchronizeOrganizationWithActiveDirectoryCommand
			{
				ADSynchronizationConfigurationId = domainControllerId, OrganizationUnitId = organizationUnitId
			});
		}


		/// <summary>
		/// The cost center is written only when supplied. Passing null keeps whatever CostCenterId
		/// the shared query already holds, for example one set by ForCostCenter.
		/// </summary>
		public Task<List<OrganizationDto>> GetAllWithSystemCodeAsync(Guid systemCode, Guid? costCenterId = null)
		{
			_queryDto.SystemCode = systemCode;
			if (costCenterId.HasValue)
			{
				_queryDto.CostCenterId = costCenterId.Value;
			}

			return base.GetAllAsync();
		}


		public async Task<ApiResponse<List<OrganizationGridInlineDto>>> GetAllForGridAsync(
			HttpRequest request,
			Guid? costCenterId = null,
			bool includeDisabled = false,
			Guid? viewDefinitionId = null)
		{
			var queryDto = new GetOrganizationsGridInLineListQuery();
			queryDto.CostCenterId = costCenterId;
			queryDto.IncludeDisabled = includeDisabled;
			queryDto.ViewDefinitionId = viewDefinitionId;

			// Request parameters are set first and the query object second. A name present in both
			// ends up with the query object's value.
			var uriString = (_routeUri + "/GetAllForGrid")
				.SetQueryParams(HttpRequestExtensions.GetDataSourceRequestAsQueryParams(request))
				.SetQueryParams(queryDto)
				.ToString();
			return await _client.GetAsync<List<OrganizationGridInlineDto>>(uriString);
		}


		/// <summary>
		/// organizationTypeCode is sent as SystemCode. The result is the full ApiResponse, not just
		/// its Content.
		/// </summary>
		public async Task<ApiResponse<List<OrganizationListDto>>> GetAllForListAsync(HttpRequest request,
			Dictionary<string, string> customUrlParameters,
			Guid? organizationTypeCode = null,
			Guid? costCenterId = null
		)
		{
			var queryDto = new GetOrganizationsListInLineListQuery();
			queryDto.CostCenterId = costCenterId;
			queryDto.SystemCode = organizationTypeCode;

			var url = (_routeUri + "/GetAllForList")
				.SetQueryParams(HttpRequestExtensions.GetDataSourceRequestAsQueryParams(request));
			// A null dictionary is skipped. Custom parameters are applied after the request
			// parameters and before the query object, so the query's CostCenterId and SystemCode
			// override same-named custom keys.
			if (customUrlParameters != null)
			{
				foreach (var parameter in customUrlParameters)
				{
					url = url.SetQueryParam(parameter.Key, parameter.Value);
				}
			}

			var uriString = url.SetQueryParams(queryDto).ToString();
			return await _client.GetAsync<List<OrganizationListDto>>(uriString);
		}


		/// <summary>
		/// Same GetAllForList route, without custom parameters. A null costCenterId goes straight
		/// into the fresh query object instead of being skipped.
		/// </summary>
		public async Task<ApiResponse<List<OrganizationListDto>>> GetAllWithSystemCodeForListAsync(HttpRequest request,
			Guid systemCode, Guid? costCenterId = null)
		{
			var uriString = (_routeUri + "/GetAllForList")
				.SetQueryParams(HttpRequestExtensions.GetDataSourceRequestAsQueryParams(request));

			var queryDto = new GetOrganizationsListInLineListQuery();
			queryDto.SystemCode = systemCode;
			queryDto.CostCenterId = costCenterId;
			uriString = uriString.SetQueryParams(queryDto);


			return await _client.GetAsync<List<OrganizationListDto>>(uriString.ToString());
		}


		/// <summary>
		/// Shared-query variant of the system-code filter. It passes the HttpRequest to the base
		/// overload, which returns the ApiResponse.
		/// </summary>
		public Task<ApiResponse<List<OrganizationDto>>> GetAllWithSystemCodeGridAsync(HttpRequest request,
			Guid systemCode, Guid? costCenterId = null)
		{
			_queryDto.SystemCode = systemCode;
			if (costCenterId.HasValue)
			{
				_queryDto.CostCenterId = costCenterId.Value;
			}

			return base.GetAllAsync(request);
		}


		/// <summary>
		/// Sets Disabled to true on the shared query before the base grid fetch.
		/// </summary>
		public async Task<ApiResponse<List<OrganizationDto>>> GetAllForGrid(HttpRequest request,
			DataSourceRequestQueryParams queryParams)
		{
			_queryDto.Disabled = true;
			return await base.GetAllAsync(request);
		}


		/// <summary>
		/// Same conditional cost-center rule as above: null leaves the existing shared filter
		/// unchanged.
		/// </summary>
		public Task<List<OrganizationDto>> GetAllAsync(Guid? costCenterId)
		{
			if (costCenterId.HasValue)
			{
				_queryDto.CostCenterId = costCenterId.Value;
			}

			return base.GetAllAsync();
		}


		public Task<ApiResponse<List<OrganizationDto>>> GetAllGridAsync(HttpRequest request, Guid? costCenterId)
		{
			if (costCenterId.HasValue)
			{
				_queryDto.CostCenterId = costCenterId.Value;
			}

			return base.GetAllAsync(request);
		}


		/// <summary>
		/// Posts the command as given and reads the updated organization from the response.
		/// </summary>
		public Task<ApiResponse<OrganizationDto>> AssignCCs(AssignCostCentersToOrganizationCommand c)
		{
			return _client.PostAsync<OrganizationDto>(_routeUri + "/AssignCostCenters", c);
		}


		/// <summary>
		/// Both ids go into the URL path, and only the HTTP status code is returned to the caller.
		/// </summary>
		public async Task<HttpStatusCode> RemoveCostCenterAssignmentAsync(Guid organizationId, Guid costCenterId)
		{
			var response = await _client.DeleteAsync($"{_routeUri}/RemoveCostCenterAssignment/{organizationId}/{costCenterId}");
			return response.StatusCode;
		}


		public Task<ApiResponse<OrganizationDto>> AssignSLAContracts(AssignSLAContractsToOrganizationCommand c)
		{
			return _client.PostAsync<OrganizationDto>(_routeUri + "/AssignSLAContracts", c);
		}


		/// <summary>
		/// Looks up by VATIN, with the country code defaulting to "PL". The REGON variant below
		/// hits the same route and differs only in which field it fills.
		/// </summary>
		public async Task<OrganizationInformationDto> GetOrganizationInformation(string vatin, string countryCode = "PL")
		{
			var queryDto = new GetOrganizationInformationQuery();
			queryDto.Vatin = vatin;
			queryDto.CountryCode = countryCode;
			var uriString = (_routeUri + "/GetOrganizationInformation").SetQueryParams(queryDto).ToString();
			return (await _client.GetAsync<OrganizationInformationDto>(uriString)).Content;
		}


		public async Task<OrganizationInformationDto> GetOrganizationInformationByRegon(string regon,
			string countryCode = "PL")
		{
			var queryDto = new GetOrganizationInformationQuery();
			queryDto.Regon = regon;
			queryDto.CountryCode = countryCode;
			var uriString = (_routeUri + "/GetOrganizationInformation").SetQueryParams(queryDto).ToString();
			return (await _client.GetAsync<OrganizationInformationDto>(uriString)).Content;
		}


		/// <summary>
		/// Single-result lookup by SystemCode through a fresh query. It returns only Content.
		/// </summary>
		public async Task<OrganizationDto> GetByTypeCode(Guid systemCode)
		{
			var queryDto = new GetOrganizationByTypeQuery();
			queryDto.SystemCode = systemCode;

			var uriString = (_routeUri + "/GetByTypeCode").SetQueryParams(queryDto).ToString();
			return (await _client.GetAsync<OrganizationDto>(uriString)).Content;
		}


		public async Task<HttpStatusCode> RemoveSLAContractAssignmentAsync(Guid organizationId, Guid slaContractId)
		{
			var response =
				await _client.DeleteAsync($"{_routeUri}/RemoveSLAContractAssignment/{organizationId}/{slaContractId}");
			return response.StatusCode;
		}


		/// <summary>
		/// Sets both the asset id and its relation context on the shared query before the base list
		/// call.
		/// </summary>
		public async Task<List<OrganizationDto>> GetAllRelatedToAsset(Guid id, Guid context)
		{
			_queryDto.AssignedToAssetId = id;
			_queryDto.AssetRelationContext = context;
			return await base.GetAllAsync();
		}


		/// <summary>
		/// The Flurl Url is passed to GetAsync directly, without ToString, and the boolean Content
		/// is returned.
		/// </summary>
		public async Task<bool> ExistsOrganizationWithId(Guid organizationId)
		{
			var queryDto = new GetExistsOrganizationWithIdQuery();
			queryDto.OrganizationId = organizationId;

			var uriString = (_routeUri + "/GetExistsOrganizationWithId").SetQueryParams(queryDto);
			var task = await _client.GetAsync<bool>(uriString);
			return task.Content;
		}


		public Task<ApiResponse<OrganizationDto>> AssignPersons(AssignPersonsToOrganizationCommand c)
		{
			return _client.PostAsync<OrganizationDto>(_routeUri + "/AssignPersons", c);
		}


		/// <summary>
		/// The id list is serialized into the query string of a GET. The server's map from id to
		/// name comes back as Content.
		/// </summary>
		public async Task<Dictionary<Guid, string>> GetOrganizationNamesByIds(List<Guid> organizationIds)
		{
			var queryDto = new GetOrganizationNamesByIdsQuery { OrganizationIds = organizationIds };
			var uriString = (_routeUri + "/GetOrganizationNamesByIds").SetQueryParams(queryDto).ToString();
			return (await _client.GetAsync<Dictionary<Guid, string>>(uriString)).Content;
		}
	}
}
