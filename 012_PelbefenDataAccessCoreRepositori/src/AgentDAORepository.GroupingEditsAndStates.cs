/*
 * Repository methods for agents: counts of the objects linked to a mobile agent, chart data
 * grouped in memory from the agents a query returns, edits of scan, warranty and connectivity
 * fields, status changes, and pruning of location, battery and software-scan history down to the
 * latest row. The methods ending in WithoutCommit only change entities tracked by _context, so a
 * later SaveChangesAsync by the caller writes them. MarkAsArchived, MarkAsLiquidated,
 * MarkAsRemoved and Restore instead issue one UPDATE straight to the database. Each pruning method
 * first reads the agent's pointer to its latest row, then deletes every other row of that agent,
 * then saves.
 */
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
        /// Runs three queries one after another on the same context; an agent with no relations
        /// gets zero counts and false, not an error.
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

            // True when at least one of the agent's profile relations points to a profile whose
            // ProfileType equals the Localization enum value cast to int.
            result.AnyLocalizationProfileAssigned = await _context.MobileDeviceProfileRelation
                .Where(x => x.AgentId == agentId && x.MobileDeviceProfile.ProfileType == (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.Localization)
                .AnyAsync();


            return new DataAccessResult<MobileAgentRelatedObjectsCountDto>(result);
        }

        /// <summary>
        /// Chart data of the agents: grouped by categoryField (and field as a second level when it
        /// differs), each group's value computed with the aggregate function over metricsItem;
        /// "GreaterThan"/"LessThan" keep the groups whose value passes conditionValue.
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
            var resultList = new List<Pelbefen.Domain.Entities.ReportDatas.ReportData>();
            // The groups are built in memory from result.Data, so they cover only the agents
            // GetAllAsync returns for dataQuery.
            var result = await GetAllAsync(dataQuery);
            var list = result.Data;

            AttributeDefinitionEF? attribute = null;
            // The attribute is looked up only for non-Count functions whose metricsItem parses as
            // a Guid and whose definition has a SystemAttributeCode; otherwise it stays null and
            // GetValueForAggregateFunction takes its non-attribute path.
            if (aggFuntion != AggregateFunctionType.Count && Guid.TryParse(metricsItem, out var metricsItemGuid))
            {
                attribute = _context.AttributeDefinition.FirstOrDefault(x => x.Id == metricsItemGuid && x.SystemAttributeCode != null);
            }

            if (!string.IsNullOrEmpty(categoryField))
            {
                Func<Domain.Entities.AgentsInventory.Agent, object> categoryFunction = x => GetPropValue(x, categoryField);
                // Fields whose name contains "Date" are grouped by calendar day, so 08:15 and
                // 17:40 on the same day fall into one group; a null date is keyed by the current
                // time, and GroupKeyText prints it as today's yyyy-MM-dd.
                if (categoryField.Contains("Date"))
                {
                    categoryFunction = x => ((DateTime?)GetPropValue(x, categoryField))?.Date ?? DateTime.Now;
                }

                var functionList = new List<Func<Domain.Entities.AgentsInventory.Agent, object>>() { categoryFunction };
                // The second grouping level is added only when field is set and differs from
                // categoryField; with equal fields the data stays one level deep.
                if (!string.IsNullOrEmpty(field) && categoryField != field)
                {
                    functionList.Add(x => GetPropValue(x, field));
                }

                // With two key functions each group carries Subgroups and one row is written per
                // subgroup; with one function a row is written per top-level group.
                foreach (var groupItem in list.GroupByMany(functionList.ToArray()).ToList())
                {
                    var groupItemResults = groupItem.Items.Cast<Domain.Entities.AgentsInventory.Agent>();
                    var categoryValueString = GroupKeyText(groupItem.Key, categoryField);

                    if (groupItem.Subgroups != null)
                    {
                        foreach (var groupSubItem in groupItem.Subgroups)
                        {
                            resultList.Add(new Pelbefen.Domain.Entities.ReportDatas.ReportData
                            {
                                CategoryField = categoryValueString,
                                Field = GroupKeyText(groupSubItem.Key, field),
                                Data = GetValueForAggregateFunction(groupSubItem.Items.Cast<Domain.Entities.AgentsInventory.Agent>(), aggFuntion, metricsItem, attribute),
                                Count = groupSubItem.Count
                            });
                        }
                    }
                    else
                    {
                        resultList.Add(new Pelbefen.Domain.Entities.ReportDatas.ReportData
                        {
                            CategoryField = categoryValueString,
                            Data = GetValueForAggregateFunction(groupItemResults, aggFuntion, metricsItem, attribute),
                            Count = groupItem.Count
                        });
                    }
                }
            }

            // With conditionValue null the threshold is 0, e.g. "GreaterThan" then keeps a group
            // with Data 3 and drops one with Data 0; any other condition string keeps every row.
            if (condition == "GreaterThan")
            {
                resultList = resultList.Where(x => x.Data > (conditionValue ?? 0)).ToList();
            }
            else if (condition == "LessThan")
            {
                resultList = resultList.Where(x => x.Data < (conditionValue ?? 0)).ToList();
            }

            var dataResult = new DataAccessResult<ReportDataDto>(mapper.Map<List<ReportDataDto>>(resultList));
            // The total comes from the query's paging info, not from resultList, so it is
            // unaffected by the grouping and the condition filter.
            dataResult.SetTotalCount(result.Paging["Total"]);
            return dataResult;
        }

        // The text of a group key: dates as yyyy-MM-dd, named values by their name in the user's
        // language, other values as text, none as "-".
        private string GroupKeyText(object key, string fieldName)
        {
            // Case order matters: a DateTime key is formatted before the INameable check, and a
            // ToString returning null still yields "-".
            return key switch
            {
                null => "-",
                DateTime date => date.ToString("yyyy-MM-dd"),
                Pelbefen.Shared.Reports.INameable nameable => nameable.GetName(_context.UserLanguage),
                _ => key.ToString() ?? "-"
            };
        }

        /// <summary>
        /// Reads a public instance property by name through reflection on the object's runtime
        /// type; both grouping keys and metric values go through it.
        /// </summary>
        static object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        private double GetValueForAggregateFunction(IEnumerable<Agent> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF? metricsAttribute)
        {
            //here i solve case that we need to calculate on system atribut
            if (metricsAttribute is not null)
            {
                // A system attribute is aggregated from the agents' own property named after the
                // attribute.
                return GetSystemAttributeValue(items, aggFuntion, metricItem, metricsAttribute);
            }

            double result = 0;
            // For a non-Count function this throws FormatException when metricItem isn't a Guid.
            if (aggFuntion != AggregateFunctionType.Count)
                Guid.Parse(metricItem);

            // Only Count produces a value on this path; every other function returns 0.
            if (aggFuntion == AggregateFunctionType.Count)
            {
                result = items.Count();
            }
            return result;
        }

        private double GetSystemAttributeValue(IEnumerable<Agent> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF? metricsAttribute)
        {
            double result = 0;

            var tr = GetPropValue(items.FirstOrDefault(), metricsAttribute.Name);
            switch (aggFuntion)
            {
                case AggregateFunctionType.Count:
                    result = items.Count();
                    break;
                case AggregateFunctionType.Sum:
                    result = items.Sum(x => Convert.ToDouble(GetPropValue(x, metricsAttribute.Name)));
                    break;
                case AggregateFunctionType.Avg:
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
        /// Nothing changes when the agent has no connectivity record; otherwise the SSID is saved
        /// at once.
        /// </summary>
        public async Task EditWiFiSSID(Guid agentId, String ssid)
        {
            Guid? mobileDeviceConnectivityId =  await _context.Agent.Where(x => x.Id == agentId)
                .Select(x => x.MobileDeviceConnectivityId).FirstOrDefaultAsync();

            if (mobileDeviceConnectivityId.HasValue)
            {
                MobileDeviceConnectivityEF? mobileDeviceConnectivityEF = await _context.MobileDeviceConnectivity.FindAsync(mobileDeviceConnectivityId.Value);

                mobileDeviceConnectivityEF.WiFiSSID = ssid;

                await _context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// The operating system fields come from the first entry of operatingSystems; CpuModel
        /// joins all processor names, e.g. "A" and "B" become "A, B", and a null list gives an
        /// empty string.
        /// </summary>
        public async Task EditLastScanHardwareDataWithoutCommit(Guid agentId, Guid scanHardwareId, List<ScanWindowsOperatingSystem>? operatingSystems, List<ScanWindowsProcessor>? processors)
        {
            AgentEF agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.LastScanHardwareId = scanHardwareId;
            agentEF.OperatingSystem = operatingSystems?.FirstOrDefault()?.Caption;
            agentEF.OperatingSystemVersion = operatingSystems?.FirstOrDefault()?.Version;
            agentEF.OperatingSystemBuildVersion = operatingSystems?.FirstOrDefault()?.BuildNumber;
            agentEF.CpuModel = string.Join(", ", processors?.Select(x => x.Name)?.ToList()?.ToArray() ?? Array.Empty<string>());
        }

        /// <summary>
        /// Only sets the tracked entity's field; the caller's save persists it.
        /// </summary>
        public async Task EditLastScanHardwareIdWithoutCommit(Guid agentId, Guid scanHardwareId)
        {
            var agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.LastScanHardwareId = scanHardwareId;
        }

        /// <summary>
        /// Like EditLastScanHardwareIdWithoutCommit, but for the software scan pointer.
        /// </summary>
        public async Task EditLastScanSoftwareIdWithoutCommit(Guid agentId, Guid scanSoftwareId)
        {
            var agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.LastScanSoftwareId = scanSoftwareId;
        }
        public async Task EditWarrantyExpired(String serviceTag, DateTime ?warrantyExpired)
        {
            // Matching ignores case; appending "" turns a null ServiceTag into an empty string
            // before ToUpper, and every matching agent is updated.
            var agentEF = await _context.Agent.Where(x=> (x.ServiceTag+"").ToUpper() == serviceTag.ToUpper()).ToListAsync();

            foreach (DataAccess.Entities.Models.AgentsInventory.AgentEF agent in agentEF)
            {
                agent.WarrantyExpired = warrantyExpired;
                await _context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Archives the agent (archiving date and person set, liquidation cleared). Written
        /// straight to the database; returns the rows changed, 0 when the agent doesn't exist.
        /// </summary>
        public async Task<int> MarkAsArchived(Guid agentId, Guid personId)
        {
            // ExecuteUpdateAsync runs as one UPDATE in the database, so agent entities already
            // tracked by _context keep their old values.
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd => upd
                .SetProperty(b => b.ArchivingDate, DateTime.Now)
                .SetProperty(b => b.ArchivingById, personId)
                .SetProperty(b => b.LiquidatedDate, (DateTime?)null)
                .SetProperty(b => b.LiquidatedById, (Guid?)null));
        }

        /// <summary>
        /// Liquidates the agent (liquidation date and person set, archiving person cleared).
        /// </summary>
        public async Task<int> MarkAsLiquidated(Guid agentId, Guid personId)
        {
            // Leaves ArchivingDate unchanged; the returned count is 0 when no agent has this id.
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd => upd
                .SetProperty(b => b.LiquidatedDate, DateTime.Now)
                .SetProperty(b => b.LiquidatedById, personId)
                .SetProperty(b => b.ArchivingById, (Guid?)null));
        }

        /// <summary>
        /// Marks the agent removed by the identity.
        /// </summary>
        public async Task<int> MarkAsRemoved(Guid agentId, Guid? identityId)
        {
            // identityId may be null, in which case RemovedById is written as null.
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd => upd
                .SetProperty(b => b.RemovedDate, DateTime.Now)
                .SetProperty(b => b.RemovedById, identityId)
                .SetProperty(b => b.ArchivingById, (Guid?)null));
        }

        /// <summary>
        /// Brings the agent back: removal, liquidation and archiving dates are cleared.
        /// </summary>
        public async Task<int> Restore(Guid agentId)
        {
            // Only the three dates are cleared; RemovedById, LiquidatedById and ArchivingById keep
            // their values.
            return await GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(upd => upd
                .SetProperty(b => b.RemovedDate, (DateTime?)null)
                .SetProperty(b => b.LiquidatedDate, (DateTime?)null)
                .SetProperty(b => b.ArchivingDate, (DateTime?)null));
        }

        /// <summary>
        /// Tracked change only; persisted by the caller's next save.
        /// </summary>
        public async Task EditDisallowedUserAccountsWithAdministrativePrivilegesWithoutCommit(Guid agentId, bool v)
        {
            var agentEF = await _context.Agent.FindAsync(agentId);

            agentEF.DisallowedUserAccountsWithAdministrativePrivileges = v;
        }

        #region AGENT LOCATION AND BATTERY

        public async Task RemoveOldAgentLocationHistory(Guid agentId)
        {
            // When the agent has no latest location, or doesn't exist, this is null and the filter
            // below matches all of the agent's location rows.
            var lastAgentLocationId = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.LastMobileDeviceLocationId).FirstOrDefaultAsync();

            var mobileDeviceLocationEFs = await _context.MobileDeviceLocation.Where(x => x.AgentId == agentId && x.Id != lastAgentLocationId).ToListAsync();

            foreach (var item in mobileDeviceLocationEFs)
            {
                _context.MobileDeviceLocation.Remove(item);
            }

            // One save deletes all rows marked for removal.
            await _context.SaveChangesAsync();
        }
        public async Task RemoveOldAgentBatteryHistory(Guid agentId)
        {
            // Same pattern as the location pruning: when there is no latest battery state, every
            // battery row of the agent is removed.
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
        /// Keeps only the scan pointed to by LastScanSoftwareId; when that is null, all of the
        /// agent's software scans are removed.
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
            // Grid filters and sorts on the agents' custom attribute columns (inline attributes are
        // plain columns and left to the default handling).
        private void ApplyDataSourceRequestFilter(DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> filterBuilder, List<AttributeDefinitionEF> attributes)
        {
            // Attributes whose Id is among the inline attribute codes are excluded and filtered as
            // ordinary columns; the rest get attribute handlers bound to _context.
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();
            filterBuilder.AddAttributesFilterAndSortHandlers(attributes.Where(x => !inlineAttributeCodes.Contains(x.Id)), _context);
        }

        // Filters of the advanced filter panel on the agents' custom attributes.
        private DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> ApplyHorizonFilter(DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> filterBuilder)
        {
            // Registers the attribute handlers and returns the builder so calls can be chained.
            return filterBuilder.AddHorizonAttribiutesFilterHandlers();
        }

        // The sort counterpart of ApplyDataSourceRequestFilter.
        private void ApplyDataSourceRequestSort(DataFilterBuilder<DataAccess.Entities.Models.AgentsInventory.AgentEF> filterBuilder, List<AttributeDefinitionEF> attributes)
        {
            // Uses the same exclusion of inline attribute codes as the filter method.
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();
            filterBuilder.AddAttributesFilterAndSortHandlers(attributes.Where(x => !inlineAttributeCodes.Contains(x.Id)), _context);
        }
}
}
