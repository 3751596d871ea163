/*
 * Serves the JSON data and partial views that the asset screens load: tree-grid nodes, asset
 * history, filtered lists, value mapping, node lookups, CI relations and report data. Most actions
 * hand the current request, with its Kendo DataSourceRequest turned into query parameters, to a
 * client on apiContext, then wrap the returned DTOs in view models and return them as JSON, often
 * through ToDataSourceResult. The shared members used here are apiContext, mapper,
 * translationService and _ciRelationClient. Tree-grid assets are translated before they are
 * returned, while the other actions pass the API data through a view model unchanged.
 */
using System.Collections.Frozen;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Kendo.Mvc;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.CMDB.AssetHistory;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;

using System.Threading.Tasks;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.DTO.Reports;
using Pelbefen.Web.ApiClient.Extensions;

namespace Pelbefen.Web.Console.Controllers;

[Authorize]
[AuthorizePolice(ModulePermission.AssetManagement)]
public partial class AssetsController: FileUploadController
{
    // _ciRelationClient and translationService: the fields that build stand in AssetsController.cs

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> AllForTreeGrid(
        [DataSourceRequest] DataSourceRequest request,
        AssetTreeLoadLevel level = AssetTreeLoadLevel.AssetTypes,
        Guid? nodeOrganizationId = null,
        Guid? nodeParentAssetTypeId = null,
        Guid? nodeAssetTypeId = null)
    {
        // Checks run in this order: binding errors first, then the level must be a defined enum
        // value, because binding can accept a number that matches no member, then the Assets level
        // must name its asset type.
        if (!ModelState.IsValid)
        {
            return BadRequest(ModelState);
        }
        else if (!Enum.IsDefined(typeof(AssetTreeLoadLevel), level))
        {
            return BadRequest(new { message = "Invalid tree loading level." });
        }
        else if (level == AssetTreeLoadLevel.Assets && nodeAssetTypeId == null)
        {
            return BadRequest(new { message = "nodeAssetTypeId is required when loading assets." });
        }

        // The node fields identify the branch being expanded, and Level chooses what kind of
        // children the API returns for it.
        var loadRequest = new AssetTreeLoadRequest
        {
            Level = level,
            OrganizationId = nodeOrganizationId,
            ParentAssetTypeId = nodeParentAssetTypeId,
            AssetTypeId = nodeAssetTypeId
        };

        var response = await apiContext.Assets.GetAllForTreeGrid(
            Request,
            Request.GetDataSourceRequestAsQueryParams(),
            loadRequest);

        // A null response and a response with null Content both end in 502, so the loop below
        // never sees null.
        var dtos = response?.Content;
        if (dtos == null)
        {
            return StatusCode(StatusCodes.Status502BadGateway,
                new { message = "The API did not return tree data." });
        }

        var nodes = new List<AssetTreeGridNodeVM>(dtos.Count);
        foreach (var dto in dtos)
        {
            AssetGridInlineVM? asset = null;
            // Rows with no Asset DTO keep Asset null and skip translation, so only rows that carry
            // an asset pay for it.
            if (dto.Asset != null)
            {
                asset = new AssetGridInlineVM(dto.Asset);
                // Translation is awaited one node at a time, so a large branch costs one
                // translation pass per asset row.
                await asset.Translate(translationService);
            }

            nodes.Add(new AssetTreeGridNodeVM
            {
                NodeId = dto.NodeId,
                ParentNodeId = dto.ParentNodeId,
                Kind = dto.Kind,
                Label = dto.Label,
                HasChildren = dto.HasChildren,
                IsLeafType = dto.IsLeafType,
                OrganizationId = dto.OrganizationId,
                AssetTypeId = dto.AssetTypeId,
                AssetId = dto.AssetId,
                Asset = asset
            });
        }

        // The nodes are wrapped in a plain data property rather than a DataSourceResult, so no
        // total or aggregates reach the client.
        return Json(new { data = nodes });
    }



