/*
 * Handles a group of asset-related console requests by passing them to the backend through
 * apiContext and answering with partial views or JSON objects that carry a success flag. Most
 * actions come as a GET that renders a partial form and a POST that validates, calls the API, and
 * either returns data or re-renders the form with errors. Grid endpoints map API results into view
 * models and wrap them in Kendo DataSourceResult objects. The attribute-visibility action compares
 * the submitted form attributes with the set the backend reports as visible, and re-renders the
 * form only when the two differ.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using NCalc;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.Console.Models.AssetManagement;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class AssetsController : FileUploadController
    {
        #region Actions

        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToChangeAssetType)]
        public async Task<IActionResult> ChangeAssetType(List<Guid> assets, Guid assetTypeId)
        {
            // An empty type id is rejected before any asset is touched; an empty asset list skips
            // the loop and still reports success.
            if (Guid.Empty.Equals(assetTypeId))
            {
                return JsonNotSucced();
            }
            foreach (var item in assets)
            {
                ChangeAssetTypeCommand command = new ChangeAssetTypeCommand()
                {
                    Id = item,
                    AssetTypeId = assetTypeId
                };
                // Each asset gets its own sequential call, and the response is not inspected, so
                // the loop continues and the result stays successful whatever a single call
                // returns.
                var response = await apiContext.Assets.ChangeAssetType(command);
            }
            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToIssueWarehouseGoodsFromAsset)]
        public IActionResult IssueWarehouseGoods(Guid? issueId)
        {
            // The issue id may be null; it is kept in the model so the POST form sends it back.
            var model = new WarehouseGoodsIssueVM { IssueId = issueId };
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToIssueWarehouseGoodsFromAsset)]
        public async Task<IActionResult> IssueWarehouseGoods(WarehouseGoodsIssueVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(nameof(IssueWarehouseGoods), model);
            }

            // Either list is enough to proceed: no AssetIds but one inventoried product passes,
            // while both null or empty adds a form-level error.
            if (model.AssetIds == null || model.AssetIds.Count == 0)
            {
                if (model.Inventoried is null || model.Inventoried.Count == 0)
                {
                    ModelState.AddModelError("", sharedLocalizer["No items have been selected!"].Value);
                    return await JsonNotSucceedPartial(nameof(IssueWarehouseGoods), model);
                }
            }

            // PersonId must hold a value by this point, since Nullable.Value throws
            // InvalidOperationException on null; a null Inventoried list leaves
            // InventoriedProducts null.
            var command = new IssueWarehouseGoodsCommand
            {
                PersonId = model.PersonId!.Value,
                AssetIds = model.AssetIds,
                IssueId = model.IssueId,
                InventoriedProducts = model.Inventoried?.Select(x => new InventoriedProductDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Quantity = x.Quantity
                }).ToList()
            };

            var response = await apiContext.Assets.IssueWarehouseGoods(command);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // After a successful issue, each inventoried id is resolved to its related product
                // id, one call at a time. Ids with no relation are skipped, so three inventoried
                // items may yield fewer than three product ids.
                List<Guid> productIds = new List<Guid>();
                var inventoriedIds = model.Inventoried?.Select(x => x.Id).ToList() ?? new List<Guid>();
                foreach (var item in inventoriedIds)
                {
                    Guid? ProductId = await apiContext.WarehouseInventoryRelations.GetWarehouseInventoryRelationProductId(item);
                    if (ProductId.HasValue)
                    {
                        productIds.Add(ProductId.Value);
                    }
                }
                // A null AssetIds is sent as an empty list, so the client gets an array in both
                // fields.
                return Json(new
                {
                    success = true,
                    personId = model.PersonId,
                    assetIds = model.AssetIds ?? new List<Guid>(),
                    productIds = productIds ?? new List<Guid>()
                });
            }
            else
            {
                // Any status other than 200 copies the response errors into ModelState and
                // re-renders the form with them.
                ApplyModelErrors(response);

                return await JsonNotSucceedPartial(nameof(IssueWarehouseGoods), model);
            }
        }

        #endregion

        #region Protocol assignment

        [Helpers.AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToRemoveProtocolToAssetAssignment)]
        public async Task<IActionResult> RemoveProtocolAssignment(Guid protocolId)
        {
            var response = await apiContext.ProtocolClient.RemoveProtocol(protocolId);
            // Only 204 counts as success; every other status, including 200, becomes a 400 for the
            // caller.
            if (response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        #endregion

        #region Asset selection
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToPreviewAssetViewList)]
        public IActionResult SelectAsset([FromQuery] List<Guid> assetIds)
        {
            // The GET builds the selection model from the asset ids given in the query string.
            var model = new SelectAssetForEditVM(assetIds);
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToPreviewAssetViewList)]
        public async Task<IActionResult> SelectAsset(SelectAssetForEditVM model)
        {
            if (!ModelState.IsValid)
            {
                // The invalid form is rendered to an HTML string and returned in data, so the
                // client can replace the dialog content.
                var response = await this.RenderViewAsync(nameof(SelectAsset), model, true);

                return Json(new
                {
                    success = false,
                    data = response
                });
            }

            return Json(new
            {
                success = true,
                assetId = model.SelectedAssetId
            });
        }
        #endregion

        #region logic
        [HttpPost]
        public async Task<IActionResult> GetUniqueCpuModels([DataSourceRequest] DataSourceRequest request)
        {
            var response = await apiContext.Assets.GetUniqueCpuModelsAsync();

            // Each distinct CPU model string is wrapped as an object with an Id property, so the
            // Kendo request's sorting, filtering and paging run in memory over the full list.
            var data = response.Select(x => new { Id = x }).ToList();

            return Json(data.ToDataSourceResult(request));
        }

        #endregion
        #region Vulnerabilities

        public async Task<IActionResult> ApplicationVulnerabilities(Guid? agentId, Guid? scanARPId)
        {
            ApplicationVulnerabilitiesVM model = new ApplicationVulnerabilitiesVM()
            {
                AgentId = agentId,
                ScanARPId = scanARPId,
                GridScanArpVulnerabilities = new()
                {
                    AutoFill = true,
                }
            };
            // The grid settings are filled in before the view renders, because the partial reads
            // them from the model.
            await InitializedGridReport(model.GridScanArpVulnerabilities);

            return PartialView("ApplicationVulnerabilities", model);
        }

        public async Task<JsonResult> ArpVulnerabilities([DataSourceRequest] DataSourceRequest request, Guid? scanARPId, Guid? agentId)
        {
            // With neither id supplied, the grid receives null data and a total of 0.
            List<ScanArpVulnerabilityVM>? data = null;
            int total = 0;
            if (scanARPId.HasValue)
            {
                // The incoming Request is passed with the id, and the total comes from the
                // response's paging metadata rather than from the count of mapped rows.
                var response = await apiContext.ScanARPVulnerability.GetScanArpVulnerabilitiesByScanARPId(Request, scanARPId.Value);
                data = mapper.Map<List<ScanArpVulnerabilityVM>>(response.Content);
                total = response.Metadata.Paging.Total;
            }

            // When both ids are supplied, both calls run and the agent results replace the scan
            // results.
            if (agentId.HasValue)
            {
                var response = await apiContext.ScanARPVulnerability.GetScanArpVulnerabilitiesByAgentId(Request, agentId.Value);
                data = mapper.Map<List<ScanArpVulnerabilityVM>>(response.Content);
                total = response.Metadata.Paging.Total;
            }

            // The result is built directly instead of through ToDataSourceResult, so no further
            // paging is applied to the rows returned by the API.
            var result = new DataSourceResult() { Data = data, Total = total };

            return Json(result);
        }
        #endregion
        #region Attribute visibility

        /// <summary>
        /// The form limits are raised to 40,000,000 bytes for the multipart body and for single
        /// values, and to 10,000 values, so large attribute forms can be posted.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        // https://stackoverflow.com/questions/38541993/415-unsupported-media-type-when-uploading-file-to-web-api
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> AttributesVisibility(AssetFormVM model)
        {
            var getFormDef = await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery { AssetCITypeId = model.CITypeId });
            var formDefinitions = getFormDef?.Content;
            // Only the first form definition returned for the CI type is used.
            var formDefinitionId = formDefinitions.FirstOrDefault().Id;

            var attributeDtos = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            var getApiResponse = await apiContext.FormAttributeClient.GetAllVisibleAttributeForAsset(formDefinitionId, attributeDtos, model.CITypeId);
            var visibleAttributes = getApiResponse.Content;
            // Together the three checks test whether the submitted and visible attribute ids form
            // the same set of the same size. For example, submitted {A, B} against visible {A, C}
            // fails the second check, and the form is rebuilt.
            if (attributeDtos.Count != visibleAttributes.Count ||
            visibleAttributes.Any(va => !attributeDtos.Any(fa => fa.AttributeId == va.Attribute.Id)) ||
            attributeDtos.Any(a => !visibleAttributes.Any(va => va.Attribute.Id == a.AttributeId)))
            {
                // The dictionary definitions come from the cached client and are passed to
                // UpdateAttributes. Translation runs after the update so that newly added
                // attributes are translated as well.
                var dictionaryDefinitionDtos = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
                var dictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(dictionaryDefinitionDtos);
                model.UpdateAttributes(visibleAttributes, dictionaryDefinitions, mapper);
                await model.Translate(translationService);

                // Only the attribute list is rendered, through the shared form partial, and
                // success true tells the client to swap in the new markup.
                var response = await this.RenderViewAsync("../Partial/Forms/FormView", model.Attributes);
                return Json(new
                {
                    success = true,
                    data = response
                });
            }

            // Here false means the visible set is unchanged and the current form can stay, not
            // that an error occurred.
            return Json(new
            {
                success = false
            });
        }

        #endregion

        #region "Windows Goodsloader"

        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectRemoteConnection(Guid assetId)
        {
            // Each remote connection returned for the asset is wrapped in a view model and
            // rendered through an explicit view path.
            var remoteConnections = (await apiContext.Assets.GetRemoteConnectionList(assetId)).Content;
            var model = remoteConnections.Select(x => new RemoteConnectionVM(x)).ToList();
            return PartialView("~/Views/Partial/WindowsAgents/SelectRemoteConnectionView.cshtml", model);
        }

        #endregion
    }
}
