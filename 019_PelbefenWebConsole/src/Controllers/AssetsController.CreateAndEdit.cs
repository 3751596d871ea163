/*
 * Handles the posted create and edit forms for assets, the edit entry used when assigning an
 * asset, bulk editing and the details page. Create and Edit follow the same path: attribute errors
 * are merged into ModelState, an invalid form gets its dictionary definitions attached again and
 * is re-rendered through JsonNotSucceedCreatePartial or JsonNotSucceedEditPartial, and a valid
 * form has its uploaded image id copied into the image attribute before the attributes are mapped
 * into a command for apiContext.Assets. The API status then decides the outcome: 422 becomes
 * per-attribute errors, other failures become model errors, and success returns JSON with Succeed
 * set to true. BulkEdit GET checks write access on every id before building its form, while
 * BulkEdit POST maps the enabled attributes once and applies them asset by asset, collecting
 * failures for a notification instead of stopping.
 */
using System.Net;
using System.Text.RegularExpressions;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Settings;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.Web.Console.Controllers;

public partial class AssetsController : FileUploadController
{
    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToAssetDetails)]

    public async Task<IActionResult> Create(AssetFormVM model)
    {
        // Attribute-level errors are added before the IsValid check, so they block the submission
        // the same way binding errors do.
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);

        if (!ModelState.IsValid)
        {
            // 1. pripravíme zoznam slovníkov
            List<DictionaryDefinitionVM> dictionaryDefinitionList = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // 2. priradí správny slovník ku každému atribútu IBA ak je null
            model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
            foreach (var attribute in model.Attributes)
            {
                // Every attribute's DictionaryDefinition is replaced from the cached list by
                // matching DictionaryDefinitionId, so the re-rendered partial has its
                // dictionaries; an id with no match leaves it null.
                attribute.Attribute.DictionaryDefinition = dictionaryDefinitionList.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
            }

            var invalidModelResult = await JsonNotSucceedCreatePartial(model);

            return invalidModelResult;
        }


        // Declared outside the try block because the success JSON after the block reads
        // response.Content.Id.
        ApiResponse<AssetDto> response;

        try
        {

            // The image attribute keeps its uploaded id in ImageUpload; copying ImageId into
            // IdValue puts it where the attribute mapping below reads values from.
            var image = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage);
            if (image != null)
            {
                image.IdValue = image?.ImageUpload.ImageId;
            }

            var createCommand = new CreateAssetCommand
            {
                CITypeId = model.CITypeId,
                AttributeValueList = model.MappAttributes(this.mapper)
            };

            response = await apiContext.Assets.CreateAsync(createCommand);

            // A 422 answer carries attribute validation failures; the first metadata message, or
            // an empty string when there is none, is handed to ApplyAttributeValidationErrors and
            // the form is returned at once, skipping the generic handling below.
            if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
            {
                model.ApplyAttributeValidationErrors(BusinessObjectType.Asset, this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                var validationErrorResult = await JsonNotSucceedCreatePartial(model);
                return validationErrorResult;

            }
            else if (response.StatusCode == HttpStatusCode.Conflict)
            {
                // A 409 answer adds duplicate serial number errors but does not return here;
                // execution falls through to the IsSuccess check, which re-renders the form when
                // the response is not successful.
                model.ApplyDuplicateSerialNoErrors(this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
            }



            if (!response.IsSuccess)
            {
                // Copies the response errors into ModelState so the re-rendered partial shows
                // them.
                this.ApplyModelErrors(response);
                var errorResult = await JsonNotSucceedCreatePartial(model);
                return errorResult;
            }


            // Runs only for a successful response, which is still passed in full.
            await ApplyModelErrorsAndNotiffyUserAsync(response);
        }
        catch (Exception ex)
        {
            // Any exception from mapping or from the API call becomes a form-level error under the
            // empty key, and the user gets the form back instead of an error page.
            ModelState.AddModelError("", ex.Message);

            var errorResult = await JsonNotSucceedCreatePartial(model);
            return errorResult;
        }

        // The localized text has its "{0}" replaced by hand with the AssetName attribute's
        // StringValue, or with an empty string when that attribute is absent; with the English
        // text, an asset named PC-01 gives "Added new asset with name 'PC-01'...".
        await Notify(_localizer["Added new asset with name '{0}'..."].Value.Replace("{0}", model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName)?.StringValue ?? ""), ResultMessageLevel.Info);

        // AssetId is the id the API assigned, read from the created asset in the response.
        return Json(new { Succeed = true, AssetId = response.Content.Id });

    }

    /// <summary>
    /// When the ValidateRequiredAssetAttributesOnAssigningAssetEnabled bit is off, this delegates
    /// to Edit with a null list. Otherwise it passes a list of system attribute codes that always
    /// holds AssetUsedBy and AssetManagedBy and gains one more code for each enabled inheritance
    /// bit; with only the organizational structure and cost center bits on, the list has four
    /// codes.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToAssetDetails)]
    public async Task<IActionResult> EditOnAssign(Guid id)
    {

        // Each configuration bit is read with false passed as its second argument.
        bool validateRequiredAssetAttributesOnAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.ValidateRequiredAssetAttributesOnAssigningAssetEnabled, false);
        if (!validateRequiredAssetAttributesOnAssigningAssetEnabled)
        {
            return await Edit(id, null);
        }

        // The four checks below are independent, so any combination of the extra codes can end up
        // in the list.
        List<Guid> attrSystemCodeToDelete = new List<Guid>() { SystemAttributeCode.AssetUsedBy, SystemAttributeCode.AssetManagedBy };

        bool inheritingPersonOrgStructureWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled, false);
        if (inheritingPersonOrgStructureWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetOrganizationalStructure);
        }
        bool inheritingPersonLocStructureWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled, false);
        if (inheritingPersonLocStructureWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetLocationStructure);
        }
        bool inheritingPersonLocationWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled, false);
        if (inheritingPersonLocationWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetLocation);
        }
        bool inheritingPersonCostCenterWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled, false);
        if (inheritingPersonCostCenterWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetCostCenter);
        }

        return await Edit(id, attrSystemCodeToDelete);
    }

    // Edit(Guid, List<Guid>?): the copy that builds stands in AssetsController.EditAndVisualize.cs

    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToAssetDetails)]
    public async Task<IActionResult> Edit(AssetFormVM model, [FromServices] NotificationService notifficationService)
    {
        // Mirrors Create for an existing asset, with no 409 branch and no success notification.
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);

        if (!ModelState.IsValid)
        {
            // 1. pripravíme zoznam slovníkov
            List<DictionaryDefinitionVM> dictionaryDefinitionList = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // 2. priradí správny slovník ku každému atribútu IBA ak je null
            model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
            foreach (var attribute in model.Attributes)
            {
                // Same preparation as in Create: dictionaries are matched by
                // DictionaryDefinitionId before the edit partial is rendered again.
                attribute.Attribute.DictionaryDefinition = dictionaryDefinitionList.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
            }


            var invalidModelResult = await JsonNotSucceedEditPartial(model);
            return invalidModelResult;
        }


        try
        {
            var image = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage);
            if (image != null)
            {
                // Copies the uploaded image id into the attribute's IdValue before mapping, as
                // Create does.
                image.IdValue = image?.ImageUpload.ImageId;
            }
            var command = new UpdateAssetCommand
            {
                AttributeValueList = model.MappAttributes(this.mapper)
            };
            // Write access to this particular asset is checked after the command is built but
            // before any update is sent; a denial becomes a localized model error shown in the
            // form rather than a Forbid result.
            bool canEdit = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, model.AssetId.Value, AccessLevel.Write);
            if (!canEdit)
            {
                ModelState.AddModelError("", sharedLocalizer["Insufficient data access level to perform the action"]);
                var forbiddenResult = await JsonNotSucceedEditPartial(model);
                return forbiddenResult;
            }

            // model.AssetId must carry a value here, since both the access check and the update
            // read AssetId.Value.
            var response = await apiContext.Assets.UpdateAsync(command, model.AssetId.Value);

            if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
            {
                // A 422 answer turns the first metadata message into per-attribute errors and
                // re-renders the form.
                model.ApplyAttributeValidationErrors(BusinessObjectType.Asset, this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                var invalidModelResult = await JsonNotSucceedEditPartial(model);
                return invalidModelResult;

            }

            if (!response.IsSuccess)
            {
                // Any other unsuccessful status has its errors copied into ModelState before the
                // form is re-rendered.
                this.ApplyModelErrors(response);
                var invalidModelResult = await JsonNotSucceedEditPartial(model);
                return invalidModelResult;
            }
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);

            var invalidModelResult = await JsonNotSucceedEditPartial(model);
            return invalidModelResult;
        }

        // Only reached after a successful update; the client gets Succeed true and no asset id.
        return Json(new { Succeed = true });
    }

    [AuthorizePolice(PermissionCode.AccessToAssetDetails)]
    public async Task<IActionResult> BulkEdit(string assetIds)
    {

        // assetIds is a comma-separated list of Guids; parts are not trimmed and empty entries are
        // not removed, so any part that is not a valid Guid makes the Guid constructor throw a
        // FormatException. For example, "a1...,b2..." gives two ids.
        var ids = new List<string>(assetIds.Split(",")).Select(x => new Guid(x)).ToList();

        foreach (Guid id in ids)
        {
            // A single id without write access aborts the whole request with an error notification
            // and Forbid, so the form is never shown for a partly permitted selection.
            bool canEdit = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, id, AccessLevel.Write);
            if (!canEdit)
            {
                await this.Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }
        }

        if (!ids.Any())
        {
            return PartialView("BulkEdit", new BulkEditAssetFormVM()
            {
                AssetIds = ids,
            });
        }

        // Loads the form attributes the API offers for bulk editing the selected ids.
        var respTask = await apiContext.FormAttributeClient.GetFormAttributesForAssetBulkEdit(ids);
        // Attributes marked Unique are left out because the one value entered is written to every
        // selected asset.
        var availableAttributes = respTask.Content.Where(x => x.Attribute.Unique == false).ToList();
        var model = new BulkEditAssetFormVM(availableAttributes, ids, mapper, User.GetDralaDexId().Value);
        // Translates the model through translationService before the partial is rendered.
        await model.Translate(this.translationService);
        return PartialView("BulkEdit", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToAssetDetails)]
    public async Task<IActionResult> BulkEdit(BulkEditAssetFormVM model)
    {


        // The uploaded image id is copied into IdValue here as well, before the attributes are
        // filtered and mapped.
        var image = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage);
        if (image != null)
        {
            image.IdValue = image?.ImageUpload.ImageId;
        }

        // Check if at least one attribute is enabled
        if (!model.Attributes.Where(x => x.Enabled).Any())
        {
            // With no attribute enabled, nothing is updated and the partial is rendered again with
            // the error, wrapped as Succeed false with ViewContent.
            this.ModelState.AddModelError(string.Empty, _localizer["Please select attributes to edit."]);
            string enabledModelsState = await this.RenderViewAsync("BulkEdit", model, partial: true);
            return this.Json(new { Succeed = false, ViewContent = enabledModelsState });
        }

        // Process only enabled attributes
        model.Attributes = model.Attributes.Where(x => x.Enabled).ToList();

        // Get mapped attributes once to avoid repeated mapping
        var mappedAttributes = model.MappAttributes(this.mapper);

        // Process each asset and track success/failure
        int successUpdatedAssets = 0;
        // Failed ids are collected rather than thrown, so one failure does not stop the remaining
        // assets.
        var failedAssetIds = new List<Guid>();

        // Each asset is handled on its own: missing write access, an unsuccessful response and an
        // exception all add the id to failedAssetIds and move on to the next asset.
        foreach (var assetId in model.AssetIds)
        {
            try
            {
                bool canEdit = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.Write);
                if (!canEdit)
                {
                    failedAssetIds.Add(assetId);
                    continue;
                }

                // Every command shares the same mappedAttributes list built once above.
                var command = new UpdateAssetCommand
                {
                    AttributeValueList = mappedAttributes
                };

                var response = await apiContext.Assets.UpdateAsync(command, assetId);

                if (!response.IsSuccess)
                {
                    failedAssetIds.Add(assetId);
                    continue;
                }
                successUpdatedAssets++;
            }
            catch (Exception ex)
            {
                // The exception is logged with the asset id and is not rethrown.
                _logger.LogWarning(ex, "Error occurred while updating asset {AssetId} during bulk edit", assetId);
                failedAssetIds.Add(assetId);
            }
        }

        // Provide notification about the bulk edit results
        if (successUpdatedAssets > 0)
        {
            // The result goes to the current user through NotifyUser; with 3 updated and 1 failed
            // asset, the user gets one info and one warning notification.
            await NotifyUser(User.GetId().ToString(), _localizer["Successfully edited {0} assets", successUpdatedAssets].Value!, ResultMessageLevel.Info);
        }

        if (failedAssetIds.Any())
        {
            string failedIdsString = string.Join(", ", failedAssetIds);
            // The warning lists every failed id joined with ", ".
            await NotifyUser(User.GetId().ToString(), _localizer["Failed to edit {0} assets with IDs: {1}", failedAssetIds.Count, failedIdsString].Value!, ResultMessageLevel.Warning);
        }

        // Always reports Succeed true, even when every asset failed; the real outcome reaches the
        // user only through the notifications above.
        return this.Json(new { Succeed = true });
    }

    /// <summary>
    /// Every grid view definition id from the query string is passed on unchanged to
    /// GetAssetDetail.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToAssetDetails)]
    public async Task<IActionResult> Details(Guid id
    , Guid? viewDefinitionAssetHistoryGrid, Guid? viewDefinitionProcessorGrid, Guid? viewDefinitionMemoryGrid, Guid? viewDefinitionOsGrid, Guid? viewDefinitionArpGrid, Guid? viewDefinitionFilesGrid, Guid? viewDefinitionBiosGrid, Guid? viewDefinitionDiskDrivesGrid, Guid? viewDefinitionMotherboardGrid, Guid? viewDefinitionNetworkAdapterGrid, Guid? viewDefinitionVideoControllerGrid, Guid? viewDefinitionMonitorGrid, Guid? viewDefinitionRelatedChildAssetListGrid, Guid? viewDefinitionRelatedParentAssetListGrid)
    {

        var asset = await GetAssetDetail(id, viewDefinitionAssetHistoryGrid, viewDefinitionProcessorGrid, viewDefinitionMemoryGrid, viewDefinitionOsGrid, viewDefinitionArpGrid, viewDefinitionFilesGrid, viewDefinitionBiosGrid, viewDefinitionDiskDrivesGrid, viewDefinitionMotherboardGrid, viewDefinitionNetworkAdapterGrid, viewDefinitionVideoControllerGrid, viewDefinitionMonitorGrid, viewDefinitionRelatedChildAssetListGrid, viewDefinitionRelatedParentAssetListGrid);

        if (asset == null)
        {
            // A null detail for the id becomes a 404 result.
            return NotFound();
        }

        return View(asset);
    }
}
