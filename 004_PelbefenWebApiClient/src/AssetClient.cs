/*
 * Builds request URLs under the "api/cmdb/assets" route and sends them through the shared
 * WebApiClient, returning either whole ApiResponse objects, only their Content, or only an HTTP
 * status code. The With* and For* methods change state on the instance: include paths through
 * AddWith, and filters on the base class's _queryDto. That state is read later by GetAsync,
 * GetAllAsync, GetAllForList, GetAllForListUseUrlQuery and GetAllForGrid, and nothing in this
 * class clears it. Report and grid methods copy paging, grouping, sorting and filtering values
 * from the incoming HttpRequest into the query string, then merge a typed query object with null
 * properties dropped. Command methods POST a command body to a named action route, and the Remove*
 * methods issue a DELETE with the ids as path segments.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using System.Net;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Typed client for assets, built on the generic base with the asset DTO, create and update
    /// commands and GetAssetListQuery as its list filter, which the base exposes as _queryDto.
    /// </summary>
    public class AssetClient : NewBaseClient<AssetDto, CreateAssetCommand, UpdateAssetCommand, GetAssetListQuery>
    {
        /// <summary>
        /// Every instance starts with these four include paths, so a plain list or get call already
        /// asks for the localized state and type names and the two structure relations.
        /// </summary>
        public AssetClient(WebApiClient apiClient) : base(apiClient, "api/cmdb/assets")
        {
            AddWith("AssetState.Name.Entries");
            AddWith("AssetType.Name.Entries");
            AddWith("OrganizationalStructures");
            AddWith("LocationStructure");
        }

        /// <summary>
        /// Fluent include for the attribute values; each With* method returns the same instance so
        /// calls can be chained before a Get call.
        /// </summary>
        public AssetClient WithAttributeValues()
        {
            AddWith("AttributeValues");
            return this;
        }
        /// <summary>
        /// Includes each attribute value together with its Attribute navigation, through one dotted
        /// path.
        /// </summary>
        public AssetClient WithAttributeValuesAndDefinitions()
        {
            AddWith("AttributeValues.Attribute");
            return this;
        }
        public AssetClient WithAssetType()
        {
            AddWith("AssetType");
            return this;
        }
        public AssetClient WithOrganization()
        {
            AddWith("Organization");
            return this;
        }
        public AssetClient WithDistributorOrganization()
        {
            AddWith("DistributorOrganization");
            return this;
        }
        public AssetClient WithOrganizationalStructure()
        {
            AddWith("OrganizationalStructure");
            return this;
        }
        /// <summary>
        /// Adds the same path the constructor already adds; what AddWith does with a repeated path
        /// is decided in the base class.
        /// </summary>
        public AssetClient WithLocationStructure()
        {
            AddWith("LocationStructure");
            return this;
        }
        public AssetClient WithUsedBy()
        {
            AddWith("UsedBy");
            return this;
        }
        public AssetClient WithManagedBy()
        {
            AddWith("ManagedBy");
            return this;
        }
        public AssetClient WithAssets()
        {
            AddWith("Assets");
            return this;
        }
        public AssetClient WithAssetsValues()
        {
            AddWith("AssetsValues");
            return this;
        }
        public AssetClient WithFileAttachments()
        {
            AddWith("FileAttachments");
            return this;
        }
        public AssetClient WithGuarantors()
        {
            AddWith("Guarantors");
            return this;
        }
        /// <summary>
        /// The dotted paths reach through the Agent relation to its last hardware or software scan.
        /// </summary>
        public AssetClient WithAgentLastScanHardware()
        {
            AddWith("Agent.LastScanHardware");
            return this;
        }
        public AssetClient WithAgentLastScanSoftware()
        {
            AddWith("Agent.LastScanSoftware");
            return this;
        }
        public AssetClient WithProduct()
        {
            AddWith("Product.Name.Entries");
            return this;
        }
        /// <summary>
        /// A single-asset fetch always asks for UsedBy and ManagedBy on top of the constructor
        /// defaults and any chained With* calls. The paths are added to the instance, so they stay
        /// set for later calls on the same client.
        /// </summary>
        public override Task<AssetDto?> GetAsync(Guid id)
        {
            AddWith("UsedBy");
            AddWith("ManagedBy");
            return base.GetAsync(id);
        }
        /// <summary>
        /// The For* methods only store a filter value on _queryDto and return this; the value is
        /// sent when a later list or grid call builds its query.
        /// </summary>
        public AssetClient ForAssetType(Guid assetTypeId)
        {
            _queryDto.HierarchyAssetTypeId = assetTypeId;
            return this;
        }
        public AssetClient ForPerson(Guid personId)
        {
            _queryDto.PersonId = personId;
            return this;
        }
        public AssetClient ForChildAsset(Guid assetId)
        {
            _queryDto.ChildAssetId = assetId;
            return this;
        }
        public AssetClient ForParentAsset(Guid assetId)
        {
            _queryDto.ParentAssetId = assetId;
            return this;
        }
        /// <summary>
        /// The parameter is nullable, so passing null resets a warehouse location filter set
        /// earlier on this instance.
        /// </summary>
        public AssetClient ForWarehouseInventoryLocation(Guid? warehouseInventoryLocationId)
        {
            _queryDto.WarehouseInventoryLocationId = warehouseInventoryLocationId;
            return this;
        }
        public AssetClient ForWarehouse(Guid? warehouseId)
        {
            _queryDto.WarehouseId = warehouseId;
            return this;
        }
        public AssetClient ForUsedBy(Guid id)
        {
            _queryDto.UsedById = id;
            return this;
        }
        public AssetClient ForAssigned(bool v)
        {
            _queryDto.Assigned = v;

            return this;
        }
        public AssetClient ForAgentable(bool v)
        {
            _queryDto.Agentable = v;

            return this;
        }
        public AssetClient ForLicenseInventory(Guid v)
        {
            _queryDto.LicenseInventoryId = v;

            return this;
        }
        /// <summary>
        /// Sets the same AssetIds property that GetAllForIds and GetAllRelatedToIssue also write,
        /// so the last writer wins.
        /// </summary>
        public AssetClient ForIds(List<Guid> assetIds)
        {
            _queryDto.AssetIds = assetIds;

            return this;
        }
        public AssetClient TakeTop(int top)
        {
            _queryDto.Top = top;

            return this;
        }
        /// <summary>
        /// Sets AssetIds and then runs the base list call, so the id filter stays on the instance
        /// after this returns.
        /// </summary>
        public async Task<List<AssetDto>?> GetAllForIds(List<Guid> assetIds)
        {
            _queryDto.AssetIds = assetIds;

            return await GetAllAsync();
        }
        public async Task<List<AssetDto>?> GetAllForCITypeAsync(Guid id)
        {
            _queryDto.CiTypeId = id;

            return await GetAllAsync();
        }
        public async Task<List<AssetDto>?> GetAllForAgent(Guid agentId)
        {
            _queryDto.AgentId = agentId;

            return await GetAllAsync();
        }
        /// <summary>
        /// Uses its own route segment and a fresh query that holds only the base type id, so no
        /// _queryDto filters or include paths are sent with it. The ApiResponse is cast to the
        /// list, so the caller gets the data without the status.
        /// </summary>
        public async Task<List<AssetDto>?> GetAllForBaseCITypeRecursiveAsync(Guid baseCITypeId)
        {
            var withBaseTypeUrl = _routeUri.AppendPathSegment("withbasetype", false).SetQueryParams(new GetAssetWithBaseTypeQuery() {
                BaseCiTypeId = baseCITypeId,
            }, NullValueHandling.Remove);

            return (List<AssetDto>?)await _client.GetAsync<List<AssetDto>>(withBaseTypeUrl);
        }
        /// <summary>
        /// Filters by issue and the optional context. A null or empty assetIds leaves any AssetIds
        /// set earlier through ForIds in place, while a non-empty list replaces it.
        /// </summary>
        public async Task<List<AssetDto>?> GetAllRelatedToIssue(Guid issueId, Guid? contextId, List<Guid>? assetIds= null)
        {
            _queryDto.AssignedToIssueId = issueId;
            _queryDto.AssignedToIssueContextId = contextId;
            if (assetIds != null && assetIds.Count > 0) { _queryDto.AssetIds = assetIds; }

            return await GetAllAsync();
        }
        /// <summary>
        /// Builds a chart query and sends it to GetReportData, reading grid state from the posted
        /// form. Reading request.Form needs a form-encoded request body, otherwise ASP.NET Core
        /// throws.
        /// </summary>
        public async Task<ApiResponse<List<ReportDataDto>>> GetReportData(HttpRequest request, string categoryField, string field, AggregateFunctionType type, string metricsItem, string condition, double? conditionValue)
        {
            var query = new GetAssetReportDataQuery
            {
                ChartCategoryField = categoryField,
                ChartField = field,
                Type = type,
                Condition = condition,
                ConditionValue = conditionValue,
                MetricsItem = metricsItem,
            };

            // These include paths go on the local report query and not on the client, so With*
            // calls on this instance do not change what the report loads.
            query.AddWith("AttributeValues");
            query.AddWith("AssetType");
            query.AddWith("AssetType.Name");
            query.AddWith("AssetType.Name.Entries");
            query.AddWith("AssetState");
            query.AddWith("AssetState.Name");
            query.AddWith("AssetState.Name.Entries");
            query.AddWith("UsedBy");
            query.AddWith("ManagedBy");

            // Only the first value of each form key is used, and absent keys become null and are
            // dropped. For a form with page=2 and pageSize=20 and no sort, the URL gets
            // ?page=2&pageSize=20 and no sort key.
            Url url = (_routeUri + "/GetReportData")
                .SetQueryParams(new
                {
                    group = (request.Form.TryGetValue("group", out StringValues group) ? group.First() : null),
                    page = (request.Form.TryGetValue("page", out StringValues page) ? page.First() : null),
                    pageSize = (request.Form.TryGetValue("pageSize", out StringValues pageSize) ? pageSize.First() : null),
                    sort = (request.Form.TryGetValue("sort", out StringValues sort) ? sort.First() : null),
                    filter = (request.Form.TryGetValue("filter", out StringValues filter) ? filter.First() : null),
                }, NullValueHandling.Remove);

            // The query properties are set after the form values, so a property whose name matches
            // a form key replaces that key's value.
            return await _client.GetAsync<List<ReportDataDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Same shape as GetReportData, but the caller chooses the action route, and no include
        /// paths are added to the query.
        /// </summary>
        public async Task<ApiResponse<List<AssetReportDuplicateDto>>> GetReportDuplicateData(string endpoint, HttpRequest request, string categoryField, string field, AggregateFunctionType type, string metricsItem, string condition, double? conditionValue, string duplicateBy = "")
        {
            var query = new GetAssetReportDataQuery
            {
                ChartCategoryField = categoryField,
                ChartField = field,
                Type = type,
                Condition = condition,
                ConditionValue = conditionValue,
                MetricsItem = metricsItem,
            };

            // The endpoint and duplicateBy are placed into the string as they are, without
            // encoding. With the default empty duplicateBy, the URL still carries duplicateBy=
            // with no value.
            Url url = (_routeUri + $"/{endpoint}?duplicateBy={duplicateBy}")
                .SetQueryParams(new
                {
                    group = (request.Form.TryGetValue("group", out StringValues group) ? group.First() : null),
                    page = (request.Form.TryGetValue("page", out StringValues page) ? page.First() : null),
                    pageSize = (request.Form.TryGetValue("pageSize", out StringValues pageSize) ? pageSize.First() : null),
                    sort = (request.Form.TryGetValue("sort", out StringValues sort) ? sort.First() : null),
                    filter = (request.Form.TryGetValue("filter", out StringValues filter) ? filter.First() : null),
                }, NullValueHandling.Remove);

            return await _client.GetAsync<List<AssetReportDuplicateDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        public async Task<ApiResponse<List<AssetIncidentReportMetricsDto>>> GetMetricData(string metric, HttpRequest request, string categoryField, string field, AggregateFunctionType type, string metricsItem, string condition, double? conditionValue)
        {
            var query = new GetAssetReportDataQuery
            {
                ChartCategoryField = categoryField,
                ChartField = field,
                Type = type,
                Condition = condition,
                ConditionValue = conditionValue,
                MetricsItem = metricsItem,
            };

            // The route is concatenated from the metric, so metric "Incident" calls
            // /GetIncidentReportData, and an empty metric calls /GetReportData.
            Url url = (_routeUri + "/Get" + metric + "ReportData")
                .SetQueryParams(new
                {
                    group = (request.Form.TryGetValue("group", out StringValues group) ? group.First() : null),
                    page = (request.Form.TryGetValue("page", out StringValues page) ? page.First() : null),
                    pageSize = (request.Form.TryGetValue("pageSize", out StringValues pageSize) ? pageSize.First() : null),
                    sort = (request.Form.TryGetValue("sort", out StringValues sort) ? sort.First() : null),
                    filter = (request.Form.TryGetValue("filter", out StringValues filter) ? filter.First() : null),
                }, NullValueHandling.Remove);

            return await _client.GetAsync<List<AssetIncidentReportMetricsDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Generic variant for any action that takes form-driven grid state. The caller's query
        /// object is serialized property by property after the form values.
        /// </summary>
        public async Task<ApiResponse<List<TResponseDto>>> GetReportData<TQuery, TResponseDto>(TQuery q, HttpRequest request, string endpoint)
        {
            Url url = (_routeUri + "/" + endpoint)
                .SetQueryParams(new
                {
                    group = (request.Form.TryGetValue("group", out StringValues group) ? group.First() : null),
                    page = (request.Form.TryGetValue("page", out StringValues page) ? page.First() : null),
                    pageSize = (request.Form.TryGetValue("pageSize", out StringValues pageSize) ? pageSize.First() : null),
                    sort = (request.Form.TryGetValue("sort", out StringValues sort) ? sort.First() : null),
                    filter = (request.Form.TryGetValue("filter", out StringValues filter) ? filter.First() : null),
                }, NullValueHandling.Remove);

            return await _client.GetAsync<List<TResponseDto>>(url.SetQueryParams(q, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Sends only PersonId, HierarchyAssetTypeId, Assigned, Agentable and AssetIds from
        /// _queryDto. Other filters set through For* calls, such as the warehouse ones, are not
        /// passed to this action.
        /// </summary>
        public async Task<ApiResponse<List<AssetListDto>>> GetAllForList(HttpRequest request, bool onlyInWarehouse = false, bool? isRemoteConectionPossible = null, string filterUrl = null)
        {
            var query = new GetAssetForListDataQuery
            {
                PersonId = _queryDto.PersonId,
                HierarchyAssetTypeId = _queryDto.HierarchyAssetTypeId,
                OnlyInWarehouse = onlyInWarehouse,
                Assigned = _queryDto.Assigned,
                Agentable = _queryDto.Agentable,
                AssetIds = _queryDto.AssetIds,
                IsRemoteConectionPossible = isRemoteConectionPossible,
            };

            // The grid state comes from an extension on the request rather than from the form
            // fields read by the report methods.
            Url url = (_routeUri + "/GetListData")
                .SetQueryParams(request.GetDataSourceRequestAsQueryParams(), NullValueHandling.Remove);
            // When given, filterUrl replaces whatever filter value the request supplied.
            if (filterUrl != null)
            {
                url = url.SetQueryParam("filter", filterUrl);
            }

            return await _client.GetAsync<List<AssetListDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Takes none of the instance state: only the three arguments are sent, and null id or
        /// organization and null search are left out of the URL.
        /// </summary>
        public async Task<ApiResponse<List<AssetTreeNodeDto>>> GetAllNodeForList(Guid? id, Guid? organizationId, string search)
        {
            var query = new GetAssetNodeForListDataQuery
            {
                Id = id,
                OrganizationId = organizationId,
                Search = search,
            };

            var requestUrl = _routeUri + "/GetNodeListData";
            return  await _client.GetAsync<List<AssetTreeNodeDto>>(requestUrl.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Returns only the Content, so the caller sees a list of id lists, or null content, and
        /// never the HTTP status.
        /// </summary>
        public async Task<List<List<Guid>>?> GetPathToRoot(string? search)
        {
            var query = new GetAssetPathToRootListQuery
            {
                Search = search,
            };
            return (await _client.GetAsync<List<List<Guid>>>((_routeUri + "/GetPathToRoot")
                .SetQueryParams(query, NullValueHandling.Remove).ToString())).Content;

        }
        /// <summary>
        /// Reads the query string instead of the form, and only group, sort and filter, so no
        /// paging is forwarded. A null request is allowed and skips that step.
        /// </summary>
        public async Task<ApiResponse<List<AssetListDto>>> GetAllForListUseUrlQuery(HttpRequest request, string filterUrl)
        {
            var query = new GetAssetForListDataQuery
            {
                PersonId = _queryDto.PersonId,
                HierarchyAssetTypeId = _queryDto.HierarchyAssetTypeId,
            };

            var url = _routeUri + "/GetListData";
            if (request != null)
            {
                url = url.SetQueryParams(new
                {
                    group = (request.Query.TryGetValue("group", out StringValues group) ? group.First() : null),
                    sort = (request.Query.TryGetValue("sort", out StringValues sort) ? sort.First() : null),
                    filter = (request.Query.TryGetValue("filter", out StringValues filter) ? filter.First() : null),
                }, NullValueHandling.Remove);
            }
            // filterUrl is applied after the request values, so it replaces a filter taken from
            // the query string.
            if (filterUrl != null)
            {
                url = url.SetQueryParam("filter", filterUrl);
            }

            return await _client.GetAsync<List<AssetListDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Each true flag adds one include path to a fresh grid query; include paths added to the
        /// client through With* methods are not copied here. All stored _queryDto filters except
        /// AssetIds are copied across.
        /// </summary>
        public async Task<ApiResponse<List<AssetGridInlineDto>>> GetAllForGrid(HttpRequest request, DataSourceRequestQueryParams queryParams, bool withOrganizationalStructures, bool withAssets = false, bool withInventory = false, bool withLicense = false, bool withSoftware = false, bool withWarehouse = false, bool withAgent = false, bool onlyInWearhouse = false, bool includeRelations = false, string scanSoftwareApplicationName = "", string scanSoftwareApplicationVersion = "", IList<Guid> scanSoftwareApplicationIds = null)
        {
            var query = new GetAssetGridInlineListQuery();
            if (withOrganizationalStructures) { query.AddWith("OrganizationalStructures"); }
            if (withAssets) { query.AddWith("Assets"); }
            if (withInventory) { query.AddWith("Inventory"); }
            if (withLicense) { query.AddWith("License"); }
            if (withSoftware) { query.AddWith("Software"); }
            if (withWarehouse) { query.AddWith("Warehouse"); }
            if (withAgent) { query.AddWith("Agent"); }
            query.IncludeRelations = includeRelations;
            query.HierarchyAssetTypeId = _queryDto.HierarchyAssetTypeId;
            query.PersonId = _queryDto.PersonId;
            query.ChildAssetId = _queryDto.ChildAssetId;
            query.ParentAssetId = _queryDto.ParentAssetId;
            query.WarehouseInventoryLocationId = _queryDto.WarehouseInventoryLocationId;
            query.WarehouseId = _queryDto.WarehouseId;
            query.OnlyInWarehouse = onlyInWearhouse;
            query.UsedById = _queryDto.UsedById;
            query.Assigned = _queryDto.Assigned;
            query.Agentable = _queryDto.Agentable;
            query.LicenseInventoryId = _queryDto.LicenseInventoryId;
            query.ScanSoftwareApplicationName = scanSoftwareApplicationName;
            query.ScanSoftwareApplicationVersion = scanSoftwareApplicationVersion;
            
            // viewDefinitionId stays null unless the query string holds a value that IsGuid
            // accepts, so a malformed id is dropped and no parse exception is raised.
            Guid? viewDefinitionId = null;
            if (request.Query.ContainsKey("viewDefinitionId"))
            {
                // The ?? turns a missing value into an empty string, so IsGuid always gets a
                // string.
                string guid = (string?)request.Query["viewDefinitionId"] ?? "";

                if (guid.IsGuid())
                {
                    viewDefinitionId = new(guid);
                }
            }
            query.ViewDefinitionId = viewDefinitionId;

            // A null or empty id list leaves the property unset, so nothing for it is added to the
            // URL.
            if (scanSoftwareApplicationIds != null && scanSoftwareApplicationIds.Count > 0)
            {
                query.ScanSoftwareApplicationIds = scanSoftwareApplicationIds;
            }

            // The order matters: the caller's grid params go first, then customFilters, then the
            // typed query, so a query property overrides a grid param with the same name.
            Url? url = (_routeUri + "/GetAllForGrid")
                .SetQueryParams(queryParams, NullValueHandling.Remove);
            if (request.Query.ContainsKey("customFilters"))
            {
                // Every customFilters value in the request is forwarded, because the list form
                // sets one parameter entry per value.
                url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Remove);
            }

            return await _client.GetAsync<List<AssetGridInlineDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Loads one level of the asset tree grid. A null treeRequest throws before any URL is
        /// built, but request must also be non-null because its query string is read.
        /// </summary>
        public async Task<ApiResponse<List<DTO.CMDB.Asset.TreeGrid.AssetTreeGridNodeDto>>> GetAllForTreeGrid(HttpRequest request, DataSourceRequestQueryParams queryParams, DTO.CMDB.Asset.TreeGrid.AssetTreeLoadRequest treeRequest)
        {
            if (treeRequest is null) throw new ArgumentNullException(nameof(treeRequest));

            var query = new GetAssetTreeGridListQuery();
            Guid? viewDefinitionId = null;
            if (request.Query.ContainsKey("viewDefinitionId"))
            {
                string guid = (string?)request.Query["viewDefinitionId"] ?? "";
                if (guid.IsGuid())
                {
                    viewDefinitionId = new(guid);
                }
            }
            // Same view-definition parsing as GetAllForGrid: only a value accepted by IsGuid is
            // sent.
            query.ViewDefinitionId = viewDefinitionId;

            // The tree fields go out under the TreeRequest. prefix. Level is cast to int, so the
            // enum travels as its number, and the optional ids are turned into strings.
            var url = (_routeUri + "/GetAllForTreeGrid")
                .SetQueryParams(queryParams, NullValueHandling.Remove)
                .SetQueryParams(query, NullValueHandling.Remove)
                .SetQueryParam("TreeRequest.Level", (int)treeRequest.Level, NullValueHandling.Remove)
                .SetQueryParam("TreeRequest.OrganizationId", treeRequest.OrganizationId?.ToString())
                .SetQueryParam("TreeRequest.ParentAssetTypeId", treeRequest.ParentAssetTypeId?.ToString())
                .SetQueryParam("TreeRequest.AssetTypeId", treeRequest.AssetTypeId?.ToString());

            if (request.Query.ContainsKey("customFilters"))
            {
                url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Remove);
            }

            return await _client.GetAsync<List<DTO.CMDB.Asset.TreeGrid.AssetTreeGridNodeDto>>(url.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
        /// <summary>
        /// Returns only the Content of the response, so an error status reaches the caller only as
        /// whatever Content holds.
        /// </summary>
        public async Task<List<string?>?> GetUniqueCpuModelsAsync()
        {
            return (await _client.GetAsync<List<string?>>(_routeUri + "/GetUniqueCpuModels")).Content;
        }
        /// <summary>
        /// The action's response is read as asset DTOs, and only their Id values are kept.
        /// </summary>
        public async Task<List<Guid>> GetRelatedChildAssetIds(Guid id)
        {
            var query = new GetRelatedChildAssetIdsListQuery
            {
                AssetId = id,
            };

            return (await _client.GetAsync<List<AssetDto>>((_routeUri + "/GetRelatedChildAssetIds")
                .SetQueryParams(query, NullValueHandling.Remove).ToString())).Content.Select(x => x.Id).ToList();
        }
        /// <summary>
        /// inventoryNumbers is passed on as a single string, so how several numbers are separated
        /// inside it is up to the server.
        /// </summary>
        public async Task<List<Guid>> GetAssetIdsByInventoryNumbers(string inventoryNumbers)
        {
            var query = new GetAssetIdsByInventoryNumbersListQuery
            {
                InventoryNumbers = inventoryNumbers,
            };

            return (await _client.GetAsync<List<AssetDto>>((_routeUri + "/GetAssetIdsByInventoryNumbers")
                .SetQueryParams(query, NullValueHandling.Remove).ToString())).Content.Select(x => x.Id).ToList();
        }
        /// <summary>
        /// Returns the server's map from each key id to a list of asset ids. The id list is sent in
        /// the query string, so a long list makes a long URL.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAssetIdsGroupedByUsedById(List<Guid> assetIds)
        {
            var query = new GetAssetIdsGroupedByUsedByIdQuery
            {
                AssetIds = assetIds,
            };

            Url url = (_routeUri + "/GetAssetIdsGroupedByUsedById")
                .SetQueryParams(query, NullValueHandling.Remove);

            return (await _client.GetAsync<Dictionary<Guid, List<Guid>>>(url)).Content;
        }

        /// <summary>
        /// Each command method POSTs its command as the body to an action named after the method
        /// and returns the base client's task unawaited, with the resulting asset DTO wrapped in an
        /// ApiResponse.
        /// </summary>
        public Task<ApiResponse<AssetDto>> AssignDocuments(AssignDocumentsToAssetCommand c)
        {
            Url url = _routeUri + "/AssignDocuments";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> AssignOrganizations(AssignOrganizationsToAssetCommand c)
        {
            Url url = _routeUri + "/AssignOrganizations";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> AssignPerson(AssignPersonToAssetCommand c)
        {
            Url url = _routeUri + "/AssignPerson";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> ReturnAsset(ReturnAssetCommand c)
        {
            Url url = _routeUri + "/ReturnAsset";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> ArchiveAsset(ArchiveAssetCommand c)
        {
            Url url = _routeUri + "/ArchiveAsset";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> LiquidateAsset(LiquidateAssetCommand c)
        {
            Url url = _routeUri + "/LiquidateAsset";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> RestoreAsset(RestoreAssetCommand c)
        {
            Url url = _routeUri + "/RestoreAsset";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> ConfirmReceiptAssets(ConfirmReceiptAssetsCommand c)
        {
            Url url = _routeUri + "/ConfirmReceiptAssets";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public Task<ApiResponse<AssetDto>> ConfirmReturnAssets(ConfirmReturnAssetsCommand c)
        {
            Url url = _routeUri + "/ConfirmReturnAssets";
            return _client.PostAsync<AssetDto>(url, c);
        }

        public async Task<Dictionary<Guid, string>?> GetListAssetsRelatedByProtocolsToConfirmReceipt(GetListAssetsRelatedByProtocolsToConfirmReceiptQuery q)
        {
            Url url = (_routeUri + "/GetListAssetsRelatedByProtocolsToConfirmReceipt")
                .SetQueryParams(q, NullValueHandling.Remove);

            return (await _client.GetAsync<Dictionary<Guid, string>>(url)).Content;
        }

        public async Task<Dictionary<Guid, string>?> GetListAssetsRelatedByProtocolsToConfirmReturn(GetListAssetsRelatedByProtocolsToConfirmReturnQuery q)
        {
            Url url = (_routeUri + "/GetListAssetsRelatedByProtocolsToConfirmReturn")
                .SetQueryParams(q, NullValueHandling.Remove);
            
            return (await _client.GetAsync<Dictionary<Guid, string>>(url)).Content;
        }

        public Task<ApiResponse<AssetDto>> AssignFileAttachments(AssignFileAttachmentsToAssetCommand command)
        {
            Url url = _routeUri + "/AssignFileAttachments";
            return _client.PostAsync<AssetDto>(url, command);
        }

        public Task<ApiResponse<AssetDto>> AssignAssets(AssignAssetsToAssetCommand command)
        {
            Url url = _routeUri + "/AssignAssets";
            return _client.PostAsync<AssetDto>(url, command);
        }

        public Task<ApiResponse<AssetDto>> AssignOrganizationalStructure(AssignOrganizationalStructureToAssetCommand c)
        {
            Url url = _routeUri + "/AssignOrganizationalStructure";
            return _client.PostAsync<AssetDto>(url, c);
        }
        public Task<ApiResponse<AssetDto>> AssignLocationStructure(AssignLocationStructureToAssetCommand c)
        {
            Url url = _routeUri + "/AssignLocationStructure";
            return _client.PostAsync<AssetDto>(url, c);
        }


        public Task<ApiResponse<AssetDto>> ChangeAssetType(ChangeAssetTypeCommand c)
        {
            Url url = _routeUri + "/ChangeAssetType";
            return _client.PostAsync<AssetDto>(url, c);
        }


        /// <summary>
        /// The response is read with AssetDto content but returned as the non-generic ApiResponse,
        /// so callers only get the status part.
        /// </summary>
        public async Task<ApiResponse> IssueWarehouseGoods(IssueWarehouseGoodsCommand c)
        {
            Url url = _routeUri + "/IssueWarehouseGoods";
            return await _client.PostAsync<AssetDto>(url, c);
        }


        /// <summary>
        /// Sends DELETE with both ids in the path and returns only the status code, discarding any
        /// response body.
        /// </summary>
        public async Task<HttpStatusCode> RemoveDocumentAssignment(Guid assetId, Guid documentId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveDocumentAssignment/{assetId}/{documentId}");

            return response.StatusCode;
        }


        /// <summary>
        /// The relation context is a third path segment, so the same asset and organization pair
        /// can be unassigned for one context at a time.
        /// </summary>
        public async Task<HttpStatusCode> RemoveOrganizationAssignment(Guid assetId, Guid organizationId, Guid relationContext)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveOrganizationAssignment/{assetId}/{organizationId}/{relationContext}");

            return response.StatusCode;
        }

        /// <summary>
        /// The method name differs from its route: it calls RemoveFileAttachmentAssignment.
        /// </summary>
        public async Task<HttpStatusCode> RemoveAttachmentAssignment(Guid assetId, Guid fileResourceId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveFileAttachmentAssignment/{assetId}/{fileResourceId}");

            return response.StatusCode;
        }

        /// <summary>
        /// The parent id comes first in the path, then the child asset id.
        /// </summary>
        public async Task<HttpStatusCode> RemoveAssetAssignment(Guid parentAssetId, Guid assetId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveAssetAssignment/{parentAssetId}/{assetId}");

            return response.StatusCode;
        }

        /// <summary>
        /// Returns only the Content; the caller gets null content rather than a status when the
        /// name isn't returned.
        /// </summary>
        public async Task<string?> GetAssetNameById(Guid id)
        {
            var query = new GetAssetNameByIdQuery
            {
                AssetId = id
            };

            Url url = (_routeUri + "/GetAssetNameById")
                .SetQueryParams(query, NullValueHandling.Remove);

            var response = await _client.GetAsync<string>(url);

            return response.Content;
        }

        /// <summary>
        /// Asks the server whether the asset is linked to the license inventory and returns the
        /// deserialized bool Content.
        /// </summary>
        public async Task<bool> IsAssetAssignedToLicenseQuery(Guid assetId, Guid licenseInventory)
        {
            var query = new IsAssetAssignedToLicenseQuery
            {
                AssetId = assetId,
                LicenseInventoryId = licenseInventory,
            };

            Url url = (_routeUri + "/IsAssetAssignedToLicense")
                .SetQueryParams(query, NullValueHandling.Remove);

            var response = await _client.GetAsync<bool>(url);

            return response.Content;
        }
        /// <summary>
        /// Unlike most lookups above, this returns the whole ApiResponse, so the caller can check
        /// the status of the remote connection list call.
        /// </summary>
        public async Task<ApiResponse<List<RemoteConnectionDto>>> GetRemoteConnectionList(Guid assetId)
        {
            var query = new GetAssetRemoteConnectionsListQuery
            {
                AssetId = assetId,
            };

            var requestUrl = _routeUri + "/GetRemoteConnectionList";
            return await _client.GetAsync<List<RemoteConnectionDto>>(requestUrl.SetQueryParams(query, NullValueHandling.Remove).ToString());
        }
    }
}