    [AuthorizePolice(PermissionCode.AccessToPreviewAssetHistory)]
    public async Task<IActionResult> AllHistoryForGrid([DataSourceRequest] DataSourceRequest request,
        Guid? usedById = null)
    {


        var data = await apiContext.AssetHistoryClient
            .GetAllForGrid(Request, Request.GetDataSourceRequestAsQueryParams(), usedById);

        var listVM = data.ToDataSourceResult(e => new AssetFullHistoryGridInlineVM(e));

        // With no sort, or with any sort on Id, the page is reordered newest first by
        // OperationDate. A sort on OperationDate alone keeps the API order. Only the rows already
        // on this page are reordered.
        if (request.Sorts?.Any() != true || request.Sorts.Any(x => x.Member == "Id"))
            listVM.Data = (listVM.Data as List<AssetFullHistoryGridInlineVM>).OrderByDescending(x => x.OperationDate);

        return Json(listVM);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> AllForList([DataSourceRequest] DataSourceRequest request,
        Guid? assetTypeId = null, Guid? personId = null, bool onlyInWarehouse = false, 
        bool? assigned = false, bool? agentable = null, List<Guid> assetIds = null, bool? isRemoteConectionPossible = null)
    {
        // The For* calls set filters on the Assets client before GetAllForList runs, and each
        // filter is applied only when its argument is not null. Because assigned defaults to
        // false, a request that omits it still calls ForAssigned(false). Passing null removes that
        // filter.
        var request2 = apiContext.Assets;
        if (assetTypeId != null)
            request2.ForAssetType((Guid)assetTypeId);
        if (personId != null)
            request2.ForPerson((Guid)personId);
        if (assigned != null)
            request2.ForAssigned((bool)assigned);
        if (agentable != null)
            request2.ForAgentable((bool)agentable);
        if(assetIds != null)
            request2.ForIds(assetIds);

        // onlyInWarehouse and isRemoteConectionPossible go straight to the call rather than
        // through a For* filter.
        var data = await request2.GetAllForList(HttpContext.Request, onlyInWarehouse, isRemoteConectionPossible);

        var listVM = data.ToDataSourceResult(e => new AssetListVM(e));

        return Json(listVM);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> ValueMapper(Guid[] values)
    {
        // A null or empty array returns an empty JSON array without calling the API.
        if (values is null || !values.Any())
            return Json(new List<object>());

        // A single "Id equals any of" filter is built and encoded into the URL, so two ids fetch
        // both assets in one request.
        var urlQuery = KendoFilterFactory.ToUrl(KendoFilterFactory.EqualToAnyOfValues("Id", values));
        var data = (await apiContext.Assets.GetAllForListUseUrlQuery(Request, urlQuery)).Content;

        // The results follow the API's order, which need not match the order of the incoming
        // values.
        var data2 = data.Select(x => new AssetListVM(x)).ToList();

        return Json(data2);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> GetNodeForList(Guid? id, Guid? organizationId, string search)
    {
        var data = (await apiContext.Assets.GetAllNodeForList(id, organizationId, search)).Content;

        // hasChildren and count are lowercase, unlike the other fields, so the client must read
        // those exact names. IconImage is a cache path built from IconFileResourceId.
        var listVM = data.Select(x => new
        {
            Id = x.Id,
            Name = x.Name,
            hasChildren = x.hasChildren,
            OrganizationId = x.OrganizationId,
            AssetTypeId = x.AssetTypeId,
            UsedById = x.UsedById,
            count = x.Count,
            IconImage = $"/images/cache/{x.IconFileResourceId}",
            IconId = x.Icon
        }).ToList();

        return Json(listVM);
    }

    [HttpPost]
    public async Task<IActionResult> GetSearchPaths([FromBody] string search)
    {
        var data = await apiContext.Assets.GetPathToRoot(search);
        // Each result pairs a path with its final element. An empty path gives a null Last.
        var data2 = data.Select(x => new { Last = x.LastOrDefault(), Path = x }).ToList();
        return Json(data2);
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> AssetsForCIType_Read(Guid? childCITypeId, Guid? parentId)
    {
        // Without a CI type there is nothing to look up, so an empty list is returned.
        if (childCITypeId == null)
            return Json(new List<AssetVM>());

        // The API call includes attribute values and asset type, and the parent is then filtered
        // out of the list. When parentId is null, no asset is excluded.
        var assets = (await apiContext.Assets.WithAttributeValues().WithAssetType().GetAllForBaseCITypeRecursiveAsync((Guid)childCITypeId))
              .Where(c =>
              {
                  if (c.Id == parentId)
                      return false;
                  return true;
              })
              .ToList();
        // mapper converts the filtered DTOs into AssetVM objects for the view.
        var assetVMs = mapper.Map<List<AssetVM>>(assets);

        return Json(assetVMs);
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<JsonResult> AllReportData([DataSourceRequest] DataSourceRequest request, 
        string categoryField = "", string field = "", AggregateFunctionType aggregateFunctionType = AggregateFunctionType.Count, 
        string metricsItem = "ASSET", string condition = "", double? conditionValue = null)
    {

        // With the defaults, the API is asked for a Count over ASSET with no category, field or
        // condition.
        var data = await apiContext.Assets.GetReportData(Request, categoryField:categoryField, field:field, type:aggregateFunctionType, metricsItem:metricsItem, condition:condition, conditionValue:conditionValue);

        return Json(data.ToDataSourceResult());
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> AllRelations([DataSourceRequest] DataSourceRequest request,
    Guid? ciId)
    {
        var data = await _ciRelationClient.GetAllForConfigurationItemAsync((Guid)ciId, false);

        var lisVm = new List<CIRelationVM>();
        // Each relation is built with the mapper and the user's culture. Paging and sorting are
        // applied in memory by ToDataSourceResult(request), not by the API.
        data.ForEach(x =>
        {
            lisVm.Add(new CIRelationVM(x, this.mapper, User.GetCulture()));
        });
        return Json(lisVm.ToDataSourceResult(request));
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public IActionResult GetCITypesTreeView()
    {
        // A fixed partial view is returned without any data.
        return PartialView("~/Views/Partial/AssetCITypes/AssetCITypesTreeView.cshtml");
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
    public async Task<IActionResult> SelectAssetType()
    {
        // The GET returns the selection form with an empty model.
        return PartialView(new SelectAssetTypeVM { });
    }
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
    [HttpPost]
    public async Task<IActionResult> SelectAssetType(SelectAssetTypeVM model)
    {
        // An invalid post re-renders the form through JsonNotSucceedPartial with a fresh empty
        // model, so the user's input is not echoed back. A valid post returns only the chosen type
        // id.
        if (!ModelState.IsValid)
            return await JsonNotSucceedPartial("SelectAssetType", new SelectAssetTypeVM { });

        return Json(new { succeeded = true, value = model.AssetTypeId });
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddAsset)]
    public async Task<IActionResult> Create(Guid assetTypeId)
    {
        // Building the creation form depends entirely on the asset type, and that work is done by
        // CreateDynamicPartial.
        return await CreateDynamicPartial(assetTypeId);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
    public async Task<JsonResult> AllBuiltInReportData([DataSourceRequest] DataSourceRequest request, Guid reportType, string aggregateField,
    string categoryField = "", string field = "", AggregateFunctionType aggregateFunctionType = AggregateFunctionType.Count,
    string metricsItem = "ASSET", string condition = "", double? conditionValue = null)
    {

        var client = apiContext.Assets;
        // The report definition is found by its system code. Duplicate data is fetched only when
        // it is the asset-duplicate report and aggregateField is non-empty.
        var reportTypeDto = await apiContext.ReportDefinitionTypesClient.GetBySystemCodeAsync(reportType);
        if (reportTypeDto.ReportType == (int)Pelbefen.Shared.Reports.ReportTypeEnum.AssetDuplicate && !string.IsNullOrEmpty(aggregateField))
        {
            var data = await client.GetReportDuplicateData("GetReportAssetDuplicate", Request, categoryField: categoryField, field: field, type: aggregateFunctionType, metricsItem: metricsItem, condition: condition, conditionValue: conditionValue, aggregateField);

            return Json(data.ToDataSourceResult());
        }
        else
        {
            // Any other report type, or a missing aggregateField, returns ok = false in place of
            // grid data.
            return Json(new { ok = false });
        }
    }
}
