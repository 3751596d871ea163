/*
 * Handles the dialogs and grid data that link an asset to documents, service-company
 * organizations, file attachments, other assets and persons. Each assign flow has two steps. A GET
 * returns a partial view seeded with the asset id. A POST rechecks access, validates the bound
 * model, sends one command through apiContext.Assets and answers JSON: either { success = true }
 * or { success = false, html }, where html is the dialog re-rendered with its errors. Remove
 * actions call the API and turn its status code into NoContent or BadRequest. Most actions first
 * ask UserConditionalGroupClient for ReadRelated access on the asset; when refused, they send a
 * localized notification and return Forbid.
 */
using AutoMapper;
using FastReport.Utils;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Core.Organization;
using System.Net;
using System.Text.Json;
using System.Web;


namespace Pelbefen.Web.Console.Controllers
{
    public partial class AssetsController : FileUploadController
    {
        /// <summary>
        /// Opens the document picker dialog. Besides the permission attribute, the user must hold
        /// ReadRelated access to this particular asset. That row-level check runs before any model
        /// is built, so a refused user never receives the dialog markup.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAssignDocumentToAsset)]
        public async Task<IActionResult> AssignDocument(Guid assetId)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                // Notify is awaited before returning, so the localized message is issued before
                // the 403 result is produced. The Forbid response itself carries no explanation.
                await Notify( sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            var model = new SelectAssetChildDocumentVM()
            {
                AssetId = assetId
            };
            // The GET returns the partial view directly. Only the POST below answers with JSON.
            return PartialView("AssignDocument", model);
        }

        /// <summary>
        /// Handles the form posted from the AssignDocument dialog. Access is checked again because
        /// the asset id now comes from the submitted form rather than from the GET request that
        /// opened the dialog.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignDocumentToAsset)]
        public async Task<IActionResult> AssignDocument(SelectAssetChildDocumentVM model)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, model.AssetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // Binding or validation errors stop the flow before any API call. The dialog is
            // rendered to an HTML string and returned inside JSON, so the caller receives both the
            // failure flag and the markup showing the errors.
            if (!ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("AssignDocument", model, true);
                return Json(new { success = false, html });
            }

