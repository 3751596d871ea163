/*
 * Serves the issue list screens and their data. Index and Kanban build a grid or board model and
 * render it through GridResult, while All, AllForGrid and AllForGlobalSearch answer the grid's
 * data-source requests with JSON rows, and ExportServer writes the list to a file. Each data
 * action starts from the issues API client on apiContext and calls its With... and For... methods
 * according to the boolean include flags and optional ids in the query. It then fetches with the
 * current Request, so the grid's paging, sorting and filtering travel with the call. Returned DTOs
 * are mapped to view models, translated through translationService and wrapped as a data-source
 * result.
 */
using System.Collections;
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Core.Export;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueSLA;
using Pelbefen.Web.Console.Models.HelpDesk.SLADefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        private IStringLocalizer<IssuesController> _localizer;
        private readonly IStringLocalizer<IssueVM> issueLocalizer;
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        private readonly IStringLocalizer<SharedResource> sharedStringLocalizer;
        private readonly TranslationService translationService;
        private ILogger<IssuesController> logger;
        private readonly IDNTCaptchaValidatorService _validatorService;
        private readonly DNTCaptchaOptions _captchaOptions;
        protected override bool ValidateUploadedFiles => true;

        /// <summary>
        /// Dependencies are supplied by the container. The captcha options are unwrapped from
        /// IOptions here and kept as a plain value, and the shared string localizer goes both to
        /// the base class and to a field.
        /// </summary>
        public IssuesController(ApiContext apiContext, IStringLocalizer<IssuesController> localizer, IStringLocalizer<IssueVM> issueLocalizer,
                                IHtmlLocalizer<SharedResource> sharedLocalizer, IStringLocalizer<SharedResource> sharedStringLocalizer,
                                NotificationService notificationService, TranslationService translationService, ILogger<IssuesController> logger,
                                IMapper mapper, IDNTCaptchaValidatorService validatorService, IOptions<DNTCaptchaOptions> captchaOptions) : base(apiContext, notificationService, mapper, sharedStringLocalizer)
        {
            _localizer = localizer;
            this.issueLocalizer = issueLocalizer;
            _sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
            this.sharedStringLocalizer = sharedStringLocalizer;
            this.logger = logger;
            _validatorService = validatorService;
            _captchaOptions = captchaOptions.Value;
        }

        #region
        /// <summary>
        /// Builds an export file from the issue grid. Rows are pulled 100 per page through
        /// getDataFromPage, each row is translated and formatted for a spreadsheet, and progress is
        /// pushed to the user as notifications. Before any page is requested, the include flags
        /// switch on the matching With... calls of the issues client.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
        [HttpGet]
        public async Task<FileStreamResult> ExportServer([FromQuery(Name = "columnSettings")] List<ExportColumnSettings> columnSettings, string format, string title,
                                                         int[] selectedIds, bool includeCostCenters = false, bool includeDocuments = false, bool includeIssues = false,
                                                         bool includeOrganizations = false, bool includeServiceCompanies = false, bool includeAssigneePersons = false,
                                                         bool includeComments = false, bool includeConfigurationItems = false, bool includeAssets = false, bool includeAssetsValues = false,
                                                         bool includeProducts = false, bool includeProjects = false, bool includeReporterOrganizationalStructure = false,
                                                         bool includeHasNewComment = false, bool includeSLA = false, bool includePersons = false, bool includeObservers = false,
                                                         bool includeReporterOrganizationContacts = false, bool includeWorkLog = false, bool includeTags = false, Guid? viewDefinitionId = null)
        {
            // Gives the issues client up to four hours, since an export pages through the whole
            // result set; at 100 rows a page, 25,000 issues need 250 requests.
            apiContext.Issues.SetTimeout(TimeSpan.FromHours(4));
            // SLA, assignee group and attribute values are requested on every export, whatever the
            // flags say.
            var client = apiContext.Issues.WithSLA().WithAssigneeGroup().WithAttributeValues();
            if (includeSLA)
                client.WithSLA();
            if (includeCostCenters)
                client.WithCostCenters();
            if (includeDocuments)
                client.WithDocuments();
            if (includeIssues)
                client.WithRelatedIssues();
            if (includeOrganizations)
                client.WithOrganizations();
            if (includeServiceCompanies)
                client.WithServiceCompanies();
            if (includeAssigneePersons)
                client.WithAssigneePersons();
            if (includeComments)
                client.WithLastComment();
            if (includeHasNewComment)
                client.WithHasNewComment();
            if (includeAssets)
                client.WithAssets();
            if (includeAssetsValues)
                client.WithAssetsValues();
            if (includeProducts)
                client.WithProducts();
            if (includeProjects)
                client.WithProjects();
            if (includeConfigurationItems)
                client.WithConfigurationItems();

            if (includeReporterOrganizationalStructure)
                client.WithReporterOrganizationalStructure();
            if (includePersons)
                client.WithPersons();
            if (includeObservers)
                client.WithObservers();
            if (includeReporterOrganizationContacts)
                client.WithReporterOrganizationContacts();
            if (includeTags)
                client.WithTags();
            if (includeWorkLog)
                client.WithWorkLog();
            

            // Called with a page index. It fetches that page of up to 100 rows with the grid's
            // request state, maps the DTOs to inline grid rows, and translates and formats each
            // row. It returns the rows together with the total count from the response's paging
            // metadata.
            var getDataFromPage = new Func<int, Task<(IEnumerable items, int totalItems)>>(async index =>
            {
                var response = await apiContext.Issues.GetAllForGrid(Request, page: index, pageSize: 100);
                var result = mapper.Map<List<IssueGridInlineVM>>(response.Content);
                foreach (var item in result)
                {
                    await item.Translate(translationService);
                    // Spreadsheet formatting runs after translation, so it acts on the translated
                    // values.
                    item.TryFormatForExcel();
                }
                return (result, response.Metadata.Paging.Total);
            });
            // Reports progress as an info notification; for index 40 the text is the localized
            // word for Progress followed by ": 40%".
            var progressReport = new Func<int, Task>(async index => await Notify($"{sharedStringLocalizer["Progress"].Value}: {index}%", ResultMessageLevel.Info));

            // A default grid model, initialized with no report, grouping name or widget, is passed
            // to ExportData together with the requested column settings and title.
            IssueGridVM grid = new IssueGridVM();
            await grid.Initialize(apiContext, translationService,null,"",null);

            var result = await ExportData(grid, columnSettings, title, getDataFromPage, progressReport, Request, withMetaData: true);
            return result;
        }
        #endregion
        /// <summary>
        /// Chooses the grid model from the query in a fixed order. A report id wins, then a widget
        /// id, then a non-blank global search; only when none is given does an agent get the
        /// default model with an added issue filter. The reporter, assignee, open-only and
        /// last-year arguments reach only that default model, since the other branches replace it.
        /// Configuration values then set row-click behaviour, auto refresh and removal rights
        /// before the view is rendered.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueViewList)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? reportId, string reportGroupingObjectId = null, string reportSubGroupingObjectId = null,
                                               string columnName = null, string globalSearch = null, string reportGroupingObjectName = "", Guid? reporterId = null,
                                               Guid? widgetId = null, Guid? assigneePersonId = null, bool onlyOpenIssues = false, bool lastYear = false)
        {
            IssueGridVM model = new IssueGridVM(reporterId, assigneePersonId, onlyOpenIssues, lastYear);
            // The report's GUID has its dashes turned into underscores to form the grid name, so
            // report 3f2504e0-4f89-11d3-9a0c-0305e82c3301 gives
            // ReportGridIssues3f2504e0_4f89_11d3_9a0c_0305e82c3301.
            if (reportId is not null)
                model = new IssueGridVM("ReportGridIssues" + reportId.Value.ToString().Replace("-", "_"), reportId, reportGroupingObjectId, reportSubGroupingObjectId, columnName);
            else if (widgetId.HasValue)
                model = new IssueGridVM("ReportGridIssues" + widgetId.Value.ToString().Replace("-", "_"), null, null, null, null, widgetId, null);
            else if (!string.IsNullOrWhiteSpace(globalSearch))
                model = new IssueGridVM("SearchResultGridIssues", null, null, null, null, null, globalSearch);
            else if (User.IsAgent())
                await model.AddIssueFilterAsync(apiContext, sharedStringLocalizer, issueLocalizer, mapper);

            IssueGeneralConfigurationDto conf = await apiContext.Configuration.GetIssueGeneralConfiguration();
            var userConf = await apiContext.Configuration.GetUserInterfaceGeneralConfiguration();
            // Removal is disabled for users who lack the remove-issue permission.
            model.DisableRemoval = !User.HasPermission(PermissionCode.PossibilityToRemoveIssue);
            // Initialize runs after the branch above, so it works on whichever model was chosen,
            // with the report and widget ids from the query.
            await model.Initialize(apiContext, translationService, reportId, reportGroupingObjectName, widgetId);
            model.RowClickDetails = userConf.IssueGridRowClickGoToDetails;
            model.AutoRefreshIssueList = conf.AutoRefreshIssueList;
            model.DetailsPageHref = "/Issues/Details";
            model.ServerExport = true;
            // A report grid is rendered with the GridIssues name passed to GridResult; other grids
            // pass null.
            return await GridResult(model, viewDefinitionId, reportId.HasValue ? "GridIssues" : null);
        }

        /// <summary>
        /// Builds the kanban board model and renders it the same way as the grid. The issue
        /// localizer comes from the method's FromServices parameter, which shadows the field of the
        /// same name.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueViewList)]
        public async Task<IActionResult> Kanban(Guid? viewDefinitionId, [FromServices] IStringLocalizer<IssueVM> issueLocalizer)
        {
            IssueKanbanVM kanban = new IssueKanbanVM();
            await kanban.Initialize(apiContext, mapper, issueLocalizer, sharedStringLocalizer);
            return await GridResult(kanban, viewDefinitionId);
        }

        #region

        /// <summary>
        /// Returns full issue view models for a data source. Besides applying the include flags, it
        /// loads the HelpDesk attribute definitions and all SLA definitions once per call, so each
        /// row is filled in from these lists instead of from extra API calls.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", default(PermissionCode))]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool includeCostCenters = false, bool includeDocuments = false,
                                          bool includeIssues = false, bool includeOrganizations = false, bool includeServiceCompanies = false,
                                          bool includeAssigneePersons = false, bool includeAttributeDictionaryValues = false, bool includeComments = false,
                                          bool includeConfigurationItems = false, bool includeAssets = false, bool includeAssetsValues = false,
                                          bool includeReporterOrganizationalStructure = false, bool includeHasNewComment = false, bool includeTags = false, Guid? costCenterId = null)
        {
            List<Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk);
            // Only attributes without a system attribute code are kept; values that point at any
            // other attribute are skipped below.
            var uniqueAttributes = attributes.Where(c => c.SystemAttributeCode == null).ToList();
            var client = apiContext.Issues.WithSLA().WithAssigneeGroup().WithAttributeValues();
            if (includeCostCenters)
                client.WithCostCenters();
            if (includeDocuments)
                client.WithDocuments();
            if (includeIssues)
                client.WithRelatedIssues();
            if (includeOrganizations)
                client.WithOrganizations();
            if (includeServiceCompanies)
                client.WithServiceCompanies();
            if (includeAssigneePersons)
                client.WithAssigneePersons();
            if (includeAttributeDictionaryValues)
                client.WithAttributeDictionaryReferenceValue();
            if (includeComments)
                client.WithLastComment();
            if (includeHasNewComment)
                client.WithHasNewComment();
            if (includeAssets)
                client.WithAssets();
            if (includeAssetsValues)
                client.WithAssetsValues();
            if (includeTags)
                client.WithTags();
            if (includeReporterOrganizationalStructure)
                client.WithReporterOrganizationalStructure();
            // Restricts the query to one cost center when an id is given.
            if (costCenterId is not null)
                client.ForCostCenter(costCenterId.Value);
            var response = await client.GetAllAsync(Request);
            List<Web.DTO.HelpDesk.SLADefinition.SLADefinitionDto> slaDefinitions = await apiContext.SLADefinitions.GetAllAsync();

            var result = response.ToDataSourceResult((dto) =>
            {
                var model = mapper.Map<IssueVM>(dto);
                // Finds the source DTO again by id to read its raw attribute values; First throws
                // if the mapped id is not among the fetched issues.
                var issue = response.Content.First(c => c.Id == model.Id);
                // Each SLA entry gets its definition, matched by SLADefinitionId from the list
                // loaded above.
                foreach (var sla in model.IssueSLA)
                {
                    sla.SLADefinition = mapper.Map<SLADefinitionVM>(slaDefinitions.FirstOrDefault(c => c.Id == sla.SLADefinitionId));
                }
                // When the issue has any attribute values, Values is rebuilt with one empty entry
                // per non-system attribute name, so every such row carries the same keys. The
                // names must be distinct, since ToDictionary throws on a repeated key.
                if (issue.AttributeValues.Any())
                    model.Values = uniqueAttributes.ToDictionary(k => k.Name, v => new DocumentAttributeValueVM());
                foreach (var val in issue.AttributeValues)
                {
                    // Values whose attribute is a system attribute or unknown find no match here
                    // and are skipped by the null check.
                    val.Attribute = uniqueAttributes.FirstOrDefault(c => c.Id == val.AttributeId);
                    if (val.Attribute?.Name is null)
                        continue;
                    // Only names made solely of letters and digits are written. A value of
                    // attribute SerialNo fills its entry, while one named Serial No leaves the
                    // empty placeholder in place.
                    if (val.Attribute.Name.All(char.IsLetterOrDigit))
                        model.Values[val.Attribute.Name] = new DocumentAttributeValueVM(val);
                }
                return model;
            });
            // Rows are translated after mapping, just before serialization.
            await result.Translate(translationService);
            return Json(result);
        }
        /// <summary>
        /// Returns lightweight inline grid rows. Unlike All, it starts from the bare issues client,
        /// so SLA data is requested only when includeSLA is set. It adds filters by asset,
        /// configuration item, issue type, reporter, reporter organization, assignee and report,
        /// plus the open-only and last-year limits.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", default(PermissionCode))]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, bool includeCostCenters = false, bool includeDocuments = false,
                                                 bool includeIssues = false, bool includeOrganizations = false, bool includeServiceCompanies = false,
                                                 bool includeAssigneePersons = false, bool includeComments = false, bool includeConfigurationItems = false,
                                                 bool includeAssets = false, bool includeAssetsValues = false, bool includeProducts = false, bool includeProjects = false,
                                                 bool includeReporterOrganizationalStructure = false, bool includeHasNewComment=false, bool includeSLA = false, bool includePersons = false, bool includeObservers = false,
                                                 bool includeReporterOrganizationContacts = false, bool includeWorkLog = false, bool includeTags = false, bool includeMailBoxConfiguration=false, Guid? assetId = null, Guid? ciId = null,
                                                 Guid? issueTypeId = null, Guid? reporterId = null, Guid? assigneePersonId = null,
                                                 Guid? reportId = null, Guid? reporterOrganizationId = null, string reportGroupingObjectId = null,
                                                 string reportSubGroupingObjectId = null, string columnName = null, string globalSearch = null, bool onlyOpenIssues = false,
                                                 bool lastYear = false, bool includeChildIssues = false, bool includeParentIssues = false)
        {
            var client = apiContext.Issues;
            if (includeSLA)
                client.WithSLA();
            if (includeCostCenters)
                client.WithCostCenters();
            if (includeDocuments)
                client.WithDocuments();
            if (includeIssues)
                client.WithRelatedIssues();
            if (includeChildIssues)
                client.WithChildIssues();
            if (includeParentIssues)
                client.WithParentIssues();
            if (includeOrganizations)
                client.WithOrganizations();
            if (includeServiceCompanies)
                client.WithServiceCompanies();
            if (includeAssigneePersons)
                client.WithAssigneePersons();
            if (includeComments)
                client.WithLastComment();
            if (includeHasNewComment)
                client.WithHasNewComment();
            if (includeAssets)
                client.WithAssets();
            if (includeAssetsValues)
                client.WithAssetsValues();
            if (includeProducts)
                client.WithProducts();
            if (includeProjects)
                client.WithProjects();
            if (includeConfigurationItems)
                client.WithConfigurationItems();
            if (includeReporterOrganizationalStructure)
                client.WithReporterOrganizationalStructure();
            if (includePersons)
                client.WithPersons();
            if (includeObservers)
                client.WithObservers();
            if (includeReporterOrganizationContacts)
                client.WithReporterOrganizationContacts();
            if (includeTags)
                client.WithTags();
            if (includeMailBoxConfiguration)
               client.WithMailboxConfiguration();
            if (assetId is not null)
                client.ForAsset((Guid)assetId);
            if (ciId is not null)
                client.ForCI((Guid)ciId);
            if (includeWorkLog)
                client.WithWorkLog();
            if (issueTypeId is not null)
                client.ForIssueType((Guid)issueTypeId);
            if (reporterId is not null)
                client.ForReporter((Guid)reporterId);
            if (reporterOrganizationId is not null)
                client.ForReporterOrganization((Guid)reporterOrganizationId);
            if (assigneePersonId is not null)
                client.ForAssigneePerson((Guid)assigneePersonId);
            if (reportId is not null)
                client.ForReport((Guid)reportId, reportGroupingObjectId, reportSubGroupingObjectId, columnName);
            // The open-only flag is set on every call, so false is passed through as well as true.
            client.SetOnlyOpenIssues(onlyOpenIssues);
            // The cutoff is one year before the server's local current time.
            if (lastYear)
                client.SetCreatedLaterThan(DateTime.Now.AddYears(-1));
            // The issue type id and the global search text are also passed to the fetch itself.
            var response = await client.GetAllForGrid(Request, null, null, issueTypeId, null, null, globalSearch);
            var result = response.ToDataSourceResult((dto) =>
            {
                // Each DTO is wrapped directly by the inline row constructor instead of going
                // through the mapper.
                var model = new IssueGridInlineVM(dto);
                return model;
            });
            await result.Translate(translationService);
            return Json(result);
        }
        /// <summary>
        /// Serves global-search results, optionally limited to open issues or to issues created in
        /// the last year.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", default(PermissionCode))]
        public async Task<JsonResult> AllForGlobalSearch([DataSourceRequest] DataSourceRequest request, string globalSearch = null, bool onlyOpenIssues = false, bool lastYear = false)
        {
            // A null, empty or whitespace search returns an empty result with total 0 and makes no
            // API call.
            if (string.IsNullOrWhiteSpace(globalSearch))
            {
                var emptyResults = new DataSourceResult() { Data = new List<IssueGlobalSearchInlineVM>(), Total = 0 };
                return Json(emptyResults);
            }
            var client = apiContext.Issues;
            client.SetOnlyOpenIssues(onlyOpenIssues);
            if (lastYear)
                client.SetCreatedLaterThan(DateTime.Now.AddYears(-1));
            var response = await client.GetAllForGlobalSearch(Request, globalSearch);
            var result = response.ToDataSourceResult((dto) =>
            {
                var model = new IssueGlobalSearchInlineVM(dto);
                return model;
            });
            await result.Translate(translationService);
            return Json(result);
        }
        #endregion
    }
}
