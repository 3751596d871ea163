/*
 * Builds the data rows for the issue renewals report and converts ISO 8601 duration text into
 * whole seconds. GetRenewalsForReport starts from the shared base query, keeps only issues with a
 * renewal in their history, applies the caller's filters, and then projects each issue's assignee
 * and closed-date history, newest first. ConvertIsoDurationToSeconds is a standalone static helper
 * that shares no state with the query.
 */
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
            // The base query is built from the same inputs, so its user scoping is applied before
            // the renewal filter and the data query are added.
            var query = await this.CreateBaseQueryForGetAll(dataQuery, userId, myIssues);

            // Apply renewal filter and data query conditions
            var filteredQuery = query
                .Where(IssueExpressionHelper.RenewedInHistory())  // Early filter for renewals
                .ApplyDataQuery(dataQuery);  // Apply user filters

            // The history is limited to the two attribute codes the report reads. It is sorted by
            // CreatedDate, falling back to ModifiedAt when CreatedDate is null. A null system code
            // becomes the enum's default value through GetValueOrDefault.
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

        /// <summary>
        /// Years count as 365 days and months as 30, components may be fractional, and the sum is
        /// rounded up. For example, "P1DT1H30.5S" gives 86400 + 3600 + 30.5 = 90030.5, which
        /// becomes 90031.
        /// </summary>
        private static int ConvertIsoDurationToSeconds(string isoDuration)
        {
            try
            {
                // Null, empty or whitespace input returns 0 before any parsing.
                if (string.IsNullOrWhiteSpace(isoDuration))
                    return 0;

                // Remove "P" prefix (Period marker)
                string durationPart = isoDuration.StartsWith("P") ? isoDuration.Substring(1) : isoDuration;
                
                // Components are summed as a double so that fractions combine before the single
                // rounding at the end.
                double totalSeconds = 0;
                
                // Parse components: Y (Year/365 days), M (Month/30 days), D (Day), T (Time), H, M, S
                // Note: After T, M = Minutes (not Month), S = Seconds
                var match = System.Text.RegularExpressions.Regex.Match(durationPart, 
                    @"(?:(\d+(?:\.\d+)?)Y)?(?:(\d+(?:\.\d+)?)M)?(?:(\d+(?:\.\d+)?)D)?(?:T(?:(\d+(?:\.\d+)?)H)?(?:(\d+(?:\.\d+)?)M)?(?:(\d+(?:\.\d+)?)S)?)?");
                
                // Every group in the pattern is optional and the pattern is not anchored, so it
                // can match an empty string at the start. Text such as "X5D" therefore matches
                // nothing useful and returns 0.
                if (match.Success)
                {
                    // Year, Month, Day sections (before T)
                    if (!string.IsNullOrEmpty(match.Groups[1].Value))
                        totalSeconds += double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) * 365 * 24 * 3600; // Years → Seconds (365 days)
                    
                    // An M before the T is months, in group 2. An M after the T is minutes, in
                    // group 5.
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
                // Any exception also gives 0, so callers cannot tell a parse failure from a
                // zero-length duration.
                return 0;
            }
        }
    }
}