            try
            {
                var cmd = new Pelbefen.Web.DTO.CMDB.AssetRelation.Commands.AssignDocumentsToAssetCommand()
                {
                    AssetId = model.AssetId,
                    DocumentIds = model.DocumentIds,
                };
                // The selected document ids are forwarded unchanged. ModelState is tested a second
                // time after ApplyModelErrors, so errors it adds from the API result produce the
                // same failure response as validation errors.
                var res = await apiContext.Assets.AssignDocuments(cmd);
                ApplyModelErrors(res);
                if (!ModelState.IsValid)
                {
                    var html = await this.RenderViewAsync("AssignDocument", model, true);
                    return Json(new { success = false, html });
                }
            }
            catch (Exception ex)
            {
                // Any exception from building or sending the command becomes a model-level error
                // with an empty key that shows its message in the dialog. The caller still gets a
                // JSON failure instead of an error page.
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignDocument", model, true);
                return Json(new { success = false, html });
            }
            // Reached only when the API call threw nothing and left ModelState valid.
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveDocumentToAssetAssignment)]
        public async Task<IActionResult> RemoveDocumentAssignment(Guid assetId, Guid documentId)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // Only 204 No Content from the API counts as success. Any other status, including
            // another 2xx code such as 200, becomes a bare 400 with no detail passed on.
            var res = await apiContext.Assets.RemoveDocumentAssignment(assetId, documentId);
            if (res != HttpStatusCode.NoContent)
            {
                return BadRequest();

            }
            return NoContent();
        }

        /// <summary>
        /// Feeds a Kendo grid. All service-company organizations linked to the asset are fetched
        /// and mapped to view models, then ToDataSourceResult applies the grid's paging, sorting
        /// and filtering to that in-memory list.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewAssetRelatedServiceCompanyList)]
        public async Task<JsonResult> AllRelatedServiceCompanies([DataSourceRequest] DataSourceRequest request, Guid id)
        {
            var organizations = mapper.Map<List<OrganizationVM>>(await apiContext.Organizations.GetAllRelatedToAsset(id, OrganizationRelationContextCode.ServiceCompany));
            return Json(organizations.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.PossibilityToAssignAssetToAsset)]
        public async Task<IActionResult> AssignOrganization(Guid assetId)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            var model = new SelectAssetChildOrganizationVM()
            {
                AssetId = assetId
            };
            return PartialView("AssignOrganization", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignAssetToAsset)]
        public async Task<IActionResult> AssignOrganization(SelectAssetChildOrganizationVM model)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, model.AssetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            if (!ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("AssignOrganization", model, true);
                return Json(new { success = false, html });
            }

            try
            {
                // The dialog selects a single organization, which is wrapped here in a one-element
                // collection. The relation context is fixed to ServiceCompany, matching the grid
                // and the remove action. OrganizationId.Value throws when no organization was
                // bound; that exception lands in the catch below and is shown as a model error.
                var cmd = new Pelbefen.Web.DTO.CMDB.AssetRelation.Commands.AssignOrganizationsToAssetCommand()
                {
                    AssetId = model.AssetId,
                    OrganizationIds = [model.OrganizationId.Value],
                    AssetRelationContext = OrganizationRelationContextCode.ServiceCompany
                };
                var res = await apiContext.Assets.AssignOrganizations(cmd);
                ApplyModelErrors(res);
                if (!ModelState.IsValid)
                {
                    var html = await this.RenderViewAsync("AssignOrganization", model, true);
                    return Json(new { success = false, html });
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignOrganization", model, true);
                return Json(new { success = false, html });
            }
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveFileAttachmentToAssetAssignment)]
        public async Task<IActionResult> RemoveOrganizationAssignment(Guid assetId, Guid organizationId)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // Passes the same ServiceCompany context used when assigning, identifying which kind
            // of organization link is to be removed.
            var res = await apiContext.Assets.RemoveOrganizationAssignment(assetId, organizationId, OrganizationRelationContextCode.ServiceCompany);
            if (res != HttpStatusCode.NoContent)
            {
                return BadRequest();

            }
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewAssetRelatedFileAttachmentsList)]
        public async Task<JsonResult> AllRelatedAttachments([DataSourceRequest] DataSourceRequest request, Guid id)
        {
            // Names are URL-encoded into EncodedName while Name itself is left as it is.
            // HttpUtility.UrlEncode turns spaces into plus signs, so "spec sheet.pdf" becomes
            // "spec+sheet.pdf".
            var fileResourceVM = mapper.Map<List<FileResourceVM>>(await apiContext.FileResources.GetAllForAssetAsync(id));
            fileResourceVM.ForEach(x => x.EncodedName = HttpUtility.UrlEncode(x.Name));
            return Json(fileResourceVM.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.PossibilityToAssignFileAttachmentToAsset)]
        public async Task<IActionResult> AssignAttachments(Guid assetId)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // GetDralaDexId must have a value for the signed-in user; .Value throws
            // otherwise, and this GET action has no catch around it.
            var model = new SelectAssetChildFileAttachmentsVM(User.GetDralaDexId().Value)
            {
                AssetId = assetId
            };
            // The view name is used exactly as written here and in the POST below; it must match
            // the view's file name.
            return PartialView("AssignAttchaments", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignFileAttachmentToAsset)]
        public async Task<IActionResult> AssignAttachments(SelectAssetChildFileAttachmentsVM model)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, model.AssetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            if (!ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("AssignAttchaments", model, true);
                return Json(new { success = false, html });
            }

            try
            {
                // FileResourceIds chosen in the dialog are sent as the command's
                // FileAttachmentIds.
                var cmd = new Pelbefen.Web.DTO.CMDB.AssetRelation.Commands.AssignFileAttachmentsToAssetCommand()
                {
                    AssetId = model.AssetId,
                    FileAttachmentIds = model.FileResourceIds,
                };
                var res = await apiContext.Assets.AssignFileAttachments(cmd);
                ApplyModelErrors(res);
                if (!ModelState.IsValid)
                {
                    var html = await this.RenderViewAsync("AssignAttchaments", model, true);
                    return Json(new { success = false, html });
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignAttchaments", model, true);
                return Json(new { success = false, html });
            }
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAssignAssetToAsset)]
        public async Task<IActionResult> AssignAssets(Guid assetId, bool childRelationType = true)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // childRelationType defaults to true when the request omits it. It is carried in the
            // model so the posted form sends it back and it reaches AssignAssetsToAssetCommand
            // unchanged.
            var model = new SelectAssetChildAssetsVM()
            {
                AssetId = assetId,
                ChildRelationType = childRelationType
            };
            return PartialView("AssignAssets", model);
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveAssetToAssetAssignment)]
        public async Task<IActionResult> RemoveAssetAssignment(Guid parentAssetId, Guid assetId)
        {
            // Access is checked on parentAssetId, not on the asset being detached from it.
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, parentAssetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            var res = await apiContext.Assets.RemoveAssetAssignment(parentAssetId, assetId);
            if (res != HttpStatusCode.NoContent)
            {
                return BadRequest();

            }
            return NoContent();
        }


        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignAssetToAsset)]
        public async Task<IActionResult> AssignAssets(SelectAssetChildAssetsVM model)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, model.AssetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            if (!ModelState.IsValid)
            {
                // Failure responses in this action go through JsonNotSucceedPartial instead of the
                // inline RenderViewAsync and Json pair used by the other POST actions.
                var res = await JsonNotSucceedPartial("AssignAssets", model);
                return res;
            }

            try
            {
                // This command comes from the imported CMDB Asset commands namespace rather than
                // the AssetRelation one used above, and it also carries ChildRelationType.
                var cmd = new AssignAssetsToAssetCommand()
                {
                    AssetId = model.AssetId,
                    AssetIds = model.AssetIds,
                    ChildRelationType = model.ChildRelationType
                };
                var res = await apiContext.Assets.AssignAssets(cmd);
                ApplyModelErrors(res);
                if (!ModelState.IsValid)
                {
                    var result = await JsonNotSucceedPartial("AssignAssets", model);
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var res = await JsonNotSucceedPartial("AssignAssets", model);
                return res;
            }
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveFileAttachmentToAssetAssignment)]
        public async Task<IActionResult> RemoveFileAttachmentAssignment(Guid assetId, Guid fileId)
        {
            var cres = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, assetId, AccessLevel.ReadRelated);
            if (!cres)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // The file id goes to RemoveAttachmentAssignment. As with the other removals, only 204
            // maps to success.
            var res = await apiContext.Assets.RemoveAttachmentAssignment(assetId, fileId);
            if (res != HttpStatusCode.NoContent)
            {
                return BadRequest();

            }
            return NoContent();
        }

        /// <summary>
        /// The attribute sets no single permission; the action checks permissions itself, by
        /// assignment type. It does not run the per-asset ReadRelated check used by the other
        /// dialogs.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", default(PermissionCode), null)]
        public async Task<IActionResult> AssignPerson(string assetIds, AssestAssigneePersonType assignType)
        {
            // Each assign type is paired with its own permission: ManagedBy, ManagedByUsedBy and
            // UsedBy. A missing permission returns 401 Unauthorized with no notification, whereas
            // the other actions return 403 after notifying.
            if (assignType == AssestAssigneePersonType.ManagedBy && !User.HasPermission(PermissionCode.PossibilityToAssignManagedByToAsset))
            {

                return Unauthorized();
            }

            if (assignType == AssestAssigneePersonType.ManagedByUsedBy && !User.HasPermission(PermissionCode.PossibilityToAssignUsedByAndManagedByToAsset))
            {

                return Unauthorized();
            }

            if (assignType == AssestAssigneePersonType.UsedBy && !User.HasPermission(PermissionCode.PossibilityToAssignAssetToPerson))
            {

                return Unauthorized();
            }

            // assetIds is a comma-separated list of GUIDs; for example, "id1,id2" yields two
            // entries. Every entry must parse. A malformed value, or the empty entry left by a
            // trailing comma, makes new Guid throw FormatException, and nothing in this action
            // catches it.
            var assetIdList = new List<string>(assetIds.Split(","));
            // The five configuration switches are read one after another, each defaulting to false
            // when unset. They are handed to the dialog as flags whose names match their
            // configuration keys.
            var model = new SelectAssetChildPersonVM()
            {
                Type = assignType,
                AssetIds = assetIdList.Select(x => new Guid(x)).ToList(),
                InheritingPersonOrgStructureWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled, false),
                InheritingPersonLocStructureWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled, false),
                InheritingPersonLocationWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled, false),
                InheritingPersonCostCenterWhenAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled, false),
                ValidateRequiredAssetAttributesOnAssigningAssetEnabled = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.ValidateRequiredAssetAttributesOnAssigningAssetEnabled, false)
            };
            return PartialView("AssignPerson", model);
        }
    }
}
