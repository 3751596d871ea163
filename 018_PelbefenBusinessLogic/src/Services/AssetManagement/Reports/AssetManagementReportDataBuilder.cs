/*
 * Produces report data from assets and configuration items. It finds duplicated values of an asset
 * field, computes per-item reliability figures in hours (time to first failure, between failures
 * and to repair), and sums a numeric attribute's changes by date period. The three metric methods
 * share GetIssuesForConfigurationItem, which loads the items visible at the caller's access level
 * and then the issues for each item. EvaluateCIRequirement drops items with no issues before any
 * calculator runs. Results are rounded to two decimals.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Reports.ReportData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.Reports;
public class AssetManagementReportDataBuilder: ReportDataBuilder<Asset>
{
    private readonly DAOContext _context;
    private readonly ICallingUserService _userService;
    private readonly UserConditionalGroupService _conditionalService;

    public AssetManagementReportDataBuilder(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService) : base(context, userService)
    {
        _context = context;
        _userService = userService;
        _conditionalService = conditionalService;
    }
    /// <summary>
    /// Only non-null values occurring more than once are returned. For example, values A, A, B,
    /// null give one row "A" with Count 2.
    /// </summary>
    public async Task<List<AssetReportDuplicateDto>> GetAssetDuplicatesByFieldAsync(string field,
        DataQuery dataQuery, int aggregate, int? subAggregate, Guid userId)
    {
        var assetAccess = await _conditionalService.GetAssetDataAccessLevel(false);
        var assetData = await _context.AssetRepository
            .GetAssetDuplicateDataByProperty(field, dataQuery, userId, assetAccess);

        var groupedDuplicates = assetData
            .Select(x => (object)x.Value)
            .Where(value => value != null)
            .GroupBy(value => value)
            .Where(group => group.Count() > 1)
            .Select(group => new AssetReportDuplicateDto()
            {
                AggregateFieldData = group.Key?.ToString(),
                Count = group.Count()              
            })
            .ToList();

        return groupedDuplicates;
    }

    /// <summary>
    /// For each item, reports the hours from DeploymentDate to its earliest issue.
    /// </summary>
    public async Task<List<AssetIncidentReportMetricsDto>> GetAssetMTTF(DataQuery dataQuery, Guid userId)
    {
        var ciAccess = await _conditionalService.GetConfigurationItemDataAccessLevel(false);

        var issuesForCi = await this.GetIssuesForConfigurationItem(dataQuery, userId);

        var result = new List<AssetIncidentReportMetricsDto>();

        foreach (var (ci, issues) in issuesForCi)
        {
            // The filter keeps only items with at least one issue, because CalculateMTTF calls
            // First and would throw on an empty list.
            if (EvaluateCIRequirement(ci, issues))
            {
                var mttf = CalculateMTTF(ci, issues);
                result.Add(new AssetIncidentReportMetricsDto()
                {
                    AggregateFieldData = ci.Name,
                    Value = Math.Round(mttf, 2)
                });
            }
        }
        return result;
    }
    public async Task<List<AssetIncidentReportMetricsDto>> GetAssetMTBF(DataQuery dataQuery, Guid userId)
    {
        var result = new List<AssetIncidentReportMetricsDto>();

        var issuesForCi = await this.GetIssuesForConfigurationItem(dataQuery, userId);

        foreach (var (ci, issues) in issuesForCi)
        { 
            if(EvaluateCIRequirement(ci, issues))
            {
                var mtbf = CalculateMTBF(ci, issues);
                result.Add(new AssetIncidentReportMetricsDto()
                {
                    AggregateFieldData = ci.Name,
                    Value = Math.Round(mtbf, 2)
                });
            }
        }

        return result;
    }
    public async Task<List<AssetIncidentReportMetricsDto>> GetAssetMTTR(DataQuery dataQuery, Guid userId)
    {
        var result = new List<AssetIncidentReportMetricsDto>();

        var issuesForCi = await this.GetIssuesForConfigurationItem(dataQuery, userId);

        foreach (var (ci, issues) in issuesForCi)
        {
            if (EvaluateCIRequirement(ci, issues))
            {
                var mttr = CalculateMTTR(ci, issues);
                // A null result means the item has no closed issue, and such items are left out of
                // the report.
                if (mttr != null)
                {
                    result.Add(new AssetIncidentReportMetricsDto()
                    {
                        AggregateFieldData = ci.Name,
                        Value = Math.Round(mttr.Value, 2)
                    });
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Flattens every history entry of the returned items, groups them by date period and, when
    /// several items are present, also by item. It then sums NewValue per group.
    /// </summary>
    public async Task<List<ReportAttributeValueChangeDto>> AttributeValueChange(DataQuery dataQuery, int aggregate, Guid attributeId, Guid userId)
    {
        var ciAccess = await _conditionalService.GetConfigurationItemDataAccessLevel(false);

        var changes = await context.ConfigurationItemRepository.GetAllForAttributeValueChange(attributeId, dataQuery, userId, ciAccess) as IEnumerable<AttributeValueChangeItem>;

        var allItems = changes.SelectMany(ci => ci.History.Select(h => new ReportAttributeValueChangeItem()
        {
            ConfigurationItemId = ci.ConfigurationItemId,
            Date = h.Date,
            OldValue = h.OldValueText,
            NewValue = h.NewValueText
        }));

        // With changes from only one item, SubGroup stays null, so the output is one series per
        // period.
        var isCiGrouped = allItems.Select(x => x.ConfigurationItemId).Distinct().Count() > 1;

        var groupedResult = allItems
            .GroupBy(x => new
            {
                Group = GetAggregationSelector(aggregate)(x),
                SubGroup = isCiGrouped ? x.ConfigurationItemId.ToString() : null
            })
            .Select(g => new ReportAttributeValueChangeDto
            {
                AggregateFieldData = g.Key.Group.ToString(),
                SubAggregateFieldData = g.Key.SubGroup,
                Value = g.Sum(x => double.TryParse(x.NewValue, out var value) ? value : 0)
            })
            .OrderBy(x => x.AggregateFieldData)
            .ThenBy(x => x.SubAggregateFieldData)
            .ToList();

        return groupedResult;

        // Only aggregate values 0 to 4 map to a period formatter; any other value yields null,
        // which the grouping would then invoke, so callers must stay in that range.
        Func<ReportAttributeValueChangeItem, object> GetAggregationSelector(int aggregate)
        {
            if (aggregate >= 0 && aggregate <= 4)
            {
                return x => FormatDateToAggregate(x.Date, aggregate);
            }

            return null;
        }
    }

    /// <summary>
    /// Example: deployed at midnight, with the earliest issue created 2 days 6 hours later, gives
    /// 54. The result is negative if an issue predates deployment.
    /// </summary>
    private double CalculateMTTF(ConfigurationItemForReportMetrics ci, IEnumerable<IssueMetricsReport> issues)
    {
        var firstIncidentDate = issues.OrderBy(x => x.CreatedDate).First().CreatedDate;
        var mttfTimeSpan = firstIncidentDate - ci.DeploymentDate;
        return mttfTimeSpan.TotalHours;
    }

    /// <summary>
    /// Averages the gaps between one issue closing and the next being created, plus the MTTF as one
    /// more sample. Gaps follow the list order as given, while CalculateMTTF sorts by CreatedDate
    /// itself.
    /// </summary>
    private double CalculateMTBF(ConfigurationItemForReportMetrics ci, IList<IssueMetricsReport> issues)
    {
        if (issues.Count == 1)
        {
            // A single issue has no gap to measure, so the MTTF is the whole answer.
            return CalculateMTTF(ci, issues);
        }

        var mtbf = new List<TimeSpan>();
        for (var i = 1; i < issues.Count; i++)
        {
            var prevIssue = issues[i - 1];
            var currentIssue = issues[i];
            // Pairs whose earlier issue is still open contribute no gap.
            if (prevIssue.ClosedDate != null)
            {
                var previousDate = prevIssue.ClosedDate.Value;
                var currentStartDate = currentIssue.CreatedDate;
                // The absolute value makes an overlap (next issue opened before the previous
                // closed) count as a positive gap.
                mtbf.Add(TimeSpan.FromTicks(Math.Abs((previousDate - currentStartDate).Ticks)));
            }
        }

        mtbf.Add(TimeSpan.FromHours(CalculateMTTF(ci, issues)));

        // Example: gaps of 4 and 6 hours plus an MTTF of 10 average to 6.67 hours.
        return TimeSpan.FromSeconds(mtbf.Average(td => td.TotalSeconds)).TotalHours;
    }

    /// <summary>
    /// Averages close-minus-create hours over closed issues only. Example: closed issues lasting 2
    /// and 4 hours, plus one open issue, give 3.
    /// </summary>
    private double? CalculateMTTR(ConfigurationItemForReportMetrics ci, IList<IssueMetricsReport> issues)
    {
        issues = issues.OrderBy(x => x.CreatedDate).ToList();
        double totalRepairTime = 0;
        int issueCount = 0;

        foreach (var issue in issues)
        {
            if (issue.ClosedDate != null)
            {
                TimeSpan repairTime = (TimeSpan)(issue.ClosedDate - issue.CreatedDate);
                totalRepairTime += repairTime.TotalHours;
                issueCount++;
            }
        }

        if (issueCount < 1)
        {
            return null;
        }

        return totalRepairTime / issueCount;
    }
    /// <summary>
    /// Issues are fetched with one awaited repository query per item, one item after another.
    /// </summary>
    private async Task<Dictionary<ConfigurationItemForReportMetrics, List<IssueMetricsReport>>> GetIssuesForConfigurationItem(DataQuery dataQuery, Guid userId)
    {
        var dict = new Dictionary<ConfigurationItemForReportMetrics, List<IssueMetricsReport>> { };

        var assetAccess = await _conditionalService.GetConfigurationItemDataAccessLevel(false);

        var ciForMetricsResult = await _context.ConfigurationItemRepository.GetAllForReportMetrics(dataQuery, userId, assetAccess);

        foreach (var ci in ciForMetricsResult.Data)
        {
            var issuesForCi = await _context.IssueRepository.GetIssueMetricsReport(ci.Id);

            // TryAdd keeps the first list if two items compare equal as keys.
            dict.TryAdd(ci, issuesForCi);
        }

        return dict;
    }

    private bool EvaluateCIRequirement(ConfigurationItemForReportMetrics ci, IEnumerable<IssueMetricsReport> issues)
    {
        return issues.Any();
    }

    /// <summary>
    /// One flattened row per history entry, carrying the owning item's id.
    /// </summary>
    private class ReportAttributeValueChangeItem
    {
        public Guid ConfigurationItemId { get; set; }
        public DateTime? Date { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
