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

namespace Pelbefen.Web.Console.Controllers;

public partial class AssetsController : FileUploadController
{
    [HttpPost]
    [AuthorizePolice(PermissionCode.DetailAssetAssigningUser_CreateEdit)]

    public async Task<IActionResult> Create(AssetFormVM model)
    {
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);

        if (!ModelState.IsValid)
        {
            // 1. pripravíme zoznam slovníkov
            List<DictionaryDefinitionVM> dictionaryDefinitionList = mapper.Map<List<DictionaryDefinitionVM>>(await Backend.CachedDictionaryDefinitions.GetAllAsync());

            // 2. priradí správny slovník ku každému atribútu IBA ak je null
            model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
            foreach (var attribute in model.Attributes)
            {
                attribute.Attribute.DictionaryDefinition = dictionaryDefinitionList.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
            }

            var invalidModelResult = await JsonNotSucceedCreatePartial(model);

            return invalidModelResult;
        }


        ApiResponse<AssetDto> response;

        try
        {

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

            response = await Backend.Assets.CreateAsync(createCommand);

            if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
            {
                model.ApplyAttributeValidationErrors(BusinessObjectType.Asset, this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                var validationErrorResult = await JsonNotSucceedCreatePartial(model);
                return validationErrorResult;

            }
            else if (response.StatusCode == HttpStatusCode.Conflict)
            {
                model.ApplyDuplicateSerialNoErrors(this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
            }



            if (!response.IsSuccess)
            {
                this.ApplyModelErrors(response);
                var errorResult = await JsonNotSucceedCreatePartial(model);
                return errorResult;
            }


            await ApplyModelErrorsAndNotiffyUserAsync(response);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);

            var errorResult = await JsonNotSucceedCreatePartial(model);
            return errorResult;
        }

        await Notify(_localizer["Added new asset with name '{0}'..."].Value.Replace("{0}", model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName)?.StringValue ?? ""), ResultMessageLevel.Info);

