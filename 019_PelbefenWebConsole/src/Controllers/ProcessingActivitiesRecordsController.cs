/*
 * Backs the processing activities record screens: a grid page and its Kendo data source, an
 * id-to-record lookup, create and edit forms, a selection dialog and removal. Records come from
 * the processing activities record API client and are mapped to ProcessingActivitiesRecordVM,
 * while form data is mapped to create or update commands. POST actions check ModelState, call the
 * API, merge its errors into ModelState and check again, then reply with JSON that signals success
 * or carries the re-rendered partial.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.ProcessingActivitiesRecord;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Queries;
using Pelbefen.Web.Console.Models.Settings;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The view permission applies to every action here; create, edit and remove also ask for the
    /// document management permission.
    /// </summary>
    [Authorize]
    [AuthorizePolice(PermissionCode.AccessToPreviewIssueViewList)]
    public class ProcessingActivitiesRecordsController : BaseHorizonController
    {

        public ProcessingActivitiesRecordsController(ApiContext apiContext,
            NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
        }

        /// <summary>
        /// Only an empty grid model and the optional view definition id are handed to GridResult;
        /// no record data is fetched here.
        /// </summary>
        public Task<IActionResult> Index(Guid? viewDefinitionId)
            => GridResult(new ProcessingActivitiesRecordGridVM(), viewDefinitionId);

        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The incoming HTTP request is passed to the client with the call, and the reply wraps
            // the records in Content.
            var contentHolder =
                await apiContext.ProcessingActivitiesRecordClient.GetAllAsync(Request);
            var items = mapper.Map<List<ProcessingActivitiesRecordVM>>(contentHolder.Content);
            // Kendo paging, sorting and filtering are applied to the mapped list in memory.
            var result = await items.ToList().ToDataSourceResultAsync(request);
            return Json(result);
        }

        public async Task<IActionResult> ValueMapper(Guid[] values)
        {
            // A null or empty id list returns an empty JSON array without calling the API.
            if (values == null || !values.Any()) return Json(new List<object>());

            // A single filter matches Id against every requested value and is turned into a query
            // string value; for two ids a and b, only records whose Id is a or b come back.
            var filterUrl = KendoFilterFactory.ToUrl(
                KendoFilterFactory.EqualToAnyOfValues(nameof(ProcessingActivitiesRecordDto.Id),
                    values));

            var grid = await apiContext.ProcessingActivitiesRecordClient.GetAllAsync(Request,
                new Dictionary<string, string> { { "filter", filterUrl } });

            // Returns the raw DTOs, not the view models that All maps to.
            return Json(grid.Content);
        }

        [AuthorizePolice(PermissionCode.FullAccessToManageDocument)]
        public IActionResult Create()
            => PartialView(new ProcessingActivitiesRecordVM());

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Create(ProcessingActivitiesRecordVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            try
            {
                var command =
                    mapper.Map<CreateProcessingActivitiesRecordCommand>(model);

                var response =
                    await apiContext.ProcessingActivitiesRecordClient.CreateAsync(command);

                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedCreatePartial(model);

                // Success includes the id of the created record, read from the API response.
                return Json(new { ok = true, id = response.Content.Id });
            }
            catch (Exception ex)
            {
                // Any exception from mapping, the API call or reading the reply becomes a
                // form-level error on the re-rendered create partial.
                ModelState.AddModelError(string.Empty, ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

        [AuthorizePolice(PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var dto = await apiContext.ProcessingActivitiesRecordClient.GetAsync(id);
            var vm = mapper.Map<ProcessingActivitiesRecordVM>(dto);
            return PartialView(vm);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Edit(ProcessingActivitiesRecordVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                var command =
                    mapper.Map<UpdateProcessingActivitiesRecordCommand>(model);

                // model.Id.Value throws when no Id was posted; inside the try, this ends as a form
                // error.
                var response =
                    await apiContext.ProcessingActivitiesRecordClient.UpdateAsync(command, model.Id.Value);

                // API errors land in ModelState, so the second validity check turns them into a
                // failed reply.
                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedEditPartial(model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return JsonSucced();
        }

        public async Task<IActionResult> Select(Guid? viewDefinitionId)
        {
            // When GetViewDefinition gives null, an empty UIViewDefinitionVM is used, so the grid
            // never carries a null view definition.
            var grid = new ProcessingActivitiesRecordSelectGridVM("SelectionGrid", false, false)
            {
                SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new UIViewDefinitionVM()
            };

            // ViewDefinitionId stays on the form so the POST action can rebuild the same grid if
            // validation fails.
            return PartialView(new SelectItemsFormVM
            {
                Grid = grid,
                ViewDefinitionId = viewDefinitionId
            });
        }

        [HttpPost]
        public async Task<IActionResult> Select(SelectItemsFormVM model)
        {
            // On failed validation, the grid is rebuilt from the posted ViewDefinitionId in the
            // same way as in the GET action.
            if (!ModelState.IsValid)
            {
                var grid = new ProcessingActivitiesRecordSelectGridVM("SelectionGrid", false, false)
                {
                    SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new UIViewDefinitionVM()
                };

                // The grid built above is attached to the model so the partial re-renders with it.
                model.Grid = grid;
                return await JsonNotSucceedPartial(nameof(Select), model);
            }

            // No API call is made; the chosen items are sent back as they were posted.
            return Json(new { ok = true, selected = model.SelectedItems });
        }

        [AuthorizePolice(PermissionCode.FullAccessToManageDocument)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var res = await apiContext.ProcessingActivitiesRecordClient.RemoveAsync(id);
            // Any status other than 204 No Content, including other success codes, yields 400 to
            // the caller.
            if (res != System.Net.HttpStatusCode.NoContent) return BadRequest();
            return NoContent();
        }
    }
}
