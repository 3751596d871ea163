#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetHistory;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Represents a controller that manages assets related operations.
    /// </summary>
    public partial class AssetsController : FileUploadController
    {
        /// <summary>
        /// Assigns a person to assets.
        /// </summary>
        /// <param name="model">The model containing information for assigning a person.</param>
        /// <returns>An IActionResult representing the result of the operation.</returns>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignPerson(SelectAssetChildPersonVM model)
        {
            if (model.Type == AssestAssigneePersonType.UsedBy && !User.HasPermission(PermissionCode.PossibilityToAssignAssetToPerson))
            {
                return Unauthorized();
            }

            if (model.Type == AssestAssigneePersonType.ManagedBy && !User.HasPermission(PermissionCode.PossibilityToAssignManagedByToAsset))
            {
                return Unauthorized();
            }

            if (model.Type == AssestAssigneePersonType.ManagedByUsedBy && !User.HasPermission(PermissionCode.PossibilityToAssignUsedByAndManagedByToAsset))
            {
                return Unauthorized();
            }

            if (model.ValidateRequiredAssetAttributesOnAssigningAssetEnabled)
            {
                var assetWithMissingRequiredAttribute = new HashSet<Guid>();
                foreach (var assetId in model.AssetIds)
                {
                    var asset = await CreateAssetFormVM(assetId);
                    List<FormAttributeValueVM> requireAttributes = asset.Attributes
                        .Where(x => x.Required
                        && x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetUsedBy
                        && x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetManagedBy)
                        .ToList();

#pragma warning disable
                    if (model.InheritingPersonOrgStructureWhenAssigningAssetEnabled)
                    {
                        requireAttributes = requireAttributes.Where(x => x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetOrganizationalStructure).ToList();
                    }
                    if (model.InheritingPersonLocStructureWhenAssigningAssetEnabled)
                    {
                        requireAttributes = requireAttributes.Where(x => x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetLocationStructure).ToList();
                    }
                    if (model.InheritingPersonLocationWhenAssigningAssetEnabled)
                    {
                        requireAttributes = requireAttributes.Where(x => x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetLocation).ToList();
                    }
                    if (model.InheritingPersonCostCenterWhenAssigningAssetEnabled)
                    {
                        requireAttributes = requireAttributes.Where(x => x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetCostCenter).ToList();
                    }
#pragma warning restore
                    foreach (var requiredAttribute in requireAttributes)
                    {
                        var matchingAttribute = asset.Attributes.FirstOrDefault(x => x.Id == requiredAttribute.Id);
                        if (matchingAttribute == null || matchingAttribute.IsValueEmpty())
                        {
                            assetWithMissingRequiredAttribute.Add(assetId);
                            break;
                        }
                    }
                }

                if (assetWithMissingRequiredAttribute.Any())
                {
                    var assetClient = apiContext.Assets;
                    assetClient.ForIds(assetWithMissingRequiredAttribute.ToList());
                    var forIdsResult = await assetClient.GetAllForList(HttpContext.Request);
                    var validAssetsString = forIdsResult.Content.Select(x => x.DisplayValue);
                    this.ModelState.AddModelError("AssetIds",
                        string.Format(sharedLocalizer["The following assets require completion of the required attributes: {0}"].Value, string.Join(", ", validAssetsString)));
                }
            }
            if (!this.ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("AssignPerson", model, true);
                return Json(new { success = false, html });
            }

            try
            {
                foreach (var assetId in model.AssetIds)
                {
                    var reslult = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.Write);
                    if (!reslult)
                    {
                        await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ApiClient.Client.ResultMessageLevel.Error);

                        return Forbid();
                    }
                }

                List<string> errorList = new List<string>();
                foreach (var assetId in model.AssetIds)
                {
                    var command = new AssignPersonToAssetCommand
                    {
                        Id = assetId,
                        PersonId = model.PersonId.GetValueOrDefault(),
                        Type = model.Type,
                        OrganizationalStructureId = model.OrganizationalStructureId,
                        LocationStructureId = model.LocationStructureId,
                        Location = model.Location,
                        CostCenter = model.CostCenter,
                    };
                    var result = await apiContext.Assets.AssignPerson(command);
                    if (result != System.Net.HttpStatusCode.OK)
                    {
                        var errors = result.GetErrorList();
                        if (errors != null && errors.Count > 0)
                        {
                            errorList.Add(string.Join("<br/>", errors));
                        }
                    }
                }
                if (errorList.Any())
                {
                    var errorText = string.Join("<br/>", errorList);
                    this.ModelState.AddModelError("", errorText.Replace("<br/>", "\r\n"));
                    var html = await this.RenderViewAsync("AssignPerson", model, true);
                    return Json(new { success = false, html });
                }
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignPerson", model, true);
                return Json(new { success = false, html });
            }
            return Json(new { success = true, personId = model.PersonId, assetIds = model.AssetIds });
        }

        /// <summary>
        /// Downloads a file for a specified asset by its ID and name.
        /// </summary>
        /// <param name="id">The ID of the asset.</param>
        /// <param name="name">The name of the file.</param>
        /// <param name="inline">Optional parameter indicating if the file should be displayed inline. Default is true.</param>
        /// <returns>An ActionResult that represents the result of the file download operation.</returns>
        [AuthorizePolice(PermissionCode.AccessToPreviewAssetRelatedFileAttachmentsList)]
        public async Task<ActionResult> DownloadFile(Guid id, string name, bool inline = true)
        {
            var file = await apiContext.FileResources.GetAsync(id);
            return await this.DownloadFile(file, name);
        }

        #region Selection

        /// <summary>
        /// Retrieves the asset selection view with the specified view definition ID, an option to only show assets in the warehouse, and an indicator if assets are assigned.
        /// </summary>
        /// <param name="viewDefinitionId">The optional ID of the view definition to be applied.</param>
        /// <param name="onlyInWarehouse">Indicates whether to only show assets in the warehouse. Defaults to false.</param>
        /// <param name="assigned">Indicates whether assets should be filtered by if they are assigned. Defaults to null.</param>
        /// <param name="agentable">Indicates whether assets should be filtered by if they are agentable. Defaults to null.</param>
        /// <returns>A task representing the asynchronous operation. The task result contains an IActionResult.</returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Select(Guid? viewDefinitionId, bool onlyInWarehouse = false, bool? assigned = null, bool? agentable = null)
        {
            var relationTypes = mapper.Map<List<Models.CMDB.CIRelationType.CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());

            var grid = new AssetSelectGridVM("SelectionGrid", User.IsAgent(), onlyInWarehouse: onlyInWarehouse, assigned: assigned, agentable: agentable) { Editable = false };
            await grid.Initialize(apiContext, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset), relationTypes, null, sharedLocalizer, assetModelLocalizer, mapper, translationService);
            if (viewDefinitionId is null)
            {
                var uiViewDefinitions = await apiContext.UserUIViewDefinitions.GetByKeyAsync(HorizonGridKey.GridAssets);
                viewDefinitionId = uiViewDefinitions.FirstOrDefault(x => x.IsDefault && x.UserIdentityId != null)?.Id;
            }
            grid.SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new UIViewDefinitionVM();
            var model = new SelectItemsFormVM
            {
                Grid = grid,
                ViewDefinitionId = viewDefinitionId
            };

            return PartialView(model);
        }

        /// <summary>
        /// Selects an item based on the provided model and performs the corresponding actions.
        /// </summary>
        /// <param name="model">The model containing the view definition ID and the selected items.</param>
        /// <returns>An IActionResult representing the result of the selection operation.</returns>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Select(SelectItemsFormVM model)
        {
            if (!this.ModelState.IsValid)
            {
                var relationTypes = mapper.Map<List<Models.CMDB.CIRelationType.CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());

                var grid = new AssetSelectGridVM("SelectionGrid", User.IsAgent());
                await grid.Initialize(apiContext, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset), relationTypes, null, sharedLocalizer, assetModelLocalizer, mapper, translationService);
                grid.SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new UIViewDefinitionVM();
                model.Grid = grid;
                return await JsonNotSucceedPartial("Select", model);
            }
            return Json(new { success = true, SelectedItems = model.SelectedItems, });
        }
        #endregion

        /// <summary>
        /// Retrieves all related issues for a specific asset using the provided ID and returns the result as a JSON object.
        /// </summary>
        /// <param name="request">The data source request to filter and sort the related issues.</param>
        /// <param name="id">The ID of the asset to retrieve related issues for.</param>
        /// <returns>The operation result as a JSON object.</returns>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> AllRelatedIssues([DataSourceRequest] DataSourceRequest request, Guid id)
        {
            var result = (await apiContext.Issues.GetAllRelatedToAsset(id)).ToDataSourceResult(dto => new IssueRelatedIssueVM(dto));
            await result.Translate(translationService);
            return Json(result);
        }

        /// <summary>
        /// Gets the issues grid view for a specific id and unlocked status.
        /// </summary>
        /// <param name="id">The ID of the issues grid view.</param>
        /// <param name="unlocked">A boolean value indicating if the issues grid view is unlocked.</param>
        /// <returns>The partial view of the issues grid view.</returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetIssuesGridView(Guid id, bool unlocked = false)
        {
            var grid = new RelatedIssueGridVM("GridAssetIssues", id);
            await grid.Initialize(apiContext, translationService);
            await this.InitializedGridReport(grid);
            grid.Unlocked = unlocked;
            return PartialView("~/Views/Partial/Assets/IssuesGridView.cshtml", grid);
        }

        /// <summary>
        /// Retrieves a partial view containing the issues list view for a specific asset.
        /// </summary>
        /// <param name="id">The ID of the asset.</param>
        /// <returns>An IActionResult representing the partial view of the issues list.</returns>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> GetIssuesListView(Guid id)
        {
            return PartialView("~/Views/Partial/Assets/IssuesListView.cshtml", id);
        }

        /// <summary>
        /// Retrieves the asset history grid view for a specific asset.
        /// </summary>
        /// <param name="id">The ID of the asset.</param>
        /// <param name="unlocked">Indicates whether the grid is unlocked for editing (optional, default is false).</param>
        /// <returns>An IActionResult representing the asset history grid view.</returns>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> GetAssetHistoryGridView(Guid id, bool unlocked = false)
        {
            var grid = new AssetHistoryGridVM(id, _localizer);
            await this.InitializedGridReport(grid);
            grid.Unlocked = unlocked;

            return PartialView("~/Views/Partial/Assets/AssetHistoryGridView.cshtml", grid);
        }

        /// <summary>
        /// Retrieves the timeline view for the asset history with the specified ID.
        /// </summary>
        /// <param name="id">The ID of the asset.</param>
        /// <returns>An action result representing the partial view displaying the asset history timeline.</returns>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> GetAssetHistoryTimelineView(Guid id)
        {
            return PartialView("~/Views/Partial/Assets/AssetHistoryTimelineView.cshtml", id);
        }

        /// <summary>
        /// Assigns an organizational structure to the specified assets.
        /// </summary>
        /// <param name="assets">The list of asset IDs to assign the organizational structure to.</param>
        /// <param name="organizationalStructureId">The ID of the organizational structure to assign.</param>
        /// <returns>An IActionResult representing the result of the operation.</returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignOrganizationalStructureToAsset)]
        public async Task<IActionResult> AssignOrganizationalStructure(List<Guid> assets, Guid organizationalStructureId)
        {
            if (Guid.Empty.Equals(organizationalStructureId))
            {
                return JsonNotSucced();
            }
            foreach (var assetId in assets)
            {
                var reslult = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.Write);
                if (!reslult)
                {
                    await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ApiClient.Client.ResultMessageLevel.Error);
                    return Forbid();
                }
            }

            foreach (var assetId in assets)
            {
                var command = new AssignOrganizationalStructureToAssetCommand
                {
                    Id = assetId,
                    OrganizationalStructureId = organizationalStructureId,
                };
                var result = await apiContext.Assets.AssignOrganizationalStructure(command);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Assigns a location structure to selected assets.
        /// </summary>
        /// <param name="assets">A list of asset IDs to be assigned the location structure.</param>
        /// <param name="locationStructureId">The ID of the location structure to be assigned.</param>
        /// <returns>An IActionResult representing the result of the operation.</returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignLocationStructureToAsset)]
        public async Task<IActionResult> AssignLocationStructure(List<Guid> assets, Guid locationStructureId)
        {
            if (Guid.Empty.Equals(locationStructureId))
            {
                return JsonNotSucced();
            }
            foreach (var assetId in assets)
            {
                var reslult = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.Write);
                if (!reslult)
                {
                    await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ApiClient.Client.ResultMessageLevel.Error);
                    return Forbid();
                }
            }

            foreach (var assetId in assets)
            {
                var command = new AssignLocationStructureToAssetCommand
                {
                    Id = assetId,
                    LocationStructureId = locationStructureId,
                };
                var result = await apiContext.Assets.AssignLocationStructure(command);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Assigns documents to assets.
        /// </summary>
        /// <param name="assets">The list of asset IDs.</param>
        /// <param name="documents">The list of document IDs.</param>
        /// <returns>An IActionResult representing the result of the operation.</returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignDocumentToAsset)]
        public async Task<IActionResult> AssignDocuments(List<Guid> assets, List<Guid> documents)
        {
            if (!documents?.Any() ?? true)
            {
                return JsonNotSucced();
            }
            foreach (var assetId in assets)
            {
                var reslult = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
                if (!reslult)
                {
                    await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ApiClient.Client.ResultMessageLevel.Error);
                    return Forbid();
                }
            }

            foreach (var assetId in assets)
            {
                var command = new AssignDocumentsToAssetCommand
                {
                    AssetId = assetId,
                    DocumentIds = documents,
                };
                var result = await apiContext.Assets.AssignDocuments(command);
            }

            return JsonSucced();
        }
    }
}
