/*
 * Produces an Excel file from a stored report definition. GenerateExcelReport loads the definition
 * with its translated name and its type, deserializes its JSON parameters and picks the data path
 * by the type's system code. IssuesOpenClose with a date sub-aggregate goes through
 * GetReportDataDynamic and GetExcelDataDynamic, whose columns come with the data; every other type
 * goes through GetReportData and ReportDefinitionExcelExporter. Both data methods load the
 * caller's data access levels in a fresh DI scope and turn the filter string into a DataQuery. The
 * workbook is then saved as a FileResource and committed.
 */
using AutoMapper;
using ClosedXML.Excel;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Kendos;
using Pelbefen.Web.DTO.Reports.ReportData;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using SharedResource = Pelbefen.BusinessLogic.Common.SharedResource;

namespace Pelbefen.BusinessLogic.Services.Common.Reports;

public class ReportDefinitionService
{
    private readonly DAOContext context;
    private readonly ICallingUserService callingUserService;
    private readonly IStringLocalizer<SharedResource> localizer;
    /// <summary>
    /// Used only to open a scope per data load and resolve UserConditionalGroupService from it.
    /// </summary>
    private readonly IServiceProvider service;
    private readonly IMapper mapper;
    private readonly ILogger logger;

    public ReportDefinitionService(
        DAOContext context,
        ICallingUserService callingUserService,
        IStringLocalizer<SharedResource> localizer,
        IServiceProvider service,
        IMapper mapper,
        ILogger logger)
    {
        this.context = context;
        this.callingUserService = callingUserService;
        this.localizer = localizer;
        this.service = service;
        this.mapper = mapper;
        this.logger = logger;
    }

    /// <summary>
    /// Returns the saved xlsx file, or null when the definition doesn't exist, when a non-dynamic
    /// report yields no rows, or when the commit writes nothing.
    /// </summary>
    public async Task<FileResource> GenerateExcelReport(Guid id, ExcelExportOptions? options = null)
    {
        logger?.LogDebug($"Started generating excel report for '{id}'");
        var dataQuery = new DataQuery();
        // Name and its Entries are loaded so GetName can pick the text for the user's language.
        dataQuery.AddWith(nameof(ReportDefinition.Name));
        dataQuery.AddWith("Name.Entries");

        var report = (await context.ReportDefinitionRepository.GetAsync(id, dataQuery)).Data.FirstOrDefault();
        if (report == null)
        {
            logger?.LogWarning("Report definition not found: " + id);
            return null;
        }
        // ReportDefinitionTypeId.Value throws when the definition has no type id.
        report.ReportDefinitionType = (await context.ReportDefinitionTypeRepository.GetAsync(report.ReportDefinitionTypeId.Value)).Data.FirstOrDefault();
        var parameters = JsonConvert.DeserializeObject<ReportDataParameters>(report.DataParameters);
        var reportName = report.GetName(context.UserLanguage);

        var excelBytes = Array.Empty<byte>();

        // Only this combination needs columns that vary with the data, so it skips the
        // fixed-column exporter. An empty result here still gives a workbook holding just the
        // header row.
        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssuesOpenClose &&
            parameters.IsDateSubAggregate())
        {
            var reportData = await GetReportDataDynamic(report, parameters);
            excelBytes = GetExcelDataDynamic(reportName, reportData);
        }
        else
        {
            var data = await GetReportData(report, parameters);
            if (!data.Any())
            {
                logger?.LogWarning("No data found for report: " + id);
                return null;
            }

            // Options from the caller win. The defaults add filters and unit type only for
            // WorkTimeGroupedPerPersonPerWorkType.
            options ??= new ExcelExportOptions
            {
                IncludeReportTitle = true,
                IncludeFilters = report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType,
                IncludeUnitType = report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType
            };
            excelBytes = await new ReportDefinitionExcelExporter(localizer, logger, context).GetExcelData(reportName, parameters, data, options);
        }

