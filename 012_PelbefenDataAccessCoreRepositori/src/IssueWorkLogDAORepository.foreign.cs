using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.WorkLogs;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.Reports;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueWorkLogDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>(context, mapper)
{

    /// <summary>
    /// Same filtering as CreateBaseQueryForGetAll, but person-less logs are kept here. Entities are
    /// flattened to DTOs after paging, so Total counts entities, not DTOs.
    /// </summary>
    public async Task<DataAccessResult<IssueWorkLogDto>> GetAllDtoAsync(DataQuery dataQuery, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        // A log is hidden only when its issue has both RemovedDate and RemovedById set. Either
        // value being null keeps it visible.
        IQueryable<IssueWorkLogEF> query = GetEntityRepository()
            .Where(x => x.Issue.RemovedDate == null || x.Issue.RemovedById == null);

        if (accessLevels != null)
        {
            WorkLogAccessibleSpecification? specification = new(accessLevels);
            query = query.Where(specification.ToExpression());
        }

        DataAccessResult<IssueWorkLog> result = await base.GetAllAsync(query, dataQuery);

        return new DataAccessResult<IssueWorkLogDto>
        {
            Total = result.Total,
            Errors = result.Errors,
            Data = result.Data.Select(x => new IssueWorkLogDto
            {
                Id = x.Id,
                IssueId = x.IssueId,
                PersonId = x.PersonId,
                PersonName = x.PersonName,
                PersonCompanyName =  x.PersonCompanyName,
                OrganizationUnitName =  x.PersonOrganizationUnitName,
                WorkTime = x.WorkTime,
                WorkStart = x.WorkStart,
                WorkStop = x.WorkStop,
                WorkDate = x.WorkDate,
                WorklogType = x.WorklogType,
                CreatedAt = x.CreatedAt
            })
        };
    }

    /// <summary>
    /// The filter builder's result is discarded and the query passes to the base unchanged. Paging
    /// and sorting depend entirely on what the base does with dataQuery.
    /// </summary>
    public override Task<DataAccessResult<IssueWorkLog>> GetAllAsync(IQueryable<IssueWorkLogEF> query, DataQuery dataQuery)
    {
        _ = new DataFilterBuilder<IssueWorkLogEF>()
            .AddFilterProvider(MapperProfileEFToDAO.HorizonFilterExpression)
            .AddSortProvider(MapperProfileEFToDAO.IssueWorkLogSortExpression)
            .BuildAndApply(dataQuery.DataSourceRequest);
        
        return base.GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Return for GRID in issue details
    /// Cannot be extended to other void
    /// </summary>
    public async Task<DataAccessResult<IssueWorkLogGridInlineDto>> GetAllForGrid(GetIssueWorkLogGridInlineListQuery dataQuery, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        IQueryable<IssueWorkLogEF> query = GetEntityRepository()
            .Where(x => x.Issue.RemovedDate == null || x.Issue.RemovedById == null);

        if (accessLevels is not null)
        {
            WorkLogAccessibleSpecification specification = new(accessLevels);
            query = query.Where(specification.ToExpression());
        }

        // ApplyBuildInFilters shapes the query from the grid request itself. The base overload
        // here takes no DataQuery.
        DataAccessResult<IssueWorkLog> result = await base.GetAllAsync(query.ApplyBuildInFilters(dataQuery));

        return new DataAccessResult<IssueWorkLogGridInlineDto>
        {
            Total = result.Total,
            Errors = result.Errors,
            Data = result.Data.Select(x => new IssueWorkLogGridInlineDto
            {
                Id = x.Id,
                IssueId = x.IssueId,
                PersonId = x.PersonId,
                PersonName = x.PersonName,
                Time = x.WorkTime,
                Date = x.WorkDate,
                Type = x.WorklogType.Name
            })
        };
    }

    /// <summary>
    /// Gets the sum of closed work logs for the given day
    /// </summary>
    public Task<int> GetSumWorkTimeForPerson(Guid personId, DateOnly? date)
    {
        IQueryable<IssueWorkLogEF>? query = GetEntityRepository()
            .Where(x => x.WorkStop != null && x.PersonId == personId)
            .Where(x => DateOnly.FromDateTime(x.Issue.ClosedDate!.Value) == date);

        // The inner lambda reuses the name x for the SLA and shadows the work log. Inside Any, x
        // refers to IssueSLA.
        return query.Where(x => x.Issue.IssueSLA.Any(x => x.SLADefinition.SLAAction == SLAAction.Stop && x.SLAStatus != SLAStatus.Messured))
            .Select(x => x.WorkTime)
            .SumAsync();
    }
    
    /// <summary>
    /// Builds report filters from grouping records chosen by id. An unknown id or a record with no
    /// TargetEntityField throws ArgumentException. Ids that are not GUIDs throw from Guid.Parse.
    /// TargetEntityField names a property on IssueWorkLogEF after ToCamelCase. If no such property
    /// exists, GetProperty returns null and Expression.Property throws. columnName is not used.
    /// </summary>
    private async Task<IQueryable<IssueWorkLogEF>> ApplyFilterForReports(Guid? reportId, IQueryable<IssueWorkLogEF> query, string reportGroupingObjectId, string? reportSubGroupingObjectId, string columnName)
    {
        ReportGroupingObjectEF? groupObject = await _context.ReportGroupingObjects.FirstOrDefaultAsync(x => x.Id == Guid.Parse(reportGroupingObjectId));
        if (groupObject?.TargetEntityField is null)
        {
            throw new ArgumentException("Eingabewert falsch:" + reportGroupingObjectId);
        }

        ReportSubGroupingObjectEF? subGroupObject = reportSubGroupingObjectId is not null
            ? await _context.ReportSubGroupingObjects.FirstOrDefaultAsync(x => x.Id == Guid.Parse(reportSubGroupingObjectId))
            : null;

        ParameterExpression paramExp = Expression.Parameter(typeof(IssueWorkLogEF), "x");
        MemberExpression memberExp = Expression.Property(paramExp, typeof(IssueWorkLogEF).GetProperty(groupObject.TargetEntityField.ToCamelCase())!);
        MemberExpression constExpAttrs = Expression.Property(paramExp, typeof(IssueWorkLogEF).GetProperty(ATTRIBUTES)!);

        // Turns each LookupValue string into a constant typed for the compared field.
        ToString? converter = new();

        BinaryExpression filterExpression = Expression.Equal(
            memberExp,
            Expression.Constant(converter.Convert(groupObject.TargetEntityField.ToCamelCase(), groupObject.LookupValue, groupObject.TargetEntityFieldType, null))
        );

        // Reads the field from the Attributes dictionary by its lower-first-letter key when
        // Attributes holds a Dictionary<string, dynamic>. Otherwise it yields null. This lets
        // values stored as attributes match as well as real columns.
        ConditionalExpression filterExpressionForAttribute = Expression.Condition(
            Expression.TypeIs(constExpAttrs, typeof(Dictionary<string, dynamic>)),
            Expression.Dynamic(
                Binder.GetIndex(CSharpBinderFlags.None, null, new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, constExpAttrs.Type),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                }),
                typeof(object),
                constExpAttrs,
                Expression.Constant(groupObject.TargetEntityField.ToLowerFirstLetter())
            ),
            Expression.Constant(null)
        );
        // The "[notempty]" marker, compared without case, swaps the equality test for "column or
        // attribute is not null".
        if (groupObject.LookupValue.ToLower().Equals("[notempty]"))
        {
            filterExpression = Expression.NotEqual(
                memberExp,
                Expression.Constant(null, memberExp.Type)
            );

            filterExpressionForAttribute = Expression.Condition(
                Expression.TypeIs(constExpAttrs, typeof(Dictionary<string, dynamic>)),
                Expression.Dynamic(
                    Binder.GetIndex(CSharpBinderFlags.None, null, new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, constExpAttrs.Type),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                    }),
                    typeof(object),
                    constExpAttrs,
                    Expression.Constant(groupObject.TargetEntityField.ToLowerFirstLetter())
                ),
                Expression.Constant(null)
            );
            
            BinaryExpression? filterExpressionForAttributeNotNull = Expression.NotEqual(
                filterExpressionForAttribute,
                Expression.Constant(null, typeof(object))
            );
            
            filterExpression = Expression.Or(filterExpression, filterExpressionForAttributeNotNull);
        }

        // "[previous]" sub-grouping only applies with a reportId. It replaces the group filter
        // with the grouping of the closest lower aggregation level on the same report. FirstAsync
        // throws when no lower level or no matching grouping exists.
        if (reportId != null && subGroupObject != null && subGroupObject.LookupValue.ToLower().Equals("[previous]"))
        {
            ReportAggregationEF? agg = await _context.ReportsAggregation.Where(x => x.Level < groupObject.ReportAggregation!.Level).OrderByDescending(o => o.Level).FirstAsync();
            ReportGroupingObjectEF? groupValue = await (from a in _context.ReportGroupingObjects
                where a.Report!.Id == reportId && a.ReportAggregation!.Level == agg.Level
                select a).FirstAsync();

            memberExp = Expression.Property(
                paramExp,
                typeof(IssueWorkLogEF).GetProperty(groupValue.TargetEntityField!.ToCamelCase())!
            );

            MemberExpression? constExpAttrs2 = Expression.Property(paramExp, typeof(IssueWorkLogEF).GetProperty(ATTRIBUTES)!);

            filterExpression = Expression.Equal(
                memberExp,
                Expression.Constant(converter.Convert(groupValue.TargetEntityField!.ToCamelCase(), groupValue.LookupValue, groupValue.TargetEntityFieldType, null))
            );

            filterExpressionForAttribute = Expression.Condition(
                Expression.TypeIs(constExpAttrs2, typeof(Dictionary<string, dynamic>)),
                Expression.Dynamic(
                    Binder.GetIndex(CSharpBinderFlags.None, null, new[]
                    {
                        CSharpArgumentInfo.Create(
                            CSharpArgumentInfoFlags.None,
                            null
                        ),
                        CSharpArgumentInfo.Create(
                            CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant,
                            null
                        )
                    }),
                    typeof(object),
                    constExpAttrs2,
                    Expression.Constant(groupValue.TargetEntityField!.ToLowerFirstLetter())
                ),
                Expression.Constant(null)
            );

            if (groupValue.LookupValue.ToLower().Equals("[notempty]"))
            {
                filterExpression = Expression.NotEqual(
                    memberExp,
                    Expression.Constant(null, memberExp.Type)
                );

                filterExpressionForAttribute = Expression.Condition(
                    Expression.TypeIs(constExpAttrs2, typeof(Dictionary<string, dynamic>)),
                    Expression.Dynamic(
                        Binder.GetIndex(CSharpBinderFlags.None, null, new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, constExpAttrs.Type),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                        }),
                        typeof(object),
                        constExpAttrs2,
                        Expression.Constant(groupValue.TargetEntityField.ToLowerFirstLetter())
                    ),
                    Expression.Constant(null)
                );

                BinaryExpression filterExpressionForAttributeNotNull =
                    Expression.NotEqual(
                        filterExpressionForAttribute,
                        Expression.Constant(null, typeof(object))
                    );

                filterExpression = Expression.Or(filterExpression, filterExpressionForAttributeNotNull);
            }

            // Combines the column-or-dictionary test with equality of the attribute value, then
            // turns it into a conditional form through ToConditionalExpression.
            filterExpression = Expression.And(
                    Expression.Or(
                        filterExpression,
                        Expression.TypeIs(constExpAttrs, typeof(Dictionary<string, dynamic>))
                    ),
                    Expression.Equal(
                        filterExpressionForAttribute,
                        Expression.Constant(converter.Convert(groupValue.TargetEntityField.ToLowerFirstLetter(), groupValue.LookupValue, groupValue.TargetEntityFieldType, null))
                    )
                )
                .ToConditionalExpression();

            // Every report branch also requires the main group's column to be non-null. It is
            // compared against a string null, so that column must be a string or reference type.
            filterExpression = Expression.And(
                filterExpression,
                Expression.NotEqual(
                    Expression.Property(paramExp, typeof(IssueWorkLogEF).GetProperty(groupObject.TargetEntityField.ToCamelCase())!),
                    Expression.Constant(null, typeof(string))
                )
            );

            query = query.Where(Expression.Lambda<Func<IssueWorkLogEF, bool>>(filterExpression, paramExp));
        }
        else if (subGroupObject != null && !subGroupObject.LookupValue.ToLower().Equals("[previous]"))
        {
            ParameterExpression? paramExp2 = Expression.Parameter(typeof(IssueWorkLogEF), "x2");
            MemberExpression? memberExp2 = Expression.Property(
                paramExp2,
                typeof(IssueWorkLogEF).GetProperty(subGroupObject.TargetEntityField.ToCamelCase())!
            );
            MemberExpression? constExpAttrs2 = Expression.Property(paramExp2, typeof(IssueWorkLogEF).GetProperty(ATTRIBUTES)!);

            BinaryExpression? filterExpression2 = Expression.Equal(
                memberExp2,
                Expression.Constant(converter.Convert(subGroupObject.TargetEntityField.ToCamelCase(), subGroupObject.LookupValue, subGroupObject.TargetEntityFieldType, null))
            );

            ConditionalExpression? filterExpressionForAttribute2 = Expression.Condition(
                Expression.TypeIs(constExpAttrs2, typeof(Dictionary<string, dynamic>)),
                Expression.Dynamic(
                    Binder.GetIndex(CSharpBinderFlags.None, null, new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, constExpAttrs2.Type),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                    }),
                    typeof(object),
                    constExpAttrs2,
                    Expression.Constant(subGroupObject.TargetEntityField.ToLowerFirstLetter())
                ),
                Expression.Constant(null)
            );

            if (subGroupObject.LookupValue.ToLower().Equals("[notempty]"))
            {
                filterExpression2 = Expression.NotEqual(
                    memberExp2,
                    Expression.Constant(null, memberExp2.Type)
                );

                filterExpressionForAttribute2 = Expression.Condition(
                    Expression.TypeIs(constExpAttrs2, typeof(Dictionary<string, dynamic>)),
                    Expression.Dynamic(
                        Binder.GetIndex(CSharpBinderFlags.None, null, new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, constExpAttrs2.Type),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                        }),
                        typeof(object),
                        constExpAttrs2,
                        Expression.Constant(subGroupObject.TargetEntityField.ToLowerFirstLetter())
                    ),
                    Expression.Constant(null)
                );

                BinaryExpression filterExpressionForAttributeNotNull = Expression.NotEqual(
                    filterExpressionForAttribute2,
                    Expression.Constant(null, typeof(object))
                );
                filterExpression2 = Expression.Or(filterExpression2, filterExpressionForAttributeNotNull);
            }

            filterExpression2 = Expression.And(
                Expression.Or(
                    filterExpression2,
                    Expression.TypeIs(constExpAttrs2, typeof(Dictionary<string, dynamic>))
                ),
                Expression.Equal(
                    filterExpressionForAttribute2,
                    Expression.Constant(converter.Convert(
                        subGroupObject.TargetEntityField.ToLowerFirstLetter(),
                        subGroupObject.LookupValue,
                        subGroupObject.TargetEntityFieldType,
                        null
                    ))
                )
            );

            filterExpression2 = filterExpression2.ToConditionalExpression();

            filterExpression = Expression.And(
                Expression.Or(
                    filterExpression,
                    Expression.TypeIs(constExpAttrs, typeof(Dictionary<string, dynamic>))
                ),
                Expression.Equal(filterExpressionForAttribute, Expression.Constant(converter.Convert(
                    subGroupObject.TargetEntityField.ToLowerFirstLetter(),
                    groupObject.LookupValue,
                    groupObject.TargetEntityFieldType,
                    null
                )))
            )
            .ToConditionalExpression();

            filterExpression = Expression.And(
                filterExpression,
                Expression.NotEqual(
                    Expression.Property(paramExp, typeof(IssueWorkLogEF).GetProperty(groupObject.TargetEntityField.ToCamelCase())!),
                    Expression.Constant(null, typeof(string))
                )
            );
            query = query.Where(Expression.Lambda<Func<IssueWorkLogEF, bool>>(filterExpression, paramExp));

            filterExpression2 = Expression.And(
                filterExpression2,
                Expression.NotEqual(
                    Expression.Property(paramExp2, typeof(IssueWorkLogEF).GetProperty(subGroupObject.TargetEntityField.ToCamelCase())!),
                    Expression.Constant(null, typeof(string))
                )
            );
            query = query.Where(Expression.Lambda<Func<IssueWorkLogEF, bool>>(filterExpression2, paramExp2));
        }
        else
        {
            filterExpression = Expression.And(
                filterExpression,
                Expression.NotEqual(
                    Expression.Property(paramExp, typeof(IssueWorkLogEF).GetProperty(groupObject.TargetEntityField.ToCamelCase())!),
                    Expression.Constant(null, typeof(string))
                )
            );
            query = query.Where(Expression.Lambda<Func<IssueWorkLogEF, bool>>(filterExpression, paramExp));
        }

        return query;
    }

    /// <summary>
    /// Sums hours of logs on issues not removed, bucketed by day, month or year of WorkDate. When
    /// userId is given, it keeps issues where that user is reporter, editor or allocated person.
    /// For day units it takes the first sub-grouping record in the table, with no ordering.
    /// </summary>
    public async Task<DataAccessResult<ReportUnitTypeDataDto>> GetReportWorkTimeGrouped(DataQuery dataQuery, EReportUnitType unitType, string unitTypeMask, string column, Guid? userId = null, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        IQueryable<IssueWorkLogEF> query = GetEntityRepository()
            .Where(x => !x.Issue.RemovedDate.HasValue)
            .AsNoTracking();

        if (userId != null)
        {
            query = query
                .Where(x => x.Issue.ReporterId == userId || x.Issue.EditorId == userId || x.Issue.AllocatedPersonId == userId);
        }

        if (accessLevels != null)
        {
            WorkLogAccessibleSpecification? specification = new(accessLevels);
            query = query.Where(specification.ToExpression());
        }

        ReportSubGroupingObjectEF? subObj = unitType == EReportUnitType.Days
            ? await _context.ReportSubGroupingObjects.FirstOrDefaultAsync()
            : null;
        query = await ApplyFilterForReports(null, query, dataQuery.ReportGroupObjectId!, subObj?.Id.ToString(), column);

        // Grouping and summing happen in memory after this load. A WorkDate with no DateTime value
        // throws while building the group keys.
        List<IssueWorkLog> issues = await DAORepositoryHelpers.BuildDynamicLinqQuery(_context, query, dataQuery);

        List<ReportTimeDatasetItem> data = [];
        double t = 0;
        Dictionary<string, bool> issueCountData = [];

        // The day key is (day, month, year). The month key repeats month as item1 and item2. The
        // year key is (year, month, year), so a year bucket splits by month.
        foreach (var item in issues.GroupBy(x => unitType switch
                 {
                     EReportUnitType.Days => new
                     {
                         item1 = x.WorkDate.DateTime.Value.Day,
                         item2 = x.WorkDate.DateTime.Value.Month,
                         item3 = x.WorkDate.DateTime.Value.Year
                     },
                     EReportUnitType.Month => new
                     {
                         item1 = x.WorkDate.DateTime.Value.Month,
                         item2 = x.WorkDate.DateTime.Value.Month,
                         item3 = x.WorkDate.DateTime.Value.Year
                     },
                     _ => new
                     {
                         item1 = x.WorkDate.DateTime.Value.Year,
                         item2 = x.WorkDate.DateTime.Value.Month,
                         item3 = x.WorkDate.DateTime.Value.Year
                     }
                 })
                 .Select(group => new
                 {
                     Group = group.Key,
                     Items = group.ToList()
                 }))
        {
            // WorkTime is treated as minutes. For example, 90 and 45 give 135 / 60 = 2.25 hours.
            double value = item.Items
                .Where(t => t.WorkDate.DateTime.HasValue)
                .Sum(t => t.WorkTime / (double)60);

            // Only the first log's issue in each bucket is tracked. An issue is marked false once
            // it is first in two or more buckets.
            if (issueCountData.ContainsKey(item.Items[0].IssueId.ToString()))
            {
                issueCountData[item.Items[0].IssueId.ToString()] = false;
            }
            else
            {
                issueCountData[item.Items[0].IssueId.ToString()] = true;
            }

            t += value;

            data.Add(new ReportTimeDatasetItem
            {
                X = unitType switch
                {
                    EReportUnitType.Days => item.Group.item1.ToString("00", CultureInfo.InvariantCulture),
                    EReportUnitType.Month => new DateTime(item.Group.item3, item.Group.item2, 1).ToString(unitTypeMask, CultureInfo.CurrentCulture),
                    _ => item.Group.item1.ToString(CultureInfo.InvariantCulture)
                },
                Y = Math.Round(value, 2)
            });
        }

        return new DataAccessResult<ReportUnitTypeDataDto>
        {
            Data = new List<ReportUnitTypeDataDto>
            {
                new()
                {
                    Data = data,
                    Total = dataQuery.DataSourceRequest.Take > 0 ? issueCountData.Count(x => !x.Value && !x.Key.Equals(Guid.Empty.ToString())) : 0,
                    Unit = unitType,
                    Labels = new string[] { unitTypeMask },
                    Caption = unitType switch
                    {
                        EReportUnitType.Days => "%d",
                        EReportUnitType.Month => "du",
                        _ => "d"
                    }
                }
            }
        };
    }

    /// <summary>
    /// Groups hours by the aggregate value, the person and the sub-aggregate value. Field numbers
    /// are passed as strings to GetDynamicValue, and a null field groups as "". Every group has at
    /// least one item, so the "keine Auswahl" fallback is never reached.
    /// </summary>
    public async Task<List<ReportWorkTimeGroupedByPersonInTimeItem>> GetReportWorkTimeGroupedByPersonInTime(DataQuery dataQuery, int? aggregateField, int? subAggregateField, EReportUnitType unitType, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        IQueryable<IssueWorkLogEF> query = GetEntityRepository()
            .Where(x => !x.Issue.RemovedDate.HasValue)
            .AsNoTracking();

        if (accessLevels != null)
        {
            WorkLogAccessibleSpecification specification = new(accessLevels);
            query = query.Where(specification.ToExpression());
        }

        List<IssueWorkLog> issues = await DAORepositoryHelpers.BuildDynamicLinqQuery(_context, query, dataQuery);

        List<ReportWorkTimeGroupedByPersonInTimeItem> unitTypeData = issues.GroupBy(x => new { i = aggregateField != null ? CleanHTMLString(HelperFunctions.GetDynamicValue(x.Issue, aggregateField.ToString()!)) : "", y = x.PersonId, z = subAggregateField != null ? CleanHTMLString(HelperFunctions.GetDynamicValue(x.Issue, subAggregateField.ToString()!)) : "" })
            .Select(group => new
            {
                Group = group.Key,
                Items = group.ToList()
            })
            .Select(item => new ReportWorkTimeGroupedByPersonInTimeItem
            {
                AggregateField = item.Group.i,
                Data = new ReportTimeDatasetItem
                {
                    X = item.Items.Any()
                        ? new Multitype(item.Items[0].Person.FirstName + " " + item.Items[0].Person.LastName)
                        : new Multitype("keine Auswahl",
                            Guid.Empty.ToString()),
                    Y = Math.Round(item.Items.Sum(t => t.WorkTime / (double)60), 2)
                }
            })
            .ToList();

        return unitTypeData;
    }

    /// <summary>
    /// Starts with every non-default reporter unit mapped to its multiplier, then adds hours from
    /// logs on issues closed between startDate and endDate, both ends included. The map is keyed by
    /// ReportedById, so two logs of the same unit throw on a duplicate key, and a null unit throws
    /// on the cast.
    /// </summary>
    public async Task<Dictionary<Guid, decimal>> GetReporterOrganizationWorktimeToBillingDictionary(DateTime startDate, DateTime endDate, bool useUserMultiplier)
    {
        Dictionary<Guid, decimal> retDict = await _context.OrganizationUnits.Where(x => x.DefaultIdentity == null || x.DefaultIdentity == false)
            .Where(x => x.IsDefaultReporter == true)
            .Select(x => new { orgId = x.Id, mp = x.TimeToBillingMultiplier })
            .ToDictionaryAsync(k => k.orgId, v => v.mp);

        IQueryable<IssueWorkLogEF>? query = _context.IssueWorkLogs
            .Where(x => x.Issue.IssueState!.Closed != null && x.Issue.IssueState.Closed == true)
            .Where(x => startDate <= EF.Property<DateTime>(EF.Property<EntityWithWorkflowEF>(x.Issue, "ParentEntity"), "ClosedDate"))
            .Where(x => EF.Property<DateTime>(EF.Property<EntityWithWorkflowEF>(x.Issue, "ParentEntity"), "ClosedDate") <= endDate);

        Dictionary<Guid, IssueWorkLogDto> list = await query
            .Select(x => new IssueWorkLogDto
            {
                Id = x.Id,
                WorkTime = x.WorkTime,
                ReportedById = x.Issue.ReporterOrganizationUnitId
            })
            .ToDictionaryAsync(keySelector: result => (Guid)result.ReportedById!);

        foreach ((Guid key, IssueWorkLogDto value) in list)
        {
            if (retDict.TryGetValue(key, out decimal multi))
            {
                // With the multiplier, 120 minutes at 1.5 adds 3. Without it, 2 hours are added.
                retDict[key] = useUserMultiplier
                    ? retDict[key] + (value.WorkTime / 60m * multi)
                    : retDict[key] + (value.WorkTime / 60m);
            }
            else
            {
                // Units not set up as reporters get raw hours only when useUserMultiplier is true.
                // Otherwise they get 0.
                retDict.Add(key, useUserMultiplier ? value.WorkTime / 60m : 0);
            }
        }

        return retDict;
    }

    /// <summary>
    /// Any failure, including an unknown log id, returns null instead of throwing.
    /// </summary>
    public async Task<string?> GetWorkLogTypeName(Guid worklogId)
    {
        try
        {
            IssueWorkLogEF? worklog = await _context.IssueWorkLogs.FirstOrDefaultAsync(x => x.Id.Equals(worklogId));
            if (worklog is null)
            {
                throw new KeyNotFoundException($"Workorklog with ID {worklogId} not found!");
            }

            IQueryable<IssueWorkLogType>? type = _context.IssueWorkLogTypes
                .Where(x => x.Id == worklog.WorkLogTypeId);

            return await type.Select(x => x.Name).FirstOrDefaultAsync();
        }
        catch (Exception)
        {
            return null;
        }
    }
    }
