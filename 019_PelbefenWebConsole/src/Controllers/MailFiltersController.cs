/*
 * Serves the console's mail filter screens. Index builds a grid whose rows come from All. The
 * Create and Edit actions return form partials and pass posted forms to the MailFilters API
 * client. Remove and the two quick-add actions call that client directly. Each action requires its
 * own permission through AuthorizePolice. Posted forms answer with JSON: on success a flag, plus
 * the new id after a create; otherwise the form re-rendered to a string with its errors, for the
 * page to swap in. The form model is initialized with the localizer before each render, so the
 * filter type choices are filled.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Dashboards;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Settings.MailFilter;
using Pelbefen.Web.DTO.Settings.MailFilter.Commands;
using Pelbefen.Web.DTO.Settings.MailFilter.Queries;
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Controllers
{
    public class MailFiltersController : BaseHorizonController
    {
        /// <summary>
        /// Used to fill the form model's choices and to translate the confirmation shown after a
        /// quick filter addition.
        /// </summary>
        private readonly IStringLocalizer<MailFiltersController> localizer;

        public MailFiltersController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<MailFiltersController> localizer)
                    : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewMailFiltersList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            MailFilterFormVM mailFiltersFormVM = new MailFilterFormVM();

            // This has to come before the grid is built, because the FilterType column below reads
            // AvalaibleFilterTypes from this model.
            mailFiltersFormVM.Initialize(localizer);

            // The grid has three columns: Entry, FilterType shown through the filter type choices,
            // and update/delete commands. Rows are read through the All action of this controller.
            var gridVM = new GridReport<MailFilterVM>(
                [
                    new GridDataColumn(nameof(MailFilterVM.Entry)),
                    new GridForeignColumn( nameof(MailFilterVM.FilterType), mailFiltersFormVM.AvalaibleFilterTypes),
                    new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
                ],
                new AjaxGridDataSource(
                    readAction: nameof(All),
                    readController: "MailFilters",
                    null,
                    "")
                , "GridMailFilters");

            return GridResult(gridVM, viewDefinitionId);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewMailFiltersList)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The current HTTP request is handed to the API client, and the returned DTO list is
            // turned into a grid data result of MailFilterVM rows.
            ApiResponse<List<MailFilterDto>> response = await apiContext.MailFilters.GetAllAsync(HttpContext.Request);
            return Json(response.ToDataSourceResult<MailFilterVM>());
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddMailFilters)]
        public async Task<IActionResult> Create()
        {
            MailFilterFormVM mailFiltersFormVM = new MailFilterFormVM();

            mailFiltersFormVM.Initialize(localizer);

            return PartialView("Create", mailFiltersFormVM);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddMailFilters)]
        public async Task<ActionResult> Create(MailFilterFormVM model)
        {
            // Fills the choices again on the posted model, because every re-render below reuses
            // this model.
            model.Initialize(localizer);

            if (!ModelState.IsValid)
            {
                // On invalid input the Create view is rendered to a string and returned with
                // success=false, so the client can replace the form.
                var render = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, result = render });
            }

            try
            {
                // The form's Filter is mapped to the API's create command.
                var response = await apiContext.MailFilters.CreateAsync(mapper.Map<CreateMailFilterCommand>(model.Filter));
                
                if (!response.IsSuccess)
                {
                    // The failed response goes to the base helper before the form is re-rendered,
                    // so the view is built after the helper has run.
                    await ApplyModelErrorsAndNotiffyUserAsync(response);
                    var render = await this.RenderViewAsync("Create", model, true);
                    return Json(new { success = false, result = render });
                }

                // The client receives the id the API assigned to the new filter.
                return Json(new { success = true, id = response.Content.Id });
            }
            catch (Exception ex)
            {
                // An exception becomes a form-level error under the empty key and shows in the
                // re-rendered form, not as a server error page.
                ModelState.AddModelError("", ex.Message);
                var render = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, result = render });
            }
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditMailFilters)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // Loads the filter by id and maps the result into the form's Filter before the choices
            // are filled.
            MailFilterFormVM mailFiltersFormVM = new MailFilterFormVM()
            {
                Filter = mapper.Map<MailFilterVM>(await apiContext.MailFilters.GetAsync(id))
            };

            mailFiltersFormVM.Initialize(localizer);

            return PartialView("Edit", mailFiltersFormVM);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditMailFilters)]
        public async Task<IActionResult> Edit(MailFilterFormVM model)
        {
            model.Initialize(localizer);

            if (!ModelState.IsValid)
            {
                var render = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, result = render });
            }

            try
            {
                // The id comes from the posted Filter, not the route, so the Edit form has to
                // carry it.
                var response = await apiContext.MailFilters.UpdateAsync(mapper.Map<UpdateMailFilterCommand>(model.Filter), model.Filter.Id);

                if (!response.IsSuccess)
                {
                    await ApplyModelErrorsAndNotiffyUserAsync(response);
                    var render = await this.RenderViewAsync("Edit", model, true);
                    return Json(new { success = false, result = render });
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var render = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, result = render });
            }

            
            // Reached only when the update succeeds. No id is sent back, because the client
            // already has it.
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveMailFilters)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.MailFilters.RemoveAsync(id);

            // Only 204 NoContent counts as a removal. Any other status sends the first API message
            // to the current user and returns 400.
            if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
            {
                await NotifyUser(User.GetId().ToString(), response.Metadata.Messages[0].Message);
                return BadRequest();
            }

            return NoContent();
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddMailFilters)]
        public async Task<IActionResult> AddAddressFilter(string address)
        {
            try
            {
                // Quick-add path: the given string is stored as an address filter without the form
                // or model validation.
                var response = await apiContext.MailFilters.CreateAsync(new CreateMailFilterCommand()
                {
                    Entry = address,
                    FilterType = MailFilterType.AddressFilter
                });

                if (!response.IsSuccess)
                {
                    // On failure the client only gets success=false; the details go through the
                    // notification helper.
                    await NotiffyClientAsync(response, true);
                    return Json(new { success = false });
                }

                await Notify(localizer["Filter has been added"].Value);
                return Json(new { success = true });
            }
            catch (Exception ex)
            {
                // The message is recorded in ModelState, but only success=false reaches the
                // client.
                ModelState.AddModelError("", ex.Message);
                return Json(new { success = false });
            }
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddMailFilters)]
        public async Task<IActionResult> AddDomainFilter(string address)
        {
            try
            {
                // Same flow as AddAddressFilter, except the string is stored as a domain filter.
                var response = await apiContext.MailFilters.CreateAsync(new CreateMailFilterCommand()
                {
                    Entry = address,
                    FilterType = MailFilterType.DomainFilter
                });

                if (!response.IsSuccess)
                {
                    await NotiffyClientAsync(response, true);
                    return Json(new { success = false });
                }

                await Notify(localizer["Filter has been added"].Value);
                return Json(new { success = true });
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return Json(new { success = false });
            }
        }
    }
}
