/*
 * Serves the admin screens for document statuses through apiContext.DocumentStatuses: an index
 * view, a Kendo grid data feed, partial create and edit forms posted back as JSON, and deletion.
 * Colors round-trip so that a stored null appears in the form as white (#FFFFFF), and a form value
 * of white is sent to the API as null. Failed posts return JSON that carries the form re-rendered
 * with its errors, and a successful post returns JsonSucced().
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.DocumentStatus;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.DocumentStatus;
using SixLabors.ImageSharp;
using Kendo.Mvc.Extensions;

namespace Pelbefen.Web.Console.Controllers
{
    public class DocumentStatusesController : BaseHorizonController
    {
        private IStringLocalizer<IssueStatusesController> localizer;
        private readonly TranslationService translationService;

        public DocumentStatusesController(ApiContext apiContext, IStringLocalizer<IssueStatusesController> localizer, TranslationService translationService, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.translationService = translationService;
        }

        [AuthorizePolice(Shared.PermissionCode.FullAccessToManageDocument)]
        public IActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// This action has no permission attribute of its own. It fetches every status and lets
        /// Kendo apply the request's paging, sorting and filtering in memory.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var result = await apiContext.DocumentStatuses.GetAllAsync();

            return Json(result.ToDataSourceResult(request));
        }

        [AuthorizePolice(Shared.PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Create()
        {
            return PartialView(new DocumentStatusVM());
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Create(DocumentStatusVM model)
        {
            // Invalid bound input is turned back before any API call, as JSON holding the
            // re-rendered create form.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var mapped = mapper.Map<CreateDocumentStatusCommand>(model);

                // ParseHex throws on text that is not a hex color, and the catch below turns that
                // into a form error. Pure white, e.g. "#FFFFFF", is sent as null, so the status is
                // stored with no color.
                if (Color.White == Color.ParseHex(model.Color))
                {
                    mapped.Color = null;
                }

                var response = await apiContext.DocumentStatuses.CreateAsync(mapped);

                ApplyModelErrors(response);

                // ModelState is checked again after ApplyModelErrors, so any errors it adds from
                // the API response send the form back instead of reporting success.
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing, mapping or the API call becomes a form-level error.
                // Here the Create view is rendered straight into the JSON payload with success =
                // false.
                ModelState.AddModelError("", ex.Message);
                var viewHtmlCreate = await this.RenderViewAsync("Create", model, true);

                return Json(new { success = false, view = viewHtmlCreate });
            }

            return JsonSucced();
        }

        [AuthorizePolice(Shared.PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var apiDto = await apiContext.DocumentStatuses.GetAsync(id);
            var mapped = mapper.Map<DocumentStatusVM>(apiDto);
            // A status without a color is shown as white, the same value that both POST actions
            // turn back into null on save.
            if (mapped.Color == null)
                mapped.Color = "#FFFFFF";
            return PartialView(mapped);
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Edit(DocumentStatusVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                var mapped = mapper.Map<UpdateDocumentStatusCommand>(model);

                if (Color.White == Color.ParseHex(model.Color))
                {
                    mapped.Color = null;
                }

                // A null Id makes .Value throw inside the try, so it reaches the user as a form
                // error rather than an unhandled exception.
                var response = await apiContext.DocumentStatuses.UpdateAsync(mapped, model.Id!.Value);

                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return JsonSucced();
        }

        [AuthorizePolice(Shared.PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.DocumentStatuses.RemoveAsync(id);

            // The API result is cast to an HTTP status. Only 204 No Content counts as removed; any
            // other code is answered with 400 Bad Request.
            if ((System.Net.HttpStatusCode)response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
    }
}
