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
    }
}
