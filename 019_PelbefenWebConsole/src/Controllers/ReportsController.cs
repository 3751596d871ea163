/*
 * Serves the web console's chart report definitions: the report list grid, the create and edit
 * forms, saving, removal, cloning, the details page with its data grid, file exports, and
 * predefined reports. Every action that touches a report first checks a permission chosen by its
 * ChartReportModule and returns Forbid when the caller lacks it. The form actions follow one
 * pattern: build the module's own view model, load its lookups from the API, then copy the chart
 * settings onto it, either from the posted model or from the stored DataParameters JSON. Saving
 * goes the other way: the configuration is serialized into DataParameters and mapped to a command
 * for ReportDefinitionsClient. The injected localizers are passed down to those view models so
 * their labels are translated.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Models.Reports.Agent;
using Pelbefen.Web.Console.Models.Reports.CMDB;
using Pelbefen.Web.Console.Models.Reports.Document;
using Pelbefen.Web.Console.Models.Reports.Issue;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using System.Net;
using System.Security.Claims;
using Pelbefen.Utilities.Kendos;


#pragma warning disable 1591
#nullable enable

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Controller class for reports
    /// </summary>
    public class ReportsController : BaseHorizonController
    {
        /// <summary>
        /// Used only by Remove, for the warning shown when a report cannot be removed. The null!
        /// initializers only silence nullable warnings; the constructor overwrites every one of
        /// these readonly fields, so none of them changes after construction.
        /// </summary>
        private readonly IStringLocalizer<ReportsController> _localizer = null!;
        /// <summary>
        /// Passed to the issue and work-log view models. Details also hands it to the
        /// asset-management, document and agent filters.
        /// </summary>
        private readonly IStringLocalizer<Models.HelpDesk.Issue.IssueVM> _issueLocalizer = null!;
        /// <summary>
        /// Passed to both the AssetManagement and the CMDB view models, filters and grids.
        /// </summary>
        private readonly IStringLocalizer<Models.CMDB.Asset.AssetVM> _assetLocalizer = null!;
        private readonly IStringLocalizer<Models.Core.Document.DocumentVM> _documentLocalizer = null!;
        private readonly IStringLocalizer<Models.AgentInventory.WindowsAgent.AgentGridInlineVM> _agentLocalizer = null!;
        /// <summary>
        /// Holds labels shared across modules, such as the aggregate function names in
        /// GetAggregatesFunctionForMetricsItem. Every module-specific view model receives it next
        /// to its own localizer.
        /// </summary>
        private readonly IStringLocalizer<Models.SharedResource> _sharedlocalizer = null!;

        /// <summary>
        /// Supplies the localization settings. Their UserAvalaibleLanguages decide which languages
        /// a report name can be entered in. The service is also handed to the issue, asset and
        /// document grids in Details.
        /// </summary>
        private readonly TranslationService translationService;

        /// <summary>
        /// The base class receives the API context, notification service and mapper. The apiContext
        /// and mapper members used throughout come from the base class and are not declared here.
        /// </summary>
        public ReportsController(ApiContext apiContext,
                                 NotificationService notifficationService,
                                 TranslationService translationService,
                                 IStringLocalizer<ReportsController> localizer,
                                 IStringLocalizer<Models.HelpDesk.Issue.IssueVM> issuelocalizer,
                                 IStringLocalizer<Models.CMDB.Asset.AssetVM> cilocalizer,
                                 IStringLocalizer<Models.Core.Document.DocumentVM> documentLocalizer,
                                 IStringLocalizer<Models.AgentInventory.WindowsAgent.AgentGridInlineVM> agentlocalizer,
                                 IStringLocalizer<Models.SharedResource> sharedlocalizer,
                                 IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            _issueLocalizer = issuelocalizer;
            _assetLocalizer = cilocalizer;
            _documentLocalizer = documentLocalizer;

            this.translationService = translationService;
            _localizer = localizer;
            _sharedlocalizer = sharedlocalizer;
            _agentLocalizer = agentlocalizer;
        }

        #region Grid Interface

        /// <summary>
        /// Index action
        /// </summary>
        [MarkedAsSecured]
        public async Task<IActionResult> Index(ChartReportModule module, int? businessObject, Guid? viewDefinitionId)
        {
            // Each module maps to exactly one permission, and Issues, AssetManagement and
            // DesktopAgents share AccessToPreviewReportsList. A module value outside the six
            // listed fails every clause and is forbidden. The same six-way check appears in every
            // secured action, with different permissions per action.
            if (!((module == ChartReportModule.Issues && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (module == ChartReportModule.Document && User.HasPermission(PermissionCode.AccessToPreviewDocumentReportsList)) ||
                  (module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();

            // ReportGridVM carries the module and business object into the base GridResult,
            // together with the optional view definition id.
            return await GridResult(new ReportGridVM(module, businessObject), viewDefinitionId);

        }

        /// <summary>
        /// Kendo grid data endpoint. The API narrows the rows by module, business object and chart
        /// type, and any of these may be null. ToDataSourceResult then applies the grid's paging,
        /// sorting and filtering in memory to the mapped list.
        /// </summary>
        [MarkedAsNotSecured]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, ChartReportModule? module, int? businessObject, ChartType? chartType)
        {
            var dtos = await apiContext.ReportDefinitionsClient.GetAllAsync(module, businessObject, chartType);
            var vm = mapper.Map<List<ReportDefinitionVM>>(dtos);
            return Json(vm.ToDataSourceResult(request));
        }

        #endregion

        #region Create

        /// <summary>
        /// Returns the aggregate functions available for the metrics item
        /// </summary>
        [MarkedAsSecured]
        public JsonResult GetAggregatesFunctionForMetricsItem(string metricsItem)
        {
            // Returns the dropdown items for the aggregate picker. Each Value is the enum's
            // integer written as text, so the form posts back the number. Text is the localized
            // name, or the raw enum name when the shared localizer is null.
            var retVal = new List<SelectListItem>();

            // Only these four exact, case-sensitive strings count as entity metrics and get Count
            // alone. Anything else, including null or "Asset" spelled in another case, falls to
            // the numeric list.
            if (metricsItem == "Issue" || metricsItem == "ASSET" || metricsItem == "Document" || metricsItem == "Agent")
            {
                retVal.Add(new SelectListItem { Text = (_sharedlocalizer == null) ? AggregateFunctionType.Count.ToString() : _sharedlocalizer[AggregateFunctionType.Count.ToString()].Value, Value = ((int)AggregateFunctionType.Count).ToString() });                
            }
            else
            {
                // Numeric metrics get Avg, Sum, Max and Min in that order. Count is never offered
                // for them.
                retVal.Add(new SelectListItem { Text = (_sharedlocalizer == null) ? AggregateFunctionType.Avg.ToString() : _sharedlocalizer[AggregateFunctionType.Avg.ToString()].Value, Value = ((int)AggregateFunctionType.Avg).ToString() });
                retVal.Add(new SelectListItem { Text = (_sharedlocalizer == null) ? AggregateFunctionType.Sum.ToString() : _sharedlocalizer[AggregateFunctionType.Sum.ToString()].Value, Value = ((int)AggregateFunctionType.Sum).ToString() });
                retVal.Add(new SelectListItem { Text = (_sharedlocalizer == null) ? AggregateFunctionType.Max.ToString() : _sharedlocalizer[AggregateFunctionType.Max.ToString()].Value, Value = ((int)AggregateFunctionType.Max).ToString() });
                retVal.Add(new SelectListItem { Text = (_sharedlocalizer == null) ? AggregateFunctionType.Min.ToString() : _sharedlocalizer[AggregateFunctionType.Min.ToString()].Value, Value = ((int)AggregateFunctionType.Min).ToString() });
            }
            return Json(retVal);
        }

        /// <summary>
        /// Returns the Create view
        /// </summary>
        [MarkedAsSecured]
        public async Task<IActionResult> Create(ChartReportModule module, int? businessObject)
        {
            // Issues and Document need their specific add permissions here. The other modules
            // reuse the same permissions Index checks.
            if (!((module == ChartReportModule.Issues && User.HasPermission(PermissionCode.PossibilityToAddReport)) ||
                  (module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (module == ChartReportModule.Document && User.HasPermission(PermissionCode.PossibilityToAddDocumentReport)) ||
                  (module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();

            // The user's available languages are passed to every report definition model, which
            // uses them for its translatable name.
            var localizationSettings = await translationService.GetLocalizationSettings();
            // This generic model is what remains if no switch case replaces it, such as for an
            // Issues request whose business object is neither Issue nor WorkLog.
            ReportDefinitionVM model = new ReportDefinitionVM(localizationSettings.UserAvalaibleLanguages);
            // Report types are filtered by module and business object, so each form offers only
            // the chart kinds valid for its data.
            var reportTypes = await apiContext.ReportDefinitionTypesClient.GetAllAsync(new GetReportDefinitionTypeListQuery() { Module = module, BusinessObject = businessObject });
            // First() throws InvalidOperationException when the API returns no report types for
            // this module and business object.
            model.ReportDefinitionTypeSystemCode = reportTypes.First().SystemCode;
            // Each module gets its own view model subclass, which brings its filter and
            // configuration. Issues splits further by business object, and a null business object
            // is treated as Issue.
            switch (module)
            {
                case ChartReportModule.Issues:
                    if (businessObject == (int)BusinessObjectType.Issue || businessObject == null)
                    {
                        model = new IssueChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        // Initialize loads the model's lookup data from the API through
                        // apiContext, with mapper converting the DTOs. Document models are
                        // initialized without a mapper.
                        await ((IssueChartReportDefinitionVM)model).Initialize(apiContext, mapper);                        
                    }
                    else if (businessObject == (int)BusinessObjectType.WorkLog)
                    {
                        model = new IssueWorkLogChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((IssueWorkLogChartReportDefinitionVM)model).Initialize(apiContext, mapper);

                        // Only the work-log branch sorts report types, by OrderIndex. Every other
                        // branch keeps the order the API returned.
                        reportTypes = reportTypes.OrderBy(t => t.OrderIndex).ToList();
                    }
                    break;
                case ChartReportModule.AssetManagement:
                    model = new AssetManagementChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                    await ((AssetManagementChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                    break;
                case ChartReportModule.Document:
                    model = new DocumentChartReportDefinitionVM(_documentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                    await ((DocumentChartReportDefinitionVM)model).Initialize(apiContext);
                    break;
                // Agent models get no API initialization. The same class serves desktop and mobile
                // agents, told apart by the module argument.
                case ChartReportModule.DesktopAgents:
                    model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.DesktopAgents);
                    break;
                case ChartReportModule.CMDB:
                    model = new CMDBChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                    await ((CMDBChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                    break;
                case ChartReportModule.MobileAgent:
                    model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.MobileAgent);
                    break;
            }
            // The business object is put back on the model so the posted form carries it. The POST
            // then rebuilds the same branch and sends the same report type query.
            model.BusinessObject = businessObject;
            model.ReportTypes = reportTypes;
            // The view reads the filter's key from ViewBag, so this must be set after the final
            // model has been chosen.
            ViewBag.FilterName = model.Filter.Key;
            return PartialView(model);
        }

        /// <summary>
        /// Saves the new ReportDefinitionVM
        /// </summary>
        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> Create(ReportDefinitionVM model)
        {
            // The same permission map as the GET Create, checked against the module posted in the
            // form.
            if (!((model.Module == ChartReportModule.Issues && User.HasPermission(PermissionCode.PossibilityToAddReport)) ||
                  (model.Module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (model.Module == ChartReportModule.Document && User.HasPermission(PermissionCode.PossibilityToAddDocumentReport)) ||
                  (model.Module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (model.Module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (model.Module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();

            // On validation failure the posted object cannot be redisplayed as is. It was bound as
            // the base ReportDefinitionVM and has none of the module's lookup lists. A fresh
            // module-specific model is therefore built, and the user's input is copied onto it.
            if (!ModelState.IsValid)
            {
                // Keeps a reference to the posted object, because model is reassigned below and
                // the copy block reads from this.
                var inputModel = model;
                var reportTypes = await apiContext.ReportDefinitionTypesClient.GetAllAsync(new GetReportDefinitionTypeListQuery() { Module = model.Module, BusinessObject = model.BusinessObject });
                var localizationSettings = await translationService.GetLocalizationSettings();
                // Mirrors the GET Create switch. Here the agent branches also create their filter
                // and configuration explicitly before the posted values are copied into them.
                switch (model.Module)
                {
                    case ChartReportModule.Issues:                        
                        if (model.BusinessObject == (int)BusinessObjectType.Issue || model.BusinessObject == null)
                        {
                            model = new IssueChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                            await ((IssueChartReportDefinitionVM)model).Initialize(apiContext, mapper);                            
                        }
                        else if (model.BusinessObject == (int)BusinessObjectType.WorkLog)
                        {
                            model = new IssueWorkLogChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                            await ((IssueWorkLogChartReportDefinitionVM)model).Initialize(apiContext, mapper);                            
                        }
                        break;
                    case ChartReportModule.AssetManagement:
                        model = new AssetManagementChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((AssetManagementChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                        break;
                    case ChartReportModule.Document:
                        model = new DocumentChartReportDefinitionVM(_documentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((DocumentChartReportDefinitionVM)model).Initialize(apiContext);
                        break;
                    case ChartReportModule.DesktopAgents:
                        model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.DesktopAgents);
                        // The filter and configuration are built with the same module argument as
                        // the model, so desktop and mobile agents stay apart.
                        model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.DesktopAgents);
                        model.Configuration = new AgentChartConfigurationVM(_agentLocalizer, _sharedlocalizer);
                        break;
                    case ChartReportModule.CMDB:
                        model = new CMDBChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((CMDBChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                        break;
                    case ChartReportModule.MobileAgent:
                        model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.MobileAgent);
                        model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.MobileAgent);
                        model.Configuration = new AgentChartConfigurationVM(_agentLocalizer, _sharedlocalizer);
                        break;
                }
                // Copies every chart setting the form edits. A new configuration property must be
                // added here, in the Edit POST copy and in the Edit GET copy, or it is silently
                // dropped when the form is shown again.
                model.ReportDefinitionTypeSystemCode = inputModel.ReportDefinitionTypeSystemCode;
                model.Configuration.CategoryField = inputModel.Configuration.CategoryField;
                model.Configuration.Field = inputModel.Configuration.Field;
                model.Configuration.Aggregate = inputModel.Configuration.Aggregate;
                model.Configuration.MetricsItem = inputModel.Configuration.MetricsItem;
                model.Configuration.Name = inputModel.Configuration.Name;
                model.Configuration.Title = inputModel.Configuration.Title;
                model.Configuration.Filters = inputModel.Configuration.Filters;
                model.Configuration.IsGrouped = inputModel.Configuration.IsGrouped;
                model.Configuration.IsStacked = inputModel.Configuration.IsStacked;
                model.Configuration.Condition = inputModel.Configuration.Condition;
                model.Configuration.ConditionValue = inputModel.Configuration.ConditionValue;
                model.Configuration.Text = inputModel.Configuration.Text;
                model.Configuration.Color = inputModel.Configuration.Color;
                model.Configuration.ForegroundColor = inputModel.Configuration.ForegroundColor;
                model.Configuration.Icon = inputModel.Configuration.Icon;
                model.Configuration.AggregateField = inputModel.Configuration.AggregateField;
                model.Configuration.SubAggregateField = inputModel.Configuration.SubAggregateField;
                // The filter widget displays Filter.Expression. It is set from
                // Configuration.Filters so the redisplayed filter matches the saved setting.
                model.Filter.Expression = inputModel.Configuration.Filters;
                model.Configuration.DateAggregate = inputModel.Configuration.DateAggregate;
                model.Description = inputModel.Description;
                model.ChartType = inputModel.ChartType;
                model.Name = inputModel.Name;
                model.Configuration.UnitType = inputModel.Configuration.UnitType;
                model.Configuration.UnitTypeMask = inputModel.Configuration.UnitTypeMask;
                model.Configuration.WorkLogColumn = inputModel.Configuration.WorkLogColumn;
                model.Configuration.UIViewDefinitionId = inputModel.Configuration.UIViewDefinitionId;
                model.Configuration.ScheduleDefinitionId = inputModel.Configuration.ScheduleDefinitionId;
                model.BusinessObject = inputModel.BusinessObject;
                // Report types are not posted with the form, so the list fetched above is attached
                // again.
                model.ReportTypes = reportTypes;
                ViewBag.FilterName = model.Filter.Key;
                // The rebuilt model goes to the base helper for the failed-create response, with
                // the ModelState errors still attached.
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // Title is always overwritten with the report name in the user's culture, so a
                // Title sent by the form is never saved. It must be set before the ToJson call
                // below, or the JSON would keep the old title.
                model.Configuration.Title = model.Name.GetTranslation(User.GetCulture());
                // DataParameters holds the whole configuration as JSON. Edit and Details parse
                // this same string back with FromJson.
                model.DataParameters = model.Configuration.ToJson();
                // AutoMapper turns the view model into the create command, and the API returns the
                // new definition.
                var reportDefinition = await apiContext.ReportDefinitionsClient.CreateAsync(mapper.Map<CreateReportDefinitionCommand>(model));

                // The client receives succeed true and the id the API assigned to the new
                // definition.
                return Json(new { succeed = true, id = reportDefinition.Content.Id });
            }
            catch (Exception ex)
            {
                // The exception message becomes a model-level error under an empty key. The form
                // is then returned with it instead of the exception propagating.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }
        #endregion Create

        #region Edit

        /// <summary>
        /// Edit action
        /// </summary>
        [MarkedAsSecured]
        public async Task<ActionResult> Edit(Guid id, int step = 0)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            // The stored report is fetched before the permission check, because the permission
            // depends on the saved module, not on anything in the request.
            var dto = await apiContext.ReportDefinitionsClient.GetAsync(id);
            var model = mapper.Map<ReportDefinitionVM>(dto);
            if (!((model.Module == ChartReportModule.Issues && User.HasPermission(PermissionCode.PossibilityToEditReport)) ||
                  (model.Module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (model.Module == ChartReportModule.Document && User.HasPermission(PermissionCode.PossibilityToEditDocumentReport)) ||
                  (model.Module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (model.Module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (model.Module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();

            // The definition's type id must be present: .Value throws InvalidOperationException
            // when it is null. The type's SystemCode is what the form and the Edit POST compare
            // against.
            var tr = await apiContext.ReportDefinitionTypesClient.GetAsync(dto.ReportDefinitionTypeId!.Value);
            model.ReportDefinitionTypeSystemCode = tr.SystemCode;
            var reportTypes = await apiContext.ReportDefinitionTypesClient.GetAllAsync(new GetReportDefinitionTypeListQuery() { Module = model.Module, BusinessObject = model.BusinessObject });
            // Stays null until a switch case parses the stored JSON into the module's
            // configuration type.
            IChartConfiguration? conf = null;
            switch (model.Module)
            {
                case ChartReportModule.Issues:
                    if (model.BusinessObject == (int)BusinessObjectType.Issue || model.BusinessObject == null)
                    {
                        // A throwaway configuration instance is used only to parse DataParameters.
                        // The configuration actually shown is a new instance built with localizers
                        // and initialized from the API, and it receives the parsed values after
                        // the switch.
                        conf = new IssueChartConfigurationVM().FromJson(model.DataParameters);
                        // Edit passes false for both boolean options, while Details decides its
                        // include options from the stored JSON. The key names the filter in the
                        // view.
                        model.Filter = new IssueFilterVM(_issueLocalizer, _sharedlocalizer, false, false, key: "FilterIssue");
                        await ((IssueFilterVM)model.Filter).Initialize(apiContext, mapper);                        
                        model.Configuration = new IssueChartConfigurationVM(_issueLocalizer, _sharedlocalizer);
                        await ((IssueChartConfigurationVM)model.Configuration).Initialize(apiContext);
                    }
                    else if (model.BusinessObject == (int)BusinessObjectType.WorkLog)
                    {
                        conf = new IssueWorkLogChartConfigurationVM().FromJson(model.DataParameters);
                        model.Filter = new IssueWorkLogFilterVM(_issueLocalizer, _sharedlocalizer, key: "FilterIssueWorkLogs");
                        await ((IssueWorkLogFilterVM)model.Filter).Initialize(apiContext, mapper);                        
                        model.Configuration = new IssueWorkLogChartConfigurationVM(_issueLocalizer, _sharedlocalizer);
                        ((IssueWorkLogChartConfigurationVM)model.Configuration).Initialize(apiContext);

                        // Work-log report types are ordered by OrderIndex, as in Create.
                        reportTypes = reportTypes.OrderBy(t => t.OrderIndex).ToList();
                    }
                    break;
                case ChartReportModule.AssetManagement:
                    conf = new AssetManagementChartConfigurationVM().FromJson(model.DataParameters);
                    model.Filter = new AssetManagementFilterVM(_assetLocalizer, _sharedlocalizer, key: "FilterAssetManagement");
                    await ((AssetManagementFilterVM)model.Filter).Initialize(apiContext, mapper);
                    model.Configuration = new AssetManagementChartConfigurationVM(_assetLocalizer, _sharedlocalizer);
                    await ((AssetManagementChartConfigurationVM)model.Configuration).Initialize(apiContext);
                    break;
                case ChartReportModule.Document:
                    conf = new DocumentChartConfigurationVM().FromJson(model.DataParameters);
                    // Cost centers are left out of the document filter when editing.
                    model.Filter = new DocumentFilterVM(_documentLocalizer, _sharedlocalizer, includeCostCenters: false);
                    await ((DocumentFilterVM)model.Filter).Initialize(apiContext);
                    model.Configuration = new DocumentChartConfigurationVM(_documentLocalizer, _sharedlocalizer);
                    await ((DocumentChartConfigurationVM)model.Configuration).Initialize(apiContext);
                    break;
                case ChartReportModule.DesktopAgents:
                    // Agent configurations parse the same JSON shape for desktop and mobile
                    // agents. Neither the filter nor the configuration loads anything from the
                    // API.
                    conf = new AgentChartConfigurationVM().FromJson(model.DataParameters);
                    model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.DesktopAgents);
                    model.Configuration = new AgentChartConfigurationVM(_agentLocalizer, _sharedlocalizer);
                    break;
                case ChartReportModule.CMDB:
                    conf = new CMDBChartConfigurationVM().FromJson(model.DataParameters);
                    model.Filter = new CMDBFilterVM(_assetLocalizer, _sharedlocalizer);
                    await ((CMDBFilterVM)model.Filter).Initialize(apiContext, mapper);
                    model.Configuration = new CMDBChartConfigurationVM(_assetLocalizer, _sharedlocalizer);
                    await ((CMDBChartConfigurationVM)model.Configuration).Initialize(apiContext);
                    break;
                case ChartReportModule.MobileAgent:
                    conf = new AgentChartConfigurationVM().FromJson(model.DataParameters);
                    model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.MobileAgent);
                    model.Configuration = new AgentChartConfigurationVM(_agentLocalizer, _sharedlocalizer);
                    break;
            }
            // The filter's data source sends CategoryField, and sends Field only for grouped
            // charts, as extra route values. For example, a chart with IsGrouped false and Field
            // "Status" sends an empty Field. TryAdd keeps any value already present under the same
            // key.
            model.Filter.DataSource.RouteData.TryAdd("CategoryField", conf.CategoryField);
            model.Filter.DataSource.RouteData.TryAdd("Field", (conf.IsGrouped ? conf.Field : ""));
            // Copies the stored settings onto the freshly initialized configuration. This list
            // mirrors the ones in both POST actions.
            model.Configuration.CategoryField = conf.CategoryField;
            model.Configuration.Field = conf.Field;
            model.Configuration.Aggregate = conf.Aggregate;
            model.Configuration.MetricsItem = conf.MetricsItem;
            model.Configuration.Name = conf.Name;
            model.Configuration.Title = conf.Title;
            model.Configuration.Filters = conf.Filters;
            model.Configuration.IsGrouped = conf.IsGrouped;
            model.Configuration.IsStacked = conf.IsStacked;
            model.Configuration.Condition = conf.Condition;
            model.Configuration.ConditionValue = conf.ConditionValue;
            model.Configuration.Text = conf.Text;
            model.Configuration.Color = conf.Color;
            model.Configuration.ForegroundColor = conf.ForegroundColor;
            model.Configuration.Icon = conf.Icon;
            model.Configuration.AggregateField = conf.AggregateField;
            model.Configuration.SubAggregateField = conf.SubAggregateField;
            // The filter widget starts from the stored filter expression.
            model.Filter.Expression = conf.Filters;
            model.Configuration.DateAggregate = conf.DateAggregate;
            model.Configuration.UnitType = conf.UnitType;
            model.Configuration.UnitTypeMask = conf.UnitTypeMask;
            model.Configuration.WorkLogColumn = conf.WorkLogColumn;
            model.Step = step;
            model.Configuration.UIViewDefinitionId = conf.UIViewDefinitionId;
            model.Configuration.ScheduleDefinitionId = conf.ScheduleDefinitionId;
            // Adds an entry for each available language the stored name lacks, so the form offers
            // a field per language. A null name is skipped.
            model.Name?.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            model.ReportTypes = reportTypes;
            ViewBag.FilterName = model.Filter.Key;
            // The view name is given explicitly, so the same partial is rendered no matter which
            // action name routed here.
            return PartialView("Edit", model);
        }

        /// <summary>
        /// POST action for edit
        /// </summary>
        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> Edit(ReportDefinitionVM model)
        {
            // Permissions match the GET Edit, but are checked against the posted module rather
            // than the stored one.
            if (!((model.Module == ChartReportModule.Issues && User.HasPermission(PermissionCode.PossibilityToEditReport)) ||
                  (model.Module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (model.Module == ChartReportModule.Document && User.HasPermission(PermissionCode.PossibilityToEditDocumentReport)) ||
                  (model.Module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (model.Module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (model.Module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();

            // Rebuilds the module-specific model exactly as the Create POST does when validation
            // fails. This copy also carries Id, so the failed form still targets the same report.
            if (!ModelState.IsValid)
            {
                var inputModel = model;
                var reportTypes = await apiContext.ReportDefinitionTypesClient.GetAllAsync(new GetReportDefinitionTypeListQuery() { Module = model.Module, BusinessObject = model.BusinessObject });

                var localizationSettings = await translationService.GetLocalizationSettings();
                switch (model.Module)
                {
                    case ChartReportModule.Issues:
                        if (model.BusinessObject == (int)BusinessObjectType.Issue || model.BusinessObject == null)
                        {
                            model = new IssueChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                            await ((IssueChartReportDefinitionVM)model).Initialize(apiContext, mapper);                            
                        }
                        else if (model.BusinessObject == (int)BusinessObjectType.WorkLog)
                        {
                            model = new IssueWorkLogChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                            await ((IssueWorkLogChartReportDefinitionVM)model).Initialize(apiContext, mapper);                            
                        }
                        break;
                    case ChartReportModule.AssetManagement:
                        model = new AssetManagementChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((AssetManagementChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                        break;
                    case ChartReportModule.Document:
                        model = new DocumentChartReportDefinitionVM(_documentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((DocumentChartReportDefinitionVM)model).Initialize(apiContext);
                        break;
                    case ChartReportModule.DesktopAgents:
                        model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.DesktopAgents);
                        model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.DesktopAgents);
                        model.Configuration = new AgentChartConfigurationVM(_agentLocalizer, _sharedlocalizer);
                        break;
                    case ChartReportModule.CMDB:
                        model = new CMDBChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((CMDBChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                        break;
                    case ChartReportModule.MobileAgent:
                        model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.MobileAgent);
                        model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.MobileAgent);
                        model.Configuration = new AgentChartConfigurationVM(_agentLocalizer, _sharedlocalizer);
                        break;
                }
                model.ReportDefinitionTypeSystemCode = inputModel.ReportDefinitionTypeSystemCode;
                model.Configuration.CategoryField = inputModel.Configuration.CategoryField;
                model.Configuration.Field = inputModel.Configuration.Field;
                model.Configuration.Aggregate = inputModel.Configuration.Aggregate;
                model.Configuration.MetricsItem = inputModel.Configuration.MetricsItem;
                model.Configuration.Name = inputModel.Configuration.Name;
                model.Configuration.Title = inputModel.Configuration.Title;
                model.Configuration.Filters = inputModel.Configuration.Filters;
                model.Configuration.IsGrouped = inputModel.Configuration.IsGrouped;
                model.Configuration.IsStacked = inputModel.Configuration.IsStacked;
                model.Configuration.Condition = inputModel.Configuration.Condition;
                model.Configuration.ConditionValue = inputModel.Configuration.ConditionValue;
                model.Configuration.Text = inputModel.Configuration.Text;
                model.Configuration.Color = inputModel.Configuration.Color;
                model.Configuration.ForegroundColor = inputModel.Configuration.ForegroundColor;
                model.Configuration.Icon = inputModel.Configuration.Icon;
                model.Configuration.AggregateField = inputModel.Configuration.AggregateField;
                model.Configuration.SubAggregateField = inputModel.Configuration.SubAggregateField;
                model.Configuration.UnitType = inputModel.Configuration.UnitType;
                model.Configuration.UnitTypeMask = inputModel.Configuration.UnitTypeMask;
                model.Configuration.WorkLogColumn = inputModel.Configuration.WorkLogColumn;
                model.Configuration.UIViewDefinitionId = inputModel.Configuration.UIViewDefinitionId;
                model.Configuration.ScheduleDefinitionId = inputModel.Configuration.ScheduleDefinitionId;
                model.Filter.Expression = inputModel.Configuration.Filters;
                model.Configuration.DateAggregate = inputModel.Configuration.DateAggregate;
                model.Description = inputModel.Description;
                model.ChartType = inputModel.ChartType;
                // Without Id the redisplayed form would lose which report it updates.
                model.Id = inputModel.Id;
                model.Name = inputModel.Name;
                model.BusinessObject = inputModel.BusinessObject;
                model.ReportTypes = reportTypes;
                ViewBag.FilterName = model.Filter.Key;
                return await JsonNotSucceedEditPartial(model);
            }


            try
            {
                // Reports that are not user-defined are always saved ungrouped, whatever the form
                // posted. The one exception is the issue questionnaire report type.
                if (model.IsUserDefined() == false && model.ReportDefinitionTypeSystemCode !=  SystemReportDefinitionTypeCode.IssueQuestionnaireValue)
                {
                    model.Configuration.IsGrouped = false;
                }
                // The title comes from the name in the user's culture, as in Create, and is set
                // before the configuration is serialized.
                model.Configuration.Title = model.Name.GetTranslation(User.GetCulture());
                model.DataParameters = model.Configuration.ToJson();
                // The update is addressed by Id, which must be present: Id!.Value throws
                // InvalidOperationException when it is null.
                await apiContext.ReportDefinitionsClient.UpdateAsync(mapper.Map<UpdateReportDefinitionCommand>(model), model.Id!.Value);

                // Returns the base class's success response.
                return JsonSucced();
            }
            catch (Exception ex)
            {
                // API failures go back into the form as a model-level error, as in Create.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }
        }

        #endregion Edit

        #region Remove

        /// <summary>
        /// Remove action
        /// </summary>
        [MarkedAsSecured]
        public async Task<IActionResult> Remove(Guid id)
        {
            // The report is fetched first, because both the permission check and the owner test
            // below depend on its stored data.
            var dto = await apiContext.ReportDefinitionsClient.GetAsync(id);

            if (!((dto.Module == ChartReportModule.Issues && User.HasPermission(PermissionCode.PossibilityToRemoveReport)) ||
                  (dto.Module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (dto.Module == ChartReportModule.Document && User.HasPermission(PermissionCode.PossibilityToRemoveDocumentReport)) ||
                  (dto.Module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (dto.Module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (dto.Module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();

            // A report with no UserIdentityId is never removed. The user gets a warning with the
            // report's translated name put in place of {0}, and the action still answers 204 No
            // Content.
            if (!dto.UserIdentityId.HasValue) {
                // The localized template is filled with Replace rather than string.Format, so
                // other braces in the translation are left alone.
                await Notify(_localizer["Unable to remove report '{0}'..."].Value.Replace("{0}", dto.NameTranslated), ResultMessageLevel.Warning);
                return NoContent();
            }


            // The removal result is cast to an HTTP status, and anything other than 204 counts as
            // failure. The first message in the result metadata is then pushed to the current
            // user, and the action answers 400.
            var result = await apiContext.ReportDefinitionsClient.RemoveAsync(id);
            if ((HttpStatusCode)result! != HttpStatusCode.NoContent)
            {
                await NotifyUser(User.GetId().ToString(), result.Metadata.Messages[0].Message, ResultMessageLevel.Error);
                return BadRequest();
            }
            return NoContent();
        }

        #endregion Remove

        #region Show Report

        /// <summary>
        /// returns Details
        /// </summary>
        [MarkedAsSecured]
        public async Task<IActionResult> Details(Guid id, Guid? viewDefinitionId)
        {
            // Details fetches and maps the report, resolves its type's system code, and only then
            // checks the per-module permission.
            var dto = await apiContext.ReportDefinitionsClient.GetAsync(id);
            var report = mapper.Map<ReportDefinitionVM>(dto);
            var tr = await apiContext.ReportDefinitionTypesClient.GetAsync(dto.ReportDefinitionTypeId!.Value);
            report.ReportDefinitionTypeSystemCode = tr.SystemCode;
            if (!((report.Module == ChartReportModule.Issues && User.HasPermission(PermissionCode.AccessToReportDetails)) ||
                  (report.Module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (report.Module == ChartReportModule.Document && User.HasPermission(PermissionCode.AccessToReportDocuemntDetails)) ||
                  (report.Module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (report.Module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (report.Module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();
            // Holds both the report definition, shown as a chart, and a grid of the underlying
            // records.
            ReportDetailsVM model = new ReportDetailsVM();
            switch (report.Module)
            {
                case ChartReportModule.Issues:
                    if (report.BusinessObject == (int)BusinessObjectType.Issue || report.BusinessObject == null)
                    {
                        // These tests search the raw JSON text, not parsed fields. Any occurrence
                        // of "CostCenters" or "AssigneePersons" anywhere in DataParameters
                        // switches the matching filter option on.
                        var costCenter = report.DataParameters.Contains("CostCenters");
                        var assigneePerson = report.DataParameters.Contains("AssigneePersons");
                        report.Filter = new IssueFilterVM(_issueLocalizer, _sharedlocalizer, includeCostCenters: costCenter, includeAssigneePersons: assigneePerson, key: "FilterIssue");
                        await ((IssueFilterVM)report.Filter).Initialize(apiContext, mapper);
                        // Details uses the parsed configuration object itself, cast to the
                        // concrete type. Edit instead copies the values field by field onto an
                        // initialized one.
                        report.Configuration = (IssueChartConfigurationVM)new IssueChartConfigurationVM().FromJson(report.DataParameters);
 
                        // Grid names are a prefix plus the report id with hyphens turned into
                        // underscores. For example, id 0f8fad5b-d9cb-469f-a165-70867728950e gives
                        // ReportGridIssues0f8fad5b_d9cb_469f_a165_70867728950e, so each report's
                        // grid gets its own name.
                        var g = new IssueGridVM("ReportGridIssues" + report.Id.ToString().Replace("-", "_"));
                        // The report id is passed to the grid so it is initialized for this
                        // report.
                        await g.Initialize(apiContext, translationService, report.Id, "", null);
                        model.GridReport = g;
                    }
                    else if (report.BusinessObject == (int)BusinessObjectType.WorkLog) {
                        report.Filter = new IssueWorkLogFilterVM(_issueLocalizer, _sharedlocalizer, key: "FilterIssueWorkLogs");
                        await ((IssueWorkLogFilterVM)report.Filter).Initialize(apiContext, mapper);
                        report.Configuration = (IssueWorkLogChartConfigurationVM)new IssueWorkLogChartConfigurationVM().FromJson(report.DataParameters);
                        var iwl = new IssueWorkLogGridVM("ReportGridIssueWorkLogs" + report.Id.ToString().Replace("-", "_"));
                        await iwl.InitializeAsync(apiContext, report.Id);
                        // The work-log grid goes through InitializedGridReport twice: here with
                        // the report id, and after the switch with viewDefinitionId like every
                        // other grid.
                        await this.InitializedGridReport<IGridReport>(iwl, report.Id);
                        model.GridReport = iwl;
                    }
                    break;
                case ChartReportModule.AssetManagement:
                    report.Filter = new AssetManagementFilterVM(_issueLocalizer, _sharedlocalizer, key: "FilterAssetManagement");
                    await ((AssetManagementFilterVM)report.Filter).Initialize(apiContext, mapper);
                    report.Configuration = (AssetManagementChartConfigurationVM)new AssetManagementChartConfigurationVM().FromJson(report.DataParameters);

                    // Asset attribute definitions and the CI relation types, mapped to view
                    // models, are handed to the asset grid together with the report id.
                    var attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
                    var ciTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
                    // The grid is told whether the current user is an agent.
                    var d = new AssetGridVM(User.IsAgent(), "ReportGridCMDB" + report.Id.ToString().Replace("-", "_"));
                    await d.Initialize(apiContext, attributes, ciTypes, report.Id, _sharedlocalizer, _assetLocalizer, mapper, translationService);
                    model.GridReport = d;
                    break;
                case ChartReportModule.Document:
                    report.Filter = new DocumentFilterVM(_issueLocalizer, _sharedlocalizer, includeCostCenters: false);
                    await ((DocumentFilterVM)report.Filter).Initialize(apiContext);
                    report.Configuration = (DocumentChartConfigurationVM)new DocumentChartConfigurationVM().FromJson(report.DataParameters);
                    // The document grid also receives the current user and the translation
                    // service.
                    var grid = new DocumentsGridVM("ReportGridDocument" + report.Id.ToString().Replace("-", "_"));
                    await grid.Initialize(apiContext, report.Id, User!, translationService);
                    model.GridReport = grid;
                    break;
                case ChartReportModule.DesktopAgents:
                    report.Filter = new AgentFilterVM(_issueLocalizer, _sharedlocalizer, ChartReportModule.DesktopAgents);
                    report.Configuration = (AgentChartConfigurationVM)new AgentChartConfigurationVM().FromJson(report.DataParameters);
                    // This grid is created with the ReportGridAgent name prefix.
                    var mr = new MobileAgentGridVM("ReportGridAgent" + report.Id.ToString().Replace("-", "_"));
                    await mr.Initialize(apiContext, report.Id);
                    model.GridReport = mr;
                    break;
                // CMDB reports use the same asset grid class and the same ReportGridCMDB name
                // prefix as AssetManagement.
                case ChartReportModule.CMDB:
                    report.Filter = new CMDBFilterVM(_assetLocalizer, _sharedlocalizer);
                    await ((CMDBFilterVM)report.Filter).Initialize(apiContext, mapper);
                    report.Configuration = (CMDBChartConfigurationVM)new CMDBChartConfigurationVM().FromJson(report.DataParameters);
 
                    var attr = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
                    var rel = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
                    var ge = new AssetGridVM(User.IsAgent(), "ReportGridCMDB" + report.Id.ToString().Replace("-", "_"));
                    await ge.Initialize(apiContext, attr, rel, report.Id, _sharedlocalizer, _assetLocalizer, mapper, translationService);
                    model.GridReport = ge;
                    break;
                case ChartReportModule.MobileAgent:
                    report.Filter = new AgentFilterVM(_issueLocalizer, _sharedlocalizer, ChartReportModule.MobileAgent);
                    report.Configuration = (AgentChartConfigurationVM)new AgentChartConfigurationVM().FromJson(report.DataParameters);
                    // This grid is created with the ReportGridWindowWindowsAgent name prefix.
                    var mra = new MobileAgentGridVM("ReportGridWindowWindowsAgent" + report.Id.ToString().Replace("-", "_"));
                    await mra.Initialize(apiContext, report.Id);
                    model.GridReport = mra;
                    break;
            }
            // The definition is attached after the switch, so it carries the filter and
            // configuration set in the case that ran.
            model.ReportDefinition = report;
            // Every grid, whatever its module, is finished here with the optional view definition
            // id.
            await InitializedGridReport(model.GridReport, viewDefinitionId);
            ViewBag.FilterName = report.Filter.Key;
            // Details renders a full view, unlike the form actions, which return partials.
            return View(model);
        }


        /// <summary>
        /// Clones
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured]
        public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id, ChartReportModule module)
        {
            if (!((module == ChartReportModule.Issues && User.HasPermission(PermissionCode.PossibilityToAddReport)) ||
                  (module == ChartReportModule.AssetManagement && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (module == ChartReportModule.Document && User.HasPermission(PermissionCode.PossibilityToAddDocumentReport)) ||
                  (module == ChartReportModule.DesktopAgents && User.HasPermission(PermissionCode.AccessToPreviewReportsList)) ||
                  (module == ChartReportModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBReports)) ||
                  (module == ChartReportModule.MobileAgent && User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList))))
                return Forbid();
            // The base ClonePostAction does the work. It receives the cloned object's id and type,
            // the form definition client and the path of the shared clone view.
            return await base.ClonePostAction(new CloneBusinessObjectFormVM { ClonedObjectId = id, ClonedObjectType = objectType }, apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");
        }

        /// <summary>
        /// Makes three calls in order: the report, for its translated name; the server-side zip
        /// creation, which returns a file resource id; then that file, sent as
        /// "&lt;name&gt;-attachments.zip".
        /// </summary>
        [MarkedAsSecured("Returns data related to caller")]
        public async Task<IActionResult> GetAttachmentsForReport(Guid id)
        {
            var report = await apiContext.ReportDefinitionsClient.GetAsync(id);
            var dto = await apiContext.ReportDefinitionsClient.CreateZipAttachmentsForReport(id);
            var fileResponse = await apiContext.FileResources.GetAsync(dto.Id);
            return await DownloadFile(fileResponse, report.NameTranslated + "-attachments.zip");
        }

        /// <summary>
        /// Works like the attachments download. The server builds the Excel file, and it is sent
        /// under the report's translated name with the .xlsx extension.
        /// </summary>
        [MarkedAsSecured("Returns data related to caller")]
        public async Task<IActionResult> ExportExcel(Guid id)
        {
            var report = await apiContext.ReportDefinitionsClient.GetAsync(id);

            var dto = await apiContext.ReportDefinitionsClient.ExportExcelServer(id);
            var fileResponse = await apiContext.FileResources.GetAsync(dto.Id);
            return await DownloadFile(fileResponse, report.NameTranslated + ".xlsx");
        }
        #endregion
        

        #region predefined


        /// <summary>
        /// Prepares the form for a predefined report. The report type is fixed by systemCode, and
        /// the optional objectIds preset a filter for CMDB. It builds the same module-specific
        /// models as the GET Create.
        /// </summary>
        [MarkedAsSecured]
        public async Task<IActionResult> SelectPredefined(Guid systemCode, ChartReportModule module, BusinessObjectType? businessObject, List<Guid> objectIds)
        {
            var model = new ReportDefinitionVM();
            var localizationSettings = await translationService.GetLocalizationSettings();
            switch (module)
            {
                case ChartReportModule.Issues:
                    if (businessObject == BusinessObjectType.Issue || businessObject == null)
                    {
                        model = new IssueChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((IssueChartReportDefinitionVM)model).Initialize(apiContext, mapper);                        
                    }
                    else if (businessObject == BusinessObjectType.WorkLog)
                    {
                        model = new IssueWorkLogChartReportDefinitionVM(_issueLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                        await ((IssueWorkLogChartReportDefinitionVM)model).Initialize(apiContext, mapper);                        
                    }
                    break;
                case ChartReportModule.AssetManagement:
                    model = new AssetManagementChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                    await ((AssetManagementChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                    break;
                case ChartReportModule.Document:
                    model = new DocumentChartReportDefinitionVM(_documentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                    await ((DocumentChartReportDefinitionVM)model).Initialize(apiContext);
                    break;
                case ChartReportModule.DesktopAgents:
                    model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.DesktopAgents);
                    break;
                case ChartReportModule.CMDB:
                    model = new CMDBChartReportDefinitionVM(_assetLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages);
                    await ((CMDBChartReportDefinitionVM)model).Initialize(apiContext, mapper);
                    // For CMDB, the given ids become a Contains filter on
                    // HorizonFilter.ConfigurationItems. The filter is serialized to JSON and
                    // stored in both Filter.Expression and Configuration.Filters, so the widget
                    // and the saved configuration agree. A null or empty list leaves the filter
                    // untouched.
                    if (objectIds != null && objectIds.Any())
                    {
                        var queryFilter = Pelbefen.Web.Console.Helpers.KendoFilterFactory.Build<Guid>("HorizonFilter.ConfigurationItems", Kendo.Mvc.FilterOperator.Contains, objectIds, true);
                        model.Filter.Expression = Pelbefen.Utilities.Kendos.KendoFilterFactory.Serialize.ToJson(queryFilter);
                        model.Configuration.Filters = model.Filter.Expression;
                    }
                    break;
                case ChartReportModule.MobileAgent:
                    model = new AgentChartReportDefinitionVM(_agentLocalizer, _sharedlocalizer, localizationSettings.UserAvalaibleLanguages, ChartReportModule.MobileAgent);
                    break;
            }
            // These values are set after the switch, so they apply to whichever model was built.
            // The report type comes from systemCode, and the form opens at step 2. The type list
            // is left empty because the type is already chosen.
            model.ReportDefinitionTypeSystemCode = systemCode;
            model.NameTranslated = "";
            model.BusinessObject = (int?)businessObject;
            model.Module = module;
            model.IsPredefined = true;
            model.Step = 2;
            model.ReportTypes = [];
            ViewBag.FilterName = model.Filter.Key;
            return PartialView("SelectPredefined", model);
        }

        /// <summary>
        /// Saves nothing: it only echoes the posted model back as JSON with succeed true.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> SelectPredefined(ReportDefinitionVM model)
        {
            return Json(new { succeed = true, model });
        }

        /// <summary>
        /// Gives the posted model a fresh random id and marks it predefined on every call, without
        /// saving it. Only CMDB replaces the bound filter with a new localized CMDBFilterVM. The
        /// other modules keep the filter bound from the request.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Predefined(ReportDefinitionVM model)
        {
            model.Id = Guid.NewGuid();
            model.IsPredefined = true;
            switch (model.Module)
            {
                case ChartReportModule.CMDB:
                    model.Filter = new CMDBFilterVM(_assetLocalizer, _sharedlocalizer);
                    break;
            }
            return PartialView("Predefined", model);
        }
        #endregion predefined
    }
}
