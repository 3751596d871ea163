/*
 * Serves the document screen's relation dialogs, detail page and widgets. Each Assign action pair
 * works in two steps: a GET returns a partial form, then a POST validates it, sends one assign
 * command through the API client and answers with JSON holding either success or re-rendered form
 * HTML. The single-item Remove actions call the matching API delete and turn any status except 204
 * into 400, while RemoveAll reports each document through notifications. Details checks a
 * permission and then a per-record read access level before loading the document. WidgetPartial
 * and Select build the panel and selection-grid partials.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Document.Queries;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.Organization;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class DocumentsController : FileUploadController
    {
        #region Private Methods



        #endregion

        #region Controller Actions

        /// <summary>
        /// The GET only builds an empty selection model bound to the parent id; the chosen child
        /// documents arrive later through the POST overload.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignDocument(Guid parentDocumentId)
        {

            // Access is refused only when the user holds neither the full-access permission nor
            // the specific one, so either alone is enough; the actions below repeat this
            // two-permission pattern with their own specific codes.
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
               && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedDocument))) return Forbid();

            var model = new SelectChildDocumentVM { ParentDocumentId = parentDocumentId };


            return PartialView("AssignDocument", model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignDocument(SelectChildDocumentVM model)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                    && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedDocument))) return Forbid();

            // An invalid form is rendered to an HTML string and returned as JSON with success
            // false, so the calling dialog can swap in the form with its validation messages
            // instead of navigating away.
            if (!ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("AssignDocument", model, true);
                return Json(new { success = false, view = html });
            }

            try
            {
                // All selected document ids travel in one command, so the API gets a single call
                // however many children were picked.
                var command = new AssignDocumentsToDocumentCommand
                {
                    DocumentId = model.ParentDocumentId,
                    ChildDocumentIds = model.DocumentIds
                };

                await apiContext.Documents.AssignDocuments(command);
            }
            catch (Exception ex)
            {
                // The empty key makes the API's exception message a model-level error, which
                // appears in the re-rendered form's summary rather than against one field.
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignDocument", model, true);
                return Json(new { success = false, view = html });
            }

            // On success the client receives only the flag; no HTML is returned.
            return Json(new { success = true });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignCostCenter(Guid parentDocumentId)
        {


            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
              && !User.HasPermission(PermissionCode.AccessToPreviewDocumentRelatedCostCenterList))) return Forbid();

            // Only cost centers offered as assignable for this parent are loaded, then mapped to
            // view models for the picker.
            var costCenters = await GetAllCCsAvailableToAssign(parentDocumentId);

            var model = new SelectDocumentChildCostCenterVM { ParentDocumentId = parentDocumentId, CostCenterList = mapper.Map<List<CostCenterVM>>(costCenters) };

            return PartialView("AssignCostCenter", model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignCostCenter(SelectDocumentChildCostCenterVM model)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                    && !User.HasPermission(PermissionCode.AccessToPreviewDocumentRelatedCostCenterList))) return Forbid();

            if (!ModelState.IsValid)
            {
                // The candidate list is fetched again and replaces the bound model's list, so the
                // picker is filled on the error view too.
                var costCenters = await GetAllCCsAvailableToAssign(model.ParentDocumentId);

                model.CostCenterList = mapper.Map<List<CostCenterVM>>(costCenters);

                var html = await this.RenderViewAsync("AssignCostCenter", model, true);
                return Json(new { success = false, view = html });
            }

            try
            {
                // The form selects one cost center but the command takes a list, so the id is
                // wrapped in a one-element list; the Value access is reached only after ModelState
                // has passed.
                var command = new AssignCostCentersToDocumentCommand
                {
                    DocumentId = model.ParentDocumentId,
                    CostCenterIds = new List<Guid> { model.CostCenterId!.Value }
                };

                await apiContext.Documents.AssignCCs(command);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignCostCenter", model, true);
                return Json(new { success = false, view = html });
            }

            return Json(new { success = true });
        }


        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignOrganization(Guid parentDocumentId)
        {

            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
              && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedOrganization))) return Forbid();

            // As with cost centers, only organizations assignable to this parent are loaded and
            // mapped to OrganizationVM for the picker.
            var organizations = await GetAllOrganizationsAvailableToAssign(parentDocumentId);


            var model = new SelectDocumentChildOrganizationVM { ParentDocumentId = parentDocumentId, OrganizationList = mapper.Map<List<OrganizationVM>>(organizations) };

            return PartialView("AssignOrganization", model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignOrganization(SelectDocumentChildOrganizationVM model)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                   && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedOrganization))) return Forbid();

            if (!ModelState.IsValid)
            {
                // The organization list is rebuilt before re-rendering, as in the cost center
                // POST.
                var organizations = await GetAllOrganizationsAvailableToAssign(model.ParentDocumentId);

                model.OrganizationList = mapper.Map<List<OrganizationVM>>(organizations);

                var html = await this.RenderViewAsync("AssignOrganization", model, true);
                return Json(new { success = false, view = html });
            }

            try
            {
                // The single selected organization is wrapped in a one-element list to fit the
                // command.
                var command = new AssignOrganizationsToDocumentCommand
                {
                    DocumentId = model.ParentDocumentId,
                    OrganizationIds = new List<Guid> { model.OrganizationId!.Value }
                };

                await apiContext.Documents.AssignOrganizations(command);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignOrganization", model, true);
                return Json(new { success = false, view = html });
            }

            return Json(new { success = true });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignPerson(Guid parentDocumentId)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                   && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedPerson))) return Forbid();

            // Unlike cost centers and organizations, no candidate list is preloaded for persons.
            var model = new SelectDocumentChildPersonVM { ParentDocumentId = parentDocumentId };


            return PartialView("AssignPerson", model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignPerson(SelectDocumentChildPersonVM model)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                  && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedPerson))) return Forbid();

            if (!ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("AssignPerson", model, true);
                return Json(new { success = false, view = html });
            }

            try
            {
                // The single selected person id is wrapped in a one-element list, as in the cost
                // center and organization POSTs.
                var command = new AssignPersonsToDocumentCommand
                {
                    DocumentId = model.ParentDocumentId,
                    PersonIds = new List<Guid> { model.PersonId!.Value }
                };

                await apiContext.Documents.AssignPersons(command);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignPerson", model, true);
                return Json(new { success = false, view = html });
            }
            return Json(new { success = true });
        }

        /// <summary>
        /// This GET needs no API call, since the model is built from the current user's id and the
        /// parent id alone.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult AssignAttachments(Guid parentDocumentId)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                  && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedAttachment))) return Forbid();

            // The draladex id is dereferenced without a null check, so a user lacking that
            // claim causes an exception here rather than a Forbid.
            var model = new SelectDocumentChildFileAttachmentsVM(User.GetDralaDexId()!.Value) { ParentDocumentId = parentDocumentId };


            return PartialView("AssignAttachments", model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AssignAttachments(SelectDocumentChildFileAttachmentsVM model)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                 && !User.HasPermission(PermissionCode.PossibilityToAddDocumentRelatedAttachment))) return Forbid();

            if (!ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("AssignAttachments", model, true);
                return Json(new { success = false, view = html });
            }

            try
            {
                // The file resource ids chosen in the form are passed unchanged as the command's
                // attachment ids.
                var command = new AssignAttachmentsToDocumentCommand
                {
                    DocumentId = model.ParentDocumentId,
                    FileAttachmentIds = model.FileResourceIds
                };

                await apiContext.Documents.AssignFileAttachments(command);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("AssignAttachments", model, true);
                return Json(new { success = false, view = html });
            }
            return Json(new { success = true });
        }

        /// <summary>
        /// Besides the attribute checks, the action repeats the permission test and then asks the
        /// conditional-group client whether the user has Read level on this particular document, so
        /// holding the permission alone is not enough.
        /// </summary>
        [AuthorizePolice(ModulePermission.DocumentManagement)]
        [AuthorizePolice(PermissionCode.AccessToDocumentDetails)]
        public async Task<IActionResult> Details(Guid id, Guid? dashboardId)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                 && !User.HasPermission(PermissionCode.AccessToDocumentDetails))) return Forbid();


            bool bHasAccess=await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Document , id, AccessLevel.Read);
            if (!bHasAccess)
            {
                // When read access is denied, a second lookup decides the response: a 404 from it
                // yields NotFound, and any other status yields an error notification followed by
                // Forbid.
                var lookupResponse = await apiContext.Issues.GetWithResponseAsync(id);


                if (lookupResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    return NotFound(); ;
                }

                await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

           
            // The document is fetched and mapped only after access is confirmed; dashboardId,
            // possibly null, is passed through to the view unchanged.
            var model = new DocumentDetailsVM
            {
                Document = mapper.Map<DocumentVM>(await apiContext.Documents.GetAsync(id)),
                DashboardId = dashboardId
            };


            return View(model);   
        }

        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<ActionResult> DownloadFile(Guid id, string name, bool inline = true)
        {
            // The permission checked for downloading is the one for previewing a document's
            // attachment list.
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
              && !User.HasPermission(PermissionCode.AccessToPreviewDocumentRelatedAttachmentList))) return Forbid();

            var response = await apiContext.FileResources.GetAsync(id);
            // The overload taking the API response and the file name produces the returned file
            // result.
            var result = await DownloadFile(response, name);
            return result;
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Remove(Guid id)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                   && !User.HasPermission(PermissionCode.PossibilityToRemoveDocument))) return Forbid();

            var response = await apiContext.Documents.RemoveAsync(id);

            // Any status other than 204 No Content, including other success codes, becomes a bare
            // 400 with no detail.
            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemoveAll([FromBody] DocumentVM[] model)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                     && !User.HasPermission(PermissionCode.PossibilityToRemoveDocument))) return Forbid();


            // Documents are removed one API call at a time in array order, and a failure does not
            // stop the loop. For three documents where the second fails, the user gets two success
            // notifications and one error notification, and the response is still 204.
            foreach (var p in model.ToList())
            {

                var response = await apiContext.Documents.RemoveAsync(p.Id);

                if (response != HttpStatusCode.NoContent)
                {
                    // The localized template's %number% placeholder is filled with the document's
                    // Number by plain string replacement, after localization.
                    await Notify(_localizer["An error occurred when trying to remove document with number %number%!"].Value
                        .Replace("%number%", p.Number));
                }
                else
                {
                    await Notify(_localizer["Document with number %number% has been successfully removed!"].Value
                        .Replace("%number%", p.Number));
                }
            }

            return NoContent();
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemoveDocumentAssignment(Guid parentDocumentId, Guid documentId)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                  && !User.HasPermission(PermissionCode.PossibilityToRemoveDocumentRelatedDocument))) return Forbid();

            // Unlinking a child document uses the same mapping: 204 from the API gives 204,
            // anything else gives 400.
            var response = await apiContext.Documents.RemoveDocumentAssignmentAsync(parentDocumentId , documentId );

            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        /// <summary>
        /// Each removal action from here on checks its own removal permission, calls the matching
        /// unassign endpoint with the parent and child ids, and maps the status as above.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemoveCostCenterAssignment(Guid parentDocumentId, Guid costCenterId)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                    && !User.HasPermission(PermissionCode.PossibilityToRemoveDocumentRelatedCostCenter))) return Forbid();

            var response = await apiContext.Documents.RemoveCostCenterAssignmentAsync(parentDocumentId, costCenterId);

            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemoveOrganizationAssignment(Guid parentDocumentId, Guid organizationId)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                   && !User.HasPermission(PermissionCode.PossibilityToRemoveDocumentRelatedOrganization))) return Forbid();

            var response = await apiContext.Documents.RemoveOrganizationAssignmentAsync(parentDocumentId, organizationId);

            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemovePersonAssignment(Guid parentDocumentId, Guid personId)
        {

            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                 && !User.HasPermission(PermissionCode.PossibilityToRemoveDocumentRelatedPerson))) return Forbid();

            var response = await apiContext.Documents.RemovePersonAssignmentAsync(parentDocumentId, personId);

            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemoveFileAttachmentAssignment(Guid parentDocumentId, Guid fileId)
        {
            if ((!User.HasPermission(PermissionCode.FullAccessToDocuments)
                  && !User.HasPermission(PermissionCode.PossibilityToRemoveFileAttachmentToAssetAssignment))) return Forbid();

            // The permission code checked for removing a file attachment assignment is used as it
            // stands.
            var response = await apiContext.Documents.RemoveFileAttachmentAssignmentAsync(parentDocumentId, fileId);

            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> WidgetPartial(Guid elementId, bool elementIsActive, DocumentPanelType panelType, [FromServices] IHtmlLocalizer<SharedResource> htmlLocalizer)
        {
            // The required permission depends on the panel type, and a type with no required
            // permission skips the check. A denied panel still gets a JSON payload with small
            // display HTML instead of a 403 status.
            var requiredPermission = WidgetType.GetRequiredPermission(panelType);
            if (requiredPermission.HasValue && !User.HasPermission(requiredPermission.Value))
            {
                return Json(new { success = false, view = "<i>403 (Forbidden)</i>" });
            }

            // Summary and Attributes get data-specific models, and any other type gets a generic
            // DocumentWidgetVM carrying just the id and the active flag. These awaits sit outside
            // the try, so failures while building the model do not become the failed-to-load
            // payload.
            object model = panelType switch
            {
                DocumentPanelType.Summary => await PrepareWidgetSummary(elementId),
                DocumentPanelType.Attributes => await GetDocumentWidgetAttributes(elementId),
                _ => new DocumentWidgetVM(elementId, elementIsActive)
            };

            try
            {
                // The partial path comes from the enum name, for example Attributes gives
                // "../Partial/Documents/Attributes", so a panel type without a partial of that
                // name ends in the catch below.
                return await JsonSucceedPartial($"../Partial/Documents/{panelType}", model);
            }
            catch
            {
                // Any exception during rendering is swallowed and replaced by fixed HTML with
                // success false.
                return Json(new { success = false, view = "<i>Failed to load</i>" });
            }
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> Select(Guid? viewDefinitionId)
        {
            // The grid is initialized against the API context, the user and the translation
            // service before a view definition is applied to it.
            var grid = new DocumentSelectGridVM("SelectionGrid", false, false);

            await grid.Initialize(apiContext, null, User, translationService);

            // A null result is replaced by a default-constructed definition, so the grid never
            // carries a null SelectedViewDefinition.
            grid.SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new();

            // The requested viewDefinitionId, possibly null, is returned with the form alongside
            // the grid.
            return PartialView(new SelectItemsFormVM { Grid = grid, ViewDefinitionId = viewDefinitionId });
        }
        #endregion
    }
}