        var fileResource = new FileResource
        {
            Id = Guid.NewGuid(),
            ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            Content = excelBytes,
            ContentLength = excelBytes.Length,
            Name = $"{reportName}_{DateTime.Now:yyyyMMddHHmmss}.xlsx"
        };

        // This local shadows the IServiceProvider field for the rest of the method.
        var service = new FileResourceService(context, callingUserService, logger);
        var createdFile = await service.SaveFileResource(fileResource);

        // A commit that reports zero written entries returns null, even though SaveFileResource
        // returned a file object.
        if (await context.CommitAsync() > 0)
        {
            return createdFile;
        }

        return null;
    }

    /// <summary>
    /// Dispatches on the report type's system code, and the first matching branch returns. An
    /// unmatched code logs an error and returns an empty list, which GenerateExcelReport then
    /// treats as no data.
    /// </summary>
    private async Task<List<object>> GetReportData(ReportDefinition report, ReportDataParameters parameters)
    {
        List<IssueDataAccessLevel> issueDataAccessLevels = null;
        List<WorkLogDataAccessLevel> workLogDataAccessLevels = null;
        List<AssetDataAccessLevel> assetDataAccessLevels = null;

        // A failure while loading access levels is logged and rethrown, so no user's query below
        // runs without them. The system caller (scheduled rules) has no request to resolve the
        // service in and runs with null levels, as it passes every check.
        try
        {
            using var scope = service.CreateScope();
            var conditionalService = scope.ServiceProvider.GetService<UserConditionalGroupService>();
            issueDataAccessLevels = await conditionalService.GetIssueDataAccessLevels();
            workLogDataAccessLevels = await conditionalService.GetWorkLogDataAccessLevel();
            assetDataAccessLevels = await conditionalService.GetAssetDataAccessLevel(false);
        }
        catch (Exception ex)
        {
            if (!callingUserService.UserIsSystem())
            {
                logger?.LogError(ex, "Loading data access levels failed for report: " + report.Id);
                throw;
            }
        }

        // The filter string from the parameters becomes the query that every branch filters by.
        var dataSource = BuildDataQuery(logger, parameters.Filters);

        var reportService = new ServiceDeskReportDataBuilder(context, callingUserService, localizer, mapper);
        var reportService2 = new ServiceDeskCustomReportDataBuilder(context, callingUserService);

        // Empty or non-numeric fields parse to null. Branches pass aggregate through
        // GetValueOrDefault, so a missing aggregate becomes 0, while subField stays nullable.
        var aggregate = ParseAggregate(parameters.AggregateField);
        var subField = ParseAggregate(parameters.SubAggregateField);

        // User-defined charts group by the category field, and also by Field only when the
        // parameters are grouped.
        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.UserDefined)
        {
            var reportData = new Pelbefen.Web.DTO.HelpDesk.Issue.Queries.GetIssueReportDataListQuery
            {
                ChartCategoryField = parameters.CategoryField,
                ChartField = parameters.IsGrouped ? parameters.Field : null,
                MetricsItem = parameters.MetricsItem,
                DateAggregate = parameters.GetDateAggregate(),
                DataSourceRequest = dataSource.DataSourceRequest
            };

            // Asset reports load type, state and user navigations before grouping, and they always
            // count rows.
            if(report.Module == ChartReportModule.AssetManagement)
            {
                ApplyDataQueryForAM(dataSource);

                var assetData = (await context.AssetRepository.GetAllGrouped(dataSource
                    , AggregateFunctionType.Count
                    , reportData.ChartCategoryField
                    , reportData.ChartField
                    , reportData.MetricsItem
                    , parameters.Condition, parameters.ConditionValue
                    , callingUserService.UserId, !callingUserService.UserIsAgent()
                    , assetDataAccessLevels)).Data;
                return assetData.Cast<object>().ToList();
            }

            return (await reportService.GetReportData(reportData
                , reportData.ChartCategoryField
                , reportData.ChartField
                , callingUserService.UserId, !callingUserService.UserIsAgent()
                , issueDataAccessLevels)).Data.Cast<object>().ToList();
        }

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssuesOpenClose)
        {
            return (await reportService.GetReportInTimeData(dataSource, aggregate.GetValueOrDefault(), subField, issueDataAccessLevels)).Cast<object>().ToList();
        }

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssuesRenewals)
        {
            return (await reportService.GetIssuesReportRenewals(dataSource, aggregate.GetValueOrDefault(), null)).Data.Cast<object>().ToList();
        }

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueSLAExpired)
        {
            return (await reportService.GetReportExpiredSLAData(dataSource, aggregate.GetValueOrDefault(), subField, issueDataAccessLevels)).Cast<object>().ToList();
        }

        // This type is filtered by the caller's id and agent flag instead of an access-level list.
        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueSLAAverageTime)
        {
            return (await reportService.GetReportSLAAverageTime(dataSource, aggregate.GetValueOrDefault(), subField, callingUserService.UserId, !callingUserService.UserIsAgent())).Cast<object>().ToList();
        }

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueSLAPercentage)
        {
            return (await reportService.GetReportSLAPercentageData(dataSource, aggregate.GetValueOrDefault(), subField, issueDataAccessLevels)).Cast<object>().ToList();
        }

        // The work-time branches take unit type, mask and work-log column from the parameters and
        // filter by work-log access levels. This one goes straight to the repository and also
        // passes the caller's id.
        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueWorkTimeGrouped)
        {
            return (await context.IssueWorkLogRepository.GetReportWorkTimeGrouped(dataSource,
                parameters.UnitType, parameters.UnitTypeMask, parameters.WorklogColumn, callingUserService.UserId, workLogDataAccessLevels)).Data.Cast<object>().ToList();
        }

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueWorkTimeGroupedByPerson)
        {
            return (await reportService.GetReportWorkTimeGroupedByPersonInTime(dataSource, aggregate.GetValueOrDefault(), subField,
                parameters.UnitType, parameters.UnitTypeMask, parameters.WorklogColumn, workLogDataAccessLevels)).Data.Cast<object>().ToList();
        }

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueQuestionnaireFilledRelatedToNotFilled)
        {
            return (await reportService.GetIssueQuestionnaireFilledRelatedToNotFilled(dataSource, aggregate.GetValueOrDefault(), issueDataAccessLevels)).Cast<object>().ToList();
        }

        // Questionnaire values group by their own category field, not by CategoryField.
        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueQuestionnaireValue)
        {
            var reportData = new Pelbefen.Web.DTO.Reports.ReportData.Queries.GetIssueQuestionnaireValueReportDataListQuery
            {
                ChartCategoryField = parameters.QuestionnaireCategoryField,
                DataSourceRequest = dataSource.DataSourceRequest
            };

            return (await reportService.GetIssueQuestionnaireValue(reportData)).Cast<object>().ToList();
        }

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType)
        {
            return (await reportService.GetReportWorkTimeGroupedPerPersonPerWorkType(dataSource,
                parameters.UnitType, parameters.UnitTypeMask, parameters.WorklogColumn, workLogDataAccessLevels)).Data.Cast<object>().ToList();
        }

        // Only this type uses the custom report builder.
        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssueSLAAnalysis)
        {
            return (await reportService2.IssueSLAAnalysisData(dataSource, aggregate.GetValueOrDefault(), issueDataAccessLevels)).Cast<object>().ToList();
        }

        logger.LogError($"[ReportDefinitionService] Report type for code {report.ReportDefinitionType.SystemCode} is not implemented");
        return new();
    }

    /// <summary>
    /// Dynamic counterpart of GetReportData. It loads only issue access levels, under the same
    /// rule: failures rethrow unless the caller is the system. It returns null for any type but
    /// IssuesOpenClose, which is the only type GenerateExcelReport passes to it.
    /// </summary>
    private async Task<ReportDataDynamicDto> GetReportDataDynamic(ReportDefinition report, ReportDataParameters parameters)
    {
        List<IssueDataAccessLevel> issueDataAccessLevels = null;

        try
        {
            using var scope = service.CreateScope();
            issueDataAccessLevels = await scope.ServiceProvider.GetService<UserConditionalGroupService>()
                                             .GetIssueDataAccessLevels();
        }
        catch (Exception ex)
        {
            if (!callingUserService.UserIsSystem())
            {
                logger?.LogError(ex, "Loading issue data access levels failed for report: " + report.Id);
                throw;
            }
        }

        var aggregate = ParseAggregate(parameters.AggregateField);
        var subField = ParseAggregate(parameters.SubAggregateField);

        var dataSource = BuildDataQuery(logger, parameters.Filters);
        var reportService = new ServiceDeskReportDataBuilder(context, callingUserService, localizer, mapper);

        if (report.ReportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.IssuesOpenClose)
        {
            return await reportService.GetReportInTimeDynamicAsync(dataSource, aggregate.GetValueOrDefault(), subField, issueDataAccessLevels);
        }

        return null;
    }

    /// <summary>
    /// Writes the titles in row 1 and one data row per entry from row 2, using 1-based cells, so
    /// data row 0, column 0 lands in A2. A row lacking a column's field leaves that cell blank.
    /// Values are written as strings, so numbers arrive as text.
    /// </summary>
    private byte[] GetExcelDataDynamic(string reportName, ReportDataDynamicDto report)
    {
        using var workbook = new XLWorkbook();
        // The report name becomes the sheet name, so it has to meet Excel's sheet-name rules, such
        // as the 31-character limit, or ClosedXML throws.
        var worksheet = workbook.Worksheets.Add(reportName);

        for (int columnIndex = 0; columnIndex < report.Columns.Count; columnIndex++)
        {
            worksheet.Cell(1, columnIndex + 1).Value = report.Columns[columnIndex].Title;
        }

        for (int rowIndex = 0; rowIndex < report.Data.Count; rowIndex++)
        {
            var row = report.Data[rowIndex];
            for (int columnIndex = 0; columnIndex < report.Columns.Count; columnIndex++)
            {
                var field = report.Columns[columnIndex].Field;
                if (row.TryGetValue(field, out var value))
                {
                    worksheet.Cell(rowIndex + 2, columnIndex + 1).Value = value?.ToString();
                }
            }
        }

        // The workbook is saved into memory to get its bytes, and the workbook and stream are
        // disposed on return.
        using var stream = new MemoryStream();
        workbook.SaveAs(stream);
        return stream.ToArray();
    }

    /// <summary>
    /// Returns the integer in field, or null when field is null, empty or not an integer: "7" gives
    /// 7, and "week" gives null.
    /// </summary>
    private int? ParseAggregate(string field)
    {
        if (string.IsNullOrEmpty(field))
        {
            return null;
        }

        if (int.TryParse(field, out var result))
        {
            return result;
        }

        return null;
    }

    public static DataQuery BuildDataQuery(ILogger logger, string filters)
    {
        return KendoFilterFactory.BuildDataQuery(logger, filters);
    }

    /// <summary>
    /// Adds the navigations that asset grouping reads; the Name.Entries paths load the translated
    /// names of asset type and state.
    /// </summary>
    private void ApplyDataQueryForAM(DataQuery query)
    {
        query.AddWith("AttributeValues");
        query.AddWith("AssetType");
        query.AddWith("AssetType.Name");
        query.AddWith("AssetType.Name.Entries");
        query.AddWith("AssetState");
        query.AddWith("AssetState.Name");
        query.AddWith("AssetState.Name.Entries");
        query.AddWith("UsedBy");
        query.AddWith("ManagedBy");
    }
} // Class
