using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.Reports.ReportData;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        [Obsolete("Use GetReportSLAAverageTime inside ServiceDeskReportDataBuilder")]
        public async Task<DataAccessResult<IssueSLAAverageTimeDataDto>> GetReportSLAAverageTime(DataQuery dataQuery, int aggregate, Guid? userId = null, bool myIssues = false)
        {
            var data = await GetReportSLAAverageTimeData(dataQuery, aggregate, null, userId, myIssues);

            // Average calculation based on time difference between assigned and accepted
            var hoursDifferenceAverage = data
                .Where(x => x.AssigneePersons != null) // Ensure there are assignees
                .SelectMany(x => x.AssigneePersons.Select(y => new
                {
                    IssueId = x.Id,
                    AssigneePersonId = y.Id,
                    HoursDifference = (x.DateAssigned!.Value - x.DateAccepted!.Value).TotalHours
                }))
                .GroupBy(result => result.AssigneePersonId)
                .Select(g => new
                {
                    KeyId = g.Key,
                    AverageHours = g.Average(l => l.HoursDifference),
                    DispatchedIssues = g.Count()
                })
                .ToList();



            // Fetch assignee persons from the database
            var assigneePersonQuery = await Context.PersonsEF.Where(i => hoursDifferenceAverage.Select(p => p.KeyId).Contains(i.Id))
                .ToListAsync();
            // Map the assignee persons and their totals
            var personMap = assigneePersonQuery
                .Select(person => new IssueSLAAverageTimeDataDto
                {
                    Group = person.Name,
                    DispatchedIssues = hoursDifferenceAverage.FirstOrDefault(x => x.KeyId == person.Id)?.DispatchedIssues ?? 0,
                    AverageTimeInSeconds = (long)((hoursDifferenceAverage.FirstOrDefault(x => x.KeyId == person.Id)?.AverageHours)),

                }).ToList();


            var daoResult = new DataAccessResult<IssueSLAAverageTimeDataDto>(personMap);
            daoResult.SetTotalCount(0);
            return daoResult;
        }

        public async Task<List<ServiceDeskReportDataItem>> GetReportData(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
        {
            QueryChanges queryChanges = new QueryChanges();

            // Step 1: Apply filters
            var query = PerformQueryChanges(queryChanges, dataQuery);  // Apply DataQueryToBeUsed filters

            // Step 2: Apply access control and user-specific filtering
            if (userId.HasValue && myIssues)
            {
                query = query.Where(x => x.Access.Any(a => a.DomainUserId == userId.Value));  // Filter issues by user
            }


            if (accessLevels != null)
            {
                query = IssueAccessLevelHelper.ApplyAccessLevels(query, accessLevels);
            }


            // If no group-by field is given, the report groups by creation date, using the period
            // chosen by aggregate.
            string f1 = dataQuery.QueryOptions.GroupBy.FirstOrDefault()?.field ?? "DateCreated";



            // Fetch Issues from the database using EF Core, including required navigation properties
            List<Issue> items = await query.IncludeOptimized(dataQuery).ToListAsync();


            // The lookups load the tenant's dictionaries once, so the group keys below can turn
            // dictionary values into their text without a query per issue.
            pocoLookups lookups = new pocoLookups(Context, dataQuery.TenantId);

            // Grouping runs in memory on the loaded issues, because the keys depend on attribute
            // values, dictionaries and the user's language.
            var group = items.GroupBy(item =>
            {
                var str = GetPropValue(item, f1, lookups.Dictionaries, dataQuery.UserLanguage);
                var value = GetIssueGroupedFieldValue(str, f1, aggregate, dataQuery.UserLanguage);
                return value;
            }, item => item);
            
            // subAggregate is an index into the GroupBy list, not a period. If the index is out of
            // range, ElementAtOrDefault gives null and no subgroups are built. The period passed
            // to GetIssueGroupedFieldValue below is still the main aggregate.
            var subLookupField = subAggregate != null ? dataQuery.QueryOptions.GroupBy.ElementAtOrDefault((int)subAggregate) : null;

            // Map the main grouped results
            var r = group.Select((grp) => new ServiceDeskReportDataItem
            {
                Id = grp.FirstOrDefault().Id,
                AggregateFunctionType = dataQuery.QueryOptions.AggregateOptions.AggregateFunction,
                Value = GetValueForAggregateFunction(grp, dataQuery.QueryOptions.AggregateOptions.AggregateFunction, dataQuery.QueryOptions.AggregateOptions.Column),
                UnitType = dataQuery.QueryOptions.AggregateOptions.UnitsType,
                Group = grp.Key,
                SubGroup = (subLookupField != null ? grp.GroupBy(item =>
                {
                    var str = GetPropValue(item, subLookupField.field, lookups.Dictionaries, dataQuery.UserLanguage);
                    // Subgroups use the same date period as the main groups.
                    var value = GetIssueGroupedFieldValue(str, subLookupField.field, aggregate, dataQuery.UserLanguage);
                    return value;
                }, item => item)
                .Select((grp) => new ServiceDeskReportDataItem
                {
                    Id = grp.FirstOrDefault().Id,
                    AggregateFunctionType = dataQuery.QueryOptions.AggregateOptions.AggregateFunction,
                    Value = GetValueForAggregateFunction(grp, dataQuery.QueryOptions.AggregateOptions.AggregateFunction, dataQuery.QueryOptions.AggregateOptions.Column),
                    UnitType = dataQuery.QueryOptions.AggregateOptions.UnitsType,
                    Group = grp.Key,
                    SubGroup = null,
                }).ToList() : null)
            }).ToList();

            // Only the subgroups are sorted here. The top-level groups keep the order in which
            // GroupBy first met each key.
            foreach (var item in r)
            {
                //sort SubGroups for an item
                item.SubGroup = item.SubGroup?.OrderBy(x => x.Group).ToList()!;
            }
            return r;
        }



        // Report SLA
        public async Task<List<ServiceDeskReportSLADataItem>> GetReportSLAExpiredData(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
        {
            QueryChanges queryChanges = new QueryChanges();

            // Step 1: Apply filters
            var query = PerformQueryChanges(queryChanges, dataQuery);  // Apply DataQueryToBeUsed filters

            // Step 2: Apply access control and user-specific filtering
            if (userId.HasValue && myIssues)
            {
                query = query.Where(x => x.Access.Any(a => a.DomainUserId == userId.Value));  // Filter issues by user
            }

            if (accessLevels != null)
            {
                query = IssueAccessLevelHelper.ApplyAccessLevels(query, accessLevels);
            }

            string f1 = dataQuery.QueryOptions.GroupBy.FirstOrDefault()?.field ?? "DateCreated";

            // Query the issues that have an expired SLA
            var expiredSlaIssues = Context.GetSlaCalculationsEF()
                        .Where(y => y.IsSLAExpired || (y.IsSLAResolutionExpired == true && y.SLAResolutionDate > DateTime.Now)) // Filter only expired SLAs
                        .Select(y => y.IssueId) // Project the IssueId field from SlaCalculationEF
                        .Distinct() // Ensure unique IssueIds
                        .ToList(); // Materialize the expired issues list in memory

            // The issues are narrowed to those ids after the user and access filters, so both
            // kinds of filter apply.
            query = query.Where(x => expiredSlaIssues.Contains(x.Id));


            // Fetch Issues from the database using EF Core, including required navigation properties
            List<Issue> items = await query.IncludeOptimized(dataQuery).ToListAsync();

            pocoLookups lookups = new pocoLookups(Context, dataQuery.TenantId);

            var group = items.GroupBy(item =>
            {
                var str = GetPropValue(item, f1, lookups.Dictionaries, dataQuery.UserLanguage);
                var value = GetIssueGroupedFieldValue(str, f1, aggregate, dataQuery.UserLanguage);
                return value;
            }, item => item);
            // Determine SubLookup field if subAggregate is present
            var subLookupField = subAggregate != null ? dataQuery.QueryOptions.GroupBy.ElementAtOrDefault((int)subAggregate) : null;

            // Map the main grouped results
            var result = group.Select(grp => new ServiceDeskReportSLADataItem
            {
                Id = grp.FirstOrDefault().Id,
                AggregateFunctionType = dataQuery.QueryOptions.AggregateOptions.AggregateFunction,
                Value = GetValueForAggregateFunction(grp, dataQuery.QueryOptions.AggregateOptions.AggregateFunction, dataQuery.QueryOptions.AggregateOptions.Column),
                UnitType = dataQuery.QueryOptions.AggregateOptions.UnitsType,
                Group = grp.Key,
                SubGroup = (subLookupField != null ? grp.GroupBy(item =>
                {
                    var str = GetPropValue(item, subLookupField.field, lookups.Dictionaries, dataQuery.UserLanguage);
                    var value = GetIssueGroupedFieldValue(str, subLookupField.field, aggregate, dataQuery.UserLanguage);
                    return value;
                }, item => item)
                .Select((grp) => new ServiceDeskReportSLADataItem
                {
                    Id = grp.FirstOrDefault().Id,
                    AggregateFunctionType = dataQuery.QueryOptions.AggregateOptions.AggregateFunction,
                    Value = GetValueForAggregateFunction(grp, dataQuery.QueryOptions.AggregateOptions.AggregateFunction, dataQuery.QueryOptions.AggregateOptions.Column),
                    UnitType = dataQuery.QueryOptions.AggregateOptions.UnitsType,
                    Group = grp.Key,
                    SubGroup = null,
                    SlaCalculations = grp.SelectMany(issue => issue.SLACalculations.Where(y => y.IsSLAExpired || (y.IsSLAResolutionExpired == true && y.SLAResolutionDate > DateTime.Now))).ToList()
                }).ToList() : null),
                SlaCalculations = grp.SelectMany(issue => issue.SLACalculations.Where(y => y.IsSLAExpired || (y.IsSLAResolutionExpired == true && y.SLAResolutionDate > DateTime.Now))).ToList()
            }).ToList();

            // Sort the results


            result = result.OrderBy(x => x.Group).ToList();
            foreach (var item in result)
            {
                item.SubGroup = item.SubGroup?.OrderBy(x => x.Group).ToList()!;
            }

            return result;
        }


        // Report SLA
        public async Task<List<ServiceDeskReportSLADataItem>> GetReportSLAPercentageData(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
        {
            QueryChanges queryChanges = new QueryChanges();

            // Step 1: Apply filters
            var query = PerformQueryChanges(queryChanges, dataQuery);  // Apply DataQueryToBeUsed filters

            // Step 2: Apply access control and user-specific filtering
            if (userId.HasValue && myIssues)
            {
                query = query.Where(x => x.Access.Any(a => a.DomainUserId == userId.Value));  // Filter issues by user
            }

            if (accessLevels != null)
            {
                query = IssueAccessLevelHelper.ApplyAccessLevels(query, accessLevels);
            }

            // Returns null, not an empty list, when the query is null. Callers have to handle both
            // cases.
            if (query != null)
            {
                string f1 = dataQuery.QueryOptions.GroupBy.FirstOrDefault()?.field ?? "DateCreated";


                List<Issue> items = await query.IncludeOptimized(dataQuery).ToListAsync();

                pocoLookups lookups = new pocoLookups(Context, dataQuery.TenantId);

                var group = items.GroupBy(item =>
                {
                    var str = GetPropValue(item, f1, lookups.Dictionaries, dataQuery.UserLanguage);
                    var value = GetIssueGroupedFieldValue(str, f1, aggregate, dataQuery.UserLanguage);
                    return value;
                }, item => item);
                // Determine SubLookup field if subAggregate is present
                var subLookupField = subAggregate != null ? dataQuery.QueryOptions.GroupBy.ElementAtOrDefault((int)subAggregate) : null;

                // Map the main grouped results
                var result = group.Select(grp => new ServiceDeskReportSLADataItem
                {
                    Id = grp.FirstOrDefault().Id,
                    AggregateFunctionType = dataQuery.QueryOptions.AggregateOptions.AggregateFunction,
                    Value = GetValueForAggregateFunction(grp, dataQuery.QueryOptions.AggregateOptions.AggregateFunction, dataQuery.QueryOptions.AggregateOptions.Column),
                    UnitType = dataQuery.QueryOptions.AggregateOptions.UnitsType,
                    Group = grp.Key,
                    SubGroup = (subLookupField != null ? grp.GroupBy(item =>
                    {
                        var str = GetPropValue(item, subLookupField.field, lookups.Dictionaries, dataQuery.UserLanguage);
                        var value = GetIssueGroupedFieldValue(str, subLookupField.field, aggregate, dataQuery.UserLanguage);
                        return value;
                    }, item => item)
                    .Select((grp) => new ServiceDeskReportSLADataItem
                    {
                        Id = grp.FirstOrDefault().Id,
                        AggregateFunctionType = dataQuery.QueryOptions.AggregateOptions.AggregateFunction,
                        Value = GetValueForAggregateFunction(grp, dataQuery.QueryOptions.AggregateOptions.AggregateFunction, dataQuery.QueryOptions.AggregateOptions.Column),
                        UnitType = dataQuery.QueryOptions.AggregateOptions.UnitsType,
                        Group = grp.Key,
                        SubGroup = null,
                    }).ToList() : null)
                }).ToList();

                result = result.OrderBy(x => x.Group).ToList();
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This method applies no access-level filter, unlike the other report queries.
        /// </summary>
        public async Task<List<IssuesReportRenewalsDataItem>> GetReportRenevalsData(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false)
        {
            QueryChanges queryChanges = new QueryChanges();
            // Step 1: Apply filters
            var query = PerformQueryChanges(queryChanges, dataQuery);  // Apply DataQueryToBeUsed filters

            // Step 2: Apply access control and user-specific filtering
            if (userId.HasValue && myIssues)
            {
                query = query.Where(x => x.Access.Any(a => a.DomainUserId == userId.Value));  // Filter issues by user
            }

            string f1 = dataQuery.QueryOptions.GroupBy.FirstOrDefault()?.field ?? "DateCreated";



            // Fetch Issues from the database using EF Core, including required navigation properties
            List<Issue> items = await query.IncludeOptimized(dataQuery).ToListAsync();

            pocoLookups lookups = new pocoLookups(Context, dataQuery.TenantId);

            var group = items.GroupBy(item =>
            {
                var str = GetPropValue(item, f1, lookups.Dictionaries, dataQuery.UserLanguage);
                var value = GetIssueGroupedFieldValue(str, f1, aggregate, dataQuery.UserLanguage);
                return value;
            }, item => item);
            
            var subLookupField = subAggregate != null ? dataQuery.QueryOptions.GroupBy.ElementAtOrDefault((int)subAggregate) : null;

            // Map the main grouped results
            var r = group.Select((grp) => new IssuesReportRenewalsDataItem
            {
                Id = grp.FirstOrDefault().Id,
                Group = grp.Key,
                SubGroup = (subLookupField != null ? grp.GroupBy(item =>
                {
                    var str = GetPropValue(item, subLookupField.field, lookups.Dictionaries, dataQuery.UserLanguage);
                    var value = GetIssueGroupedFieldValue(str, subLookupField.field, aggregate, dataQuery.UserLanguage);
                    return value;
                }, item => item)
                .Select((grp) => new IssuesReportRenewalsDataItem
                {
                    Id = grp.FirstOrDefault().Id,
                    Group = grp.Key,
                    SubGroup = null,
                    History = grp.SelectMany(issue => issue.History.Where(a => a.AttributeDefinition.SystemCode == SystemAttributeCode.IssueAssigneePerson || a.AttributeDefinition.SystemCode == SystemAttributeCode.IssueClosedDate))
                            .Select(historyItem => new IssuesReportRenewalsDataItem.HistoryDataItem
                            {
                                Id = historyItem.Id,
                                AttributeDefinitionSystemCode = historyItem.AttributeDefinition.SystemCode,
                                NewValueId = historyItem.NewValueId ?? null,
                                NewValueText = historyItem.NewValueText,
                                Created = historyItem.Created,
                            }).ToList()
                }).ToList() : null),
                History = grp.SelectMany(issue => issue.History.Where(a => a.AttributeDefinition.SystemCode == SystemAttributeCode.IssueAssigneePerson || a.AttributeDefinition.SystemCode == SystemAttributeCode.IssueClosedDate))
                            .Select(historyItem => new IssuesReportRenewalsDataItem.HistoryDataItem
                            {
                                Id = historyItem.Id,
                                AttributeDefinitionSystemCode = historyItem.AttributeDefinition.SystemCode,
                                NewValueId = historyItem.NewValueId ?? null,
                                NewValueText = historyItem.NewValueText,
                                Created = historyItem.Created,
                            })
                            .ToList()
            }).ToList();

            return r;
        }
        public async Task<List<ReportSLAAverageTimeItem>> GetReportSLAAverageTimeData(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false)
        {
            QueryChanges queryChanges = new QueryChanges();
            // Step 1: Apply filters
            var query = PerformQueryChanges(queryChanges, dataQuery);  // Apply DataQueryToBeUsed filters

            // Step 2: Apply access control and user-specific filtering
            if (userId.HasValue && myIssues)
            {
                query = query.Where(x => x.Access.Any(a => a.DomainUserId == userId.Value));  // Filter issues by user
            }

            // Fetch Issues from the database using EF Core, including required navigation properties
            List<Issue> items = await query.IncludeOptimized(dataQuery).ToListAsync();

            List<ReportSLAAverageTimeItem>? result = items.Select(issue =>
            {
                IssueAttributeValue? assigneeAttribute = issue.AttributeValues.FirstOrDefault(x => x.AttributeDefinitionCode == "IssueAssigneePerson");
                IssueAttributeValue? dateAssigned = issue.AttributeValues.FirstOrDefault(x => x.AttributeDefinitionCode == "IssueAssignedDate");
                IssueAttributeValue? dateAccepted = issue.AttributeValues.FirstOrDefault(x => x.AttributeDefinitionCode == "IssueAcceptedDate");

                // Return null if essential data is missing
                if (assigneeAttribute == null || dateAssigned == null || dateAccepted == null)
                    return null;

                // Build the result item using the previously fetched pocos
                return new ReportSLAAverageTimeItem()
                {
                    Id = issue.Id,
                    AssigneePersons = (issue?.AttributeValues?.FirstOrDefault(x => x.AttributeDefinitionCode == "IssueAssigneePerson")?.PocosValues as List<Person>) ?? [],
                    DateAssigned = dateAssigned.DateValue,
                    DateAccepted = dateAccepted.DateValue
                };
            }).OfType<ReportSLAAverageTimeItem>().ToList(); // Filter out nulls

            return result;
        }

        [Obsolete("This report type is hidden")]

        public async Task<DataAccessResult<IssueWorkTimeDataDto>> GetReportWorkTime(DataQuery dataQuery, int aggregate, EReportUnitType unitType, Guid? userId = null, bool myIssues = false)
        {
            // Use EF Core's ToListAsync for efficient async data retrieval
            var issues = await Context.IssuesEF.Where(x => !x.IsTemplate && x.StatusId != Guid.Empty &&
            (!myIssues || (myIssues && x.AssignedIssues.Any(item => (item.DomainUserId == userId))))).Select(x => new
            {
                x.Id,
                x.AttributeValues.FirstOrDefault(x => x.AttributeDefinition.SystemCode == SystemAttributeCode.IssueWorkTime).WorkTimes
            })
            .ToListAsync();

            // Only issues that have at least one OneWorkTime entry are kept. The date of the first
            // such entry is the group key, but the durations of all entries are summed.
            var dataWorkTime = issues.Where(d => d.WorkTimes != null && d.WorkTimes.Any(x => x.Type == EWorkTimeType.OneWorkTime)).Select(group => new
            {
                group.Id,
                Key = group.WorkTimes.FirstOrDefault(x => x.Type == EWorkTimeType.OneWorkTime).Created,
                WorkTimeInMinutes = Math.Round(group
                                                    .WorkTimes.Sum(x => x.Duration) / 60.0, 2) // Sum of durations with precision
            });

            var workTimeResult = dataWorkTime.Select(wt => new IssueWorkTimeDataDto
            {
                Group = wt.Key.Value.ToString("yyyyMMdd"),
                WorkTime = Math.Round(ConvertWorkTimeBasedOnUnitType(wt.WorkTimeInMinutes, unitType), 0),
                DispatchedIssues = issues.Where(x => x.Id == wt.Id).Count()
            });


            var result = new DataAccessResult<IssueWorkTimeDataDto>(workTimeResult);
            result.SetTotalCount(0);
            return result;

        }




        // Report SLA
        public async Task<List<GetSLAAverageTimeItem>?> GetSLAAverageTime(DataQuery dataQuery, Guid? userId = null, bool myIssues = false)
        {
            QueryChanges queryChanges = new QueryChanges();
            // Step 1: Apply filters
            var query = PerformQueryChanges(queryChanges, dataQuery);  // Apply DataQueryToBeUsed filters

            // Step 2: Apply access control and user-specific filtering
            if (userId.HasValue && myIssues)
            {
                query = query.Where(x => x.Access.Any(a => a.DomainUserId == userId.Value));  // Filter issues by user
            }

            // Fetch Issues from the database using EF Core, including required navigation properties
            List<Issue> items = await query.IncludeOptimized(dataQuery).ToListAsync();



            pocoLookups lookups = new pocoLookups(Context, dataQuery.TenantId);
            Dictionary<Guid, DictionaryDefinitionEF> usedDictionaries = new Dictionary<Guid, DictionaryDefinitionEF>();

            if (items.Any())
            {
                var PriorityAttribute = Context.AttributeDefinitionsEF.FirstOrDefault(x => x.SystemCode == SystemAttributeCode.IssuePriority);
                if (PriorityAttribute != null)
                {
                    // Only issues that have a priority value are visited. An issue with no
                    // priority attribute at all makes FirstOrDefault return null, and the member
                    // access then throws.
                    foreach (Issue item in items.Where(x => x.AttributeValues.FirstOrDefault(d => d.AttributeId == PriorityAttribute.Id).DictionaryValueId != null))
                    {
                        DictionaryValueEF priorityAttribute = lookups.DictionaryValues.FirstOrDefault(x => x.Id == item.AttributeValues.FirstOrDefault(d => d.AttributeId == PriorityAttribute.Id).DictionaryValueId);
                        // Collects each priority value's parent dictionary once, keyed by value
                        // id. A value id missing from the lookups gives null and throws.
                        usedDictionaries.TryAdd(priorityAttribute.Id, priorityAttribute.Parent);
                    }
                }

                // The start and end dates are required for this report, and a missing one throws.
                SLAPercentageCalculator sLACalc = new SLAPercentageCalculator(dataQuery.TenantId, Context, usedDictionaries, [.. items], dataQuery.StartDate!.Value, dataQuery.EndDate!.Value);
                List<GetSLAAverageTimeItem> SLAdata = sLACalc.CalculateIssues();

                return SLAdata;
            }
            else
            {
                return new List<GetSLAAverageTimeItem>();
            }
        }

        #endregion

        #region Private methods

        private double GetValueForAggregateFunction(IEnumerable<Issue> items, AggregateFunctionType aggFuntion, string metricItem)
        {
            double val = 0;

            // Count needs no metric column. Every other function parses the column as a Guid, so a
            // missing or non-Guid column throws here.
            Guid id = aggFuntion == AggregateFunctionType.Count ? Guid.Empty : new Guid(metricItem);
            switch (aggFuntion)
            {
                case AggregateFunctionType.Count:
                    val = items.Count();

                    break;
                case AggregateFunctionType.Sum:

                    val = items.Sum(a => GetAttributeIntValue(a, id) ?? 0);
                    break;

                case AggregateFunctionType.Avg:

                    // Missing attribute values count as 0. They pull averages and minimums down
                    // instead of being skipped. Average is only safe because every group produced
                    // by GroupBy has at least one issue.
                    val = items.Average(a => GetAttributeIntValue(a, id) ?? 0);
                    break;

                case AggregateFunctionType.Min:

                    val = items.Min(a => GetAttributeIntValue(a, id) ?? 0);

                    break;
                case AggregateFunctionType.Max:

                    val = items.Max(a => GetAttributeIntValue(a, id) ?? 0);
                    break;
            }

            return val;
        }
        }
    }
