/*
 * Adds read-only queries to the issue repository, each built with EF Core against the issue set or
 * its related tables. They cover yes/no checks on an issue's assets, approvals, SLA rows, tasks,
 * observers, assignees and reporter organization, SLA figures, lookups by id with or without
 * tracking, and grouping of issue ids. The grid part works as a chain. IssueGridTextColumns lists
 * each name column with an expression for its text in `_context.UserLanguage`, and
 * IssueGridSortColumns derives further sort keys from that list. ApplyDataSourceRequestFilter and
 * ApplyDataSourceRequestSort turn those expressions into filter and sort providers on a
 * DataFilterBuilder. Each provider returns null for a column it does not cover.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, Entities.Models.IssueEF>
    {
        /// <summary>
        /// True only when the issue exists and at least one of its relation rows has an AssetId. An
        /// unknown id or an issue without relations gives false. The database answer passes through
        /// the interception helper with the asset entity type.
        /// </summary>
        public async Task<bool> AnyRelatedAsset(Guid issueId) => await ApplyAnyIssueRelationInterception(
           await _context.Issue.AnyAsync(x => x.Id == issueId
           && x.IssueRelationIssue != null && x.IssueRelationIssue.Any(a => a.AssetId != null)),
           issueId,
           typeof(Entities.Models.AssetEF));
        /// <summary>
        /// True when a related asset's type is in the list. An empty list never matches, so it
        /// gives false.
        /// </summary>
        public async Task<bool> AnyRelatedAssetWithType(Guid issueId, List<Guid> assetTypeIds) => await ApplyAnyIssueRelationInterception(
            await _context.Issue.AnyAsync(x => x.Id == issueId
            && x.IssueRelationIssue != null && x.IssueRelationIssue.Any(a => a.Asset != null && assetTypeIds.Contains(a.Asset.AssetTypeId))),
            issueId,
            typeof(Entities.Models.AssetEF));
        /// <summary>
        /// True when a related asset's type is outside the list. With an empty list any related
        /// asset makes it true. An issue with assets of mixed types can be true here and in
        /// AnyRelatedAssetWithType at once.
        /// </summary>
        public async Task<bool> AnyRelatedAssetWithDifferentType(Guid issueId, List<Guid> assetTypeIds) => await ApplyAnyIssueRelationInterception(
            await _context.Issue.AnyAsync(x => x.Id == issueId
            && x.IssueRelationIssue != null && x.IssueRelationIssue.Any(a => a.Asset != null && !assetTypeIds.Contains(a.Asset.AssetTypeId))),
            issueId,
            typeof(Entities.Models.AssetEF));

        /// <summary>
        /// Counts approval rows of any state: pending, approved and rejected alike.
        /// </summary>
        public async Task<bool> AnyApproval(Guid issueId) => await GetEntityRepository().Where(x => x.Id == issueId 
                && x.IssueApproval != null && x.IssueApproval.Any()).AnyAsync();

        /// <summary>
        /// Pending means no ApprovedOrRejectedDate yet. Approved and rejected rows both have that
        /// date set, so neither counts.
        /// </summary>
        public async Task<bool> AnyPendingApproval(Guid issueId) => await GetEntityRepository().Where(x => x.Id == issueId 
                && x.IssueApproval != null && x.IssueApproval.Any(a => a.ApprovedOrRejectedDate == null)).AnyAsync();

        /// <summary>
        /// Any SLA row counts, whatever its action or status.
        /// </summary>
        public async Task<bool> AnySLA(Guid issueId) => await GetEntityRepository().AnyAsync(x => x.Id == issueId && x.IssueSLA != null && x.IssueSLA.Any());

        /// <summary>
        /// True when every task linked to the issue through a relation has a CompletedDate.
        /// </summary>
        public async Task<bool> AllTaskTemplatedCompleted(Guid issueId)
        {
            // Only composes the query: one completion date per task relation. Each await below
            // runs it against the database separately.
            var q = GetEntityRepository().Where(i => i.Id == issueId)
                .SelectMany(i => i.IssueRelationIssue)
                .Where(ir => ir.TaskId != null)
                .Select(ir => ir.Task.CompletedDate);

            // An issue with no task relations, or an unknown issue id, counts as all completed.
            if (!await q.AnyAsync())
            {
                return true;
            }

            // Example: three task relations with dates set, set and null give false; all three set
            // gives true.
            return await q.AllAsync(x => x != null);
        }


        /// <summary>
        /// Issues with no FirstResponse SLA row are filtered out, so the result is null for them.
        /// No order is given, so with several such rows the database picks which one is read.
        /// </summary>
        public async Task<IssueSLA> GetIssueSLAResponseElapsedTimeAndDuration(Guid issueId) => await GetEntityRepository()
            .Where(x => x.Id == issueId && x.IssueSLA.Any(i => i.SLADefinition.SLAAction == SLADefinitionAction.FirstResponse)).Select(i => new IssueSLA
            {
                ElapsedTimeInSeconds = i.IssueSLA.Where(i => i.SLADefinition.SLAAction == SLADefinitionAction.FirstResponse)
                    .Select(i => i.ElapsedTimeInSeconds).FirstOrDefault(),
                DurationInSeconds = i.IssueSLA.Where(i => i.SLADefinition.SLAAction == SLADefinitionAction.FirstResponse)
                    .Select(i => i.DurationInSeconds).FirstOrDefault()
            }).FirstOrDefaultAsync();

        /// <summary>
        /// The resolution counterpart of the response query, which also reads the row's SLAStatus
        /// and casts it to the shared enum.
        /// </summary>
        public async Task<IssueSLA> GetIssueSLAResolutionElapsedTimeAndDuration(Guid issueId)
        {
            // The outer Where keeps the issue only if it has a Resolution SLA row, so each field's
            // FirstOrDefault subquery finds one. Each of the three fields is a separate subquery
            // with the same filter.
            var result = await GetEntityRepository()
            .Where(x => x.Id == issueId && x.IssueSLA.Any(i => i.SLADefinition.SLAAction == SLADefinitionAction.Resolution))
            .Select(i => new IssueSLA
            {
                ElapsedTimeInSeconds = i.IssueSLA.Where(i => i.SLADefinition.SLAAction == SLADefinitionAction.Resolution)
                    .Select(i => i.ElapsedTimeInSeconds).FirstOrDefault(),
                DurationInSeconds = i.IssueSLA.Where(i => i.SLADefinition.SLAAction == SLADefinitionAction.Resolution)
                    .Select(i => i.DurationInSeconds).FirstOrDefault(),
                SLAStatus = (Pelbefen.Shared.Helpdesk.IssueSLAStatus)i.IssueSLA.Where(i => i.SLADefinition.SLAAction == SLADefinitionAction.Resolution)
                    .Select(i => i.SLAStatus).FirstOrDefault()
            })
            .FirstOrDefaultAsync();

            // Null when the issue is unknown or has no Resolution SLA row.
            return result;
        }

        /// <summary>
        /// Only open issues count, meaning those with no ClosedDate. A person who reported only
        /// closed issues gives false.
        /// </summary>
        public async Task<bool> AnyIssueWithPersonAsReporter(Guid personId) => await GetEntityRepository().Where(x => x.ReporterId == personId && x.ClosedDate == null).AnyAsync();
        // The relation checks answer from the committed rows: the database answer is the result
        // (the related entity types name what was checked).
        private static Task<bool> ApplyAnyIssueRelationInterception(bool databaseResult, Guid issueId, params Type[] relatedEntityTypes)
            => Task.FromResult(databaseResult);

        /// <summary>
        /// Whether any relation of the issue carries attribute values.
        /// </summary>
        public async Task<bool> AnyRelationAttributes(Guid issueId)
            => await _context.IssueRelationAttributeValue.AnyAsync(v => v.Parent.IssueId == issueId);

        /// <summary>
        /// Whether a relation of the issue holds, for the attribute, one of the given dictionary
        /// values.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValues(Guid issueId, Guid attributeId, List<Guid> values)
            => await _context.IssueRelationAttributeValue.AnyAsync(v => v.Parent.IssueId == issueId && v.DefinitionId == attributeId
                && v.DictionaryValueId != null && values.Contains(v.DictionaryValueId.Value));

        /// <summary>
        /// Whether a relation of the issue holds, for the attribute, a dictionary value outside the
        /// given ones.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValuesWithDifferentValue(Guid issueId, Guid attributeId, List<Guid> values)
            => await _context.IssueRelationAttributeValue.AnyAsync(v => v.Parent.IssueId == issueId && v.DefinitionId == attributeId
                && v.DictionaryValueId != null && !values.Contains(v.DictionaryValueId.Value));

        /// <summary>
        /// Text variant: whether a relation of the issue holds, for the attribute, one of the texts.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValues(Guid issueId, Guid attributeId, List<string> values)
            => await _context.IssueRelationAttributeValue.AnyAsync(v => v.Parent.IssueId == issueId && v.DefinitionId == attributeId
                && values.Contains(v.StringValue));

        /// <summary>
        /// Text variant: a missing text is not in the list, so it counts as a different value.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValuesWithDifferentValue(Guid issueId, Guid attributeId, List<string> values)
            => await _context.IssueRelationAttributeValue.AnyAsync(v => v.Parent.IssueId == issueId && v.DefinitionId == attributeId
                && !values.Contains(v.StringValue));




        /// <summary>
        /// Either branch is enough. One is a direct person relation in the Observer context. The
        /// other is membership of a user group related in the ObserverGroup context.
        /// </summary>
        public async Task<bool> IsPersonIsIssueObserver(Guid issueId, Guid personId) 
            => await GetEntityRepository().Where(x => x.Id == issueId && 
                (x.IssueRelationIssue.Any(rel => rel.PersonId.HasValue && rel.PersonId == personId && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer) || 
                 x.IssueRelationIssue.Any(rel => rel.IssueRelationContextId.HasValue && rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup && rel.UserGroup.UserGroupMember.Any(ugm => ugm.PersonId == personId))))
            .AnyAsync();
        
        /// <summary>
        /// Checks only the group branch of IsPersonIsIssueObserver, so a person related directly as
        /// observer gives false here.
        /// </summary>
        public async Task<bool> IsPersonIsMemberOfIssueObserverGroup(Guid issueId, Guid personId) 
            => await GetEntityRepository().Where(x => x.Id == issueId &&  
                x.IssueRelationIssue.Any(rel => rel.IssueRelationContextId.HasValue && rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup && rel.UserGroup.UserGroupMember.Any(ugm => ugm.PersonId == personId))).AnyAsync();
      
        /// <summary>
        /// Matches only a direct person relation in the Assignee context. Membership of the
        /// assignee group is checked by IsPersonIsMemberOfIssueAssigneeGroup.
        /// </summary>
        public async Task<bool> IsPersonIsIssueAssignee(Guid issueId, Guid personId)
            => await ApplyAnyIssueRelationInterception(await _context.Issue.Where(x => x.Id == issueId && 
                    x.IssueRelationIssue.Any(rel => rel.PersonId.HasValue && rel.PersonId == personId && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee))
                .AnyAsync(), issueId, typeof(Entities.Models.IssueRelationEF));

        /// <summary>
        /// False when the issue has no reporter organization. Otherwise the person must be listed
        /// in that organization's OrganizationPerson rows.
        /// </summary>
        public async Task<bool> IsPersonIsMemberOfReporterOrganization(Guid issueId, Guid personId)
            => await GetEntityRepository().Where(x => x.Id == issueId 
                && x.ReporterOrganizationId.HasValue 
                && x.ReporterOrganization.OrganizationPerson.Any(o => o.PersonId == personId)).AnyAsync();


        /// <summary>
        /// Lists the ItmId of the task template definition of each product related to the issue.
        /// Products without a template are skipped.
        /// </summary>
        public async Task<List<int>> GetTaskTemplateDefinitionITMIdsAssociatedProducts(Guid issueId)
        {
            // There is no Distinct, so the list has one entry per relation row. A product related
            // twice, or two products sharing a template, give repeated ids.
            var taskTemplateDefinitionITMIds = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.ProductId != null && x.Product.TaskTemplateDefinitionId != null)
                .Select(x => x.Product.TaskTemplateDefinition.ItmId)
                .ToListAsync();

            // Empty when no related product has a template.
            return taskTemplateDefinitionITMIds;
        }

        /// <summary>
        /// The same dataQuery both shapes the base query and is passed to the base lookup.
        /// </summary>
        public async Task<DataAccessResult<Issue>> GetAsync(Guid id, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels, DataQuery dataQuery)
        {
            // Goes through CreateBaseQueryForGetAll, so the caller's access levels and "my issues"
            // scope apply before the id lookup; the issue is tracked so that the With includes
            // (category, status, priority, ... with their name entries) load onto it.
            return await base.GetAsync((await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels)).AsTracking(), id, dataQuery);
        }

        /// <summary>
        /// Reads the entity set directly, without the access-level and "my issues" scope of
        /// GetAsync. It passes an empty DataQuery, so no caller filters or includes apply.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAsNoTrackingAsync(Guid id)
        {
            var q = GetEntityRepository();
            return base.GetAsync(q.AsNoTracking(), id, new DataQuery());
        }

        public async Task<Issue> GetIssueAsNoTracking(Guid id)
        {
            var q = GetEntityRepository();
            // Unwraps the result to the single issue. It is null when Data holds no issue for the
            // id.
            return (await base.GetAsync(q.AsNoTracking(), id, new DataQuery())).Data.FirstOrDefault();
        }

        /// <summary>
        /// Gathers everyone tied to the issue: the reporter, directly related people, and members
        /// of related user groups.
        /// </summary>
        public async Task<List<Guid>> GetAllRelatedPersonIds(Guid issueId)
        {
            // Union removes duplicates across the three subqueries. Example: reporter P1, related
            // persons P1 and P2, and a group holding P2 and P3 give P1, P2 and P3 once each, in no
            // set order.
            var results = await GetEntityRepository().Where(i => i.Id == issueId)
                .Where(i => i.ReporterId.HasValue)
                .Select(i => i.ReporterId.Value)
                .Union(GetEntityRepository().Where(i => i.Id == issueId)
                .SelectMany(i => i.IssueRelationIssue)
                .Where(rit => rit.PersonId.HasValue)
                .Select(rit => rit.PersonId.Value))
                .Union(GetEntityRepository().Where(i => i.Id == issueId)
                .SelectMany(i => i.IssueRelationIssue)
                .Where(rit => rit.UserGroupId.HasValue)
                .SelectMany(rit => rit.UserGroup.UserGroupMember.Select(ugm => ugm.PersonId)))
                .ToListAsync();

            // Empty for an unknown issue or one with no reporter and no person or group relations.
            return results;
        }


        /// <summary>
        /// Untracked load of the listed issues with an empty DataQuery. Ids that match nothing are
        /// simply absent from the result.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllAsNoTrackingAsync(List<Guid> ids)
        {
            var q = GetEntityRepository();
            return base.GetAllAsync(q.Where(x => ids.Contains(x.Id)).AsNoTracking(), new DataQuery());
        }

        /// <summary>
        /// Maps each author id to the listed issues it authored. Issues without an author are left
        /// out.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByAuthor(List<Guid> ids)
        {
            var q = GetEntityRepository();
            // Grouping and the id lists are built in the query, and GroupBy makes each key unique
            // for ToDictionaryAsync. Example: ids A, B and C, where A and C are by author X and B
            // has none, give {X: [A, C]}.
            return await q.AsNoTracking().Where(x => ids.Contains(x.Id) &&
                x.AuthorId.HasValue)
                .GroupBy(x => x.AuthorId!.Value)
                .Select(g => new { g.Key, Ids = g.Select(x => x.Id).ToList() })
                .ToDictionaryAsync(k => k.Key, v => v.Ids);
        }

        /// <summary>
        /// Same as GetAllGroupedByAuthor, keyed by reporter. Issues without a reporter are left
        /// out.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByReporter(List<Guid> ids)
        {
            var q = GetEntityRepository();
            return await q.AsNoTracking().Where(x => ids.Contains(x.Id) &&
                x.ReporterId.HasValue)
                .GroupBy(x => x.ReporterId!.Value)
                .Select(g => new { g.Key, Ids = g.Select(x => x.Id).ToList() })
                .ToDictionaryAsync(k => k.Key, v => v.Ids);
        }


        /// <summary>
        /// Same again, keyed by reporter organization. Issues without one are left out.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByReporterOrganization(List<Guid> ids)
        {
            var q = GetEntityRepository();
            return await q.AsNoTracking().Where(x => ids.Contains(x.Id) &&
                x.ReporterOrganizationId.HasValue)
                .GroupBy(x => x.ReporterOrganizationId!.Value)
                .Select(g => new { g.Key, Ids = g.Select(x => x.Id).ToList() })
                .ToDictionaryAsync(k => k.Key, v => v.Ids);
        }

        /// <summary>
        /// Issues of the list grouped by their assignee group; issues without one are left out.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByAssigneeGroup(List<Guid> ids)
        {
            // Fetches flat id and group pairs first; the grouping then happens in memory.
            var rows = await GetEntityRepository().AsNoTracking()
                .Where(x => ids.Contains(x.Id) && x.AssigneeGroupId.HasValue)
                .Select(x => new { x.Id, GroupId = x.AssigneeGroupId!.Value })
                .ToListAsync();
            // Example: A and B in group G1 and C in group G2 give {G1: [A, B], G2: [C]}.
            return rows.GroupBy(x => x.GroupId).ToDictionary(g => g.Key, g => g.Select(x => x.Id).ToList());
        }

        /// <summary>
        /// True when the person is a member of the issue's assignee group.
        /// </summary>
        public Task<bool> IsPersonIsMemberOfIssueAssigneeGroup(Guid issueId, Guid personId)
            => _context.Issue.AnyAsync(x => x.Id == issueId && x.AssigneeGroupId.HasValue
                && x.AssigneeGroup.UserGroupMember.Any(m => m.PersonId == personId));

        /// <summary>
        /// Grid columns of the issue grid that show names rather than the issue's own fields
        /// (translated names of status, priority, category and the rest, people and groups) are
        /// filtered on those names in the user's language.
        /// </summary>
        private void ApplyDataSourceRequestFilter(DataFilterBuilder<Entities.Models.IssueEF> filterBuilder, DataQuery dataQuery, bool userIsAgent = false)
        {
            // Adds one provider per name column. Each acts only on a filter whose member equals
            // its column name, ignoring case.
            foreach (var (member, text) in IssueGridTextColumns())
            {
                // Locals that the provider closure captures, one pair per column.
                var column = member;
                var field = text;
                filterBuilder.AddFilterProvider(descriptor =>
                {
                    if (!string.Equals(descriptor.Member, column, StringComparison.OrdinalIgnoreCase))
                    {
                        // Not this provider's column.
                        return null;
                    }
                    // A null filter value becomes an empty string. The default contains test then
                    // matches every non-null name.
                    var value = descriptor.Value?.ToString() ?? string.Empty;
                    // Builds a test on the column text from the grid operator. Operators not
                    // listed, including Contains, fall back to contains. Most tests guard against
                    // null, so an issue with no text in the user's language does not match.
                    // DoesNotContain and the null/empty operators match it instead. Example:
                    // StartsWith "Op" against "Open" is true.
                    Expression<Func<string?, bool>> test = descriptor.Operator switch
                    {
                        Kendo.Mvc.FilterOperator.IsEqualTo => s => s == value,
                        Kendo.Mvc.FilterOperator.IsNotEqualTo => s => s != value,
                        Kendo.Mvc.FilterOperator.StartsWith => s => s != null && s.StartsWith(value),
                        Kendo.Mvc.FilterOperator.EndsWith => s => s != null && s.EndsWith(value),
                        Kendo.Mvc.FilterOperator.DoesNotContain => s => s == null || !s.Contains(value),
                        Kendo.Mvc.FilterOperator.IsNull or Kendo.Mvc.FilterOperator.IsEmpty or Kendo.Mvc.FilterOperator.IsNullOrEmpty => s => s == null || s == "",
                        Kendo.Mvc.FilterOperator.IsNotNull or Kendo.Mvc.FilterOperator.IsNotEmpty or Kendo.Mvc.FilterOperator.IsNotNullOrEmpty => s => s != null && s != "",
                        _ => s => s != null && s.Contains(value)
                    };
                    // Puts the column's text expression in place of the test's string parameter.
                    // This turns the test into a predicate over the issue that EF Core can
                    // translate. Example: `s => s.StartsWith(value)` becomes a StartsWith on the
                    // status-name expression of x.
                    var visitor = new SubstExpressionVisitor();
                    visitor.subst[test.Parameters[0]] = field.Body;
                    // Uses the column expression's own parameter, because the substituted body
                    // refers to it.
                    return Expression.Lambda<Func<Entities.Models.IssueEF, bool>>(visitor.Visit(test.Body), field.Parameters);
                });
            }
        }

        /// <summary>
        /// Sorts the same name columns of the issue grid by the shown names, and the other columns
        /// the issue holds elsewhere by what they show.
        /// </summary>
        private void ApplyDataSourceRequestSort(DataFilterBuilder<Entities.Models.IssueEF> filterBuilder)
        {
            // Builds the name columns once and derives the extra sort keys from them. The user
            // language is read here, when the provider is added.
            var columns = IssueGridTextColumns();
            var sortColumns = IssueGridSortColumns(columns);
            // Resolves a sort member in order: a name column gives its text; a "Values." member
            // gives a custom attribute; a known sort column gives its key. Anything else gives
            // null.
            filterBuilder.AddSortProvider(sort =>
            {
                // The list holds value tuples, so no match yields the default tuple, whose Member
                // is null.
                var column = columns.FirstOrDefault(c => string.Equals(c.Member, sort.Member, StringComparison.OrdinalIgnoreCase));
                if (column.Member == null)
                {
                    // Comparing with true also covers a null sort member.
                    if (sort.Member?.StartsWith("Values.") == true)
                    {
                        // A custom attribute column: the issue's value of the attribute of that name.
                        var name = sort.Member["Values.".Length..].Replace("CustomDataSource_IssueDepartment_", "");
                        // Example: "Values.CustomDataSource_IssueDepartment_Dept" sorts by the
                        // attribute named "Dept". The key is the value's text, or its dictionary
                        // value when there is no text. It is null when the issue has no such
                        // value.
                        return x => x.AttributeValues.Where(v => v.Definition.Name == name)
                            .Select(v => v.StringValue ?? (v.DictionaryValue != null ? v.DictionaryValue.Value : null)).FirstOrDefault()!;
                    }
                    // Lookup ignores case.
                    return sort.Member != null && sortColumns.TryGetValue(sort.Member, out var other) ? other : null;
                }
                // Wraps the string text in a conversion to object so it fits the object key type.
                return Expression.Lambda<Func<Entities.Models.IssueEF, object>>(Expression.Convert(column.Text.Body, typeof(object)), column.Text.Parameters);
            });
        }

        /// <summary>
        /// Sort keys of the issue grid's columns that are no field of the issue: the id columns show
        /// their names, the others what the grid row is given for them (related people, structures,
        /// comments, SLA, work logs); IssueCreatedDate is the
        /// issue-list widgets' name of the created date.
        /// </summary>
        private Dictionary<string, Expression<Func<Entities.Models.IssueEF, object>>> IssueGridSortColumns(List<(string Member, Expression<Func<Entities.Models.IssueEF, string?>> Text)> columns)
        {
            // Reuses a name column's text as a sort key. Single throws unless the member appears
            // exactly once in IssueGridTextColumns, so each name used below must be listed there
            // once.
            Expression<Func<Entities.Models.IssueEF, object>> text(string member)
            {
                var column = columns.Single(c => c.Member == member);
                // A string body can stand as object directly, so no conversion is added.
                return Expression.Lambda<Func<Entities.Models.IssueEF, object>>(column.Text.Body, column.Text.Parameters);
            }
            // The language and context codes are taken as locals, so the expressions below compare
            // against their current values.
            var language = _context.UserLanguage;
            var assignee = IssuePersonRelationContextCode.Assignee;
            var observer = IssuePersonRelationContextCode.Observer;
            // Keys ignore case. Id columns sort by the related entity's name text, so
            // IssueStatusId orders by status name rather than by guid. Columns over several
            // related rows use the alphabetically first one: assets "Router" and "Laptop" sort as
            // "Laptop". IssueRootCategoryName keeps the full path up to its first backslash, so
            // "Hardware\Printers" gives "Hardware". WorkflowStageName sorts by the stage's
            // OrderIndex.
            var sorts = new Dictionary<string, Expression<Func<Entities.Models.IssueEF, object>>>(StringComparer.OrdinalIgnoreCase)
            {
                ["IssueCreatedDate"] = x => x.CreatedDate,
                ["IssueCategoryId"] = text("IssueCategoryName"),
                ["IssueUrgencyId"] = text("IssueUrgencyName"),
                ["IssueImpactId"] = text("IssueImpactName"),
                ["IssueStatusId"] = text("IssueStatusName"),
                ["IssuePriorityId"] = text("IssuePriorityName"),
                ["CommunicationChannelId"] = text("CommunicationChannelName"),
                ["JiraIssueStatusId"] = x => x.JiraIssueStatus.FullPathName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                ["JiraIssuePriorityId"] = x => x.JiraIssuePriority.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                ["IssueRootCategoryName"] = x => x.IssueCategory.FullPathName.Entries.Where(e => e.LanguageCode == language)
                    .Select(e => e.Text.Contains("\\") ? e.Text.Substring(0, e.Text.IndexOf("\\")) : e.Text).FirstOrDefault(),
                ["ReporterOrganizationContactsFormatted"] = x => x.ReporterOrganization.ContactRelation.Select(c => c.Contact.Name).OrderBy(c => c).FirstOrDefault(),
                ["ReporterOrganizationContactsEmailFormatted"] = x => x.ReporterOrganization.ContactRelation.Select(c => c.Contact.EmailAddress).OrderBy(c => c).FirstOrDefault(),
                ["AssetsFormatted"] = x => x.IssueRelationIssue.Where(r => r.AssetId != null).Select(r => r.Asset.Name).OrderBy(n => n).FirstOrDefault(),
                ["ConfigurationItemsFormatted"] = x => x.IssueRelationIssue.Where(r => r.ConfigurationItemId != null).Select(r => r.ConfigurationItem.Name).OrderBy(n => n).FirstOrDefault(),
                ["AssigneePersonsFormatted"] = x => x.IssueRelationIssue.Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == assignee)
                    .Select(r => r.Person.FirstName + " " + r.Person.LastName).OrderBy(n => n).FirstOrDefault(),
                ["ObserversFormatted"] = x => x.IssueRelationIssue.Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == observer)
                    .Select(r => r.Person.FirstName + " " + r.Person.LastName).OrderBy(n => n).FirstOrDefault(),
                ["ReporterMangerName"] = x => x.Reporter.OrganizationPerson.Where(o => o.ManagerId != null).Select(o => o.Manager.DisplayName ?? (o.Manager.FirstName + " " + o.Manager.LastName)).FirstOrDefault(),
                ["ReporterUserGroupName"] = x => x.ReporterUserGroup.Name,
                ["ReporterOrganizationalStructureName"] = x => x.ReporterOrganizationalStructure.Name,
                ["ReporterOrganizationalStructureFullName"] = x => x.ReporterOrganizationalStructure.FullPathName,
                ["ReporterLocationStructureName"] = x => x.ReporterLocationStructure.Name,
                ["ReporterLocationStructureFullName"] = x => x.ReporterLocationStructure.FullPathName,
                ["ReporterLocationStructureTerritorialCode"] = x => x.ReporterLocationStructure.TerritorialCode,
                ["ServiceRecipientName"] = x => x.ServiceRecipient.DisplayName ?? (x.ServiceRecipient.FirstName + " " + x.ServiceRecipient.LastName),
                ["ServiceRecipientOrganizationalStructureName"] = x => x.ServiceRecipientOrganizationalStructure.Name,
                ["ServiceRecipientOrganizationalStructureFullName"] = x => x.ServiceRecipientOrganizationalStructure.FullPathName,
                ["ServiceRecipientLocationStructureName"] = x => x.ServiceRecipientLocationStructure.Name,
                ["ServiceRecipientLocationStructureFullName"] = x => x.ServiceRecipientLocationStructure.FullPathName,
                ["ResumingName"] = x => x.ResumedBy.DisplayName ?? (x.ResumedBy.FirstName + " " + x.ResumedBy.LastName),
                ["CanceledByName"] = x => x.CanceledBy.DisplayName ?? (x.CanceledBy.FirstName + " " + x.CanceledBy.LastName),
                ["JiraTransferredBy"] = x => x.JiraTransferredBy.FirstName + " " + x.JiraTransferredBy.LastName,
                ["LastCommentAuthorFullName"] = x => x.IssueComment.OrderByDescending(c => c.CreatedDate).Select(c => c.UserIdentity.Person.FirstName + " " + c.UserIdentity.Person.LastName).FirstOrDefault(),
                ["LastCommentResolveDescriptionContent"] = x => x.IssueComment.Where(c => c.IssueCommentType.SystemCode == Pelbefen.Shared.Helpdesk.SystemIssueCommentTypeCode.ResolveDescription).OrderByDescending(c => c.CreatedDate).Select(c => c.ContentPlainText).FirstOrDefault(),
                ["LastCommentResolveDescriptionDate"] = x => x.IssueComment.Where(c => c.IssueCommentType.SystemCode == Pelbefen.Shared.Helpdesk.SystemIssueCommentTypeCode.ResolveDescription).Max(c => (DateTime?)c.CreatedDate),
                ["LastCommentCloseDescriptionContent"] = x => x.IssueComment.Where(c => c.IssueCommentType.SystemCode == Pelbefen.Shared.Helpdesk.SystemIssueCommentTypeCode.CloseDescription).OrderByDescending(c => c.CreatedDate).Select(c => c.ContentPlainText).FirstOrDefault(),
                ["LastCommentCloseDescriptionDate"] = x => x.IssueComment.Where(c => c.IssueCommentType.SystemCode == Pelbefen.Shared.Helpdesk.SystemIssueCommentTypeCode.CloseDescription).Max(c => (DateTime?)c.CreatedDate),
                ["ResolutionTime"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Resolution).Select(s => s.StopDate).FirstOrDefault(),
                ["ResponseTime"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Response).Select(s => s.StopDate).FirstOrDefault(),
                ["ResolutionTimeMinutes"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Resolution).Select(s => (int?)s.DurationInSeconds).FirstOrDefault(),
                ["ResponseTimeMinutes"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Response).Select(s => (int?)s.DurationInSeconds).FirstOrDefault(),
                ["ResolutionElapsedTime"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Resolution).Select(s => (int?)s.ElapsedTimeInSeconds).FirstOrDefault(),
                ["ResponseElapsedTime"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Response).Select(s => (int?)s.ElapsedTimeInSeconds).FirstOrDefault(),
                ["ResolutionElapsedTimePercentage"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Resolution && s.DurationInSeconds > 0).Select(s => (double?)s.ElapsedTimeInSeconds / s.DurationInSeconds).FirstOrDefault(),
                ["ResponseElapsedTimePercentage"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Response && s.DurationInSeconds > 0).Select(s => (double?)s.ElapsedTimeInSeconds / s.DurationInSeconds).FirstOrDefault(),
                ["ExpiredInResolution"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Resolution).Select(s => (bool?)(s.ElapsedTimeInSeconds >= s.DurationInSeconds)).FirstOrDefault(),
                ["ExpiredInResponse"] = x => x.IssueSLA.Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == SLADefinitionAction.Response).Select(s => (bool?)(s.ElapsedTimeInSeconds >= s.DurationInSeconds)).FirstOrDefault(),
                ["ExpiredInSLA"] = x => x.IssueSLA.Any(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction != SLADefinitionAction.SLADueDate && s.ElapsedTimeInSeconds >= s.DurationInSeconds),
                ["WorkLogTime"] = x => x.WorkLog.Sum(w => w.WorkTime),
                ["MailBoxConfigurationIncomingMailServer"] = x => x.MailBoxConfiguration.IncomingMailServer,
                ["MailBoxConfigurationName"] = x => x.MailBoxConfiguration.Name,
                ["WorkflowName"] = x => x.Workflow.Name,
                ["WorkflowStageName"] = x => x.WorkflowStage.OrderIndex,
            };
            // The SLA keys read an SLA row of the matching action whose status is not
            // SLACANCELLED. The percentage keys skip rows with zero duration, so no division by
            // zero occurs. Example: 1800 elapsed of 3600 seconds gives 0.5. ExpiredInSLA is true
            // when any such row, other than a due-date one, has elapsed time at or above its
            // duration.
            return sorts;
        }

        /// <summary>
        /// Grid column name and the issue text it shows.
        /// </summary>
        private List<(string Member, Expression<Func<Entities.Models.IssueEF, string?>> Text)> IssueGridTextColumns()
        {
            // The language is read once per call, and every expression in the list compares
            // against it.
            var language = _context.UserLanguage;
            // Translated names take the entry in the user's language and are null when none
            // exists. Person names use DisplayName, or else first and last name joined by a space:
            // first name "A" and last name "B" give "A B".
            return
            [
                ("IssueStatusName", x => x.IssueStatus.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("IssuePriorityName", x => x.IssuePriority.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("IssueImpactName", x => x.IssueImpact.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("IssueUrgencyName", x => x.IssueUrgency.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("IssueCategoryName", x => x.IssueCategory.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("CategoryFullPathName", x => x.IssueCategory.FullPathName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("IssueTypeName", x => x.IssueType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("CommunicationChannelName", x => x.CommunicationChannel.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()),
                ("ReporterName", x => x.Reporter.DisplayName ?? (x.Reporter.FirstName + " " + x.Reporter.LastName)),
                ("AuthorName", x => x.Author.DisplayName ?? (x.Author.FirstName + " " + x.Author.LastName)),
                ("ReporterOrganizationName", x => x.ReporterOrganization.Name),
                ("AuthorOrganizationName", x => x.AuthorOrganization.Name),
                ("AssigneeGroupName", x => x.AssigneeGroup.Name),
            ];
        }
    }
}
