/*
 * Manages warehouse documents: listing, creating, editing, removing, batch confirming and
 * cancelling, and looking up a document's type, all behind the AssetManagement module policy plus
 * per-type checks in WarehouseDocumentPermissionHelper. Create and Edit share one pipeline: type
 * permission, model-state validation, the TestWarehouseLocation check of item locations, then the
 * mapped command goes to the API and its errors are folded into ModelState. Failures return the
 * form partial again as JSON, while success raises a localized notification and returns
 * JsonSucced. The batch actions process ids one at a time and either report all errors together or
 * turn each info message into a notification.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Warehouse;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    [AuthorizePolice(ModulePermission.AssetManagement)]
    public class WarehouseDocumentsController : FileUploadController
    {
        /// <summary>
        /// Messages are looked up in the WarehousesController resource, not one named after this
        /// controller.
        /// </summary>
        private readonly IStringLocalizer<WarehousesController> _localizer;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly TranslationService translationService;
        private IHtmlLocalizer<Models.SharedResource> _sharedLocalizer;

        public WarehouseDocumentsController(IStringLocalizer<WarehousesController> localizer,
            IStringLocalizer<SharedResource> sharedLocalizer,
            IHtmlLocalizer<SharedResource> _sharedLocalizer,
            ApiContext apiContext, TranslationService translationService, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
            this._sharedLocalizer = _sharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseDocumentList)]
        public IActionResult Index()
        {
            return PartialView();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseDocumentList)]
        public async Task<IActionResult> All(
            [DataSourceRequest] DataSourceRequest request,
            Guid? productId = null)

        {
            // The HTTP request and optional productId go to the API, and ToDataSourceResult
            // projects each DTO into WarehouseDocumentListVM.
            var response = await apiContext.WarehouseDocuments.GetAllForListAsync(HttpContext.Request, productId);
            var localizationSettings = await translationService.GetLocalizationSettings();
            var result = response.ToDataSourceResult(dto => new WarehouseDocumentListVM(dto));

            return Json(result);
        }
        public async Task<IActionResult> Create(WarehouseDocumentType type)
        {
            // Rights depend on the document type, so the check runs before any form is built.
            if (!WarehouseDocumentPermissionHelper.canCreate(this.User, type))
            {
                return this.Unauthorized();
            }
            var model = new WarehouseDocumentFormVM(type);
            // With no default warehouse from the API, WarehouseId falls back to Guid.Empty.
            model.WarehouseId = await apiContext.Warehouses.GetDefaultWarehouseId() ?? Guid.Empty;
            return PartialView(model);
        }
        /// <summary>
        /// Lifts the request size limit and allows multipart bodies and single form values up to
        /// 40000000 bytes with at most 10000 values, so large forms post in one request.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000,ValueCountLimit=10000)]
        public async Task<IActionResult> Create(WarehouseDocumentFormVM model)
        {
            // The type comes from the posted model, so the check covers the type actually being
            // created.
            if (!WarehouseDocumentPermissionHelper.canCreate(this.User, model.Type))
            {
                return this.Unauthorized();
            }
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            // An empty string means every item location is valid; any other value is the first
            // localized message, added as a model-level error under the empty key.
            var checkWarehouseLocation = await TestWarehouseLocation(model);
            if (!String.IsNullOrEmpty(checkWarehouseLocation))
            {
                ModelState.AddModelError("", checkWarehouseLocation);
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var operation = await apiContext.WarehouseDocuments.CreateAsync(mapper.Map<CreateWarehouseDocumentCommand>(model));
                // API-side validation errors are merged into ModelState, so this second IsValid
                // check catches rejections that do not throw.
                ApplyModelErrors(operation);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception e)
            {

                // The exception text becomes a model-level error, and the Create view is rendered
                // here with the JSON reply built inline rather than through
                // JsonNotSucceedCreatePartial.
                ModelState.AddModelError("", e.Message);
                var partialView = await this.RenderViewAsync("Create", model, true);
                return Json(new
                {
                    success = false,
                    html = partialView
                });
            }
            // %number% in the localized text is replaced with the document number, e.g. Number
            // "X/1" gives "Added new warehouse document X/1.".
            await Notify(_localizer["Added new warehouse document %number%."].Value.Replace("%number%", model.Number));
            return JsonSucced();
        }

        public async Task<IActionResult> Edit(Guid id)
        {
            var dto = await apiContext.WarehouseDocuments.GetAsync(id);
            // Approved documents are refused with a 403 problem response before the type
            // permission is checked, whatever the user's rights.
            if (dto.Status == WarehouseDocumentStatus.Approved)
            {
                return Problem(statusCode: 403, detail: _localizer["Cannot edit approved document"]);
            }
            if (!WarehouseDocumentPermissionHelper.canEdit(this.User, dto.Type))
            {
                return this.Unauthorized();
            }
            var localizationSettings = await translationService.GetLocalizationSettings();
            return PartialView(new WarehouseDocumentFormVM(dto));
        }
        [HttpPost]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000,ValueCountLimit=10000)]
        [DisableRequestSizeLimit]
        public async Task<IActionResult> Edit(WarehouseDocumentFormVM model)
        {
            // The stored document is loaded so both its current type and the posted type must be
            // editable; a user cannot move a document into or out of a type they may not edit.
            var storedDocument = await apiContext.WarehouseDocuments.GetAsync(model.Id);
            if (!WarehouseDocumentPermissionHelper.canEdit(this.User, storedDocument.Type)
                || !WarehouseDocumentPermissionHelper.canEdit(this.User, model.Type))
            {
                return this.Unauthorized();
            }
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            var checkWarehouseLocation = await TestWarehouseLocation(model);
            if (!String.IsNullOrEmpty(checkWarehouseLocation))
            {
                ModelState.AddModelError("", checkWarehouseLocation);
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                var operation = await apiContext.WarehouseDocuments.UpdateAsync(mapper.Map<UpdateWarehouseDocumentCommand>(model), model.Id);
                // API validation errors are merged into ModelState and sent back with the edit
                // form.
                ApplyModelErrors(operation);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception e)
            {

                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            // The placeholder is filled the same way as in Create, using the posted number.
            await Notify(_localizer["Updated warehouse document %number%."].Value.Replace("%number%", model.Number));
            return JsonSucced();
        }
        public async Task<IActionResult> Remove(Guid id)
        {
            // Loaded only to learn its type for the permission check.
            var document = await apiContext.WarehouseDocuments.GetAsync(id);

            if (!WarehouseDocumentPermissionHelper.canRemove(this.User, document.Type))
            {
                return this.Unauthorized();
            }
            var result = await apiContext.WarehouseDocuments.RemoveAsync(id);
            // Any API status other than 204 NoContent becomes a bare 400 with no detail.
            if (result != HttpStatusCode.NoContent)
            {
                return this.BadRequest();
            }
            return this.NoContent();
        }

        public async Task<IActionResult> ConfirmDocuments([FromBody] Guid[] documentIds)
        {
            List<string> infoList = new();
            List<string> errorList = new();

            // Ids are processed in order and a failure does not stop the loop, so other documents
            // may already be confirmed when errors are reported.
            foreach (Guid id in documentIds)
            {
                var result = await apiContext.WarehouseDocuments.ConfirmDocument(id);
                if (result != System.Net.HttpStatusCode.OK)
                {
                    // The message lists are read from the returned status value, and each
                    // document's messages are joined with <br/> into one entry.
                    var res = result.GetErrorList();
                    if (res != null && res.Count > 0)
                        errorList.Add(string.Join("<br/>", res));
                }
                else
                {
                    var res = result.GetInfoList();
                    if (res != null && res.Count > 0)
                        infoList.Add(string.Join("<br/>", res));
                }
            }

            // If any document failed, only errors are returned, as one <br/>-joined string in
            // infoList with success false, and info from successful documents is dropped. Example:
            // A fails with "x" and B succeeds with "y", giving {success:false, infoList:["x"]} and
            // no notification for "y".
            if (errorList.Any())
            {
                string res = string.Join("<br/>", errorList);
                // CRLF breaks inside messages become <br/> so they render as HTML line breaks.
                return Json(new { success = false, infoList = new List<string>() { res.Replace("\r\n", "<br/>") } });
            }
            else
            {
                // With no errors, each document's info text becomes its own notification before
                // the success reply.
                if (infoList.Any())
                {
                    foreach (var item in infoList)
                        await Notify(item.Replace("\r\n", "<br/>"));
                }
            }
            return JsonSucced();
        }
        /// <summary>
        /// Follows ConfirmDocuments step for step, calling CancelDocument instead, with the same
        /// rules for continuing after failures, joining messages and dropping info when any error
        /// occurs.
        /// </summary>
        public async Task<IActionResult> CancelDocuments([FromBody] Guid[] documentIds)
        {
            List<string> infoList = new();
            List<string> errorList = new();

            foreach (Guid id in documentIds)
            {
                var result = await apiContext.WarehouseDocuments.CancelDocument(id);
                if (result != System.Net.HttpStatusCode.OK)
                {
                    var res = result.GetErrorList();
                    if (res != null && res.Count > 0)
                        errorList.Add(string.Join("<br/>", res));
                }
                else
                {
                    var res = result.GetInfoList();
                    if (res != null && res.Count > 0)
                        infoList.Add(string.Join("<br/>", res));
                }
            }

            if (errorList.Any())
            {
                string res = string.Join("<br/>", errorList);
                return Json(new { success = false, infoList = new List<string>() { res.Replace("\r\n", "<br/>") } });
            }
            else
            {
                if (infoList.Any())
                {
                    foreach (var item in infoList)
                        await Notify(item.Replace("\r\n", "<br/>"));
                }
            }
            return JsonSucced();
        }
        [HttpGet]
        /// <summary>
        /// Returns JSON object with success and the document type
        /// </summary>
        public async Task<IActionResult> GetWarehouseDocumentType(Guid documentId)
        {
            // success is always true here; an exception from the API call is not caught and
            // propagates.
            var type = await apiContext.WarehouseDocuments.GetWarehouseDocumentType(documentId);
            return Json(new
            {
                success = true,
                type = type,
            });
        }

        /// <summary>
        /// Returns "" when valid, otherwise the first failing message. Items are checked only if
        /// the chosen warehouse has at least one location, so a warehouse without locations accepts
        /// items that have none. Example: locations L1 and L2 with items on L1 and on no location
        /// gives "Location should be selected!".
        /// </summary>
        private async Task<string> TestWarehouseLocation(WarehouseDocumentFormVM model)
        {
            var warehouseLocations = (await apiContext.WarehouseInventoryLocations.GetAllForListAsync(HttpContext.Request, model.WarehouseId)).Content;
            if (warehouseLocations.Count > 0)
            {
                foreach (var item in model.WarehouseDocumentItems)
                {
                    if (!item.WarehouseInventoryLocationId.HasValue)
                        return _localizer["Location should be selected!"].Value;

                    // An id missing from this warehouse's list fails even if the location exists
                    // in another warehouse.
                    if (!warehouseLocations.Any(x => x.Id == item.WarehouseInventoryLocationId.Value))
                        return _localizer["Location should be selected from warehouse locations!"].Value;
                }
            }
            return "";
        }
    }
}