        return Json(new { Succeed = true, AssetId = response.Content.Id });

    }

    [AuthorizePolice(PermissionCode.DetailAssetAssigningUser_Edit)]
    public async Task<IActionResult> EditOnAssign(Guid id)
    {

        bool validateRequiredAssetAttributesOnAssigningAssetEnabled = await Backend.Configuration.GetConfigurationBitValue(ConfigurationKey.ValidateRequiredAssetAttributesOnAssigningAssetEnabled);
        if (!validateRequiredAssetAttributesOnAssigningAssetEnabled)
        {
            return await Edit(id, null);
        }

        List<Guid> attrSystemCodeToDelete = new List<Guid>() { SystemAttributeCode.AssetUsedBy, SystemAttributeCode.AssetManagedBy };

        bool inheritingPersonOrgStructureWhenAssigningAssetEnabled = await Backend.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled);
        if (inheritingPersonOrgStructureWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetOrganizationalStructure);
        }
        bool inheritingPersonLocStructureWhenAssigningAssetEnabled = await Backend.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled);
        if (inheritingPersonLocStructureWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetLocationStructure);
        }
        bool inheritingPersonLocationWhenAssigningAssetEnabled = await Backend.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled);
        if (inheritingPersonLocationWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetLocation);
        }
        bool inheritingPersonCostCenterWhenAssigningAssetEnabled = await Backend.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled);
        if (inheritingPersonCostCenterWhenAssigningAssetEnabled)
        {
            attrSystemCodeToDelete.Add(SystemAttributeCode.AssetCostCenter);
        }

        return await Edit(id, attrSystemCodeToDelete);
    }

    [AuthorizePolice(PermissionCode.DetailAssetAssigningUser_Edit)]
    public async Task<IActionResult> Edit(Guid id, List<Guid>? removeAttributesBySystemCodes = null)
    {

        #region Get_Backup_Custom_Attributes

        // 2. Fetch the available AttributeDefinitions for the Group
        var customAttributeDefinitionsResponse = await Backend.AttributeDefinitions.GetExtendedListWithTranslations(sharedLocalizer?.GetCurrentLanguage() ?? "");
        var customAttributeDefinitions = customAttributeDefinitionsResponse?.Data;


        // 3. Fetch the existing values for the asset
        var attributeValuesResponse = await Backend.AttributeValues.GetSetByAssetId(id);
        var attributeValues = attributeValuesResponse?.Data;
        #endregion

        // 4. Fetch the asset details
        var dataResponse = await Backend.Assets.GetById(id);
        var data = dataResponse?.Content;


        if (data == null)
        {
            return NotFound();
        }
        bool canEdit = await Backend.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, data.Id, AccessLevel.Edit);
        if (!canEdit)
        {
            await this.Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Warning);
            return RedirectToAction(nameof(Index));
        }


        var transformedData = mapper.Map<AssetFormVM>(data);

        #region This section is used to update the data received from framework autogeneration
        // Placeholder for system attributes
        var systemAttributes = customAttributeDefinitions.Where(ca => ca.Attribute.SystemAttributeCode != null).ToList();

        // Placeholder for custom attributes
        var customAttributes = customAttributeDefinitions.Where(ca => ca.Attribute.SystemAttributeCode == null).ToList();



        foreach (var attributeDefinition in customAttributes)
        {
            var attrValue = attributeValues.FirstOrDefault(av => av.AttributeId == attributeDefinition.AttributeId);
            if (attrValue != null)
            {
                // Existing attribute value
                attributeDefinition.AttributeValueId = attrValue.Id;
                attributeDefinition.StringValue = attrValue.AttributeMultiValue?.Where(v => !v.IsDeleted)?.FirstOrDefault()?.StringValue;
                attributeDefinition.IdValue = attrValue.AttributeMultiValue?.Where(v => !v.IsDeleted)?.FirstOrDefault()?.IdValue ?? (Guid.TryParse(attributeDefinition.StringValue, out Guid parsedGuid) ? parsedGuid : Guid.Empty);

                if (attributeDefinition.Attribute.MultiValue)
                {
                    attributeDefinition.MultiValues = attrValue.AttributeMultiValue?.Where(a => !a.IsDeleted)?.Select(v => v.IdValue.GetValueOrDefault())?.ToList();
                    attributeDefinition.MultiValuesExtended = attrValue.AttributeMultiValue?.Where(a => !a.IsDeleted)?.Select(v => new MultiValueExtendedVM()
                    {
                        Value = v.IdValue.GetValueOrDefault(),
                        MultiValueId = v.Id,
                        AttributeValueId = attrValue.Id,
                    }).ToList() ?? new List<MultiValueExtendedVM>();
                }

                attributeDefinition.DateValue = attrValue.DatetimeValue;
                attributeDefinition.ImageId = attrValue.RichTextValue;
            }
            else
            {
                // Placeholder for new attribute values
                bool isImageGallery = attributeDefinition.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImageGallery;
                attributeDefinition.AttributeValueId = Guid.CreateVersion7();
                attributeDefinition.StringValue = "";
                attributeDefinition.Id = attributeDefinition.AttributeId;
                attributeDefinition.Source = Pelbefen.Shared.BusinessObjectType.Asset;
                attributeDefinition.MultiValuesExtended = new List<MultiValueExtendedVM>();
                attributeDefinition.MultiValues = isImageGallery == false ? new List<Guid>() : new List<Guid>() { Guid.Empty };
                if (isImageGallery)
                {
                    attributeDefinition.MultiValuesExtended.AddRange(attributeDefinition.MultiValues.Select(v => new MultiValueExtendedVM()
                    {
                        Value = v,
                        MultiValueId = Guid.CreateVersion7(),
                        AttributeValueId = attributeDefinition.AttributeValueId
                    }).ToList());

                }
                attributeDefinition.RichTextValue = string.Empty;
            }
        }

        foreach (var systemAttribute in systemAttributes)
        {
            // Placeholder for updating existing attribute values
            var attributeValue = attributeValues.FirstOrDefault(it => it.AttributeId == systemAttribute.AttributeId);
            if (attributeValue != null)
            {
                systemAttribute.AttributeValueId = attributeValue.Id;
                switch (systemAttribute.Attribute.SystemAttributeCode)
                {
                    case Guid someC when someC == SystemAttributeCode.AssetName:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetType:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid) ? parsedGuid : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetStatus:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid2) ? parsedGuid2 : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetOperationalStatus:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid3) ? parsedGuid3 : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetSerialNumber:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetCostCenter:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid4) ? parsedGuid4 : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetManagedBy:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid5) ? parsedGuid5 : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetUsedBy:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid6) ? parsedGuid6 : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetLocation:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid7) ? parsedGuid7 : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetLocationStructure:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid8) ? parsedGuid8 : Guid.Empty;
                        break;
                    case Guid someC when someC == SystemAttributeCode.AssetOrganizationalStructure:
                        systemAttribute.StringValue = attributeValue.StringValue;
                        systemAttribute.IdValue = Guid.TryParse(attributeValue.StringValue, out Guid parsedGuid9) ? parsedGuid9 : Guid.Empty;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Placeholder for new attribute values
                systemAttribute.AttributeValueId = Guid.CreateVersion7();
                systemAttribute.StringValue = "";
                systemAttribute.IdValue = Guid.Empty;
            }

            var selectListResponse = systemAttribute.DictionaryDefinitionCode != null ? await Backend.CachedDictionaryDefinitions.GetByCodeAsync(systemAttribute.DictionaryDefinitionCode ?? Guid.Empty) : systemAttribute.DictionaryDefinitionId != null ? await Backend.CachedDictionaryDefinitions.GetByIdAsync(systemAttribute.DictionaryDefinitionId ?? Guid.Empty) : null;
            systemAttribute.SelectListItems = selectListResponse?.ValuesList?.Select(v => new DataDictionaryVM() { Value = v.Value, Text = v.Code != null ? translationService.GetSharedLocalizer?.Invoke()?[v.Code] : v.Value }).ToList() ?? new List<DataDictionaryVM>();
        }
        #endregion
        var dictionaryDefinitionList = (await Backend.CachedDictionaryDefinitions.GetAllAsync()).FromDtoList<DictionaryDefinitionDto, DictionaryDefinitionVM>().ToList();


        foreach (var attribute in customAttributeDefinitions)
        {
            attribute.Attribute.DictionaryDefinition = dictionaryDefinitionList.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);


            if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImageGallery && attribute.MultiValues?.Any() == true)
            {
                foreach (var value in attribute.MultiValuesExtended)
                {
                    bool canEditImage = await Backend.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Image, value.Value, AccessLevel.Edit);

                    if (!canEditImage)
                    {
                        await this.Notify(sharedLocalizer["Attempt to edit image with insufficient user conditional group access level"], ResultMessageLevel.Warning);
                        return RedirectToAction(nameof(Index));
                    }
                }
            }
        }

        foreach (var attribute in systemAttributes)
        {
            attribute.Attribute.DictionaryDefinition = dictionaryDefinitionList.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
        }

        // Create mutable dictionaries to track custom order overrides
        var systemAttrOrderOverrides = transformedData.SystemAttributeValues
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

        var customAttrOrderOverrides = transformedData.Attributes
            .ToDictionary(attr => attr.Attribute.IdCode, attr => attr.Attribute.Order);

        // Get appropriate attribute ordering value based on user's login state
        bool useUpdateOrder = User.HasClaim(CustomClaimTypes.DralaDexUserId);

        foreach (var systemAttribute in systemAttributes)
        {
            if (removeAttributesBySystemCodes != null && removeAttributesBySystemCodes.Any(a => a == systemAttribute.Attribute.IdCode))
            {
                //remove it from the form
                systemAttrOrderOverrides.Remove(systemAttribute.Attribute.IdCode);
                continue;
            }

            int? newOrder = useUpdateOrder ? systemAttribute.Attribute.AttributeUpdateOrder : systemAttribute.Attribute.AttributeOrder;

            if (newOrder.HasValue && systemAttrOrderOverrides.ContainsKey(systemAttribute.Attribute.IdCode))
            {
                systemAttrOrderOverrides[systemAttribute.Attribute.IdCode] = newOrder.Value;
            }


        }

        foreach (var customAttribute in customAttributeDefinitions)
        {
            int? newOrder = useUpdateOrder ? customAttribute.Attribute.AttributeUpdateOrder : customAttribute.Attribute.AttributeOrder;

            if (newOrder.HasValue && customAttrOrderOverrides.ContainsKey(customAttribute.Attribute.IdCode))
            {
                customAttrOrderOverrides[customAttribute.Attribute.IdCode] = newOrder.Value;
            }
        }

        // Assign updated orders back
        transformedData.SystemAttributeValues = systemAttributes
            .Where(it => systemAttrOrderOverrides.ContainsKey(it.Attribute.IdCode))
            .ToDictionary(
            it => SystemAttributeCode.All.First(a => a.Value == it.Attribute.SystemAttributeCode).Key,
            it => systemAttrOrderOverrides[it.Attribute.IdCode]
        );

        foreach (var customAttribute in customAttributeDefinitions)
        {
            customAttribute.Attribute.AttributeOrder = customAttrOrderOverrides[customAttribute.Attribute.IdCode];
        }
        transformedData.Attributes = customAttributeDefinitions;

        return View(nameof(Edit), transformedData);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.DetailAssetAssigningUser_Edit)]
    public async Task<IActionResult> Edit(AssetFormVM model, [FromServices] NotificationService notifficationService)
    {
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);

        if (!ModelState.IsValid)
        {
            // 1. pripravíme zoznam slovníkov
            List<DictionaryDefinitionVM> dictionaryDefinitionList = mapper.Map<List<DictionaryDefinitionVM>>(await Backend.CachedDictionaryDefinitions.GetAllAsync());

            // 2. priradí správny slovník ku každému atribútu IBA ak je null
            model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
            foreach (var attribute in model.Attributes)
            {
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
                image.IdValue = image?.ImageUpload.ImageId;
            }
            var command = new UpdateAssetCommand
            {
                AttributeValueList = model.MappAttributes(this.mapper)
            };
            bool canEdit = await Backend.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, model.AssetId.Value, AccessLevel.Edit);
            if (!canEdit)
            {
                ModelState.AddModelError("", sharedLocalizer["Insufficient data access level to perform the action"]);
                var forbiddenResult = await JsonNotSucceedEditPartial(model);
                return forbiddenResult;
            }

            var response = await Backend.Assets.UpdateAsync(command, model.AssetId.Value);

            if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
            {
                model.ApplyAttributeValidationErrors(BusinessObjectType.Asset, this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                var invalidModelResult = await JsonNotSucceedEditPartial(model);
                return invalidModelResult;

            }

            if (!response.IsSuccess)
            {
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

        return Json(new { Succeed = true });
    }

    [AuthorizePolice(PermissionCode.DetailAssetAssigningUser_Edit)]
    public async Task<IActionResult> BulkEdit(string assetIds)
    {

        var ids = new List<string>(assetIds.Split(",")).Select(x => new Guid(x)).ToList();

        foreach (Guid id in ids)
        {
            bool canEdit = await Backend.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, id, AccessLevel.Edit);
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

        var respTask = await Backend.FormAttributeClient.GetFormAttributesForAssetBulkEdit(ids);
        var availableAttributes = respTask.Content.Where(x => x.Attribute.Unique == false).ToList();
        var model = new BulkEditAssetFormVM(availableAttributes, ids, mapper, User.GetDralaDexId().Value);
        await model.Translate(this.translationService);
        return PartialView("BulkEdit", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.DetailAssetAssigningUser_Edit)]
    public async Task<IActionResult> BulkEdit(BulkEditAssetFormVM model)
    {


        var image = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage);
        if (image != null)
        {
            image.IdValue = image?.ImageUpload.ImageId;
        }

        // Check if at least one attribute is enabled
        if (!model.Attributes.Where(x => x.Enabled).Any())
        {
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
        var failedAssetIds = new List<Guid>();

        foreach (var assetId in model.AssetIds)
        {
            try
            {
                bool canEdit = await Backend.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.Edit);
                if (!canEdit)
                {
                    failedAssetIds.Add(assetId);
                    continue;
                }

                var command = new UpdateAssetCommand
                {
                    AttributeValueList = mappedAttributes
                };

                var response = await Backend.Assets.UpdateAsync(command, assetId);

                if (!response.IsSuccess)
                {
                    failedAssetIds.Add(assetId);
                    continue;
                }
                successUpdatedAssets++;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Error occurred while updating asset {AssetId} during bulk edit", assetId);
                failedAssetIds.Add(assetId);
            }
        }

        // Provide notification about the bulk edit results
        if (successUpdatedAssets > 0)
        {
            await NotifyUser(User.GetId().ToString(), _localizer["Successfully edited {0} assets", successUpdatedAssets].Value!, ResultMessageLevel.Info);
        }

        if (failedAssetIds.Any())
        {
            string failedIdsString = string.Join(", ", failedAssetIds);
            await NotifyUser(User.GetId().ToString(), _localizer["Failed to edit {0} assets with IDs: {1}", failedAssetIds.Count, failedIdsString].Value!, ResultMessageLevel.Warning);
        }

        return this.Json(new { Succeed = true });
    }

    [AuthorizePolice(PermissionCode.DetailAssetAssigningUser_View)]
    public async Task<IActionResult> Details(Guid id
    , Guid? viewDefinitionAssetHistoryGrid, Guid? viewDefinitionProcessorGrid, Guid? viewDefinitionMemoryGrid, Guid? viewDefinitionOsGrid, Guid? viewDefinitionArpGrid, Guid? viewDefinitionFilesGrid, Guid? viewDefinitionBiosGrid, Guid? viewDefinitionDiskDrivesGrid, Guid? viewDefinitionMotherboardGrid, Guid? viewDefinitionNetworkAdapterGrid, Guid? viewDefinitionVideoControllerGrid, Guid? viewDefinitionMonitorGrid, Guid? viewDefinitionRelatedChildAssetListGrid, Guid? viewDefinitionRelatedParentAssetListGrid)
    {

        var asset = await base.GetAssetDetail(id, viewDefinitionAssetHistoryGrid, viewDefinitionProcessorGrid, viewDefinitionMemoryGrid, viewDefinitionOsGrid, viewDefinitionArpGrid, viewDefinitionFilesGrid, viewDefinitionBiosGrid, viewDefinitionDiskDrivesGrid, viewDefinitionMotherboardGrid, viewDefinitionNetworkAdapterGrid, viewDefinitionVideoControllerGrid, viewDefinitionMonitorGrid, viewDefinitionRelatedChildAssetListGrid, viewDefinitionRelatedParentAssetListGrid);

        if (asset == null)
        {
            return NotFound();
        }

        return View(asset);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> EditAttributes(Guid id)
    {
        var asset = await this.Backend.Assets.GetById(id);
        if (asset == null)
        {
            return NotFound();
        }

        var availableAttributes = asset.Content.SelectedAttributesDetail.Where(a => a.Attribute.Editable).ToList();
        availableAttributes = availableAttributes.Where(a => a.Attribute.ToAttribute().IsSystemAttribute()).Concat(availableAttributes.Where(a => !a.Attribute.ToAttribute().IsSystemAttribute())).ToList();

        var model = new UpdateAssetAttributesCommand();
        model.AttributeValueList = availableAttributes.Select(a => new Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto()
        {
            AttributeId = a.Attribute.IdCode.GetValueOrDefault(),
            Value = a.IdValue?.ToString(),
            IdValue = a.IdValue,
            Partition = Abstraction.Common.Utilities.GuidExtensions.EmptyGuid,
        }).ToList();
        return PartialView(nameof(EditAttributes), model);
    }
}
