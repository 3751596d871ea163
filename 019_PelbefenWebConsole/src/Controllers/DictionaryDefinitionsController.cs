/*
 * Serves the console's dictionary-definition screens and value lookups. It renders the list,
 * create and edit views, sends create, update and remove commands to the API through the inherited
 * apiContext, and returns dictionary values as JSON for dropdowns, grids and lists. The injected
 * mapper converts between API DTOs and view models in both directions, so its profiles decide
 * which fields reach the API. The Create and Edit posts answer with JSON holding either
 * success=true or the re-rendered form with its errors. The three value lookups build a query,
 * fetch, translate each value and sort.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;
using Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// apiContext, mapper and Notify are not declared here; the constructor hands the first two,
    /// with the notification service, to BaseHorizonController, and the actions use its members.
    /// </summary>
    public class DictionaryDefinitionsController : BaseHorizonController
    {
        /// <summary>
        /// Used only by the value lookups, which pass every value's display text through Translate
        /// before sorting.
        /// </summary>
        private readonly TranslationService translationService;
        /// <summary>
        /// Used only by Remove, to localize the warning shown when a system dictionary cannot be
        /// removed.
        /// </summary>
        private readonly Microsoft.Extensions.Localization.IStringLocalizer<DictionaryDefinitionsController> localizer;
        public DictionaryDefinitionsController
        (ApiContext apiContext
        , TranslationService translationService
        , NotificationService notificationService
        , IMapper mapper
        , Microsoft.Extensions.Localization.IStringLocalizer<DictionaryDefinitionsController> localizer)
        : base(apiContext, notificationService, mapper)
        {
            this.translationService = translationService;
            this.localizer = localizer;
        }

        /// <summary>
        /// List of all dictionary definitions
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewDictionaryDefinitionsList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            DictionaryDefinitionGridVM model = new DictionaryDefinitionGridVM();

            // The empty grid model and the optional viewDefinitionId are passed unchanged to the
            // base class's GridResult, which builds the response.
            return GridResult(model, viewDefinitionId);
        }

        /// <summary>
        /// All dictionaryDefinitions with values
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>

        [MarkedAsNotSecured("Data can be accessed anonymously via /Values endpoint", riskLevel: SecurityRisk.High)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {

            // WithValues makes each definition carry its values, and every definition is fetched
            // at once; paging and filtering happen later, in memory.
            var result = await apiContext.DictionaryDefinitions.WithValues().GetAllAsync();

            var definitions = mapper.Map<List<DictionaryDefinitionVM>>(result);

            // Sort values alphabetically for each definition
            foreach (var definition in definitions)
            {
                // Skipping null value lists keeps definitions without values from throwing during
                // the sort.
                if (definition.Values != null)
                {
                    // This orders only the values inside each definition, using the default
                    // culture-aware string comparison. The order of the definitions themselves
                    // comes from the grid request at the return.
                    definition.Values = definition.Values.OrderBy(x => x.Value).ToList();
                }
            }

            // ToDataSourceResult applies the grid request's paging, sorting and filtering to the
            // whole mapped list in memory and wraps it in the result shape the Kendo grid reads.
            return Json(definitions.ToDataSourceResult(request));
        }

        /// <summary>
        /// Create new dictionaryDefinition
        /// </summary>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.PossibilityToAddDictionaryDefinitions)]
        public IActionResult Create()
        {
            var model = new DictionaryDefinitionVM();
            // Returns the blank form as a partial view so it can be loaded into the page without a
            // full reload.
            return PartialView("Create", model);
        }

        /// <summary>
        /// Create new dictionaryDefinition, submit data
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddDictionaryDefinitions)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<ActionResult> Create(DictionaryDefinitionVM dictionary)
        {

            // Any entry whose key contains ParentId is forced to Valid, at any nesting depth such
            // as Values[2].ParentId, so a parent-id failure alone does not make ModelState.IsValid
            // false below.
            foreach (var entry in ModelState)
            {
                if (entry.Key.Contains("ParentId"))
                {
                    entry.Value.ValidationState = Microsoft.AspNetCore.Mvc.ModelBinding.ModelValidationState.Valid;
                }
            }

            //Skip fields required by Command DTO but not needed here
            ModelState.Where(x => x.Key.StartsWith("Values") && x.Key.Contains("SystemValueCode")).ToList().ForEach(x => ModelState.Remove(x.Key));

            // On failure the Create form is rendered again with the posted data. Its HTML goes
            // back in the errors field, and the client shows it in place of the form.
            if (!ModelState.IsValid)
            {

                string bodeRazorView = await this.RenderViewAsync("Create", dictionary, true);
                return Json(new { success = false, errors = bodeRazorView });
            }

            try
            {
                // The view model is mapped to the create command, so fields missing from the
                // mapping never reach the API.
                var response = await apiContext.DictionaryDefinitions.CreateAsync(mapper.Map<CreateDictionaryDefinitionCommand>(dictionary));
                if (!response.IsSuccess)
                {
                    // Awaited before rendering, so any model errors it applies appear in the
                    // returned form HTML.
                    await ApplyModelErrorsAndNotiffyUserAsync(response);
                    string bodeRazorView = await this.RenderViewAsync("Create", dictionary, true);
                    return Json(new { success = false, errors = bodeRazorView });
                }

            }
            catch (Exception ex)
            {
                // An exception becomes a form-level error under the empty key, showing its message
                // to the user instead of failing the request.
                ModelState.AddModelError("", ex.Message);
                string bodeRazorView = await this.RenderViewAsync("Create", dictionary, true);
                return Json(new { success = false, errors = bodeRazorView });
            }

            // Reached only when the API reported success and nothing threw.
            return Json(new { success = true });

        }
        /// <summary>
        /// Edit dictionaryDefinition
        /// </summary>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.PossibilityToEditDictionaryDefinitions)]
        public async Task<ActionResult> Edit(Guid id)
        {
            DictionaryDefinitionVM? content = default;
            // Loads the same include set, values plus eligible user conditional groups, as
            // DictionaryDefinitionGrid and DictionaryDefinitionTree, so the edit form sees the
            // same data as those views.
            var result = await apiContext.DictionaryDefinitions.WithValues().WithValuesEligibleUserConditionalGroups().GetAsync(id);
            content = mapper.Map<DictionaryDefinitionVM>(result);

            return PartialView("Edit", content);
        }

        /// <summary>
        /// SubmitEdit dictionaryDefinition
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditDictionaryDefinitions)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 400000000, ValueLengthLimit = 400000000, ValueCountLimit = 100000)]
        public async Task<IActionResult> Edit(DictionaryDefinitionVM dictionary)
        {
            foreach (var entry in ModelState)
            {
                if (entry.Key.Contains("ParentId"))
                {
                    entry.Value.ValidationState = Microsoft.AspNetCore.Mvc.ModelBinding.ModelValidationState.Valid;
                }
            }

            //Skip fields required by Command DTO but not needed here
            ModelState.Where(x => x.Key.StartsWith("Values") && x.Key.Contains("SystemValueCode")).ToList().ForEach(x => ModelState.Remove(x.Key));

            // Unlike Create, Edit runs validation over the whole bound model again, after the
            // ParentId and SystemValueCode adjustments above.
            TryValidateModel(dictionary);

            if (!ModelState.IsValid)
            {
                // Collect all distinct error messages
                var allErrors = ModelState
                    .Where(x => x.Value.Errors.Any())
                    .SelectMany(x => x.Value.Errors)
                    .Select(x => x.ErrorMessage)
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Distinct()
                    .ToList();
                
                // Drops messages that mention both ParentId and null. For example, "Name is
                // required" reported twice and "Code too long" leave, after Distinct, the single
                // summary "Name is required; Code too long".
                allErrors.RemoveAll(e => e.Contains("ParentId") && e.Contains("null"));
                
                // If other errors remain, add them as a general error
                if (allErrors.Any())
                {
                    // The joined summary is added under the empty key, so it shows as one
                    // form-level message while the per-field errors stay in place.
                    ModelState.AddModelError(string.Empty, string.Join("; ", allErrors));
                }
                
                string bodeRazorView = await this.RenderViewAsync("Edit", dictionary, true);
                return Json(new { success = false, errors = bodeRazorView });
            }

            try
            {
                // Id is nullable. If it is missing, .Value throws InvalidOperationException inside
                // this try, and the catch turns it into a form error.
                var response = await apiContext.DictionaryDefinitions.UpdateAsync(mapper.Map<UpdateDictionaryDefinitionCommand>(dictionary), dictionary.Id.Value);
                if (!response.IsSuccess)
                {
                    await ApplyModelErrorsAndNotiffyUserAsync(response);
                    string bodeRazorView = await this.RenderViewAsync("Edit", dictionary, true);
                    return Json(new { success = false, errors = bodeRazorView });
                }
            }
            catch (Exception ex)
            {
                // As in Create, the exception message becomes a form-level error and the Edit form
                // is returned with it.
                ModelState.AddModelError("", ex.Message);
                string bodeRazorView = await this.RenderViewAsync("Edit", dictionary, true);
                return Json(new { success = false, errors = bodeRazorView });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveDictionaryDefinitions)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var dictionary = await apiContext.DictionaryDefinitions.GetAsync(id);
            // Definitions with a SystemDictionaryCode are refused with a warning and 400 before
            // any remove call. A null lookup result passes this check and goes on to RemoveAsync.
            if (dictionary?.SystemDictionaryCode != null)
            {
                await Notify(localizer["Cannot remove system dictionary definition"], ResultMessageLevel.Warning);
                return BadRequest();
            }

            var result = await apiContext.DictionaryDefinitions.RemoveAsync(id);
            // The remove result is read as an HTTP status code. Only 204 counts as success, and
            // every other code, including 200, yields 400.
            if ((HttpStatusCode)result == HttpStatusCode.NoContent)
            {
                return NoContent();
            }

            return BadRequest();
        }

        /// <summary>
        /// Get value of the dictionary by dictionary key (used in AutoComplete components)
        /// </summary>
        /// <param name="dictionaryDefinitionId">id of the dictionary for which the values should be fetched.</param>
        /// <param name="forSelection">if used on the select: true, on modal: false (spelled words: true, alphabetical: false)</param>
        /// <param name="selectedValueId">If it will be called on the modal, we will select the right value if this field is provided.</param>
        /// <param name="tenantId">TenantID which dictionary should be fetched</param>
        /// <returns></returns>
        [AllowAnonymous]
        [MarkedAsNotSecured("This action is not secured.", riskLevel: SecurityRisk.Medium)]
        public async Task<IActionResult> Values(Guid? dictionaryDefinitionId, bool forSelection = false, Guid? selectedValueId = null, List<Guid>? selectedValueIds = null, List<string>? selectedValues = null, string? selectedValue = null, Guid? tenantId = null)
        {
            // Without a definition id there is nothing to look up, so the request is rejected
            // before any API call.
            if (dictionaryDefinitionId == null)
            {
                return BadRequest();
            }

            var result = default(DictionaryDefinitionDto);
            var dictionaryQuery = new GetDictionaryDefinitionQuery { Id = dictionaryDefinitionId.Value, ForSelection = forSelection };
            // The tenant comes from the signed-in user's GetDralaDexId first, then the tenantId
            // argument, then Guid.Empty. A signed-in user with tenant A who passes tenantId B gets
            // A's dictionary.
            dictionaryQuery.TenantId = User.GetDralaDexId() ?? tenantId ?? default;
            dictionaryQuery.SelectedValueId = selectedValueId;
            dictionaryQuery.SelectedValueIds = selectedValueIds;
            dictionaryQuery.SelectedValue = selectedValue;
            dictionaryQuery.SelectedValues = selectedValues;


            // Only the forSelection path sends the selected-value parameters, through the
            // anonymous API call. The cached path looks up by id and tenant alone, so those
            // parameters do not affect its result.
            if (forSelection)
            {
                var dictionaryDefinitionResponse = await apiContext.DictionaryDefinitions.WithValues().GetAnonymousAsync(dictionaryQuery);
                // The response's Content holds the definition DTO whose Values are mapped below.
                result = dictionaryDefinitionResponse.Content;
            }
            else
            {
                result = await apiContext.CachedDictionaryDefinitions.GetAsync(dictionaryQuery.Id, dictionaryQuery.TenantId);
            }

            var resultMapped = mapper.Map<List<DictionaryValueVM>>(result.Values);

            foreach (DictionaryValueVM x in resultMapped)
            {
                // Each value is translated with its own awaited call, one after another, so the
                // sort below compares translated text.
                x.Value = await this.translationService.Translate(x.Value);
            }
            // Orders by OrderIndex, then by translated text. Values (1,"Zeta"), (1,"Alpha") and
            // (0,"Omega") come out as Omega, Alpha, Zeta.
            resultMapped = resultMapped.OrderBy(x => x.OrderIndex).ThenBy(x => x.Value).ToList();

            return Json(resultMapped);
        }

        /// <summary>
        /// Get value of the dictionary by dictionary key (used in autocomplete components)
        /// </summary>
        /// <param name="dictionaryDefinitionId">key of the dictionary for which the values should be fetched.</param>
        /// <param name="tenantId">TenantID which dictionary should be fetched</param>
        /// <returns></returns>
        [AllowAnonymous]
        [MarkedAsNotSecured("This action is not secured.", riskLevel: SecurityRisk.Medium)]
        public async Task<IActionResult> ValuesForGrid([DataSourceRequest] DataSourceRequest request, Guid dictionaryDefinitionId, bool forSelection = false, Guid? selectedValueId = null, List<Guid>? selectedValueIds = null, List<string>? selectedValues = null, string? selectedValue = null, Guid? tenantId = null)
        {


            // dictionaryDefinitionId is not nullable here, so a missing argument binds to
            // Guid.Empty instead of returning 400 as Values does.
            var query = new GetDictionaryValuesForGridQuery() { DictionaryDefinitionId = dictionaryDefinitionId };
            query.TenantId = User.GetDralaDexId() ?? tenantId ?? default;
            query.ForSelection = forSelection;
            query.SelectedValueId = selectedValueId;
            query.SelectedValueIds = selectedValueIds;
            query.SelectedValue = selectedValue;
            query.SelectedValues = selectedValues;

            // Both the current HTTP request and the Kendo DataSourceRequest are passed to the API
            // client together with the query.
            var result = await apiContext.DictionaryValues.GetDictionaryValuesForGrid(Request, request, query);

            var resultMapped = mapper.Map<List<DictionaryValueVM>>(result.Content);

            foreach (DictionaryValueVM x in resultMapped)
            {
                x.Value = await this.translationService.Translate(x.Value);
            }
            // The same OrderIndex-then-text ordering as Values, applied to the translated page.
            resultMapped = resultMapped.OrderBy(x => x.OrderIndex).ThenBy(x => x.Value).ToList();

            // ToDataSourceResult applies the Kendo request again to this already fetched list in
            // memory and wraps it in the result shape the grid reads.
            var localItems = resultMapped.ToDataSourceResult(request);
            return Json(localItems);
        }

        /// <summary>
        /// Get value of the dictionary by dictionary key (used in kendo components)
        /// </summary>
        /// <param name="dictionaryDefinitionId">key of the dictionary for which the values should be fetched.</param>
        /// <param name="tenantId">TenantID which dictionary should be fetched</param>
        /// <returns></returns>
        [AllowAnonymous]
        [MarkedAsNotSecured("This action is not secured.", riskLevel: SecurityRisk.Medium)]
        public async Task<IActionResult> ValuesForList([DataSourceRequest] DataSourceRequest request, Guid dictionaryDefinitionId, bool forSelection = false, Guid? selectedValueId = null, List<Guid>? selectedValueIds = null, List<string>? selectedValues = null, string? selectedValue = null, Guid? tenantId = null, string? dataFilter = null, string? text = null)
        {
            // A null binding is replaced by an empty request, so the filter handling below can
            // read and assign Filters.
            request ??= new DataSourceRequest();
            if (!string.IsNullOrWhiteSpace(dataFilter))
            {
                // A non-blank dataFilter replaces any filters bound from the request. If the
                // factory returns null, the filters become an empty list, so no filter is sent.
                request.Filters = new Pelbefen.Utilities.Kendos.KendoFilterFactory(null).Build(dataFilter) ?? new List<Kendo.Mvc.IFilterDescriptor>();
            }

            // Only the first filter descriptor is turned into its URL form and sent. With no
            // filters, filter is null.
            var filter = request.Filters?.FirstOrDefault()?.ToUrl();

            var query = new GetDictionaryValuesForGridQuery() { DictionaryDefinitionId = dictionaryDefinitionId };
            query.TenantId = User.GetDralaDexId() ?? tenantId ?? default;
            query.ForSelection = forSelection;
            query.SelectedValueId = selectedValueId;
            query.SelectedValueIds = selectedValueIds;
            query.SelectedValue = selectedValue;
            query.SelectedValues = selectedValues;
            // Text is set only in this lookup; ValuesForGrid leaves it unset.
            query.Text = text;

            var result = await apiContext.DictionaryValues.GetDictionaryValuesForGrid(query, filter);

            var resultMapped = mapper.Map<List<DictionaryValueVM>>(result.Content);

            foreach (DictionaryValueVM x in resultMapped)
            {
                x.Value = await this.translationService.Translate(x.Value);
            }
            resultMapped = resultMapped.OrderBy(x => x.OrderIndex).ThenBy(x => x.Value).ToList();

            // Returns a plain JSON array rather than a DataSourceResult, so the caller gets no
            // total or paging wrapper.
            return Json(resultMapped);
        }

        /// <summary>
        /// Gets the DictionaryDefinition grid view.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> DictionaryDefinitionGrid(Guid? id)
        {
            var result = new DictionaryDefinitionVM();

            // With no id the partial renders an empty model. With an id it loads values and
            // eligible user conditional groups, as Edit does.
            if (id.HasValue)
            {
                var response = await apiContext.DictionaryDefinitions.WithValues().WithValuesEligibleUserConditionalGroups().GetAsync(id.Value);
                result = mapper.Map<DictionaryDefinitionVM>(response);
            }

            return PartialView("~/Views/Partial/DictionaryDefinitions/DictionaryDefinitionGridView.cshtml", result);
        }

        /// <summary>
        /// Gets the DictionaryDefinition tree view.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> DictionaryDefinitionTree(Guid? id)
        {
            // Same loading rule as DictionaryDefinitionGrid; only the partial view it renders
            // differs.
            var result = new DictionaryDefinitionVM();

            if (id.HasValue)
            {
                var response = await apiContext.DictionaryDefinitions.WithValues().WithValuesEligibleUserConditionalGroups().GetAsync(id.Value);
                result = mapper.Map<DictionaryDefinitionVM>(response);
            }

            return PartialView("~/Views/Partial/DictionaryDefinitions/DictionaryDefinitionTreeView.cshtml", result);
        }
    }

}
