/*
 * Adds issue queries that work on issue relations: an average SLA resolution time for one assignee
 * on one day, checks for assignee group membership and extended attribute relations, and a
 * grouping of issue ids by assignee group. The membership and attribute checks compute a bool in
 * the database and then pass it, with the issue id and the entity types involved, to
 * ApplyAnyIssueRelationInterception, which gives the final answer. Two private methods register
 * providers on a DataFilterBuilder for grid requests. The filter provider turns each filter's
 * property name and value into a predicate. The sort provider turns a sort into an ordered query,
 * with special handling for SLA duration columns and the location person's organisation.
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
        /// Filters the caller's visible issues down to the person's assigned ones, keeps those that
        /// pass IssueExpressionHelper.IssueClosedAndSLAInResolution, and averages their
        /// OptionalResolve SLA rows for the given day. The cast to int drops the fraction, so an
        /// average of 1500.9 seconds is returned as 1500. Each SLA row counts once, so an issue
        /// with two matching rows weighs twice.
        /// </summary>
        public async Task<int> GetAverageResolutionTimeForPersonInDate(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels, Guid? personId, DateOnly date)
        {
            // Without a person there is nothing to filter on, so the result is zero rather than an
            // average over every assignee.
            if (!personId.HasValue)
            {
                // This returns before any database query runs.
                return 0;
            }

            // The access-aware base query comes first, so issues that the user, myIssues and
            // accessLevels do not allow are never part of the average.
            var q = await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);
            // Only direct Assignee relations to the person count here; membership in an assignee
            // group does not.
            q = q.Where(c => c.IssueRelationIssue.Any(r => r.PersonId == personId && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee));

            // Left as an IQueryable so the id list is translated into a subquery rather than
            // loaded into memory.
            var personIssueIds = q
                .Where(IssueExpressionHelper.IssueClosedAndSLAInResolution())
                .Select(x => x.Id);

            // Averages the recorded resolution seconds for the person's assigned issues closed on
            // the given date. For example, two issues closed that day with 1200 and 1800 elapsed
            // seconds give 1500; no such issue gives zero.
            return (int)(_context.IssueSLA
                .Where(x => personIssueIds.Contains(x.IssueId)
                         && x.SLADefinition.SLAAction == SLAAction.OptionalResolve
                         && x.SLAStatus != (int)SLAStatus.Unresolved
                         && DateOnly.FromDateTime(x.Issue.ClosedDate.Value) == date)
                .Average(x => (double?)x.ElapsedTimeInSeconds) ?? 0);
        }

        /// <summary>
        /// True when the issue has an AssigneeGroup relation whose user group has the person as a
        /// member. A direct Assignee relation to the person alone does not count. The database
        /// answer goes to ApplyAnyIssueRelationInterception with the relation and group member
        /// types, and that call decides the returned value.
        /// </summary>
        public async Task<bool> IsPersonIsMemberOfIssueAssigneeGroup(Guid issueId, Guid personId)
            => await ApplyAnyIssueRelationInterception(await _context.Issue.Where(x => x.Id == issueId &&
                    x.IssueRelationIssue.Any(rel => rel.IssueRelationContextId.HasValue && rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.AssigneeGroup && rel.UserGroup.UserGroupMember.Any(ugm => ugm.PersonId == personId)))
                .AnyAsync(), issueId, typeof(Entities.Models.IssueRelationEF), typeof(Entities.Models.UserGroupMemberEF));

        /// <summary>
        /// Builds a map from assignee group id to the ids of the given issues in that group. Ids
        /// without an AssigneeGroup relation that carries a group are dropped, and an empty list
        /// gives an empty map. For example, issues A and B in group G1 and issue C with no assignee
        /// group give { G1: [A, B] }. AsNoTracking leaves the context's change tracker untouched
        /// because only ids are read.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByAssigneeGroup(List<Guid> ids)
        {
            var q = GetEntityRepository();
            // Each issue is grouped under one assignee group. SingleOrDefault assumes at most one
            // AssigneeGroup relation per issue; two such relations make the grouping key ambiguous
            // and may fail when the query runs.
            return await q.AsNoTracking().Where(x => ids.Contains(x.Id) &&
                x.IssueRelationIssue.Any(rel => rel.UserGroupId.HasValue && rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.AssigneeGroup)) 
                .GroupBy(x => x.IssueRelationIssue.Where(rel => rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.AssigneeGroup)
                    .Select(x => x.UserGroupId!.Value).SingleOrDefault())
                .Select(g => new { g.Key, Ids = g.Select(x => x.Id).ToList() })
                .ToDictionaryAsync(k => k.Key, v => v.Ids);
        }


        /// <summary>
        /// Registers a filter provider whose result depends on each filter's PropertyName and
        /// Value. userIsAgent only changes the SearchQuery case, and dataQuery is read only there,
        /// for the current user's id.
        /// </summary>
        private void ApplyDataSourceRequestFilter(DataFilterBuilder<Entities.Models.IssueEF> filterBuilder, DataQuery dataQuery, bool userIsAgent = false)
        {
            // The outer lambda ignores its argument. The inner lambda runs once for each filter
            // and returns one predicate for that filter alone.
            filterBuilder.AddFilterProvider(_ => filter =>
            {
                #region private functions
                // Free-text search over collection, author, reporter, provider and template names.
                // Each arm checks its foreign key first so that missing navigations do not match.
                Expression<Func<Entities.Models.IssueEF, bool>> SearchQuerySentences = expr => (expr.IssueCollectionId.HasValue && expr.IssueCollection.Title.Contains(filter.Value)) ||
                                                                                               (expr.AuthorId.HasValue && expr.Author.UserName.Contains(filter.Value)) ||
                                                                                               (expr.ReporterId.HasValue && expr.Reporter.UserName.Contains(filter.Value)) ||
                                                                                               (expr.RelatedProviderId.HasValue && expr.RelatedProvider.Name.Contains(filter.Value)) ||
                                                                                               (expr.IssueTemplateId.HasValue && expr.IssueTemplate.Title.Contains(filter.Value));

               // Matches issues where the person is the location person, has any direct relation,
               // or belongs to any related user group, whatever the relation context is.
               Expression<Func<Entities.Models.IssueEF, bool>> ParseRelationPersonIdExpression(Guid? personId)
                {
                    // Starts with a true predicate, but each Or replaces it, so the result is the
                    // OR of the three checks.
                    var ret = PredicateBuilder.New<Entities.Models.IssueEF>(true);
                    ret = ret.Or(i => i.LocationPersonId == personId);
                    ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.PersonId == personId));
                    // Only relations that carry a user group are followed to that group's members.
                    ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.UserGroupId.HasValue && ir.UserGroup.UserGroupMember.Any(m => m.PersonId == personId)));
                    return ret;
                }
                #endregion
                // A default PredicateBuilder.New is false when nothing is OR-ed onto it, so cases
                // that add no clause match no issue.
                var ret = PredicateBuilder.New<Entities.Models.IssueEF>();
                // A missing property name is handled as a free-text search.
                switch (string.IsNullOrWhiteSpace(filter.PropertyName) ? "SearchQuery" : filter.PropertyName)
                {
                    // Unlike most cases, the organisation name is handed to the filter's own
                    // indexer instead of a fixed Contains. An issue without an organisation passes
                    // an empty string to it.
                    case "LocationOrganization.Name":
                        // The organisation name is used only for issues without a building, where
                        // it stands for the location shown.
                        ret = ret.Or(i => i.LocationBuildingId == null && filter[i => i.LocationOrganizationId == null ? "" : i.LocationOrganization.Name]);
                        break;
                    case "LocationBuildingId":
                        // The value is matched as a substring against the building's translated
                        // names in every language, not against the building id that the property
                        // name suggests.
                        ret = ret.Or(i => i.LocationBuilding.LocationBuildingTranslation.Any(c => c.Name.Contains(filter.Value)));
                        break;
                    case "AssetId":
                        {
                            // A Guid value matches the exact asset id. Any other text is searched
                            // in asset names, type names, brands or serial numbers.
                            if (Guid.TryParse(filter.Value, out var assetId))
                            {
                                // Only relations whose asset id equals the parsed Guid match,
                                // whatever the relation context.
                                ret = ret.Or(i => i.IssueRelationIssue.Any(f => f.AssetId == assetId));
                                // This break leaves the whole switch, so a Guid value never also
                                // runs the text search below.
                                break;
                            }

                            // Assets without a serial number are matched by name, type or brand.
                            // Assets with a serial number are matched by the serial number alone.
                            ret = ret.Or(i => i.IssueRelationIssue.Any(relIssue => relIssue.Asset != null && string.IsNullOrWhiteSpace(relIssue.Asset.SerialNumber) ?
                                                   (relIssue.Asset.AssetTranslation.Any(t => t.Name.Contains(filter.Value)) ||
                                                    relIssue.Asset.AssetType.AssetTypeTranslation.Any(t => t.Name.Contains(filter.Value)) ||
                                                    relIssue.Asset.Model.ModelTranslation.Any(t => (t.Brand.Name != null && t.Brand.Name.Contains(filter.Value)) ||
                                                                                                   (t.Brand.BrandTranslation.Any(bt => bt.Name.Contains(filter.Value))))) : relIssue.Asset.SerialNumber.Contains(filter.Value)));
                            // For example, the value "X12" matches an asset with serial number
                            // "AX123" through its serial. It also matches an asset with no serial
                            // number whose translated name, type name or brand contains "X12".
                            break;
                        }
                    // The cases from here to LocationClosedFloorId search translated names of a
                    // linked entity by substring. In most of them a foreign key or navigation
                    // check comes first, which keeps issues without that entity from matching.
                    case "WorkGroupId":
                        ret = ret.Or(i => i.WorkGroupId.HasValue && i.WorkGroup.WorkGroupTranslation.Any(c => c.Name.Contains(filter.Value)));
                        break;
                    case "IssueTypeId":
                        ret = ret.Or(i => i.IssueType != null && i.IssueType.IssueTypeTranslation.Any(c => c.Name.Contains(filter.Value)));
                        break;
                    case "LocationLocalUnitId":
                        ret = ret.Or(i => i.LocationLocalUnitId.HasValue && i.LocationLocalUnit.LocationLocalUnitTranslation.Any(c => c.Name.Contains(filter.Value)));
                        break;
                    case "WorkFlowStepId":
                        // This case searches the workflow step's translated names.
                        ret = ret.Or(i => i.WorkFlowSteps.WorkFlowStepTranslation.Any(c => c.Name.Contains(filter.Value)));
                        break;
                    case "Product.Name":
                        // The product can come from any relation of the issue, whatever the
                        // relation context is.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(x => x.ProductId != null && x.Product.ProductTranslation.Any(a => a.Name.Contains(filter.Value))));
                        break;
                    case "Product.TypeName":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(x => x.ProductId != null && x.Product.ProductType.ProductTypeTranslation.Any(a => a.Name.Contains(filter.Value))));
                        break;
                    case "LocationClosedBuildingId":
                        ret = ret.Or(i => i.LocationClosedBuildingId != null &&
                                          i.LocationClosedBuilding.LocationBuildingTranslation.Any(x => x.Name.Contains(filter.Value)));
                        break;
                    case "LocationClosedFloorId":
                        ret = ret.Or(i => i.LocationClosedFloorId != null &&
                                          i.LocationClosedFloor.LocationFloorTranslation.Any(x => x.Name.Contains(filter.Value)));
                        break;
                    case "RelIssueRelationPersonIssueForReporter":
                        // A value that is not a Guid adds no clause, and the filter then matches
                        // nothing.
                        if (Guid.TryParse(filter.Value, out var reporterId))
                        {
                            // The person matches as reporter, as any directly related person, or
                            // as a member of any related user group, with no check on the relation
                            // context.
                            ret = ret.Or(i => i.ReporterId == reporterId ||
                                              i.IssueRelationIssue.Any(ir => ir.PersonId == reporterId) ||
                                              i.IssueRelationIssue.Any(ir => ir.UserGroupId.HasValue && ir.UserGroup.UserGroupMember.Any(m => m.PersonId == reporterId)));
                        }
                        break;
                    case "SearchQuery":
                        // An empty search matches every issue.
                        if (string.IsNullOrWhiteSpace(filter.Value))
                        {
                            // A constant true clause is OR-ed onto the default false starter, so
                            // the whole predicate is true.
                            ret = ret.Or(i => 1 == 1);
                            break;
                        }

                        // A Guid search from a non-agent matches the reporter, location person or
                        // direct relations. Agents skip the person checks and get only the text
                        // search.
                        if (Guid.TryParse(filter.Value, out var searchPersonId) && !userIsAgent)
                        {
                            // These three clauses go into the same predicate as the text search
                            // added below, so a match on either side is enough.
                            ret = ret.Or(i => i.ReporterId == searchPersonId);
                            ret = ret.Or(i => i.LocationPersonId == searchPersonId);
                            ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.PersonId == searchPersonId));
                        }
                        else if (!userIsAgent)
                        {
                            // A non-agent's text search also widens to issues related to the
                            // current user, OR-ed with the text matches.
                            ret = ret.Or(ParseRelationPersonIdExpression(dataQuery.UserId));
                        }

                        // Every non-empty search ends here, whether it is a Guid or not and
                        // whether the user is an agent or not. An agent who searches for a Guid
                        // therefore matches only issues whose collection title, author or reporter
                        // user name, provider name or template title contain that text.
                        ret = ret.Or(SearchQuerySentences);
                        break;
                    // The parsed id goes through the same helper as the non-agent search. So,
                    // despite the case name, no watch or observer context is checked: the location
                    // person, any direct relation or any related group membership will match.
                    case "RelIssueRelationPersonIdForRelationContextSystemCodeWatchGroupOrDirect":
                        if (Guid.TryParse(filter.Value, out var personId))
                        {
                            // A value that is not a Guid adds no clause, so this filter then
                            // matches no issue.
                            ret = ret.Or(ParseRelationPersonIdExpression(personId));
                        }
                        break;
                    case "RelIssueRelationPersonIdForRelationContextSystemCodeAssigneeOrDirect":
                        // Reuses the personId variable from the case above; each case parses its
                        // own value first, so no value carries over between cases.
                        if (Guid.TryParse(filter.Value, out personId))
                        {
                            // Unlike the average resolution time above, this case counts
                            // membership in an AssigneeGroup as well as a direct Assignee
                            // relation.
                            ret = ret
                                .Or(i => i.IssueRelationIssue.Any(ir => ir.PersonId == personId && ir.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee))
                                .Or(i => i.IssueRelationIssue.Any(ir => ir.UserGroupId.HasValue && ir.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.AssigneeGroup && ir.UserGroup.UserGroupMember.Any(m => m.PersonId == personId)));
                        }
                        break;
                    case "RelClosedIssueRelationPersonIdForRelationContextSystemCodeAssigneeOrDirect":
                        if (Guid.TryParse(filter.Value, out var cPersonId))
                        {
                            // The issue matches when the person closed it, is related to it
                            // directly in any context, or belongs to any related user group.
                            ret = ret.Or(i => i.ClosedPerson.Id == cPersonId || 
                                              i.IssueRelationIssue.Any(ir => ir.PersonId == cPersonId) ||
                                              i.IssueRelationIssue.Any(ir => ir.UserGroupId.HasValue && ir.UserGroup.UserGroupMember.Any(m => m.PersonId == cPersonId)));
                        }
                        break;
                    // The cases from here to
                    // RelIssueRelationFromAssetContactPersonByOrganizationId all share the one-way
                    // direction check. The AssetId, ProductId and TaskId cases here ignore
                    // filter.Value and only test that such a relation exists.
                    case "RelIssueRelationFromAssetId":
                        // Relations with Direction Both are left out of every RelIssueRelationFrom
                        // filter, so only one-way relations match.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.AssetId.HasValue));
                        break;
                    case "RelIssueRelationFromProductId":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.ProductId.HasValue));
                        break;
                    case "RelIssueRelationFromTaskId":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.TaskId.HasValue));
                        break;
                    case "RelIssueRelationContextDirectionRelIssue":
                        // This case matches the related issue id exactly, and only when the value
                        // parses as a Guid.
                        if (Guid.TryParse(filter.Value, out var relationIssueId))
                        {
                            ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.RelationIssueId == relationIssueId));
                        }
                        break;
                    case "RelIssueRelationFromProductProductCategoryId":
                        // Category names are compared for exact equality, unlike the substring
                        // matches around it.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Product.ProductCategory.ProductCategoryTranslation.Any(pct => pct.Name == filter.Value)));
                        break;
                    case "RelIssueRelationFromProductProductAlternativeNumber":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Product.ProductAlternativeNumber.Any(pan => pan.Text.Contains(filter.Value))));
                        break;
                    case "RelIssueRelationFromTaskMarkerIsInImportant":
                        // This case ignores filter.Value and matches any one-way relation to a
                        // task marked important.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Task.IsImportant));
                        break;
                    case "RelIssueRelationFromAssetModelProviderId":
                        // Provider ids are compared exactly after parsing. A value that is not a
                        // Guid adds no clause.
                        if (Guid.TryParse(filter.Value, out var providerId))
                        {
                            ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Asset.Model.ProviderId == providerId));
                        }
                        break;
                    case "RelIssueRelationFromAssetModelIsInSupplierRelation":
                        // This case ignores filter.Value and matches assets whose model is flagged
                        // as in a supplier relation.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Asset.Model.IsInSupplierRelation == true));
                        break;
                    case "RelIssueRelationFromAssetAssetTypeId":
                        // Matches a substring of the asset type id's text form, so part of a Guid
                        // is enough.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Asset.AssetTypeId.ToString().Contains(filter.Value)));
                        break;
                    case "RelIssueRelationFromAssetAssetTranslationName":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Asset.AssetTranslation.Any(at => at.Name.Contains(filter.Value))));
                        break;
                    case "RelIssueRelationFromAssetAssetTypeAssetTypeTranslationName":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Asset.AssetType.AssetTypeTranslation.Any(att => att.Name.Contains(filter.Value))));
                        break;
                    case "RelIssueRelationFromTaskPrivateCategoryAsString":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Task.Category.Name.Contains(filter.Value)));
                        break;
                    case "RelIssueRelationFromTaskIsScheduledStartDate":
                        // This case ignores filter.Value and only checks that the related task has
                        // a scheduled start date.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Task.ScheduledStartDate.HasValue));
                        break;
                    case "RelIssueRelationFromTaskTaskLocationOrganizationId":
                        // Despite the Id in its name, this case matches the task's organisation
                        // name as a substring.
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Task.LocationOrganization.Name.Contains(filter.Value)));
                        break;
                    // The building and organisation cases match the asset's location names as text
                    // and do not look at any contact person.
                    case "RelIssueRelationFromAssetContactPersonByBuildingId":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Asset.LocationBuilding.LocationBuildingTranslation.Any(t => t.Name.Contains(filter.Value))));
                        break;
                    case "RelIssueRelationFromAssetContactPersonByOrganizationId":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.Asset.LocationOrganization.Name.Contains(filter.Value)));
                        break;
                    // Unlike the WatchGroupOrDirect case above, this case checks the context: the
                    // person must be a direct Observer or a member of a group related as
                    // ObserverGroup.
                    case "RelIssueRelationPersonIssueForRelationContextSystemCodeWatchGroupOrDirect":
                        if (Guid.TryParse(filter.Value, out personId))
                        {
                            ret = ret.Or(i => i.IssueRelationIssue.Any(rel => rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer && rel.PersonId == personId) ||
                                              i.IssueRelationIssue.Any(rel => rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup && rel.UserGroup.UserGroupMember.Any(a => a.PersonId == personId)));
                        }
                        break;
                    // This case and the next two ignore filter.Value and match any issue that has
                    // at least one relation in the named context.
                    case "RelIssueRelationIssueForRelationContextSystemCodeProjectTeamGroup":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ProjectTeamGroup));
                        break;
                    case "RelIssueRelationIssueForRelationContextSystemCodeObserverGroup":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup));
                        break;
                    case "RelIssueRelationIssueForRelationContextSystemCodeObserver":
                        ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer));
                        break;
                    case "RelIssueRelationIssueForRelationContextSystemCodeFromProduct":
                        // A name that does not parse leaves relContextValue null and adds no
                        // clause.
                        Enum.TryParse(typeof(IssueProductRelationContextCode), filter.Value, out var relContextValue);
                        if (relContextValue != null)
                        {
                            // Enum.TryParse also accepts numeric text, so a value such as "2"
                            // parses as well. The match also requires a one-way relation that
                            // carries a product.
                            ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.IssueRelationContext.SystemCode == (IssueProductRelationContextCode)relContextValue && ir.ProductId != null));
                        }
                        break;
                    case "RelIssueRelationIssueForRelationContextSystemCodeFromTask":
                        // relContextValue is reused from the case above. A failed parse sets it to
                        // null, so an earlier value never carries over.
                        Enum.TryParse(typeof(IssueTaskRelationContextCode), filter.Value, out relContextValue);
                        if (relContextValue != null)
                        {
                            ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.IssueRelationContext.SystemCode == (IssueTaskRelationContextCode)relContextValue && ir.TaskId != null));
                        }
                        break;
                    case "RelIssueRelationIssueForRelationContextSystemCodeFromAsset":
                        Enum.TryParse(typeof(IssueAssetRelationContextCode), filter.Value, out relContextValue);
                        if (relContextValue != null)
                        {
                            ret = ret.Or(i => i.IssueRelationIssue.Any(ir => ir.IssueRelationContext.Direction != IssueRelationContextDirection.Both && ir.IssueRelationContext.SystemCode == (IssueAssetRelationContextCode)relContextValue && ir.AssetId != null));
                        }
                        break;
                    case "Comment.Comment":
                        // The text is matched against the issue's own description log text, and
                        // only when that log entry's category is Comment.
                        ret = ret.Or(i => i.DescriptionLogText.Contains(filter.Value) && i.DescriptionLogCategory == (int)DescriptionLogCategory.Comment);
                        break;
                    case "RelIssueRelationFromAssetRelationContext":
                    case "RelIssueRelationFromProductRelationContext":
                    case "RelIssueRelationFromTaskRelationContext":
                    case "RelIssueRelationFromContext":
                    case "RelIssueRelationContextName":
                    // These properties are deliberately ignored; the empty predicate they leave
                    // matches nothing.
                    case "RelIssueRelationContextSystemCode":
                    case "RelIssueRelationPersonIdForWatchGroup":
                    case "RelIssueRelationPersonIdForWatch":
                    case "RelIssueRelationContextDirection":
                        break;
                    default:
                        // Any other property is read through the entity's string indexer and
                        // matched as a substring.
                        ret = ret.Or(i => i[filter.PropertyName].Contains(filter.Value));
                        break;
                }
                return ret;
            });
        }

        /// <summary>
        /// Registers a sort provider that ignores its argument and builds every ordering from a
        /// fresh GetEntityRepository query.
        /// </summary>
        private void ApplyDataSourceRequestSort(DataFilterBuilder<Entities.Models.IssueEF> filterBuilder)
        {
            filterBuilder.AddSortProvider(_ => sort =>
            {
                #region Duration
                // Any property name containing "duration" takes this branch. The four WorkDuration
                // names sort by the first SLA value for the given action; other names fall back to
                // the generic sort.
                if (sort.PropertyName.ToLower().Contains("duration"))
                {
                    // sLAAction stays null for any duration name other than the four below, and
                    // that sends the sort to the generic OrderBy at the end of this branch.
                    SLAAction? sLAAction = null;
                    string property;
                    // Scheduled columns read DurationInSeconds and Recorded columns read
                    // ElapsedTimeInSeconds. Resolution columns use OptionalResolve SLA rows and
                    // Response columns use FirstResponse rows.
                    if (sort.PropertyName == "WorkDurationResolutionScheduled")
                    {
                        property = "DurationInSeconds";
                        sLAAction = SLAAction.OptionalResolve;
                    }
                    else if (sort.PropertyName == "WorkDurationResolutionRecorded")
                    {
                        property = "ElapsedTimeInSeconds";
                        sLAAction = SLAAction.OptionalResolve;
                    }
                    else if (sort.PropertyName == "WorkDurationResponseScheduled")
                    {
                        property = "DurationInSeconds";
                        sLAAction = SLAAction.FirstResponse;
                    }
                    else if (sort.PropertyName == "WorkDurationResponseRecorded")
                    {
                        property = "ElapsedTimeInSeconds";
                        sLAAction = SLAAction.FirstResponse;
                    }
                    else
                    {
                        property = sort.PropertyName;
                    }

                    if (sLAAction != null)
                    {
                        // Only the exact text "desc" sorts descending. Any other direction,
                        // including "DESC" or an empty one, sorts ascending.
                        if (sort.Dir == "desc")
                        {
                            // Each issue is ordered by one SLA value for the chosen action. An
                            // issue without such an SLA row gets the default value and sorts with
                            // the others that have none.
                            return GetEntityRepository()
                                .OrderByDescending(x => x.IssueSLA.Where(x => x.SLADefinition.SLAAction == sLAAction)
                                    .Select(s => property == "DurationInSeconds" ? s.DurationInSeconds : s.ElapsedTimeInSeconds).FirstOrDefault());
                        }
                        else
                        {
                            return GetEntityRepository()
                                .OrderBy(x => x.IssueSLA.Where(x => x.SLADefinition.SLAAction == sLAAction)
                                    .Select(s => property == "DurationInSeconds" ? s.DurationInSeconds : s.ElapsedTimeInSeconds).FirstOrDefault());
                        }
                    }

                    // A column name that contains "duration" but is not one of the four above is
                    // sorted by its own name through the generic OrderBy.
                    return GetEntityRepository()
                        .OrderBy(sort);
                }
                #endregion
                #region LocationPerson
                switch (sort.PropertyName)
                {
                    case "LocationPerson.Organization.Name":
                        // Sorts by the name of the location person's current organisation (no
                        // EndDate), then by first name in the same direction.
                        if (sort.Dir == "desc")
                        {
                            // Only organisation links without an EndDate are used. A person with
                            // none gives a default key and sorts with others that have none.
                            return GetEntityRepository()
                                .OrderByDescending(x => x.LocationPerson.OrganizationPerson.Where(x => x.EndDate == null).Select(o => o.Organization.Name).FirstOrDefault())
                                .ThenByDescending(x => x.LocationPerson.FirstName);
                        }
                        else
                        {
                            return GetEntityRepository()
                                .OrderBy(x => x.LocationPerson.OrganizationPerson.Where(x => x.EndDate == null).Select(o => o.Organization.Name).FirstOrDefault())
                                .ThenBy(x => x.LocationPerson.FirstName);
                        }
                    // Any other property name falls through to the generic sort below.
                    default:
                        break;
                }
                #endregion

                return GetEntityRepository()
                    .OrderBy(sort);
            });
        }
        /// <summary>
        /// True when the issue has at least one relation in the ExtendedAttribute context, with no
        /// check on attribute or value. The answer goes to ApplyAnyIssueRelationInterception with
        /// the attribute relation type twice and the list item type.
        /// </summary>
        public async Task<bool> AnyRelationAttributes(Guid issueId) => await ApplyAnyIssueRelationInterception(
            await _context.Issue.AnyAsync(x => x.Id == issueId
            && x.IssueRelationIssue != null 
            && x.IssueRelationIssue.Any(a => a.IssueRelationContext.SystemCode == IssueAttributeRelationContextCode.ExtendedAttribute)),
            issueId,
            typeof(Entities.Models.RelIssueAttributeEF),
            typeof(Entities.Models.RelIssueAttributeEF),
            typeof(Entities.Models.AttributeListItemEF));
        /// <summary>
        /// Matches list-type attribute values by the id of the selected item. The same type appears
        /// twice in the interception arguments.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValues(Guid issueId, Guid attributeId, List<Guid> values) 
            => await ApplyAnyIssueRelationInterception(
            await _context.Issue.AnyAsync(x => x.Id == issueId
            && x.IssueRelationIssue != null 
            && x.IssueRelationIssue.Any(a => a.IssueRelationContext.SystemCode == IssueAttributeRelationContextCode.ExtendedAttribute
            && a.ExtendedAttribute.AttributeSetAttribute.AttributeId == attributeId 
            && a.ExtendedAttribute.ValueName != null && a.ExtendedAttribute.ValueName.Any(v => values.Contains(v.Id)))),
            issueId,
            typeof(Entities.Models.RelIssueAttributeEF),
            typeof(Entities.Models.RelIssueAttributeEF),
            typeof(Entities.Models.AttributeListItemEF));
        /// <summary>
        /// True when any selected item of the attribute lies outside the list, even if other
        /// selected items are in it.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValuesWithDifferentValue(Guid issueId, Guid attributeId, List<Guid> values)
            => await ApplyAnyIssueRelationInterception(
            await _context.Issue.AnyAsync(x => x.Id == issueId
            && x.IssueRelationIssue != null 
            && x.IssueRelationIssue.Any(a => a.IssueRelationContext.SystemCode == IssueAttributeRelationContextCode.ExtendedAttribute
            && a.ExtendedAttribute.AttributeSetAttribute.AttributeId == attributeId
            && a.ExtendedAttribute.ValueName != null && a.ExtendedAttribute.ValueName.Any(v => !values.Contains(v.Id)))),
            issueId,
            typeof(Entities.Models.RelIssueAttributeEF),
            typeof(Entities.Models.RelIssueAttributeEF),
            typeof(Entities.Models.AttributeListItemEF));

        /// <summary>
        /// Text variant: compares the attribute's ValueText for exact equality with the given
        /// strings.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValues(Guid issueId, Guid attributeId, List<string> values)
            => await ApplyAnyIssueRelationInterception(
            await _context.Issue.AnyAsync(x => x.Id == issueId
            && x.IssueRelationIssue != null 
            && x.IssueRelationIssue.Any(a => a.IssueRelationContext.SystemCode == IssueAttributeRelationContextCode.ExtendedAttribute
            && a.ExtendedAttribute.AttributeSetAttribute.AttributeId == attributeId
            && values.Contains(a.ExtendedAttribute.ValueText))),
            issueId,
            typeof(Entities.Models.RelIssueAttributeEF));
        /// <summary>
        /// A null ValueText is not in the list, so it counts as a different value here.
        /// </summary>
        public async Task<bool> AnyRelationAttributeValuesWithDifferentValue(Guid issueId, Guid attributeId, List<string> values)
            => await ApplyAnyIssueRelationInterception(
            await _context.Issue.AnyAsync(x => x.Id == issueId
            && x.IssueRelationIssue != null 
            && x.IssueRelationIssue.Any(a => a.IssueRelationContext.SystemCode == IssueAttributeRelationContextCode.ExtendedAttribute
            && a.ExtendedAttribute.AttributeSetAttribute.AttributeId == attributeId
            && !values.Contains(a.ExtendedAttribute.ValueText))),
            issueId,
            typeof(Entities.Models.RelIssueAttributeEF));
        }
        }
