/*
 * Gives derived MVC controllers shared helpers: cloning business objects through an
 * ICloneApiClient, turning ApiResponse messages into ModelState errors and user notifications,
 * preparing grid reports with view definitions read and created through ApiContext, building JSON
 * replies (some carrying rendered partial HTML), exporting grid rows to an xlsx workbook page by
 * page, streaming files, and redirecting only to local URLs. ClonePostAction runs through
 * ApplyModelErrorsAndNotiffyUserAsync, which calls ApplyModelErrors and then NotiffyClientAsync.
 * GridResult runs InitializedGridReport and renders the result. The fields are set once in the
 * constructors; when the three-argument constructor is used, localizer stays null and ExportData's
 * metadata texts come out blank.
 */
using System.Collections;
using System.Dynamic;
using System.Net.Mime;
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Core.Export;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIViewDataFilter;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using System.Reflection;
using Telerik.Documents.Common.Model;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Pelbefen.Web.Console.Helpers
{
    /// <summary>
    /// Derived controllers pass their ApiContext, NotificationService and IMapper up; the
    /// four-argument constructor also stores an IStringLocalizer.
    /// </summary>
    public class BaseHorizonController : Controller
    {
        protected readonly ApiContext apiContext;
        /// <summary>
        /// Every notification sent from this class goes through this service, addressed by a user
        /// id string.
        /// </summary>
        private readonly NotificationService notifficationService;
        protected readonly IMapper mapper;
        /// <summary>
        /// Only ExportData reads this field. ApplyModelErrorsAndNotiffyUserAsync and
        /// ApplyModelErrors take their own localizer parameter of the same name, and that parameter
        /// hides this field inside them.
        /// </summary>
        protected readonly IStringLocalizer? localizer;

        public BaseHorizonController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
        {
            this.apiContext = apiContext;
            this.notifficationService = notifficationService;
            this.mapper = mapper;
        }

        /// <summary>
        /// Chains to the three-argument constructor so the shared fields are assigned before the
        /// localizer is added.
        /// </summary>
        public BaseHorizonController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer localizer) : this(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// Builds the clone form model with only the object type and id; CloneName is left for the
        /// user to fill in. A null viewName lets PartialView fall back to the action's own view
        /// name.
        /// </summary>
        protected IActionResult CloneGetAction(BusinessObjectType objectType, Guid id, string? viewName = null)
        {
            CloneBusinessObjectFormVM model = new CloneBusinessObjectFormVM()
            {
                ClonedObjectType = objectType,
                ClonedObjectId = id,
            };

            return PartialView(viewName, model);
        }

        /// <summary>
        /// An invalid form comes back as { Succeed = false, Html } with the form re-rendered, using
        /// "Clone" when no view name is given. A valid form is sent as a CloneCommand to the
        /// supplied client.
        /// </summary>
        protected virtual async Task<IActionResult> ClonePostAction(CloneBusinessObjectFormVM model, ICloneApiClient client, string? viewName = null)
        {
            if (ModelState.IsValid == false)
            {
                return await JsonNotSucceedPartial(viewName ?? "Clone", model);
            }

            CloneCommand command = new CloneCommand()
            {
                ClonedObjectType = model!.ClonedObjectType,
                ClonedObjectId = model.ClonedObjectId,
                CloneName = model.CloneName,
            };

            var result = await client.CloneAsync(command);
            // API messages are applied before the success check, so a rejected clone re-renders
            // the form with the API's field errors already in ModelState.
            await ApplyModelErrorsAndNotiffyUserAsync(result);

            if (result.IsSuccess == false)
            {
                return await JsonNotSucceedPartial(viewName ?? "Clone", model);
            }

            // A successful clone's content is the new object's Guid.
            return Json(new
            {
                Succeed = true,
                Id = result.Content!
            });
        }

        /// <summary>
        /// When a localizer is passed, each message text is replaced in place on the response, so
        /// both the ModelState errors and the notifications sent afterwards see the translated
        /// text. ApplyModelErrors is then called without a localizer, so each text is translated
        /// exactly once.
        /// </summary>
        protected async Task ApplyModelErrorsAndNotiffyUserAsync(ApiResponse apiResponse, IStringLocalizer localizer = null)
        {
            //translate all message on request

            if (localizer != null)
                if (apiResponse.Metadata?.Messages != null)
                    foreach (var item in apiResponse.Metadata.Messages)
                        if (item != null)
                        {
                            var translation = localizer.GetString(item.Message);
                            if (translation != null)
                                item.Message = translation;
                        }

            // A Forbidden reply sends an extra "Permission denied" notice to the current user, in
            // addition to the response's own messages.
            if (apiResponse.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                await notifficationService.NotifyUser(User.GetId().ToString(), new ResultMessage(ResultMessageLevel.Success, "", "Permission denied"));
            }
            //Danger zone prevent callig localizer within ApplyModelErrors
            ApplyModelErrors(apiResponse);
            await NotiffyClientAsync(apiResponse);
        }

        /// <summary>
        /// Each message is added to ModelState under its Field key; with a localizer, the text is
        /// looked up through the localizer's indexer. When the metadata or the message list is
        /// null, nothing is added.
        /// </summary>
        protected void ApplyModelErrors(ApiResponse apiResponse, IStringLocalizer localizer = null)
        {
            if (apiResponse.Metadata != null && apiResponse.Metadata.Messages != null)
            {
                foreach (var message in apiResponse.Metadata.Messages)
                {
                    if (localizer != null)
                    {
                        this.ModelState.AddModelError(message.Field, localizer[message.Message].Value);
                    }
                    else
                    {
                        this.ModelState.AddModelError(message.Field, message.Message);
                    }
                }
            }
        }

        /// <summary>
        /// By default only Success and Info messages are pushed to the current user; includeErrors
        /// pushes every level. Example: a response with one Info and one Error message sends one
        /// notification, or two when includeErrors is true.
        /// </summary>
        protected async Task NotiffyClientAsync(ApiResponse apiResponse, bool includeErrors = false)
        {
            var callerId = User.GetId().ToString();

            if (apiResponse.Metadata?.Messages != null)
            {
                foreach (var message in apiResponse.Metadata.Messages)
                {
                    if (includeErrors || (message.MessageLevel == ResultMessageLevel.Success || message.MessageLevel == ResultMessageLevel.Info))
                        await this.notifficationService.NotifyUser(callerId, message);
                }
            }
        }
        /// <summary>
        /// Returns null without calling the API when no id is given, and also when the API finds
        /// nothing. Otherwise the definition is loaded with its data filters and UI configurations
        /// and converted to a view model.
        /// </summary>
        protected async Task<UIViewDefinitionVM?> GetViewDefinition(Guid? viewDefinitionId)
        {
            if (!viewDefinitionId.HasValue)
            {
                return null;
            }

            var viewDefinitionDto = await apiContext!.UserUIViewDefinitions
                .WithUIViewDataFilters()
                .WithUIConfigurations()
                .GetAsync(viewDefinitionId.Value);

            if (viewDefinitionDto == null)
            {
                return null;
            }

            return UIViewDefinitionVM.FromDto(viewDefinitionDto);
        }
        /// <summary>
        /// Prepares a grid report for rendering. It makes sure a predefined default template exists
        /// for gridReport.Key (creating one if needed) and copies templates into customer-level
        /// views that are missing. It reloads the view list if anything was created, narrows that
        /// list for asset and CI grids, selects a view, and pushes the selected view's filters and
        /// pagination mode to the data source.
        /// </summary>
        protected async Task<T> InitializedGridReport<T>(T gridReport, Guid? viewDefinitionId = null, Guid? defaultCode = null, string perentGridKey = null) where T : IReport
        {
            // Holds every definition for the key, both user views and templates. The local
            // IsMissingCustomerView reads this variable at call time, so the reassignment further
            // down changes what it sees.
            var allReportViewsAndTemplates = await apiContext.UserUIViewDefinitions
                 .WithUIViewDataFilters()
                 .WithUIConfigurations().GetByKeyAsync(gridReport.Key);

            // Only the templates: the same query with defaultTemplate set.
            var allPredefined = await apiContext.UserUIViewDefinitions
                                     .WithUIViewDataFilters()
                                     .WithUIConfigurations().GetByKeyAsync(gridReport.Key, defaultTemplate: true);

            // MODEL VIEWS
            var hasPredefinedView = allPredefined.Any(x => x.UserIdentity == null);

            //CLIENT VIEWS
            if ((gridReport.Key == "GridConfigurationItems" || gridReport.Key == "GridDocuments" || gridReport.Key == "GridAssets") && !allPredefined.Any(Predicate))
            {
                // For the three asset, document and CI grid keys with no matching template among
                // allPredefined (see Predicate), the API is asked again with flags set from which
                // key it is. Only when that also yields no match is a new default template forced.
                var typePredefined = await apiContext.UserUIViewDefinitions
                    .WithUIViewDataFilters()
                    .WithUIConfigurations().GetByKeyAsync(gridReport.Key, true, gridReport.Key == "GridAssets", gridReport.Key == "GridDocuments", gridReport.Key == "GridConfigurationItems");

                if (!typePredefined.Any(Predicate))
                {
                    hasPredefinedView = false;
                }
            }

            // Records whether any view was created, so the full list is fetched again only once at
            // the end instead of after every create.
            var viewsChanged = false;

            if (!hasPredefinedView)
            {
                // Only when perentGridKey is given: loads that key's templates and returns the
                // first one with neither a UserIdentityId nor a DefaultCode. Otherwise it returns
                // null.
                async Task<UIViewDefinitionDto?> ProvidePerenOrDefaultTempleteView()
                {
                    //ASSET CLIENT SPECIFIC VIEW
                    if (perentGridKey != null)
                    {
                        var perenView = await apiContext!.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().GetByKeyAsync(perentGridKey, defaultTemplate: true);
                        return perenView.Where(x => (x.UserIdentityId == null) && (x.DefaultCode == null)).FirstOrDefault();

                    }

                    return null;
                }


                // The new template's audience follows the caller's role unless the key contains
                // "ReportGrid", in which case both flags are set. Example: an agent on
                // "GridAssets" gets IsUser false and IsAgent true; any caller on a key containing
                // "ReportGrid" gets both true. Its filters are the factory defaults for the key,
                // stored as filter strings.
                var createCommand = new CreateUIViewDefinitionCommand()
                {
                    IsDefault = true,
                    IsUserDefined = false,
                    IsPredefined = true,
                    Name = "Default",
                    ViewCode = gridReport.Key,
                    IsUser = !User.IsAgent() || gridReport.Key.Contains("ReportGrid"),
                    IsAgent = User.IsAgent() || gridReport.Key.Contains("ReportGrid"),
                    UIViewDataFilters = UIViewDataFilterVMFactory.CreateFiltersForViewCode(gridReport.Key).Select(c =>
                        new UIViewDataFilterDto()
                        {
                            Id = c.Id,
                            Key = c.Key,
                            Value = c.GetFilterString(),
                        }).ToList(),
                    UIConfigurations = new List<UIConfigurationDto>()
                };

                //Overwrite provided defaults for creation with perenView
                var perenTemp = await ProvidePerenOrDefaultTempleteView();
                // A parent template replaces the default filters and configurations. Each copied
                // entry gets a fresh Guid so the created records have ids of their own; this
                // changes the fetched DTO's lists in place.
                if (perenTemp != null)
                {
                    perenTemp.UIViewDataFilters.ForEach(x => { x.Id = Guid.NewGuid(); });
                    perenTemp.UIConfigurations.ForEach(x => { x.Id = Guid.NewGuid(); });

                    createCommand.UIViewDataFilters = perenTemp.UIViewDataFilters;
                    createCommand.UIConfigurations = perenTemp.UIConfigurations;
                }

                await apiContext!.UserUIViewDefinitions.CreateAsync(createCommand);
                // The templates are read again so the copy step below sees the template just
                // created.
                allPredefined = await apiContext!
                    .UserUIViewDefinitions
                    .WithUIViewDataFilters()
                    .WithUIConfigurations().GetByKeyAsync(gridReport.Key, defaultTemplate: true);
                viewsChanged = true;
            }

            //After views are added copy to customer level if no existing customer views
            if (allPredefined.Any(IsMissingCustomerView))
            {
                // A template counts as missing its customer view when no non-predefined,
                // user-owned definition in allReportViewsAndTemplates has the same DefaultCode.
                // That list is still the first load at this point.
                var views = allPredefined.Where(IsMissingCustomerView).ToList();
                //copy definitions from template to default
                foreach (var view in views)
                {
                    // Fresh ids again, so the customer copy does not share filter or configuration
                    // ids with its template.
                    view.UIViewDataFilters.ForEach(x => x.Id = Guid.NewGuid());
                    view.UIConfigurations.ForEach(x => x.Id = Guid.NewGuid());

                    // The copy is non-predefined and drops the case-sensitive text "template" from
                    // its name. Example: "Default template" becomes "Default " (with a trailing
                    // space), and "Default client template" becomes "Default client ".
                    var createCommand = new CreateUIViewDefinitionCommand()
                    {
                        IsDefault = view.IsDefault,
                        IsUserDefined = view.IsUserDefined,
                        IsPredefined = false,
                        DefaultCode = view.DefaultCode,
                        Name = view.Name.Replace("template", ""),
                        IsUser = view.IsUser,
                        IsAgent = view.IsAgent,
                        ViewCode = gridReport.Key,
                        UIViewDataFilters = view.UIViewDataFilters,
                        UIConfigurations = view.UIConfigurations,
                    };
                    await apiContext!.UserUIViewDefinitions.CreateAsync(createCommand);
                }
                viewsChanged = true;
            }

            if (viewsChanged)
            {
                // One reload covers both the template creation and the customer copies.
                allReportViewsAndTemplates = await apiContext!
                    .UserUIViewDefinitions
                    .WithUIViewDataFilters()
                    .WithUIConfigurations().GetByKeyAsync(gridReport.Key);
            }

            // This is a substring check, so any key containing either name is narrowed here.
            if (gridReport.Key?.Contains("GridAssets") == true || gridReport.Key?.Contains("GridConfigurationItems") == true)
            {
                // Looks up the requested view in the refreshed list; it is null when no id was
                // given or the id is not in the list.
                var currentView = allReportViewsAndTemplates.FirstOrDefault(x => x.Id == viewDefinitionId);
                // Without a selectedCITypeId query value, views tied to any asset/CI type id are
                // removed, leaving only the views not tied to a type.
                var appendPredefinedTempletsForTypes = !Request.Query.ContainsKey("selectedCITypeId");
                if (appendPredefinedTempletsForTypes)
                {
                    var assetCiTypeIds = (await apiContext!.AssetCITypes.GetAllAsync()).Select(x => x.Id).ToList();
                    allReportViewsAndTemplates = allReportViewsAndTemplates.Where(x => !assetCiTypeIds.Contains(x.DefaultCode.GetValueOrDefault())).ToList();
                }
                else
                {
                    var selectedTypeId = currentView?.DefaultCode;
                    // The selected type comes from the current view's DefaultCode. When no
                    // defaultCode argument was passed (GridResult never passes one) and the query
                    // value parses as a Guid, the query value replaces it.
                    if (defaultCode == null && Request.Query.TryGetValue("selectedCITypeId", out var citypeIdQuery) && Guid.TryParse(citypeIdQuery.FirstOrDefault(""), out var citypeId))
                    {
                        selectedTypeId = citypeId;
                    }
                    // In this branch the list keeps the views whose DefaultCode equals the
                    // selected type id.
                    allReportViewsAndTemplates = allReportViewsAndTemplates.Where(x => x.DefaultCode == selectedTypeId
                        || (!Request.Query.ContainsKey("selectedCITypeId") && x.IsPredefined && x.IsUser
                            && (!x.DefaultCode.HasValue || x.DefaultCode == GridDefaultCode.AssetDefaultClient))).ToList();

                }
            }


            var avalaibleViews = allReportViewsAndTemplates.ConvertAll(UIViewDefinitionVM.FromDto);

            // Comparer<Guid?> ranks null below any value, so in descending order the user-owned
            // views come first and the views without an owner come last.
            gridReport.AvalaibleViewDefinitions = avalaibleViews
                    .OrderByDescending(x => x.UserIdentityId)
                    .ToList();

            // With no explicit id, the ranking is: owned views first; then views whose agent/user
            // audience does not conflict with the caller's role; then default views; then, for
            // non-agents, the AssetDefaultClient view. Example: for a non-agent, an owned view
            // with IsAgent true scores 0 on the second key, while an owned view with IsUser true
            // scores 1 and wins. An empty list passes null.
            gridReport.SelectViewDefinition(viewDefinitionId ?? gridReport.AvalaibleViewDefinitions
                    .OrderByDescending(x => x.UserIdentityId.HasValue ? 1 : 0)
                    .ThenByDescending(x => x.IsAgent != User.IsAgent() && (x.IsAgent || x.IsUser) ? 0 : 1)
                    .ThenByDescending(x => x.IsDefault ? 1 : 0)
                    .ThenByDescending(x => x.DefaultCode == GridDefaultCode.AssetDefaultClient && !User.IsAgent())
                    .FirstOrDefault()?.Id);

            //API FILTER
            if (gridReport.DataSource is AjaxGridDataSource apiDatasource && gridReport is not IssueGridVM)
            {
                //API data source does not use server side filtering
                apiDatasource.RouteData.TryAdd("customFilters", gridReport?.SelectedViewDefinition?.DataFilters?.ToDictionary(k => k.Key, v => v.GetFilterString()));
            }

            //SERVERE SIDE FILTER
            if (gridReport.SelectedViewDefinition?.DataFilters?.Any(x => !string.IsNullOrEmpty(x.Filters)) is true)
            {
                // Only the first data filter with a non-empty Filters string is used. That string
                // becomes HorizonFilters and is copied into the Filter.Expression of kanban or
                // grid reports that have a Filter object.
                gridReport.HorizonFilters = gridReport.SelectedViewDefinition.DataFilters.FirstOrDefault(x => !string.IsNullOrEmpty(x.Filters)).Filters;
                var kanbanGrid = gridReport as IKanbanReport;
                if (kanbanGrid != null && kanbanGrid.Filter != null)
                {
                    kanbanGrid.Filter.Expression = gridReport.HorizonFilters;
                }

                var horizonGrid = gridReport as IGridReport;
                if (horizonGrid != null && horizonGrid.Filter != null)
                {
                    horizonGrid.Filter.Expression = gridReport.HorizonFilters;
                }
            }

            //SERVERE SIDE PAGINATION
            if (gridReport is IGridReport horizonGridReport)
            {
                // Only GridReport is serverside paginated cannot be a ajax source
                if (horizonGridReport.DataSource is AjaxGridDataSource apiDataSource)
                {
                    // paginationMode reaches only grid reports backed by an Ajax data source that
                    // have a selected view. TryAdd keeps any value already in the route data.
                    if (gridReport.SelectedViewDefinition != null)
                        apiDataSource.RouteData.TryAdd("paginationMode", gridReport.SelectedViewDefinition.PaginationMode);
                }
            }

            return gridReport;

            // && binds tighter than ||, so this matches "Default template" for agents or "Default
            // client template" for non-agents.
            bool Predicate(UIViewDefinitionDto x)
            {
                return x.Name == "Default template" && User.IsAgent() || x.Name == "Default client template" && !User.IsAgent();
            }

            // Evaluated lazily against the current value of allReportViewsAndTemplates.
            bool IsMissingCustomerView(UIViewDefinitionDto x) => !allReportViewsAndTemplates.Any(y => y.DefaultCode == x.DefaultCode && !y.IsPredefined && y.UserIdentityId.HasValue);
        }



        /// <summary>
        /// Runs InitializedGridReport without a defaultCode and renders the default view for the
        /// action with the prepared report.
        /// </summary>
        protected async Task<IActionResult> GridResult<T>(T gridReport, Guid? viewDefinitionId = null, string perentGridKey = null) where T : IReport
        {
            //Load dropDownView
            var report = await InitializedGridReport(gridReport, viewDefinitionId, perentGridKey: perentGridKey);

            return View(report);
        }

        /// <summary>
        /// Sends a plain message to the user making the request.
        /// </summary>
        protected async Task Notify(string message, ResultMessageLevel messageLevel = ResultMessageLevel.Success)
        {
            await notifficationService.NotifyUser(User.GetId().ToString(), new ResultMessage()
            {
                Message = message,
                MessageLevel = messageLevel,
            });
        }

        /// <summary>
        /// Sends a data payload with a DataMessageCode to the current user instead of a text
        /// message.
        /// </summary>
        protected async Task Notify(object dataObject, DataMessageCode code)
        {
            await notifficationService.NotifyUser(User.GetId().ToString(), new DataMessage(dataObject, code));
        }

        /// <summary>
        /// Unlike Notify, the recipient is given explicitly, so any user id can be addressed.
        /// </summary>
        protected async Task NotifyUser(string userId, string message, ResultMessageLevel messageLevel = ResultMessageLevel.Success)
        {
            await notifficationService.NotifyUser(userId, new ResultMessage()
            {
                Message = message,
                MessageLevel = messageLevel,
            });
        }

        /// <summary>
        /// These helpers reply with an anonymous object whose Succeed flag the client reads; a Data
        /// or Error member is present only in the overloads that take one.
        /// </summary>
        protected JsonResult JsonSucced()
        {
            return Json(new { Succeed = true });
        }

        protected JsonResult JsonSucced(object data)
        {
            return Json(new { Succeed = true, Data = data });
        }

        protected JsonResult JsonNotSucced()
        {
            return Json(new { Succeed = false });
        }

        protected JsonResult JsonNotSucced(object data)
        {
            return Json(new { Succeed = false, Data = data });
        }

        /// <summary>
        /// A string argument binds to this overload rather than the object one, so error text goes
        /// into Error, not Data.
        /// </summary>
        protected JsonResult JsonNotSucced(string error)
        {
            return Json(new { Succeed = false, Error = error });
        }
        /// <summary>Controller.Json, chosen before the typed replies below for every call that names no type arguments.</summary>
        [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        protected new JsonResult Json(object? data) => base.Json(data);

        /// <summary>
        /// Same priority for the two-argument form; serializerSettings is passed on unchanged to
        /// the base Json method.
        /// </summary>
        [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        protected new JsonResult Json(object? data, object? serializerSettings) => base.Json(data, serializerSettings);

        /// <summary>The { Succeed } reply of JsonSucced/JsonNotSucced, typed by the caller.</summary>
        protected JsonResult Json<TSucceed>(TSucceed succeed)
        {
            // The call inside binds to the prioritised non-generic Json(object?), so this method
            // does not call itself.
            return Json(new { Succeed = succeed });
        }

        /// <summary>The { Succeed, Html } reply of the partial-view answers, typed by the caller.</summary>
        protected JsonResult Json<TSucceed, THtml>(TSucceed succeed, THtml html)
        {
            // As above, the anonymous object is sent through the non-generic Json method.
            return Json(new { Succeed = succeed, Html = html });
        }

        protected JsonResult JsonForbid()
        {
            // The 403 is only a member of the JSON body; the HTTP status of the reply is not set
            // here.
            return Json(new { statusCode = 403 });
        }

        protected async Task<JsonResult> JsonNotSucceedEditPartial(ModalContentVM model)
        {
            // The Edit and Create variants fix the view name. Each partial reply renders the view
            // to a string and returns it in Html.
            return Json(new { Succeed = false, Html = await this.RenderViewAsync("Edit", model, true) });
        }

        protected async Task<JsonResult> JsonNotSucceedCreatePartial(ModalContentVM model)
        {
            return Json(new { Succeed = false, Html = await this.RenderViewAsync("Create", model, true) });
        }

        protected async Task<JsonResult> JsonNotSucceedPartial(string viewName, ModalContentVM model)
        {
            return Json(new { Succeed = false, Html = await this.RenderViewAsync(viewName, model, true) });
        }

        protected async Task<JsonResult> JsonSucceedPartial(string viewName, object model)
        {
            return Json(new { Succeed = true, Html = await this.RenderViewAsync(viewName, model, true) });
        }

        /// <summary>
        /// Writes grid data to an xlsx download. Hidden column settings are dropped, and the
        /// remaining settings are matched by Field to grid columns by Name. Rows are fetched
        /// through getDataFromPageAsync starting at page 1, which must return the page's items and
        /// the total record count, until a page comes back without items. progressReport receives
        /// percentages from 0 to 100 along the way.
        /// </summary>
        protected async Task<FileStreamResult> ExportData(IGridReport grid, List<ExportColumnSettings> columnSettings,
            string title, Func<int, Task<(IEnumerable, int)>> getDataFromPageAsync,
            Func<int, Task> progressReport, HttpRequest request, bool withMetaData = false)
        {
            columnSettings = columnSettings.Where(x => !x.Hidden).ToList();
            var columns = grid.Columns
                .Where(x => columnSettings.Any(s => s.Field == x.Name))
                .ToList();

            // rowIndex is the header row: row 1 when the metadata row occupies row 0, and row 0
            // otherwise.
            var rowIndex = withMetaData ? 1 : 0;
            var pageIndex = 1;
            var workbook = new Workbook();
            var headerStyle = workbook.Styles.Add("HeaderStyle");
            headerStyle.BottomBorder = new CellBorder(CellBorderStyle.Double, new ThemableColor(ThemeColorType.Accent2));
            headerStyle.HorizontalAlignment = RadHorizontalAlignment.Left;
            headerStyle.Fill = PatternFill.CreateSolidFill(new ThemableColor(ThemeColorType.Accent1));
            headerStyle.ForeColor = new ThemableColor(ThemeColorType.Background1);
            headerStyle.IsBold = true;

            // The person is loaded on every export, but its DisplayValue is used only in the
            // metadata cell.
            var user = await apiContext!.Persons.GetAsync(User.GetPersonId().Value);
            var now = DateTime.Now;

            var sheet = workbook.Worksheets.Add();

            if (withMetaData)
            {
                var generatedCell = sheet.Cells[0, 0];
                var filtersCell = sheet.Cells[0, 1];
                // The placeholders are filled with Replace, not string.Format: {0} becomes the
                // person's display value and {1} the local time as yyyy-MM-dd HH:mm. Without a
                // localizer the cell is empty.
                generatedCell.SetValue(localizer?["Generated by: {0} at {1}"]?.Value?.Replace("{0}", user.DisplayValue)?.Replace("{1}", $"{now:yyyy-MM-dd HH:mm}") ?? "");
                generatedCell.SetIsWrapped(true);

                Guid? uiviewId = null;
                if (request.Query.ContainsKey("viewDefinitionId"))
                {
                    // The filter description is added only when the request's viewDefinitionId is
                    // a Guid string; otherwise, or when the translated text is blank, the filters
                    // cell stays empty.
                    var uiviewDefId = (string)request.Query["viewDefinitionId"] ?? "";
                    if (uiviewDefId.IsGuid())
                    { uiviewId = new Guid(uiviewDefId); }
                }


                var filters = "";
                if (uiviewId.HasValue)
                {
                    filters = await apiContext.UserUIViewDefinitions.GetTranslatedFilters(uiviewId.Value);
                }
                if (string.IsNullOrWhiteSpace(filters) == false)
                {
                    filtersCell.SetValue($"{localizer?["Filters"]}: {filters}");
                    filtersCell.SetIsWrapped(true);
                }
            }

            // Header titles follow the order of columnSettings, which is also the order of the
            // cells in each data row.
            for (var i = 0; i < columnSettings.Count; i++)
            {
                var cell = sheet.Cells[rowIndex, i];
                var columnHeader = columnSettings[i];
                cell.SetStyleName("HeaderStyle");
                cell.SetValue(columnHeader.Title);
            }

            await progressReport(0);

            var (coll, recordsCount) = await getDataFromPageAsync(1);
            // The property lookup uses the type of page 1's first item and is assumed to hold for
            // all pages. properties stays index-aligned with columnSettings; GetProperty gives
            // null for an unknown name, and that column's cells then stay empty unless the column
            // has a ValueAccessor.
            var dataType = coll?.Cast<object>().FirstOrDefault()?.GetType();

            List<PropertyInfo> properties = new List<PropertyInfo>();
            if (dataType != null)
                foreach (var item in columnSettings)
                {
                    properties.Add(dataType.GetProperty(item.Field));
                }

            var watch = System.Diagnostics.Stopwatch.StartNew();

            while (true)
            {
                var hasData = false;
                foreach (var o in coll)
                {
                    // The pre-increment puts the first record directly below the header row.
                    var actualRow = ++rowIndex;
                    for (int j = 0; j < columnSettings.Count; j++)
                    {
                        var cell = sheet.Cells[actualRow, j];
                        var columnSetting = columnSettings[j];

                        var gridColumn = columns.FirstOrDefault(x => x.Name == columnSetting.Field) as GridDataColumn;
                        // Any exception while reading or writing one value is swallowed, leaving
                        // that cell empty so the rest of the export continues.
                        try
                        {
                            // A column's ValueAccessor takes precedence; otherwise the reflected
                            // property value is written as its ToString text.
                            if (gridColumn?.ValueAccessor != null)
                            {
                                var fornVal = gridColumn.ValueAccessor(o);
                                cell.SetValue(fornVal);
                            }
                            else
                            {
                                var prop = properties[j];
                                if (prop != null)
                                {
                                    var val = prop.GetValue(o, null);
                                    cell.SetValue(val?.ToString());
                                }
                            }

                        }
                        catch (Exception _ex)
                        {
                            /* Ignore */
                        }
                    }
                    hasData = true;
                }

                // Only send progress report if some record has been updated and if the report has taken 5 seconds and some more since last time it was run.
                // Sending a signal each record could cause timeout issues to clients.
                if (hasData && watch.Elapsed > TimeSpan.FromSeconds(5)) // We have done some parsing and it has taken over 5 seconds.
                {
                    // Restart timer
                    watch.Restart();
                    // rowIndex still counts the header and metadata rows. Example: with metadata,
                    // 50 records written and a total of 200, rowIndex is 51, giving (51/200)*100 =
                    // 25.5, which becomes 25.
                    await progressReport((int)((rowIndex / (double)recordsCount) * 100));
                }
                else if (!hasData) // We are done with the parsing
                {
                    // Report 100%
                    await progressReport(100);
                }

                // The loop ends at the first page without items, after 100% has been reported.
                if (!hasData)
                    break;

                // The next fetch asks for page 2, 3 and so on, and the total count is refreshed
                // from each page.
                var _pageIndex = pageIndex++;
                var (items_, _count) = await getDataFromPageAsync(pageIndex);
                coll = items_;
                recordsCount = _count;
            }

            for (var i = 0; i < columnSettings.Count; i++)
            {
                var column = sheet.Columns[i];
                // A Width that parses as a number is used as a custom width. Example: "120" gives
                // 120, while "120px" fails to parse, so the column is auto-fitted and then capped
                // at 300.
                if (double.TryParse(columnSettings[i].Width, out var parsedColumnWidth))
                    column.SetWidth(new ColumnWidth(parsedColumnWidth, true));
                else
                {
                    column.AutoFitWidth();
                    if (column.GetWidth().Value.Value > 300)
                        column.SetWidth(new ColumnWidth(300, true));
                }
            }

            // The filter and sort range starts at the header row: row 1 with metadata, row 0
            // without.
            sheet.Filter.FilterRange = new CellRange(withMetaData ? 1 : 0, 0, rowIndex, columnSettings.Count - 1);
            // Sorting covers the same range as the filter, from the header row to the last written
            // row.
            sheet.SortState.Set(new CellRange(withMetaData ? 1 : 0, 0, rowIndex, columnSettings.Count - 1));

            var fileName = title + ".xlsx";
            var formatProvider = new XlsxFormatProvider();

            var contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

            // The workbook is written into the result's stream and rewound so the response sends
            // it from the beginning; FileStreamResult disposes the stream after writing it.
            var stream = new MemoryStream();
            var fileStreamResult = new FileStreamResult(stream, contentType);
            formatProvider.Export(workbook, fileStreamResult.FileStream);
            stream.Seek(0, SeekOrigin.Begin);

            fileStreamResult.FileDownloadName = fileName;
            return fileStreamResult;
        }

        /// <summary>
        /// Files that HasSafeContentType accepts are shown inline with an explicit
        /// Content-Disposition and nosniff header. Any other file is returned with a download name
        /// (fileName, or else the response's own name), which makes ASP.NET Core send it as an
        /// attachment. Range requests are enabled only for seekable content.
        /// </summary>
        protected async Task<ActionResult> DownloadFile(FileResponse fileResponse, string fileName = null,
            ILogger logger = null)
        {
            logger?.LogDebug($"File downloaded");

            var fileContent = await fileResponse.GetContentStream();

            if (fileResponse.HasSafeContentType())
            {
                logger?.LogDebug("Safe file type detected");

                // Despite its name, this variable holds the Content-Disposition header value built
                // from the file name.
                var contentType = new ContentDisposition()
                {
                    FileName = fileName,
                    Inline = true,
                }.ToString();

                // Clean content type to remove any new line characters or carriage return
                var cleanContentType = contentType.Replace("\n", "").Replace("\r", "");

                this.Response.Headers.Add("Content-Disposition", cleanContentType);
                this.Response.Headers.Add("X-Content-Type-Options", "nosniff");

                logger?.LogDebug($"FileContent length: {fileContent.Length}, content type: {fileResponse.GetContentType()}");
                // No download name is passed here, so the inline Content-Disposition set above
                // stays in effect.
                return File(fileContent, fileResponse.GetContentType(), fileContent.CanSeek);
            }

            logger?.LogDebug("No safe file type detected");

            logger?.LogDebug($"FileContent length: {fileContent.Length}, content type: {fileResponse.GetContentType()}");
            return File(fileContent, fileResponse.GetContentType(), fileName ?? fileResponse.GetFileName(), fileContent.CanSeek);
        }

        protected IActionResult PelbefenRedirect(string url)
        {
            // An empty or whitespace URL goes to Home/Index.
            if (string.IsNullOrEmpty(url) || string.IsNullOrWhiteSpace(url))
            {
                return RedirectToAction("Index", "Home");
            }

            // Check if the URL is absolute
            if (url.TryGetOrigin(out var hostUrl))
            {
                // Extract the relative URL by removing the domain part
                url = url.Replace(hostUrl, string.Empty);

                // Ensure the relative URL is local
                if (Url.IsLocalUrl(url))
                {
                    return Redirect(url);
                }
            }
            else if (Url.IsLocalUrl(url))
            {
                // If the URL is not absolute, redirect when it is a local relative URL
                return Redirect(url);
            }

            // Default redirect if no valid URL
            return RedirectToAction("Index", "Home");
        }
    }
}
