using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using System.Dynamic;
using System.Globalization;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Reports.ReportData;
using System.Data.Common;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<List<IssuesReportRenewalsDataItem>> GetRenewalsForReport(DataQuery dataQuery, Guid? userId, bool myIssues)
        {
            // The base query applies the user and "my issues" scope before any report filters.
            var query = await this.CreateBaseQueryForGetAll(dataQuery, userId, myIssues);

            // Apply renewal filter and data query conditions
            var filteredQuery = query
                .Where(IssueExpressionHelper.RenewedInHistory())  // Early filter for renewals
                .ApplyDataQuery(dataQuery);  // Apply user filters

            // History is limited to assignee and closed-date changes and ordered newest first.
            // ModifiedAt stands in when CreatedDate is null, so undated entries still sort.
            var res = await filteredQuery
                .Select(x => new IssuesReportRenewalsDataItem
                {
                    Id = x.Id,
                    History = x.IssueHistory
                        .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson || 
                                    h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueClosedDate)
                        .OrderByDescending(h => h.CreatedDate == null ? h.ModifiedAt : h.CreatedDate)
                        .Select(h => new IssuesReportRenewalsDataItem.HistoryDataItem
                        {
                            NewValueId = h.NewValueId,
                            OldValueText = h.OldValueText,
                            NewValueText = h.NewValueText,
                            AttributeDefinitionSystemCode = h.AttributeDefinition.SystemAttributeCode.GetValueOrDefault()
                        })
                        .ToList()
                })
                .ToListAsync();

            return res;
        }

        public async Task<DataAccessResult<IssueSLAAverageTimeDataDto>> GetSLAAverageTimeReport(DataQuery dataQuery, Guid? userId, bool myIssues, int aggregate)
        {
            // This uses the same scoping as the renewals report, so both reports cover the same
            // set of issues for a given user.
            var query = await this.CreateBaseQueryForGetAll(dataQuery, userId, myIssues);
            var filteredQuery = query.ApplyDataQuery(dataQuery);
            // Issue ids are materialised first because the raw SQL builder below filters with an
            // IN list rather than joining the EF query.
            var issueIds = await filteredQuery.Select(x => x.Id).ToListAsync();

            // 14 business-centric SLA metrics (11 workflow lifecycle + 3 compliance)
            var slaSystemAttributes = new List<SystemAttributeCode>
            {
                SystemAttributeCode.IssueSlaAge,
                SystemAttributeCode.IssueSlaReopenCount,
                SystemAttributeCode.IssueSlaResponse,
                SystemAttributeCode.IssueSlaResolution,
                SystemAttributeCode.IssueSlaOnHold,
                SystemAttributeCode.IssueSlaWorking,
                SystemAttributeCode.IssueSlaIdle,
                SystemAttributeCode.IssueSlaProposeAssignee,
                SystemAttributeCode.IssueSlaProposeIssueActionResolve,
                SystemAttributeCode.IssueSlaResolveAccepted,
                SystemAttributeCode.IssueSlaResolveRefused,
                SystemAttributeCode.IssueSlaResponseCompliant,
                SystemAttributeCode.IssueSlaResolutionCompliant,
                SystemAttributeCode.IssueSlaCompliant,
            };

            // Maps each SLA code to its attribute definition id, which is used as the drilldown
            // key further down.
            var slaAttributeIds = await this.GetAttributeDefinitionsBySystemAttributeCode(slaSystemAttributes);

            // Get all IssueSLA records with their associated attributes in one query
            var issueSlaInfo = await SqlQueryBuilder.Create()
                .From(ReportTables.IssueSla.Main)
                .Where(ReportTables.IssueSla.BusinessId, QueryOperator.In, issueIds)
                .Select(
                    ReportTables.DataItem.IssueSla.IssueSlaId,
                    ReportTables.DataItem.IssueSla.IssueId,
                    ReportTables.DataItem.IssueSla.SlaConfigurationId,
                    ReportTables.DataItem.IssueSla.ConfigSystemAttributeCode,
                    ReportTables.DataItem.IssueSla.AttributeDefinitionId,
                    ReportTables.DataItem.IssueSla.AttributeStringValue,
                    ReportTables.DataItem.IssueSla.AttributeBoolValue,
                    ReportTables.DataItem.IssueSla.AttributeNumValue,
                    ReportTables.DataItem.IssueSla.AttributeIntValue,
                    ReportTables.DataItem.IssueSla.AttributeCurrencyValue,
                    ReportTables.DataItem.IssueSla.AttributeDateValue,
                    ReportTables.DataItem.IssueSla.AttributeDateUtcValue,
                    ReportTables.DataItem.IssueSla.AttributeEntityId,
                    ReportTables.DataItem.IssueSla.AttributeListItems,
                    ReportTables.DataItem.IssueSla.CreatedAt,
                    ReportTables.DataItem.IssueSla.ModifiedAt
                )
                .ExecuteList<SqlRow<Guid?, Guid?, Guid?, SystemAttributeCode?, Guid?, string, bool?, double?, int?, decimal?, DateTime?, DateTime?, Guid?, string, DateTime?, DateTime?>>();

            // Drill down to individual attribute values
            var issueDrilldown = new Dictionary<string, Dictionary<Guid, long>>();

            // Rows are split per issue so each issue gets its own fresh set of zeroed SLA values.
            foreach (var issueIdGroup in issueSlaInfo.GroupBy(x => x.f2).ToList()) // Group by IssueId
            {
                // Pre-initialize all SLAs with default 0 seconds
                var slaValuesSeconds = new Dictionary<SystemAttributeCode, long>();
                // Every tracked SLA code starts at 0. Each issue then reports all 14 codes, and a
                // code with no stored value counts as zero time rather than being absent.
                foreach (var sysCode in slaSystemAttributes)
                {
                    slaValuesSeconds[sysCode] = 0;
                }

                // Update with actual values where they exist
                foreach (var x in issueIdGroup)
                {
                    if (!string.IsNullOrEmpty(x.f5))
                    {
                        var sec = ConvertIsoDurationToSeconds(x.f5);
                        // A later row with the same SLA code overwrites an earlier one. Rows with
                        // an empty string value keep the pre-set 0.
                        slaValuesSeconds[x.f4.Value] = sec;
                    }
                }

                // Group drilldown by SLA code
                foreach (var slaCodeGroup in slaValuesSeconds.GroupBy(k => k.Key))
                {
                    var drilldown = new Dictionary<Guid, long>();
                    foreach (var slaItem in slaCodeGroup)
                    {
                        // Codes with no attribute definition returned by the lookup are left out
                        // of the drilldown, so a drilldown can have fewer than 14 entries.
                        if(!slaAttributeIds.TryGetValue(slaItem.Key, out var attributeId))
                        {
                            // Skip attributes not in our list
                            continue;
                        }
                        drilldown[attributeId] = slaItem.Value; // Store AttrDefId -> seconds
                    }
                    // The key is the SLA code name, not the issue. When several issues are
                    // present, each issue writes to the same key.
                    issueDrilldown[slaCodeGroup.Key.ToString()] = drilldown;
                }
            }

            // Each chart value is the number of attribute entries in that code's drilldown, not a
            // sum or average of seconds.
            var issueDrilldownCounts = issueDrilldown.Select(kvp => new KeyValuePair<string, long>(kvp.Key, kvp.Value.Count)).ToDictionary();
            
            return DataAccessResult<IssueSLAAverageTimeDataDto>.Success(new IssueSLAAverageTimeDataDto()
            {
                LabelsList = issueDrilldownCounts.Select((kvp, i) => kvp.Key).Cast<object>().ToList(),
                Data = issueDrilldownCounts.Select((kvp, i) => kvp.Value.ToString()).Cast<object>().ToList(),
                IssueDrillDown = issueDrilldown.Cast<object>().ToList(),
            });
        }

        /// <summary>
        /// Converts an ISO 8601 duration string to whole seconds, treating a year as 365 days and a
        /// month as 30 days. For example, "P1DT2H30M" gives 86400 + 7200 + 1800 = 95400. Null or
        /// blank input and any parse failure give 0.
        /// </summary>
        private static int ConvertIsoDurationToSeconds(string isoDuration)
        {
            try
            {
                // Blank input returns 0 without running the pattern.
                if (string.IsNullOrWhiteSpace(isoDuration))
                    return 0;

                // Remove "P" prefix (Period marker)
                string durationPart = isoDuration.StartsWith("P") ? isoDuration.Substring(1) : isoDuration;
                
                // Kept as a double so fractional parts such as "PT1.5S" add up before rounding.
                double totalSeconds = 0;
                
                // Parse components: Y (Year/365 days), M (Month/30 days), D (Day), T (Time), H, M, S
                // Note: After T, M = Minutes (not Month), S = Seconds
                var match = System.Text.RegularExpressions.Regex.Match(durationPart, 
                    @"(?:(\d+(?:\.\d+)?)Y)?(?:(\d+(?:\.\d+)?)M)?(?:(\d+(?:\.\d+)?)D)?(?:T(?:(\d+(?:\.\d+)?)H)?(?:(\d+(?:\.\d+)?)M)?(?:(\d+(?:\.\d+)?)S)?)?");
                
                // The pattern makes every part optional, so it always matches, often with an empty
                // match. Text that is not a duration therefore yields 0 instead of failing.
                if (match.Success)
                {
                    // Year, Month, Day sections (before T)
                    if (!string.IsNullOrEmpty(match.Groups[1].Value))
                        totalSeconds += double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) * 365 * 24 * 3600; // Years → Seconds (365 days)
                    
                    // This group sits before the T, so here M means months. The M after the T
                    // (group 5) means minutes.
                    if (!string.IsNullOrEmpty(match.Groups[2].Value))
                        totalSeconds += double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) * 30 * 24 * 3600; // Months → Seconds (30 days)
                    
                    if (!string.IsNullOrEmpty(match.Groups[3].Value))
                        totalSeconds += double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) * 24 * 3600; // Days → Seconds
                    
                    // Time sections (after T)
                    if (!string.IsNullOrEmpty(match.Groups[4].Value))
                        totalSeconds += double.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture) * 3600; // Hours → Seconds
                    
                    if (!string.IsNullOrEmpty(match.Groups[5].Value))
                        totalSeconds += double.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture) * 60; // Minutes → Seconds
                    
                    if (!string.IsNullOrEmpty(match.Groups[6].Value))
                        totalSeconds += double.Parse(match.Groups[6].Value, CultureInfo.InvariantCulture); // Seconds → Seconds
                }
                
                // Return as int in seconds
                return (int)Math.Ceiling(totalSeconds);
            }
            catch
            {
                // Any parse error, such as a number too large for double.Parse, turns into 0
                // seconds. As a result, bad data reads the same as a missing value.
                return 0;
            }
        }
    }
}
