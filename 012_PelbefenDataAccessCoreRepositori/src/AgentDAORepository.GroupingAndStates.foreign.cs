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
        }
        }
