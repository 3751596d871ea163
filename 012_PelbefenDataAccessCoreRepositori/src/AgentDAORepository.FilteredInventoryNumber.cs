/*
 * Two agent report queries. One reads a single attribute's string value for each agent in one
 * database query and returns it keyed by agent id. The other loads a filtered agent list for the
 * chosen module, groups it in memory by one or two properties, computes an aggregate per group and
 * drops rows that fail a threshold. The aggregate rows are then mapped to DTOs alongside the
 * pre-grouping total.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Microsoft.Extensions.Logging;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.Reports.ReportData;
using LinqKit;
using Pelbefen.DataAccess.Entities.Models;
using System.Dynamic;
using System.Linq.Dynamic.Core;
using Npgsql;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
{
        public async Task<Dictionary<Guid, string>> GetFilteredInventoryNumberAsync(Guid attributeId)
        {
            // Only agents with a non-null string value for the definition are kept. The projection
            // reads StringValue from the first value with that definition. Both steps are
            // translated into one query that runs at ToListAsync.
            var agentList = await _context.Agent
                .Where(x => x.AttributeValues.Any(a =>
                    a.DefinitionId == attributeId && a.StringValue != null))
                .Select(x => new
                {
                    AgentId = x.Id,
                    InwSerialNo = x.AttributeValues.Where(x => x.DefinitionId == attributeId).FirstOrDefault().StringValue
                })
                .ToListAsync();
        
            return agentList.ToDictionary(d=>d.AgentId, e => e.InwSerialNo);
        }
    /// <summary>
    /// Returns one row per group, or per subgroup when a second field is given. Each row carries
    /// the group's label, its aggregate value and its agent count.
    /// </summary>
    public async Task<DataAccessResult<ReportDataDto>> GetCategorizedListValues
    (
        DataQuery dataQuery,
        ChartReportModule? module,
        string categoryField,
        string field,
        AggregateFunctionType aggFuntion,
        string metricsItem,
        string condition,
        double? conditionValue
    )
    {
        // apply table filters
        DataAccessResult<Agent> list;
        var data = new List<ReportData>();
        var agents = new List<Agent>();
        var total = 0;
       
        // The module picks the source list, and all three sources apply the same DataQuery
        // filters. Each branch reads Paging["Total"], the count before grouping, which is reported
        // unchanged at the end.
        if (module == ChartReportModule.MobileAgent)
        {
            list = await GetAndroidAgentList(dataQuery);
            total = (int)list.Paging["Total"];
            agents = list?.Data;
        }
        else if (module == ChartReportModule.DesktopAgents)
        {
            list = await GetWindowsAgentList(dataQuery);
            total = (int)list.Paging["Total"];
            agents = list?.Data;
        }
        else
        {
            list = await GetAllAsync(dataQuery);
            total = (int)list.Paging["Total"];
            agents = list?.Data;
        }

        AttributeDefinitionEF attDeff = null;
        // metricsItem must parse as a Guid here, or the Guid constructor throws a FormatException.
        // attDeff stays null when no definition has that id together with a system attribute code.
        if ( aggFuntion != AggregateFunctionType.None) // it's a attribute value
        {
            var metricsItemId = new Guid(metricsItem);
            attDeff = _context.AttributeDefinition.FirstOrDefault(x =>
                x.Id == metricsItemId && x.SystemAttributeCode != null);
        }

        // aggregation
        string groupingField = "";
        string groupingSubField = "";
        if (!string.IsNullOrEmpty(categoryField))
        {
            Func<Agent, object> primaryGroupingSelector = x => GetPropValue(x, categoryField);
            // Date categories look up the property by its lower-cased name.
            if (categoryField.Contains("Date"))
            {
                primaryGroupingSelector = x => GetPropValue(x, categoryField.ToLower());
            }
            Func<Agent, object>[] selectors = new Func<Agent, object>[] { primaryGroupingSelector };

            // A trailing "Id" is stripped so the label is read from the related object, for
            // example "StatusId" becomes "Status".
            groupingField = categoryField.EndsWith("Id")
                ? categoryField.Substring(0, categoryField.Length - 2)
                : categoryField;

            // A second grouping level is added only when field is set and differs from the
            // category, so grouping by the same property twice is avoided.
            if (!string.IsNullOrEmpty(field)&& categoryField != field)
            {
                Func<Agent, object> subGroupingSelector = x => GetPropValue(x, field);
                selectors = new Func<Agent, object>[] { primaryGroupingSelector, subGroupingSelector };
                groupingSubField = field.EndsWith("Id")
                    ? field.Substring(0, field.Length - 2)
                    : field;
            }

            // With an empty categoryField this block is skipped and data stays empty, so the
            // result holds no rows but still carries the total.
            var grouped = agents.GroupByMany(selectors).ToList();

            foreach (var group in grouped)
            {
                var queryable = group.Items.Cast<Agent>();
                // Every agent in a group shares the grouping key, so the label is read from the
                // first one.
                var propvalue = GetPropValue(queryable.FirstOrDefault(), groupingField);
                // Null values and types that are not handled below keep the "-" label.
                var Field = "-";
                if (propvalue == null)
                {
                    Field = "-";
                }
                else if (categoryField.Contains("Date"))
                {
                    Field = ((DateTime)propvalue).ToString("yyyy-MM-dd");
                }
                else if (propvalue is string)
                {
                    Field = propvalue as string;
                }
                else if (propvalue is INameable nameable)
                {
                    // Nameable values are shown in the context's user language.
                    Field = nameable.GetName(_context.UserLanguage);
                }
            
                // With subgroups, one row is emitted per subgroup under the parent label. The
                // continue statement skips the row for the whole group, so the two kinds of row
                // are never mixed.
                if (group.Subgroups != null)
                {
                    foreach (var subGroup in group.Subgroups)
                    {
                        var subQueryable = subGroup.Items.Cast<Agent>();
                        var subPropvalue = GetPropValue(subQueryable.FirstOrDefault(), groupingSubField);
                        var subValue = GetValueForAggregateFunction(subQueryable, aggFuntion, metricsItem, attDeff);

                        string SubField = "-";
                        if (subPropvalue == null)
                        {
                            SubField = "-";
                        }
                        else if (groupingSubField.Contains("Date"))
                        {
                            SubField = ((DateTime)subPropvalue).ToString("yyyy-MM-dd");
                        }
                        else if (subPropvalue is string)
                        {
                            SubField = subPropvalue as string;
                        }
                        else if (subPropvalue is INameable nameable)
                        {
                            SubField = nameable.GetName(_context.UserLanguage);
                        }

                        data.Add(new()
                        {
                            CategoryField = Field,
                            Field = SubField,
                            Data = subValue,
                            Count = subGroup.Count
                        });
                    }
                    continue;
                }

                var value = GetValueForAggregateFunction(queryable, aggFuntion, metricsItem, attDeff);
               
                data.Add(new()
                {
                    CategoryField = Field,
                    Data = value,
                    Count = group.Count
                });
            }
        }
        // apply after aggregate filters
        if (condition == "GreaterThan")
        {
            data = data.Where(x => x.Data > conditionValue).ToList();
        }
        else if (condition == "LessThan")
        {
            data = data.Where(x => x.Data < conditionValue).ToList();
        }
        var result = new DataAccessResult<ReportDataDto>(mapper.Map<List<ReportDataDto>>(data));
        // The total is the number of filtered agents, not the number of aggregate rows.
        result.SetTotalCount(total);
        return result;
    }
}
