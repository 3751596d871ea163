/*
 * Serves the partial views and JSON endpoints used to list, create, edit, remove, reset and import
 * UI view definitions, relaying each operation to apiContext.UserUIViewDefinitions. The form posts
 * (Edit, Create, ImportMultiple) share one pattern: validate, map the posted view model to an API
 * command, call the API, then answer with JSON whose isValid flag tells the client whether to
 * close the dialog or swap in the returned HTML. On a failed post that HTML is the same form
 * re-rendered with ModelState errors. Edit and Create also rebuild the data-filter and
 * configuration DTO lists by hand after mapping, so those lists come from the posted view model
 * and not from the mapper. The Import and Select posts call no API and only echo the user's
 * selection back to the client.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using NCalc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.HelpDesk.IssueView;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace Pelbefen.Web.Console.Controllers
{
    public class UIViewDefinitionsController : BaseHorizonController
    {
        /// <summary>
        /// Injected localizer used for the user-facing messages in notifications and form-level
        /// errors.
        /// </summary>
        private IStringLocalizer<UIViewDefinitionsController> _localizer;
        public UIViewDefinitionsController(ApiContext apiContext, NotificationService notifficationService, IStringLocalizer<UIViewDefinitionsController> localizer, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            _localizer = localizer;
        }

        public ActionResult Toolbar(ViewDefinitionToolbarVM model)
        {
            return PartialView(model);
        }



        /// <summary>
        /// Returns every definition, mapped through AutoMapper, then paged, sorted and filtered by
        /// Kendo according to the grid request.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var dtos = await apiContext.UserUIViewDefinitions.GetAllAsync();

            var listvm = mapper.Map<List<UIViewDefinitionVM>>(dtos);

            return Json(listvm.ToDataSourceResult(request));
        }

        /// <summary>
        /// With forList true the whole sequence is returned as a plain JSON array, ignoring paging;
        /// otherwise it is shaped as a Kendo DataSourceResult for a grid.
        /// </summary>
        public async Task<JsonResult> AllForViewCode([DataSourceRequest] DataSourceRequest request, string viewCode, bool forList)
        {
            var dtos = await apiContext.UserUIViewDefinitions.GetByKeyAsync(viewCode);

            var vm = dtos.Select(x => UIViewDefinitionVM.FromDto(x));

            if (forList)
            {
                return Json(vm);
            }

            return Json(vm.ToDataSourceResult(request));
        }


        public async Task<JsonResult> AllTemplates([DataSourceRequest] DataSourceRequest request)
        {
            var dtos = await apiContext.UserUIViewDefinitions.GetAllTemplates();


            // Sorting happens before filtering, which only keeps templates for four view codes,
            // compared in lower case, so a code of "GridIssues" matches "gridissues".
            var vm = dtos.Select(x => UIViewDefinitionVM.FromDto(x)).OrderBy(x => x.ViewCode).ThenBy(x => x.Name).Where(x => x.ViewCode.ToLower() == "gridissues" || x.ViewCode.ToLower() == "griddocuments" || x.ViewCode.ToLower() == "gridassets" || x.ViewCode.ToLower() == "gridconfigurationitems").ToList();

            return Json(vm.ToDataSourceResult(request));
        }

        public async Task<ActionResult> Edit(Guid id)
        {
            // Data filters and user conditional groups are requested along with the definition so
            // the edit form can show them.
            var dto = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithViewDefinitionUserConditionalGroups().GetAsync(id);

            var vm =UIViewDefinitionVM.FromDto(dto);

            return PartialView("Edit", new UIViewDefinitionFormVM() { UIViewDefinition = vm });
        }

        /// <summary>
        /// Replaces the filter text of a definition that has exactly one data filter and saves it;
        /// with zero or several filters nothing is updated and a not-succeeded JSON result is
        /// returned.
        /// </summary>
        public  async Task<IActionResult> EditAdvancedFilter(Guid id, [FromForm(Name = "filterStr")] string filterStr)
        {
            var dto = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().GetAsync(id);

            var viewDefinition = UIViewDefinitionVM.FromDto(dto);

            if (viewDefinition.DataFilters?.Count == 1)
            {
                var dataFilter = viewDefinition.DataFilters.First();

                // The posted text is HTML-decoded before storing, so an encoded value such as
                // "&lt;" is saved as "<".
                dataFilter.Filters = HttpUtility.HtmlDecode(filterStr);

                var updateCommand = mapper.Map<UpdateUIViewDefinitionCommand>(viewDefinition);

                // The filter DTO list is rebuilt from the view model so each Value comes from
                // GetFilterString and carries the definition id, or Guid.Empty when the id is
                // null.
                updateCommand.UIViewDataFilters = viewDefinition.DataFilters.ConvertAll(d => new DTO.Settings.UIViewDataFilter.UIViewDataFilterDto()
                {
                    Id = d.Id,
                    Key = d.Key,
                    Value = d.GetFilterString(),
                    UIViewDefinitionId = viewDefinition.Id.GetValueOrDefault(),
                });

                // Configurations are only replaced when the view model has some; otherwise the
                // command keeps what the mapper put there.
                if (viewDefinition.UIConfigurations?.Any() == true)
                {
                    updateCommand.UIConfigurations = viewDefinition.UIConfigurations.ConvertAll(d => new DTO.Settings.UIConfiguration.UIConfigurationDto()
                    {
                        Id = d.Id,
                        Key = d.Key,
                        Value = d.Value,
                        UIViewDefinitionId = viewDefinition.Id.GetValueOrDefault()
                    });
                }

                var result = await apiContext.UserUIViewDefinitions.UpdateAsync(updateCommand, viewDefinition.Id.Value);

                if (result.IsSuccess) return JsonSucced();
            }

            return JsonNotSucced();
        }

        /// <summary>
        /// DisableRequestSizeLimit lifts the overall body cap, while the form limits allow values
        /// and multipart bodies up to 40,000,000 bytes and up to 10,000 form values, since a view
        /// definition can carry large filter strings.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Edit(UIViewDefinitionFormVM model)
        {
            // Each data filter is validated on its own with a "DataFilters[i]." prefix so its
            // errors land under that item's keys; the loop runs before the IsValid check, so one
            // bad filter fails the whole post.
            if (model.UIViewDefinition.DataFilters != null)
            {
                for (int i = 0; i < model.UIViewDefinition.DataFilters.Count; i++)
                {
                    this.TryValidateModel(model.UIViewDefinition.DataFilters[i], $"DataFilters[{i}].");
                }
            }

            if (!ModelState.IsValid)
            {

                // The invalid form is rendered to an HTML string and returned inside JSON so the
                // client can replace the dialog content.
                var compiled = await this.RenderViewAsync("Edit", model, true);

                return Json(new { isValid = false, html = compiled });
            }



            try
            {
                // IsUser is set as the opposite of IsAgent before mapping so the command receives
                // a consistent pair of flags.
                model.UIViewDefinition.IsUser = !model.UIViewDefinition.IsAgent;

                var dto = mapper.Map<UpdateUIViewDefinitionCommand>(model.UIViewDefinition);

                // A post with no filters sends an empty filter list.
                dto.UIViewDataFilters = model.UIViewDefinition.DataFilters?.ConvertAll(d => new DTO.Settings.UIViewDataFilter.UIViewDataFilterDto()
                {
                    Id = d.Id,
                    Key = d.Key,
                    Value = d.GetFilterString(),
                    UIViewDefinitionId = model.UIViewDefinition.Id.GetValueOrDefault()
                }) ?? new List<DTO.Settings.UIViewDataFilter.UIViewDataFilterDto>();

                // As in EditAdvancedFilter, an empty or null configuration list leaves the mapped
                // command's configurations unchanged.
                if (model.UIViewDefinition.UIConfigurations?.Any() == true)
                {
                    dto.UIConfigurations = model.UIViewDefinition.UIConfigurations.ConvertAll(d => new DTO.Settings.UIConfiguration.UIConfigurationDto()
                    {
                        Id = d.Id,
                        Key = d.Key,
                        Value = d.Value,
                        UIViewDefinitionId = model.UIViewDefinition.Id.GetValueOrDefault()
                    });
                }

                // A non-success update result is reported as a form-level error.
                var result = await apiContext.UserUIViewDefinitions.UpdateAsync(dto, model.UIViewDefinition.Id.Value);

                // A non-success result re-renders the form with a localized error instead of
                // returning isValid true.
                if (!result.IsSuccess)
                {
                    ModelState.AddModelError("", _localizer["The view could not be updated."].Value);

                    var compiledFailure = await this.RenderViewAsync("Edit", model, true);

                    return Json(new { isValid = false, html = compiledFailure });
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while mapping or calling the API becomes a form-level error
                // showing the exception message.
                ModelState.AddModelError("", ex.Message);

                var compiled = await this.RenderViewAsync("Edit", model, true);

                return Json(new { isValid = false, html = compiled });
            }

            return Json(new { isValid = true });
        }

        /// <summary>
        /// Builds a blank definition for the view code and type through the factory; defaultCode,
        /// when given, is stored as the definition's DefaultCode.
        /// </summary>
        public ActionResult Create(string viewCode, Shared.UIViewType viewType, Guid? defaultCode = null)
        {
            var udf = UIViewDefinitionVMFactory.CreateForViewCode(viewCode, viewType);
            udf.DefaultCode = defaultCode;
            return PartialView("Create", new UIViewDefinitionFormVM() { UIViewDefinition = udf });
        }

        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Create(UIViewDefinitionFormVM model)
        {

            if (model.UIViewDefinition.DataFilters != null)
            {
                for (int i = 0; i < model.UIViewDefinition.DataFilters.Count; i++)
                {
                    this.TryValidateModel(model.UIViewDefinition.DataFilters[i], $"DataFilters[{i}].");
                }
            }

            if (!ModelState.IsValid)
            {

                var compiled = await this.RenderViewAsync("Create", model, true);

                return Json(new { isValid = false, html = compiled });
            }



            try
            {
                model.UIViewDefinition.IsUser = !model.UIViewDefinition.IsAgent;

                var dto = mapper.Map<CreateUIViewDefinitionCommand>(model.UIViewDefinition);

                // Filter DTOs here have no UIViewDefinitionId, since the definition is only being
                // created.
                dto.UIViewDataFilters = model.UIViewDefinition.DataFilters.ConvertAll(d => new DTO.Settings.UIViewDataFilter.UIViewDataFilterDto()
                {
                    Id = d.Id,
                    Key = d.Key,
                    Value = d.GetFilterString()
                });

                // The selected conditional group ids are copied into a new list on the command.
                dto.UserConditionalGroupIds = model.UIViewDefinition.UserConditionalGroupIds.ToList();

                // The create result is not inspected; only an exception turns the post into a
                // failure.
                await apiContext.UserUIViewDefinitions.CreateAsync(dto);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);

                var compiled = await this.RenderViewAsync("Create", model, true);

                return Json(new { isValid = false, html = compiled });
            }

            return Json(new { isValid = true });
        }

        /// <summary>
        /// Maps the API status to a client response in three cases: Conflict yields an info notice
        /// and a success JSON, any status other than NoContent yields a notice and 400, and
        /// NoContent passes through as 204.
        /// </summary>
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.UserUIViewDefinitions.RemoveAsync(id);

            //Conflict -> Be abel to restore it
            if (result.StatusCode == System.Net.HttpStatusCode.Conflict)
            {

                await Notify(_localizer["The view will be restored, please delete it's template before."].Value, ResultMessageLevel.Info);

                return Json(new { isSuccess = true });
            }
            if ((System.Net.HttpStatusCode)result != System.Net.HttpStatusCode.NoContent)
            {

                await Notify(_localizer["System view templates cannot be deleted"].Value, ResultMessageLevel.Info);


                return BadRequest();
            }

            return NoContent();
        }




        /// <summary>
        /// Loads a source definition with its filters, configurations and groups and renders only
        /// those parts as a form fragment, for copying into another definition's form.
        /// </summary>
        public async Task<IActionResult> ImportPartial(Guid viewDefinitionId)
        {
            var viewDefinition = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().WithViewDefinitionUserConditionalGroups().GetAsync(viewDefinitionId);

            // ConvertAll followed by Where drops any entries for which the FromDto factories
            // return null.
            var model = new UIViewDefinitionVM()
            {
                UserConditionalGroupIds = viewDefinition.ViewDefinitionUserConditionalGroups.Select(x => x.UserConditionalGroupId).ToList(),
                DataFilters = viewDefinition.UIViewDataFilters.ConvertAll(UIViewDataFilterVM.CreateFromDto).Where(x => x != null).ToList(),
                UIConfigurations = viewDefinition.UIConfigurations.ConvertAll(UIConfigurationVM.FromDto).Where(x => x != null).ToList()
            };

            // Clearing the ids means the copied filters and configurations do not carry the source
            // definition's record ids into the form they are imported into.
            foreach (var filter in model.DataFilters)
            {
                filter.Id = Guid.Empty;
            }
            foreach (var config in model.UIConfigurations)
            {
                config.Id = Guid.Empty;
            }

            return PartialView("~/Views/Partial/UIViewDefinitions/UIViewDefinitionFormDetailsView.cshtml", model);
        }

        /// <summary>
        /// Only an OK status counts as success; any other status returns 400 without a
        /// notification.
        /// </summary>
        public async Task<IActionResult> ResetViewForAll(Guid id)
        {
            var result = await apiContext.UserUIViewDefinitions.ResetViewForAll(id);

            if (result != System.Net.HttpStatusCode.OK)
            {
                return BadRequest();
            }

            await Notify(_localizer["Updated view for all user..."].Value, ResultMessageLevel.Info);

            return NoContent();
        }

        public async Task<JsonResult> GetAssetCITypeViewDefinition(String viewCode, Guid assetCiTypeId)
        {
            // Looks up definitions by view code and asset CI type id and returns the first, so no
            // match gives a JSON null.
            var uiViewDefinitions = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().GetByKeyAndDefaultCodeAsync(viewCode, assetCiTypeId);

            var uiViewDefinition = uiViewDefinitions.FirstOrDefault();
            
            return Json(uiViewDefinition);
        }

        /// <summary>
        /// Returns the raw DTO with filters and configurations rather than a view model.
        /// </summary>
        public async Task<JsonResult> GetViewDefinition(Guid id)
        {
            var dto = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().GetAsync(id);
            
            return Json(dto);
        }

        /// <summary>
        /// Needs the AccessToPreviewIssueViewList permission; both grid actions use the
        /// "GridBOViews" grid and differ only in the view code passed to GridResult.
        /// </summary>
        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewIssueViewList)]
        public Task<IActionResult> IssueViews(Guid? viewDefinitionId)
        {
            return GridResult(new IssueViewGridVM("GridBOViews", "GridIssues"), viewDefinitionId);
        }

        public Task<IActionResult> AssetViews(Guid? viewDefinitionId)
        {
            return GridResult(new IssueViewGridVM("GridBOViews", "GridAssets"), viewDefinitionId);
        }

        /// <summary>
        /// Opens the import dialog with a selection grid for the view code and both import options
        /// preselected.
        /// </summary>
        public async Task<IActionResult> Import(Guid? viewDefinitionId, string viewCode)
        {
            var gridModel = new UIViewDefinitionSelectionGridVM("SelectionGrid", viewCode);
            return PartialView(new ImportUIViewDefinitionVM
            {
                Grid = gridModel,
                ImportGridSettings = true,
                ImportViewSettings = true
            });
        }

        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Import(ImportUIViewDefinitionVM model)
        {
            if (!ModelState.IsValid)
            {
                var gridModel = new UIViewDefinitionSelectionGridVM("SelectionGrid", null);
                // An invalid model is answered by rendering the "Select" partial as a
                // not-succeeded result.
                return await JsonNotSucceedPartial("Select", model);
            }

            return Json(new
            {
                isValid = true,
                selectedIds = model.SelectedItems,
                ImportGridSettings = model.ImportGridSettings,
                ImportViewSettings = model.ImportViewSettings
            });
        }

        public async Task<IActionResult> Select(Guid? viewDefinitionId, string viewCode)
        {
            var gridModel = new UIViewDefinitionSelectionGridVM("SelectionGrid", viewCode);
            return PartialView(new Models.Common.SelectItemsFormVM
            {
                Grid = gridModel,
                ViewDefinitionId = viewDefinitionId
            });
        }

        [HttpPost]
        public async Task<IActionResult> Select(Models.Common.SelectItemsFormVM model)
        {
            if (!ModelState.IsValid)
            {
                var gridModel = new UIViewDefinitionSelectionGridVM("SelectionGrid", null);
                return await JsonNotSucceedPartial("Select", model);
            }

            return Json(new
            {
                isValid = true,
                selectedIds = model.SelectedItems
            });
        }

        /// <summary>
        /// Opens the multiple-import form for the given destination definitions, with grid and view
        /// settings both preselected.
        /// </summary>
        public async Task<ActionResult> ImportMultiple(List<Guid> destinationIds, string viewCode)
        {
            var model = new ImportMultipleUIViewDefinitioneFormVM()
            {
                DestinationUIViewDefinitionIds = destinationIds,
                ViewCode = viewCode,
                ImportGridSettings = true,
                ImportViewSettings = true
            };
            return PartialView("ImportMultiple", model);
        }

        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> ImportMultiple(ImportMultipleUIViewDefinitioneFormVM model)
        {
            if (!ModelState.IsValid)
            {
                var compiled = await this.RenderViewAsync("ImportMultiple", model, true);
                return Json(new { isValid = false, html = compiled });
            }

            try
            {
                // The whole form model is mapped to a single import command, and one API call
                // applies it to all destinations.
                var newModel = mapper.Map<ImportUIViewDefinitionCommand>(model);

                await apiContext.UserUIViewDefinitions.ImportMultiple(newModel);
            }
            catch (Exception ex)
            {
                // Exceptions are shown as a form-level error on the re-rendered ImportMultiple
                // form.
                ModelState.AddModelError("", ex.Message);
                var compiled = await this.RenderViewAsync("ImportMultiple", model, true);
                return Json(new { isValid = false, html = compiled });
            }

            return Json(new { isValid = true });
        }


    }
}
