/*
 * Holds the asset attribute-edit post, the actions that archive, liquidate, restore, return and
 * remove assets, the confirmation of receipt and return, and JSON endpoints that feed grids, trees
 * and lists. Most actions pass their input straight to an apiContext client and return an empty or
 * JSON result. EditAttributes POST checks permission and write access first, then validates and
 * updates, and answers with JSON holding success and, on failure, the re-rendered partial in
 * modelAsString. PopulateTreeStructure turns an asset CI type hierarchy into drop-down tree items
 * recursively.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetHistory;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace Pelbefen.Web.Console.Controllers;

public partial class AssetsController : FileUploadController
{
    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> EditAttributes(AssetFormVM model)
    {
        // Both the FullAccessToAssetAttributes permission and write access to this asset are
        // required; the permission is checked first, so the API access call is skipped when it is
        // missing, and either failure ends in Forbid before any validation.
        if (!User.HasPermission(PermissionCode.FullAccessToAssetAttributes)
            || !await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, model.AssetId.Value,
                AccessLevel.Write))
        {
            await Notify(sharedLocalizer["Insufficient data access level to perform the action"],
                ResultMessageLevel.Warning);
            return Forbid();
        }

        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);

        if (!this.ModelState.IsValid)
        {
            // Dictionaries are attached again by DictionaryDefinitionId so that the re-rendered
            // partial has them.
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(
                await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            model.Attributes ??= new List<Models.CMDB.AttributeDefinition.FormAttributeValueVM>();

            foreach (var item in model.Attributes)
                item.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d =>
                    d.Id == item.Attribute.DictionaryDefinitionId);

            // The partial is rendered to a string; all three failure paths answer with success
            // false and this string under modelAsString.
            var modelAsString = await this.RenderViewAsync(nameof(EditAttributes), model, true);

            return Json(new
            {
                success = false,
                modelAsString
            });
        }

        try
        {
            var assetImage = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage);
            if (assetImage != null)
            {
                // The uploaded image id becomes the attribute's IdValue before the attributes are
                // mapped.
                assetImage.IdValue = assetImage?.ImageUpload.ImageId;
            }

            // The update uses UpdateAssetCommand with all posted attributes.
            var result = await apiContext.Assets.UpdateAsync(new UpdateAssetCommand()
            {
                AttributeValueList = model.MappAttributes(mapper)
            }, model.AssetId.Value);

            if (result.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
            {
                // Only a 422 answer re-renders the form, using the first metadata message or an
                // empty string.
                model.ApplyAttributeValidationErrors(BusinessObjectType.Asset, this.ModelState, _sharedLocalizer,
                    result.Metadata.Messages.FirstOrDefault()?.Message ?? "");

                var modelAsString = await this.RenderViewAsync(nameof(EditAttributes), model, true);

                return Json(new
                {
                    success = false,
                    modelAsString
                });
            }

            // Every other status code is passed to ApplyModelErrorsAndNotiffyUserAsync.
            await ApplyModelErrorsAndNotiffyUserAsync(result);
        }
        catch (Exception ex)
        {
            // An exception becomes a form-level error and the partial is returned with success
            // false.
            this.ModelState.AddModelError("",
                ex.Message);

            var modelAsString = await this.RenderViewAsync(nameof(EditAttributes), model, true);

            return Json(new { success = false, modelAsString });
        }


        return Json(new
        {
            success = true
        });
    }

    /// <summary>
    /// Walks the source depth first: each item shows its name in the user's culture and starts
    /// expanded, and its children are added to its Items before it joins destination. HasChildren
    /// is set whenever Children is not null, even if the list is empty.
    /// </summary>
    private void PopulateTreeStructure(List<DropDownTreeItemModel> destination, IEnumerable<Web.DTO.CMDB.AssetCIType.AssetCITypeDto> source)
    {
        foreach (var dto in source)
        {
            var treeItem = new DropDownTreeItemModel
            {
                Id = dto.Id.ToString(),
                Text = dto.Name.GetText(User.GetCulture()),
                Expanded = true
            };

            if (dto.Children != null)
            {
                treeItem.HasChildren = true;
                PopulateTreeStructure(treeItem.Items, dto.Children);
            }

            destination.Add(treeItem);
        }
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> GetChilds(Guid configurationItemId)
    {
        // The related items for the given configuration item are loaded with false passed as the
        // second argument.
        var list = await _ciRelationClient.GetAllForConfigurationItemAsync(configurationItemId, false);

        var childModels = new List<CIRelationVM>();
        // Each relation is converted to a CIRelationVM in the user's culture.
        list.ForEach(x => { childModels.Add(new CIRelationVM(x, mapper, User.GetCulture())); });

        return Json(childModels);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
    public async Task<IActionResult> GetCiTypeId(Guid configurationItemId)
    {
        var asset = await apiContext.Assets.WithAssetType().GetAsync(configurationItemId);

        // Returns the IconFileResourceId of the asset's type, which is loaded through
        // WithAssetType.
        return Json(asset.AssetType.IconFileResourceId);
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemoveAsset)]
    public async Task<IActionResult> Remove(Guid id)
    {
        // Only a 204 answer from the API counts as success; every other status becomes 400.
        var result = await apiContext.Assets.RemoveAsync(id);
        
        if (result != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }
        return NoContent();
    }

    [AuthorizePolice(PermissionCode.PossibilityToReturnAsset)]
    //Return assets from Site
    public async Task<IActionResult> Return(string assetIds)
    {
        // RemoveEmptyEntries skips empty parts, so "a,,b" gives two ids; any other part that is
        // not a valid Guid throws.
        var list = assetIds.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => new Guid(x)).ToList();
        var model = new ReturnAssetsVM()
        {
            AssetIds = list
        };
        // Reads the assets_general configuration section.
        var configuration =
            await apiContext.Configuration.GetSection<AssetsGeneralConfigurationDto>("assets_general");

        // A default structure is filled in only when its feature is enabled and a default id is
        // set; otherwise the field stays unset.
        if (configuration.AssetsReturnToOrgStructureEnabled &&
            configuration.AssetsReturnToOrgStructureDefaultValueId != null)
        {
            model.OrganizationalStructureId = configuration.AssetsReturnToOrgStructureDefaultValueId;
        }

        if (configuration.AssetsReturnToLocStructureEnabled &&
            configuration.AssetsReturnToLocStructureDefaultValueId != null)
        {
            model.LocationStructureId = configuration.AssetsReturnToLocStructureDefaultValueId;
        }

        return PartialView(model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToReturnAsset)]
    public async Task<ActionResult> Return(ReturnAssetsVM model)
    {
        // A non-empty selection is passed to ReturnAssetsAsync.
        if (model.AssetIds.Any())
        {
            return await ReturnAssetsAsync(model);
        }

        // An empty selection produces a warning and a redirect to Index on Locations.
        await Notify(sharedLocalizer["AssetsWereNotSelected"], ResultMessageLevel.Warning);

        return RedirectToAction(nameof(Index), "Locations");
    }

    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
    public async Task<IActionResult> GetAssetIdsGroupedByUsedById([FromBody] Guid[]? assetIds)
    {
        // Returns the grouped result wrapped as data.
        var assetsGrouped = await apiContext.Assets.GetAssetIdsGroupedByUsedById(assetIds.ToList());

        return Json(new { data = assetsGrouped });
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToArchiveAsset)]
    public async Task<ActionResult> Archive([FromBody] Guid[]? assets)
    {
        // Sends one ArchiveAsset call per id in sequence; the results are not checked, and
        // JsonSucced is returned once the loop finishes.
        foreach (var assetId in assets)
        {
            await apiContext.Assets.ArchiveAsset(new ArchiveAssetCommand { Id = assetId });
        }

        return JsonSucced();
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToLiquidateAsset)]
    public async Task<IActionResult> Liquidate([FromBody] Guid[]? assets)
    {
        // Sends one LiquidateAsset call per id in sequence without checking the results, then
        // returns 204.
        foreach (var assetId in assets)
        {
            await apiContext.Assets.LiquidateAsset(new LiquidateAssetCommand { Id = assetId });
        }

        return NoContent();
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToArchiveAsset)]
    public async Task<IActionResult> Restore(Guid assetId)
    {
        var result = await apiContext.Assets.RestoreAsset(new RestoreAssetCommand { Id = assetId });
        // Only 201 Created counts as a restored asset; otherwise the API's errors are joined with
        // ";" into a warning, and 204 is returned either way.
        if (result.StatusCode != System.Net.HttpStatusCode.Created)
        {
            await Notify(string.Join(";", result.GetErrorList()), ResultMessageLevel.Warning);
        }
        else
        {
            await Notify(_localizer["Asset has been restored."].Value);
        }

        return NoContent();
    }
    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> GetListAssetsRelatedByProtocolsToConfirmReceipt(List<Guid> assets, Guid personId)
    {
        // The asset ids and person id are passed to the API in a query object and its answer is
        // returned as JSON.
        var AssetConfirmList = await apiContext.Assets.GetListAssetsRelatedByProtocolsToConfirmReceipt(new GetListAssetsRelatedByProtocolsToConfirmReceiptQuery { AssetIds = assets, PersonId = personId });
        return Json(AssetConfirmList);
    }

    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> GetListAssetsRelatedByProtocolsToConfirmReturn(List<Guid> assets, Guid personId)
    {
        // Same as the receipt variant, but for protocols that need a return confirmation.
        var AssetConfirmList = await apiContext.Assets.GetListAssetsRelatedByProtocolsToConfirmReturn(new GetListAssetsRelatedByProtocolsToConfirmReturnQuery { AssetIds = assets, PersonId = personId });
        return Json(AssetConfirmList);
    }

    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<ActionResult> ConfirmReceipt(List<Guid> assets, Guid personId)
    {

        // Without the permission, the action returns 401 before calling the API.
        if (!User.HasPermission(PermissionCode.PossibilityToConfirmReceiptOfTransferredAsset))
            return Unauthorized();

        var result = await apiContext.Assets.ConfirmReceiptAssets(new ConfirmReceiptAssetsCommand() { PersonId = personId, Assets = assets });
        // Only a 500 answer is reported to the user and logged; the action returns 204 whatever
        // the API answers.
        if (result.StatusCode == System.Net.HttpStatusCode.InternalServerError)
        {
            await Notify(string.Join(";", result.GetErrorList()), ResultMessageLevel.Warning);
            _logger.LogError(string.Join(";", result.GetErrorList()));
        }
        return NoContent();
    }

    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<ActionResult> ConfirmReturn(List<Guid> assets, Guid personId)
    {
        if (!User.HasPermission(PermissionCode.PossibilityToConfirmReturnOfTransferredAsset))
            return Unauthorized();

        // The result of ConfirmReturnAssets is not inspected, and the action always returns 204.
        await apiContext.Assets.ConfirmReturnAssets(new ConfirmReturnAssetsCommand() { PersonId = personId, Assets = assets });
        return NoContent();
    }


    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> GetAssetHistory(
        [DataSourceRequest] DataSourceRequest request, Guid configurationItemId)
    {
        // Returns the whole inline history for the item; the grid request is not applied.
        var result = await apiContext.AssetHistoryClient.GetAllForAssetInline(configurationItemId);
        var model = result.Select(x => new AssetHistoryInlineVM(x));

        return Json(model);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> GetAssetHistoryForGrid([DataSourceRequest] DataSourceRequest request,
        Guid configurationItemId)
    {
        // Passes the current HTTP request to the history client and converts each entry to
        // AssetHistoryInlineVM while building the grid result.
        var result =
            (await apiContext.AssetHistoryClient.GetAllForAssetInline(this.Request, configurationItemId)).ToDataSourceResult(
                x => new AssetHistoryInlineVM(x));

        // Default ordering -> Kendo grid Datasource Filter render probleem
        if (request.Sorts?.Any() != true || request.Sorts.Any(x => x.Member == "Id"))
        {
            // When the grid sends no sort, or sorts by Id, the data is replaced with the entries
            // ordered by Date, newest first.
            result.Data = (result.Data as List<AssetHistoryInlineVM>)
                .OrderByDescending(x => x.Date);
        }

        return Json(result);
    }

    //Related Documents

    [AuthorizePolice(PermissionCode.AccessToPreviewAssetRelatedFileAttachmentsList)]
    public async Task<JsonResult> AllRelatedDocuments([DataSourceRequest] DataSourceRequest request, Guid id)
    {
        // The documents related to the asset are mapped to DocumentVM.
        var relatedDocumentsModel =
            mapper.Map<List<DocumentVM>>(await apiContext.Documents.GetAllRelatedToAsset(id));

        foreach (var item in relatedDocumentsModel)
        {
            // Loads each document's file resources with its own call, so n documents cost n extra
            // calls, made one after another.
            item.FileAttachments =
                mapper.Map<List<Pelbefen.Web.Console.Models.Others.FileResourceVM>>(
                    await apiContext.FileResources.GetAllAsync(item.Id));
        }

        // Kendo applies the request's paging, sorting and filtering in memory to the full list.
        return Json(relatedDocumentsModel.ToDataSourceResult(request));
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewAssetRelatedFileAttachmentsList)]
    public async Task<JsonResult> AllRelatedDocumentMiniBlockDataList([DataSourceRequest] DataSourceRequest request,
        Guid id)
    {
        // Each mini-block entry is wrapped as a DocumentMiniBlockVM before the grid request is
        // applied.
        var result = (await apiContext.Documents.GetDocumentMiniBlockDataListForAsset(id)).Select(x =>
            new DocumentMiniBlockVM(x)).ToList();

        return Json(result.ToDataSourceResult(request));
    }
} //End Of class
