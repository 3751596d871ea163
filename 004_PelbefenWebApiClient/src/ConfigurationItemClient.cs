using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Flurl;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using UpdateConfigurationItemCommand = Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands.UpdateConfigurationItemCommand;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Client for configuration items. ForCIType, ForCI and WithConfigurationItemType set state on
    /// the shared query object and return this, so they can be chained before a fetch.
    /// </summary>
    public class ConfigurationItemClient : NewBaseClient<ConfigurationItemDto, CreateConfigurationItemCommand, UpdateConfigurationItemCommand, GetConfigurationItemListQuery>
    {
        public ConfigurationItemClient(Client.WebApiClient client) : base(client, "api/cmdb/ConfigurationItems")
        {

        }

        public ConfigurationItemClient ForCIType(Guid ciTypeId)
        {
            // Only HierarchyCITypeId is read back later by GetAllForGrid and
            // GetAllForListUseUrlQuery; other methods build their own query objects.
            _queryDto.HierarchyCITypeId = ciTypeId;
            return this;
        }
        public ConfigurationItemClient ForCI(Guid ciId)
        {
            _queryDto.CIId = ciId;
            return this;
        }


        public ConfigurationItemClient WithConfigurationItemType()
        {
            // Asks the API to include the CIType navigation in results; the name is taken with
            // nameof so it follows a rename of the property.
            AddWith(nameof(ConfigurationItemDto.CIType));
            return this;
        }

        public async Task<List<ConfigurationItemDto>> GetAllForBaseCITypeRecursiveWithCITyeAttributeValuesAsync(Guid baseCITypeId, bool? associatedAssetIsAssigned = null!)
        {
            // Null for associatedAssetIsAssigned is dropped from the query string, so the API
            // receives no filter on assignment rather than an empty value.
            var res = await _client.GetAsync<List<ConfigurationItemDto>>(_routeUri.AppendPathSegment("withbasetype").SetQueryParams(new GetConfigurationItemWithBaseTypeQuery() { BaseCiTypeId = baseCITypeId, AssociatedAssetIsAssigned = associatedAssetIsAssigned }, NullValueHandling.Remove));
            return res;
        }

        /// <summary>
        /// Get data for Grid as kendo grid expects (as  FetchGridModelAllAsync)
        /// Provide own query parameters from Form as kendo grid expects.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="includeDisabled"></param>
        /// <param name="includeRelations"></param>
        /// <param name="forSelection"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<ConfigurationItemGridInlineDto>>> GetAllForGrid(HttpRequest request, bool includeDisabled, bool includeRelations, bool forSelection)
        {
            // Set model from provided properties
            GetConfigurationItemGridInlineListQuery model = new()
            {
                HierarchyCITypeId = _queryDto.HierarchyCITypeId,
                IncludeDisabled = includeDisabled,
                IncludeRelations = includeRelations,
                ForSelection = forSelection
            };

            // viewDefinitionId comes from the URL query, not the form; a missing or non-GUID value
            // leaves the view definition null instead of throwing.
            Guid? viewConfigId = null;
            if (request.Query.ContainsKey("viewDefinitionId"))
            {
                // The cast yields null when the key has no value, and the empty fallback keeps
                // IsGuid from seeing null.
                var viewConfigIdTxt = (string?)request.Query["viewDefinitionId"] ?? "";
                if (viewConfigIdTxt.IsGuid())
                    viewConfigId = new Guid(viewConfigIdTxt);
            }
            model.ViewDefinitionId = viewConfigId;


            // read other parameters from request.Form
            // Url Must use Form params (group, page, pageSize, sort, filter),
            var parameters = new
            {
                group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
            };

            // Paging, sorting, grouping and filtering come from the posted form; only the first
            // value of each key is used and missing keys are removed from the URL. Form access
            // requires a form content type on the incoming request.
            var url = (_routeUri + "/GetAllForGrid").SetQueryParams(parameters, NullValueHandling.Remove);
            // Set custom filters manually to avoid suffixes (eg. [])
            if (request.Query.ContainsKey("customFilters"))
            {
                // Passing the list as one parameter repeats customFilters once per value, keeping
                // the plain key name the API binds to.
                url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Remove);
            }
            // Set model in query parameters
            var result = await _client.GetAsync<List<ConfigurationItemGridInlineDto>>(url.SetQueryParams(model, NullValueHandling.Remove).ToString());

            return result;
        }



        /// <summary>
        /// Get all related to person with ref data
        /// Provide own query parameters from Form as kendo grid expects.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="personId"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<RelatedConfigurationItemDto>>> GetAllRelatedToPerson(HttpRequest request, Guid? personId)
        {
            // Set model from provided properties
            GetConfigurationItemsForPersonListQuery model = new()
            {
                PersonId = personId ?? Guid.Empty,
            };
            // read other parameters from request.Form
            // Url Must use Form params (group, page, pageSize, sort, filter),
            var parameters = new
            {
                group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
            };
            // Same form handling as the grid call; a null personId is sent as an all-zero GUID,
            // never omitted.
            var url = (_routeUri + "/GetAllForPerson").SetQueryParams(parameters, NullValueHandling.Remove);
            // Set model in query parameters
            var result = await _client.GetAsync<List<RelatedConfigurationItemDto>>(url.SetQueryParams(model, NullValueHandling.Remove).ToString());

            return result;
        }

        /// <summary>
        /// Get all related to Issue with ref data
        /// Provide own query parameters from Form as kendo grid expects.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="issueId"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<ConfigurationItemListDto>>> GetAllRelatedToIssue(HttpRequest request, Guid? issueId)
        {
            // Set model from provided properties
            GetConfigurationItemsForIssueListQuery model = new()
            {
                IssueId = issueId ?? Guid.Empty,
            };
            // read other parameters from request.Form
            // Url Must use Form params (group, page, pageSize, sort, filter),
            var parameters = new
            {
                group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
            };
            // A null issueId is sent as an all-zero GUID, as with GetAllRelatedToPerson.
            var url = (_routeUri + "/GetAllForIssue").SetQueryParams(parameters, NullValueHandling.Remove);
            // Set model in query parameters
            var result = await _client.GetAsync<List<ConfigurationItemListDto>>(url.SetQueryParams(model, NullValueHandling.Remove).ToString());

            return result;
        }



        /// <summary>
        /// Get data for ListView as kendo grid expects (as  GetListDataModelAsync),
        /// Provide own query parameters from Form as kendo grid expects.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="q"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<ConfigurationItemListDto>>> GetAllForList(HttpRequest request, GetConfigurationItemForListDataQuery q)
        {
            // Data-source settings are taken by the shared request extension, then the caller's
            // query object is appended; both drop null values.
            var url = (_routeUri + "/GetListData")
                .SetQueryParams(request.GetDataSourceRequestAsQueryParams(), NullValueHandling.Remove);

            var result = await _client.GetAsync<List<ConfigurationItemListDto>>(url.SetQueryParams(q, NullValueHandling.Remove).ToString());
            return result;
        }


        /// <summary>
        /// Get data for ListView as kendo grid expects (as  GetListDataModelAsync),
        /// Provide own query parameters from Url and add ciTypeParam
        /// </summary>
        /// <param name="request"></param>
        /// <param name="filterUrl"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<ConfigurationItemListDto>>> GetAllForListUseUrlQuery(HttpRequest? request, string? filterUrl)
        {
            // Only the CI type set through ForCIType is carried over from the shared query.
            var q = new GetConfigurationItemForListDataQuery
            {
                HierarchyCITypeId = _queryDto.HierarchyCITypeId
            };

            // Unlike the form-based methods, this reads group, sort and filter from the URL query
            // and sends no paging values.
            var url = _routeUri + "/GetListData";
            if (request != null)
            {
                url = url.SetQueryParams(new
                {
                    group = request.Query.TryGetValue("group", out var group) ? group.First() : null,
                    sort = request.Query.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Query.TryGetValue("filter", out var filter) ? filter.First() : null,
                }, NullValueHandling.Remove);
            }
            // A non-null filterUrl replaces any filter read from the request, since SetQueryParam
            // overwrites the existing key.
            if (filterUrl != null)
            {
                url = url.SetQueryParam("filter", filterUrl, NullValueHandling.Remove);
            }

            var result = await _client.GetAsync<List<ConfigurationItemListDto>>(url.SetQueryParams(q, NullValueHandling.Remove).ToString());

            return result;
        }





        /// <summary>
        /// Get data for ListView as kendo grid expects (as  GetListDataModelAsync),
        /// Provide own query parameters from Form as kendo grid expects.
        /// Specifically to select CI of type matching one side of relationType
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ciRelationType"></param>
        /// <param name="isChild"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<ConfigurationItemListDto>>> GetAllForRelationType(HttpRequest request, Guid ciRelationType, bool isChild)
        {
            // Set model from provided properties
            GetConfigurationItemForListDataQuery q = new()
            {
                CIRelationTypeId = ciRelationType,
                IsChild = isChild
            };

            // read other parameters from request.Form
            // Url Must use Form params (group, page, pageSize, sort, filter),
            var parameters = new
            {
                group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
            };
            // The relation type and IsChild pick which side of the relation the listed items must
            // match.
            var url = (_routeUri + "/GetListData").SetQueryParams(parameters, NullValueHandling.Remove);

            var result = await _client.GetAsync<List<ConfigurationItemListDto>>(url.SetQueryParams(q, NullValueHandling.Remove).ToString());

            return result;
        }


        /// <summary>
        /// Get configuration item data for the edit editors
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<ConfigurationItemToEditDto> GetToEdit(Guid id)
        {
            var parameters = new GetConfigurationItemToEditQuery { Id = id };

            // The query is applied to the "/GetToEdit" string before concatenation with the route,
            // due to operator precedence; the null-forgiving result assumes the API always returns
            // an item.
            return (await _client.GetAsync<ConfigurationItemToEditDto>(_routeUri + "/GetToEdit".SetQueryParams(parameters, NullValueHandling.Remove)))!;
        }

        public async Task<Guid> GetConfigurationItemTypeId(Guid configurationItemId)
        {
            var parameters = new GetConfigurationItemTypeIdQuery { Id = configurationItemId };
            var res = _routeUri + "/GetCITypeId";
            return await _client.GetAsync<Guid>(res.SetQueryParams(parameters, NullValueHandling.Remove).ToString());
        }
        public async Task<Guid?> GetConfigurationItemTypeSystemCode(Guid configurationItemId)
        {
            var parameters = new GetConfigurationItemTypeSystemCodeQuery { Id = configurationItemId };
            var res = _routeUri + "/GetCITypeSystemCode";
            return await _client.GetAsync<Guid?>(res.SetQueryParams(parameters, NullValueHandling.Remove).ToString());
        }
        public async Task<Guid?> GetConfigurationItemTypeIconId(Guid configurationItemId)
        {
            var parameters = new GetConfigurationItemTypeIconIdQuery { ConfigurationItemId = configurationItemId };
            return await _client.GetAsync<Guid?>((_routeUri + "/GetCITypeIconId").SetQueryParams(parameters, NullValueHandling.Remove).ToString());
        }




        public async Task<ApiResponse<Guid?>> GetConfigurationItemIdByPersonId(Guid personId)
        {
            var parameters = new GetConfigurationItemIdQuery { PersonId = personId };
            var res = _routeUri + "/GetConfigurationItemId";
            return await _client.GetAsync<Guid?>(res.SetQueryParams(parameters, NullValueHandling.Remove).ToString());
        }


        public async Task<List<ScheduleDefinitionDto>> GetAllScheduleToCI(Guid id)
        {
            var res = await _client.GetAsync<List<ScheduleDefinitionDto>>(_routeUri.AppendPathSegment("listSchedules").SetQueryParams(new GetConfigurationItemScheduleQuery() { Id = id }, NullValueHandling.Remove));
            return res;
        }

        public async Task<ApiResponse<List<ReportDataDto>>> GetReportData(HttpRequest request, string categoryField, string field, AggregateFunctionType type, string metricsItem, string condition, double? conditionValue)
        {
            // Set model from provided properties
            GetCIReportDataQuery model = new()
            {
                ChartCategoryField = categoryField,
                ChartField = field,
                Type = type,
                Condition = condition,
                ConditionValue = conditionValue,
                MetricsItem = metricsItem
            };

            // read other parameters from request.Form
            // Url Must use Form params (group, page, pageSize, sort, filter),
            var parameters = new
            {
                group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
            };
            var url = (_routeUri + "/GetReportData").SetQueryParams(parameters, NullValueHandling.Remove);
            // Set model in query parameters
            var result = await _client.GetAsync<List<ReportDataDto>>(url.SetQueryParams(model, NullValueHandling.Remove).ToString());

            return result;
        }
    }
}
