using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using AutoMapper;
using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.Reports;
using Pelbefen.Web.DTO.Reports.ReportData;
using Z.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Domain.Entities.AgentsInventory.Agent, DataAccess.Entities.Models.AgentsInventory.AgentEF>
    {
        /// <summary>
        /// Returns the number of policy and profile relations for one agent and whether any related
        /// profile has the Localization type. Each figure comes from its own query, so the counts
        /// are not taken as one snapshot. An unknown agent id gives zero counts and false rather
        /// than a failure.
        /// </summary>
        public async Task<DataAccessResult<MobileAgentRelatedObjectsCountDto>> GetMobileAgentRelatedObjectsCountQuery(Guid agentId)
        {

            MobileAgentRelatedObjectsCountDto result = new();


            result.RelatedPoliciesCount = await _context.MobileDevicePolicyRelation
                .Where(x => x.AgentId == agentId)
                .CountAsync();

            result.RelatedProfilesCount = await _context.MobileDeviceProfileRelation
                .Where(x => x.AgentId == agentId)
                .CountAsync();

            result.AnyLocalizationProfileAssigned = await _context.MobileDeviceProfileRelation
                .Where(x => x.AgentId == agentId && x.MobileDeviceProfile.ProfileType == MobileDeviceProfileType.Localization)
                .AnyAsync();


            return new DataAccessResult<MobileAgentRelatedObjectsCountDto>(result);
        }
        /// <summary>
        /// Builds chart data grouped by category. When a module is given, the query is first run
        /// through GetAllForReports, then grouped with a single "series" aggregate using the
        /// requested function. On a failed report fetch it returns an empty result with no data
        /// set.
        /// </summary>
        public async Task<DataAccessResult<ReportDataDto>> GetAllGrouped(
            DataQuery dataQuery,
            AggregateFunctionType aggFuntion,
            string categoryField,
            string field, string metricsItem,
            string condition,
            double? conditionValue,
            ChartReportModule? module,
            Guid? userId = null,
            bool myIssues = false)
        {
            DataAccessResult<ReportDataDto> result = new DataAccessResult<ReportDataDto>();


            List<Domain.Entities.AgentsInventory.Agent> items = new();

            List<DataQueryGroup> groups = new List<DataQueryGroup>();


            if (module != null)
            {

                // Keeps the first segment of each non-dummy filter field, so "a.b.c" becomes "a".
                // This is compared with categoryField to see whether the category is already used
                // by a filter.
                var schemaData = dataQuery.Filters.Where(x => !x.IsDummy).Select(x => new
                {
                    outerAttributeCodes = x.Field.Split(".")
                }).Select(x => x.outerAttributeCodes[0]).ToList();

                // Throws FormatException when categoryField is not a Guid, so categoryField must
                // be an attribute id whenever a module is given.
                Guid mainAttr = Guid.Parse(categoryField);

                bool exists2 = schemaData.Any(x => x.Equals(categoryField, StringComparison.OrdinalIgnoreCase));

                if (!exists2)
                {
                    // This reuses the same list instance, so the group is added to
                    // dataQuery.Groups in place, and the reassignment below changes nothing.
                    List<DataQueryGroup> newGrps = dataQuery.Groups;

                    newGrps.Add(new DataQueryGroup() { Field = mainAttr.ToString() });

                    dataQuery.Groups = newGrps;
                }

                LiteReportsRequest liteReportsRequest = new LiteReportsRequest()
                {
                    ItemsCountPerPage = null,
                    Page = 0
                };

                // Null ItemsCountPerPage with page 0 asks for every matching agent in one page.
                var tmpResult = await GetAllForReports(liteReportsRequest, dataQuery, "", "", true, module, myIssues, userId);

                if(!tmpResult.IsSuccess)
                    return result;

                items = tmpResult.Result?.ToList() ?? new List<Domain.Entities.AgentsInventory.Agent>();



                groups = dataQuery.Groups;

                // This runs only when no group was added above, which means the category already
                // appears in a filter and no other groups were supplied.
                if (dataQuery.Groups.Count == 0)
                    groups.Add(new DataQueryGroup() { Field = mainAttr.ToString() });


                // Only the first group is expanded. It must exist, which the previous step
                // ensures.
                groups[0].Expand = true;
                dataQuery.Groups = groups;

                var aggregateFunctionResult = new List<AggregateResult>();
                AggregateResult aggResult = new AggregateResult() { Field = "series", Aggregate = aggFuntion.ToString() };
                aggregateFunctionResult.Add(aggResult);
                dataQuery.Aggregates = aggregateFunctionResult;
            }


            var source = await this.dataSourceRequestService.GetDataSourceResult(dataQuery);
            // Any result shape other than AgentGroup, for example an ungrouped list, gives no
            // report groups instead of a cast failure.
            var groupData = source.Data is IEnumerable<AgentGroup>
    ? ((IEnumerable<AgentGroup>)source.Data).ToList()
    : new List<AgentGroup>();


            List<ReportGroup> reportGrData = new List<ReportGroup>();

            foreach (var gr in groupData)
            {
                ReportGroup reportGroup = new ReportGroup();

                reportGroup.Aggregates = new List<ReportAggregate>();

                // Each item of a group contributes one aggregate whose Series is copied from the
                // item.
                foreach (var agg in gr.Items)
                {
                    ReportAggregate reportAggregate = new ReportAggregate();

                    reportAggregate.Series = agg.series;

                    reportGroup.Aggregates.Add(reportAggregate);
                }

                reportGrData.Add(reportGroup);
            }

            ReportDataDto reportDataDto = new Web.DTO.Reports.ReportData.ReportDataDto();

            reportDataDto.Data = reportGrData;


            reportDataDto.DataType = DashboardDataType.KendoDataStruct;


            result.SetResult(reportDataDto);

            return result;
        }

        /// <summary>
        /// Reflection read. It throws NullReferenceException when src is null or when the property
        /// name does not exist on the runtime type.
        /// </summary>
        static object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        /// <summary>
        /// For a system attribute the value comes from agent properties. Otherwise only Count
        /// yields a number, and every other function returns 0.
        /// </summary>
        private double GetValueForAggregateFunction(IEnumerable<Agent> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF? metricsAttribute)
        {
            //here i solve case that we need to calculate on system atribut
            if (metricsAttribute is not null)
            {
                return GetSystemAttributeValue(items, aggFuntion, metricItem, metricsAttribute);
            }

            double result = 0;
            // The parse result is discarded. It only makes a non-Guid metricItem throw
            // FormatException.
            if (aggFuntion != AggregateFunctionType.Count)
                Guid.Parse(metricItem);

            if (aggFuntion == AggregateFunctionType.Count)
            {
                result = items.Count();
            }
            return result;
        }

        private double GetSystemAttributeValue(IEnumerable<Agent> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF? metricsAttribute)
        {
            double result = 0;

            // This runs before the switch, so an empty item set throws here even for Count.
            var tr = GetPropValue(items.FirstOrDefault(), metricsAttribute.Name);
            switch (aggFuntion)
            {
                case AggregateFunctionType.Count:
                    result = items.Count();
                    break;
                case AggregateFunctionType.Sum:
                    result = items.Sum(x => Convert.ToDouble(GetPropValue(x, metricsAttribute.Name)));
                    break;
                case AggregateFunctionType.Average:
                    result = items.Average(x => Convert.ToDouble(GetPropValue(x, metricsAttribute.Name)));
                    break;
                case AggregateFunctionType.Min:
                    result = items.Min(x => Convert.ToDouble(GetPropValue(x, metricsAttribute.Name)));
                    break;
                case AggregateFunctionType.Max:
                    result = items.Max(x => Convert.ToDouble(GetPropValue(x, metricsAttribute.Name)));
                    break;
                default:
                    break;
            }
            return result;
        }


        /// <summary>
        /// This saves at once. Agents without a connectivity row, or unknown agents, are silently
        /// skipped.
        /// </summary>
        public async Task EditWiFiSSID(Guid agentId, String ssid)
        {
            Guid? mobileDeviceConnectivityId =  await _context.Agent.Where(x => x.Id == agentId)
                .Select(x => x.MobileDeviceConnectivityId).FirstOrDefaultAsync();

            if (mobileDeviceConnectivityId.HasValue)
            {
                // If the id points to no row, FindAsync returns null and the assignment below
                // throws.
                MobileDeviceConnectivityEF? mobileDeviceConnectivityEF = await _context.MobileDeviceConnectivity.FindAsync(mobileDeviceConnectivityId.Value);

                mobileDeviceConnectivityEF.WiFiSSID = ssid;

                await _context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// This only stages changes on the tracked agent. The caller must call SaveChanges. An
        /// unknown agentId makes FindAsync return null and the assignments throw.
        /// </summary>
        public async Task EditLastScanHardwareDataWithoutCommit(Guid agentId, Guid scanHardwareId, List<ScanWindowsOperatingSystem>? operatingSystems, List<ScanWindowsProcessor>? processors)
        {
            AgentEF agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.LastScanHardwareId = scanHardwareId;
            // The OS fields come from the first reported operating system only. A null or empty
            // list sets them to null.
            agentEF.OperatingSystem = operatingSystems?.FirstOrDefault()?.Caption;
            agentEF.OperatingSystemVersion = operatingSystems?.FirstOrDefault()?.Version;
            agentEF.OperatingSystemBuildVersion = operatingSystems?.FirstOrDefault()?.BuildNumber;
            // All processor names are joined, for example "CPU A, CPU B". A null list gives an
            // empty string, not null.
            agentEF.CpuModel = string.Join(", ", processors?.Select(x => x.Name)?.ToList()?.ToArray() ?? Array.Empty<string>());
        }

        /// <summary>
        /// This stages the change without saving, like the other WithoutCommit methods.
        /// </summary>
        public async Task EditLastScanHardwareIdWithoutCommit(Guid agentId, Guid scanHardwareId)
        {
            var agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.LastScanHardwareId = scanHardwareId;
        }

        public async Task EditLastScanSoftwareIdWithoutCommit(Guid agentId, Guid scanSoftwareId)
        {
            var agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.LastScanSoftwareId = scanSoftwareId;
        }
        /// <summary>
        /// Matches service tags case-insensitively. Concatenating with "" maps a null tag to an
        /// empty string so ToUpper can be applied. A null serviceTag argument throws. Every
        /// matching agent is updated, and the save runs after each assignment inside the loop.
        /// </summary>
        public async Task EditWarrantyExpired(String serviceTag, DateTime ?warrantyExpired)
        {
            var agentEF = await _context.Agent.Where(x=> (x.ServiceTag+"").ToUpper() == serviceTag.ToUpper()).ToListAsync();

            foreach (DataAccess.Entities.Models.AgentsInventory.AgentEF agent in agentEF)
            {
                agent.WarrantyExpired = warrantyExpired;
                await _context.SaveChangesAsync();
            }
        }

        public async Task EditDisallowedUserAccountsWithAdministrativePrivilegesWithoutCommit(Guid agentId, bool v)
        {
            var agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.DisallowedUserAccountsWithAdministrativePrivileges = v;
        }

       

        /// <summary>
        /// ExecuteUpdateAsync writes straight to the database without the change tracker, so
        /// tracked AgentEF instances keep their old values. The return value is the number of rows
        /// affected, so 0 means the agent does not exist. Liquidation data is cleared because the
        /// states exclude each other.
        /// </summary>
        public async Task<int> MarkAsArchived(Guid agentId, Guid personId)
        {
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd =>
                upd.SetProperty(b => b.SystemState, (int)SystemStateEnum.Archived)
                    .SetProperty(b => b.ArchivedOn, DateTime.Now)
                 .SetProperty(b => b.ArchivedById, personId)
                 .SetProperty(b => b.LiquidatedOn, (DateTime?)null)
                 .SetProperty(b => b.LiquidatedById, (Guid?)null)
                 .SetProperty(b => b.NewlyCreated, false)
                 .SetProperty(b => b.UnsignedMode, false)
                );
        }

        /// <summary>
        /// LiquidatedOn and LiquidatedById are set, and ArchivedById is cleared while ArchivedOn is
        /// kept.
        /// </summary>
        public async Task<int> MarkAsLiquidated(Guid agentId, Guid personId)
        {
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd =>
                upd.SetProperty(b => b.SystemState, (int)SystemStateEnum.Liquidated)
                .SetProperty(b => b.LiquidatedOn, DateTime.Now)
                .SetProperty(b => b.LiquidatedById, personId)
                .SetProperty(b => b.ArchivedById, (Guid?)null)
                .SetProperty(b => b.NewlyCreated, false)
                .SetProperty(b => b.UnsignedMode, false)
                );
        }

        /// <summary>
        /// ExpiresOn is set one second in the past so the record counts as already expired at once.
        /// Removal also stamps the liquidation fields with the same identity.
        /// </summary>
        public async Task<int> MarkAsRemoved(Guid agentId, Guid? identityId)
        {
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd =>
                upd.SetProperty(b => b.SystemState, (int)SystemStateEnum.Removed)
                .SetProperty(b => b.ExpiresOn, DateTime.Now.AddSeconds(-1))
                .SetProperty(b => b.RemovedOn, DateTime.Now)
                .SetProperty(b => b.RemovedById, identityId)
                .SetProperty(b => b.LiquidatedOn, DateTime.Now)
                .SetProperty(b => b.LiquidatedById, identityId)
                .SetProperty(b => b.ArchivedById, (Guid?)null)
                );
        }

        /// <summary>
        /// The date fields are cleared, but the ById fields and the NewlyCreated and UnsignedMode
        /// flags are left as they are.
        /// </summary>
        public async Task<int> Restore(Guid agentId)
        {
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd =>
                upd.SetProperty(b => b.SystemState, (int)SystemStateEnum.Active)
                .SetProperty(b => b.ExpiresOn, (DateTime?)null)
                .SetProperty(b => b.RemovedOn, (DateTime?)null)
                .SetProperty(b => b.LiquidatedOn, (DateTime?)null)
                .SetProperty(b => b.ArchivedOn, (DateTime?)null)
                );
        }
        /// <summary>
        /// A filter field must be the Guid of a known attribute and not an inline system attribute.
        /// Otherwise NoMatchException is thrown, which leaves the field to another provider or
        /// rejects it. A non-Guid field makes Guid.Parse throw FormatException.
        /// </summary>
        private void ApplyDataSourceRequestFilter(DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> filterBuilder, List<AttributeDefinitionEF> attributes)
        {
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();

            filterBuilder.AddFilterProvider(new DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF>.FilterExpressionProvider((expression, field, filter, parrent) =>
            {

                bool exists = attributes.Any(x => x.Id.Equals(Guid.Parse(filter.Field)));

                bool isInlineAttr = inlineAttributeCodes.Any(x => x == Guid.Parse(filter.Field));

                return exists && !isInlineAttr
                  ? expression
                  : throw new NoMatchException(filter.Field);
            }));
        }

        private DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> ApplyHorizonFilter(DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> filterBuilder)
        {
            // Every filtered expression is passed through the device query of hms.
            filterBuilder.AddFilterProvider((expression, field, filter, parrent) => hms.Value.GetDevicesQuery(expression)!);

            return filterBuilder;
        }

        /// <summary>
        /// The sort counterpart of ApplyDataSourceRequestFilter, with the same Guid and
        /// inline-attribute rules.
        /// </summary>
        private void ApplyDataSourceRequestSort(DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> filterBuilder, List<AttributeDefinitionEF> attributes)
        {
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();

            filterBuilder.AddSortProvider(new DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF>.SortExpressionProvider((field, sort) =>
            {
                bool exists = attributes.Any(x => x.Id.Equals(Guid.Parse(sort.Field)));

                bool isInlineAttr = inlineAttributeCodes.Any(x => x == Guid.Parse(sort.Field));

                return exists && !isInlineAttr
                  ? field
                  : throw new NoMatchException(sort.Field);
            }));
        }

        #region AGENT LOCATION AND BATTERY

        /// <summary>
        /// Deletes all locations of the agent except the one it currently references. When that
        /// reference is null, every location is deleted, because Id != null holds for every row.
        /// </summary>
        public async Task RemoveOldAgentLocationHistory(Guid agentId)
        {
            var lastAgentLocationId = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.LastMobileDeviceLocationId).FirstOrDefaultAsync();

            var mobileDeviceLocationEFs = await _context.MobileDeviceLocation.Where(x => x.AgentId == agentId && x.Id != lastAgentLocationId).ToListAsync();

            foreach (var item in mobileDeviceLocationEFs)
            {
                _context.MobileDeviceLocation.Remove(item);
            }

            await _context.SaveChangesAsync();
        }
        /// <summary>
        /// Same retention rule for battery states: only the referenced latest state survives.
        /// </summary>
        public async Task RemoveOldAgentBatteryHistory(Guid agentId)
        {
            var lastAgentBatteryStateId = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.LastMobileDeviceBatteryStateId).FirstOrDefaultAsync();

            var mobileDeviceBatteryStateEFs = await _context.MobileDeviceBatteryState.Where(x => x.AgentId == agentId && x.Id != lastAgentBatteryStateId).ToListAsync();

            foreach (var item in mobileDeviceBatteryStateEFs)
            {
                _context.MobileDeviceBatteryState.Remove(item);
            }

            await _context.SaveChangesAsync();
        }
        #endregion


        #region SCAN SOFTWARE
        /// <summary>
        /// Keeps only the scan referenced by LastScanSoftwareId. If that value is null, every
        /// software scan of the agent is removed.
        /// </summary>
        public async Task RemoveOldAgentScanSoftwareHistory(Guid agentId)
        {
            var lastSoftwareScanId = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.LastScanSoftwareId).FirstOrDefaultAsync();

            var scanSoftwareEFs = await _context.ScanSoftware.Where(x => x.AgentId == agentId && x.Id != lastSoftwareScanId).ToListAsync();


            foreach (var item in scanSoftwareEFs)
            {
                _context.ScanSoftware.Remove(item);
            }

            await _context.SaveChangesAsync();
        }

        #endregion
    }
}
