/*
 * Builds the EF Core filter that decides which issues a user may see, based on their issue access
 * levels. Every non-empty level starts from an always-true predicate and is narrowed with And by
 * each rule object it carries, such as category, assignee group or status. The per-level
 * predicates are joined with Or, and with none the result is always false. All joining goes
 * through ExpressionExtensions, so the final tree uses one IssueEF parameter and stays
 * translatable.
 */
namespace Pelbefen.Domain.Specifications.Issues;

using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;

/// <summary>
/// The ticket filter: each non-empty level ANDs the rules it sets, levels are ORed, and with no
/// non-empty level no issue matches. Agents also count issues assigned to one of their groups as
/// assigned to them.
/// </summary>
public partial class IssueAccessibleSpecification
{
    public override Expression<Func<IssueEF, bool>> ToExpression()
    {
        Expression<Func<IssueEF, bool>>? expression = null;

        // Levels for which IsEmpty is true are skipped entirely, so they neither widen nor narrow
        // access.
        foreach (IssueDataAccessLevel level in accessLevels.Where(x => !x.IsEmpty()))
        {
            // Starting from true makes And with the first rule equal to that rule alone. A level
            // that reaches the end with no rule set keeps true and lets every issue through.
            Expression<Func<IssueEF, bool>> ava = x => true;
            // These values are copied to locals so the lambdas below capture them and not the
            // specification instance. A null userGroupIds becomes an empty list, and group checks
            // then never match.
            Guid userId = level.UserId;
            Guid assigneeContext = assigneeRelationContextId;
            Guid observerContext = observerRelationContextId;
            Guid observerGroupContext = observerGroupRelationContextId;
            List<Guid> groups = userGroupIds ?? new List<Guid>();

            var category = level.CategoryAccessLevel;
            if (category is not null)
            {
                // Both branches accept any category when AnyCategory is set, and issues without a
                // category when NoCategory is set. They differ only in where the allowed
                // categories come from: the category's per-user access rows or the level's
                // AllowedIssueCategories list.
                if (useNewIssueCategoryUserAccessLevel)
                    ava = ava.And(x => category.AnyCategory
                        || (category.NoCategory && x.IssueCategoryId == null)
                        || (x.IssueCategoryId != null && x.IssueCategory.IssueCategoryUserAccess.Any(a => a.UserId == userId)));
                else
                    ava = ava.And(x => category.AnyCategory
                        || (category.NoCategory && x.IssueCategoryId == null)
                        || (x.IssueCategoryId != null && category.AllowedIssueCategories.Contains(x.IssueCategoryId.Value)));
            }

            var costCenter = level.CostCenterAccessLevel;
            if (costCenter is not null)
            {
                // An issue passes if any of its relations points to an allowed cost center, or,
                // with NoCostCenter, if none of its relations has a cost center at all.
                ava = ava.And(x =>
                    x.IssueRelationIssue.Any(r => r.CostCenterId != null && costCenter.AllowedIssueCostCenters.Contains(r.CostCenterId.Value))
                    || (costCenter.NoCostCenter && !x.IssueRelationIssue.Any(r => r.CostCenterId != null)));
            }

            var assigneeGroup = level.AssigneGroupAccessLevel;
            if (assigneeGroup is not null)
            {
                // The ids are converted to Guid? so Contains compares directly with the nullable
                // AssigneeGroupId; the other id lists below get the same conversion.
                List<Guid?> allowedGroups = assigneeGroup.AllowedUserAssigneGroup.Select(g => (Guid?)g).ToList();
                Expression<Func<IssueEF, bool>> groupRule = x =>
                    (assigneeGroup.NoUserAssigneGroup && x.AssigneeGroupId == null)
                    || allowedGroups.Contains(x.AssigneeGroupId);
                // The child and parent options widen the group rule with Or before it joins the
                // level, so a related issue in an allowed group admits this one even when its own
                // group is not allowed.
                if (assigneeGroup.IncludeChildIssues)
                    groupRule = groupRule.Or(x => x.IssueRelationIssue.Any(r => r.ParentIssueId != null && allowedGroups.Contains(r.ParentIssue.AssigneeGroupId)));
                if (assigneeGroup.IncludeParentIssues)
                    groupRule = groupRule.Or(x => x.IssueRelationParentIssue.Any(r => r.IssueId != null && allowedGroups.Contains(r.Issue.AssigneeGroupId)));
                ava = ava.And(groupRule);
            }

            var assignee = level.AssigneAccessLevel;
            if (assignee is not null)
            {
                List<Guid?> allowedAssignees = assignee.AllowedAssignees.Select(a => (Guid?)a).ToList();
                // Only relations in the assignee context count. With NoAssignee, an issue with no
                // assignee relation that carries a person also passes.
                ava = ava.And(x =>
                    x.IssueRelationIssue.Any(r => r.IssueRelationContextId == assigneeContext && allowedAssignees.Contains(r.PersonId))
                    || (assignee.NoAssignee && !x.IssueRelationIssue.Any(r => r.IssueRelationContextId == assigneeContext && r.PersonId != null)));
            }

            var organization = level.ReporterOrganizationAccessLevel;
            if (organization is not null)
            {
                List<Guid?> allowedOrganizations = organization.AllowedReporterOrganizations.Select(o => (Guid?)o).ToList();
                ava = ava.And(x =>
                    allowedOrganizations.Contains(x.ReporterOrganizationId)
                    || (organization.NoReporterOrganization && x.ReporterOrganizationId == null));
            }

            var location = level.ReporterLocationAccessLevel;
            if (location is not null)
            {
                // Names are compared lower-cased on both sides and null entries are dropped, so an
                // allowed "HQ" matches a reporter location "hq". An issue with no reporter
                // location never passes. The department and company rules below work the same way.
                List<string> allowedLocations = location.AllowedReporterLocations.Where(s => s != null).Select(s => s.ToLower()).ToList();
                ava = ava.And(x => x.ReporterLocation != null && allowedLocations.Contains(x.ReporterLocation.ToLower()));
            }

            var department = level.ReporterDepartmentAccessLevel;
            if (department is not null)
            {
                List<string> allowedDepartments = department.AllowedReporterDepartments.Where(s => s != null).Select(s => s.ToLower()).ToList();
                ava = ava.And(x => x.ReporterDepartment != null && allowedDepartments.Contains(x.ReporterDepartment.ToLower()));
            }

            var company = level.ReporterCompanyAccessLevel;
            if (company is not null)
            {
                List<string> allowedCompanies = company.AllowedReporterCompanies.Where(s => s != null).Select(s => s.ToLower()).ToList();
                ava = ava.And(x => x.ReporterCompany != null && allowedCompanies.Contains(x.ReporterCompany.ToLower()));
            }

            var locationStructure = level.ReporterLocationStructureAccessLevel;
            if (locationStructure is not null)
            {
                // This rule and the organizational unit rule below have no option for a missing
                // value: the lists hold no null, so an issue with a null id never passes.
                List<Guid?> allowedStructures = locationStructure.AllowedLocationStructures.Select(s => (Guid?)s).ToList();
                ava = ava.And(x => allowedStructures.Contains(x.ReporterLocationStructureId));
            }

            var organizationalUnit = level.ReporterOrganizationalUnitAccessLevel;
            if (organizationalUnit is not null)
            {
                List<Guid?> allowedUnits = organizationalUnit.AllowedOrganizationalUnits.Select(u => (Guid?)u).ToList();
                ava = ava.And(x => allowedUnits.Contains(x.ReporterOrganizationalStructureId));
            }

            var subordinate = level.SubordinateAccessLevel;
            if (subordinate is not null)
            {
                // The user's subordinates are looked up in ManagerSubordinates by UserId. With no
                // map or no entry the list is empty, and the rule then rejects every issue.
                List<Guid?> subordinates = (ManagerSubordinates != null && ManagerSubordinates.TryGetValue(userId, out List<Guid>? ids) ? ids : new List<Guid>())
                    .Select(s => (Guid?)s).ToList();
                ava = ava.And(x =>
                    (subordinate.SubordinateAsAuthor && subordinates.Contains(x.AuthorId))
                    || (subordinate.SubordinateAsReporter && subordinates.Contains(x.ReporterId))
                    || (subordinate.SubordinateAsAssignee && x.IssueRelationIssue.Any(r => r.IssueRelationContextId == assigneeContext && subordinates.Contains(r.PersonId))));
            }

            var user = level.UserAccessLevel;
            if (user is not null)
            {
                Expression<Func<IssueEF, bool>> userRule;
                // With the new user access rows enabled, only the IssueUserAccess entries for this
                // user decide; the role flags are not consulted, though the child and parent
                // options below still apply.
                if (useNewIssueUserAccessLevel)
                {
                    userRule = x => x.IssueUserAccess.Any(a => a.UserId == userId);
                }
                else
                {
                    // myGroups serves both the agent assignee check and the observer-group check.
                    List<Guid?> myGroups = groups.Select(g => (Guid?)g).ToList();
                    bool agent = isAgent;
                    userRule = x =>
                        (user.UserAsAuthor && x.AuthorId == userId)
                        || (user.UserAsReporter && x.ReporterId == userId)
                        || (user.UserAsServiceRecipient && x.ServiceRecipientId == userId)
                        || (user.UserAsAssignee && x.IssueRelationIssue.Any(r => r.IssueRelationContextId == assigneeContext && r.PersonId == userId))
                        || (user.UserAsAssignee && agent && myGroups.Contains(x.AssigneeGroupId))
                        || (user.UserAsObserver && x.IssueRelationIssue.Any(r =>
                            (r.IssueRelationContextId == observerContext && r.PersonId == userId)
                            || (r.IssueRelationContextId == observerGroupContext && myGroups.Contains(r.UserGroupId))))
                        || (user.UserAsAcceptor && x.IssueApproval.Any(a => a.ApprovalById == userId && a.RemovedDate == null))
                        || (user.UserAsActionStagePerformer && x.IssueWorkflowStageAction.Any(a => a.ToBeProcessById == userId || a.ProcessedByPersonId == userId))
                        || (user.UserAsWorkflowFormFiller && x.IssueWorkflowForms.Any(f => f.ToBeFillById == userId))
                        || (user.UserAsMentioned && x.IssueComment.Any(c => c.Mentions.Any(m => m.PersonId == userId)));
                }

                // Child and parent widening here looks only at the related issue's author and
                // reporter, not at the other roles.
                if (user.IncludeChildIssues)
                    userRule = userRule.Or(x => x.IssueRelationIssue.Any(r => r.ParentIssueId != null && (r.ParentIssue.AuthorId == userId || r.ParentIssue.ReporterId == userId)));
                if (user.IncludeParentIssues)
                    userRule = userRule.Or(x => x.IssueRelationParentIssue.Any(r => r.IssueId != null && (r.Issue.AuthorId == userId || r.Issue.ReporterId == userId)));
                ava = ava.And(userRule);
            }

            var groupMember = level.UserGroupMemberAccessLevel;
            if (groupMember is not null)
            {
                // A null group list becomes empty, and then no issue passes. An author or reporter
                // counts only if they belong to at least one allowed group.
                List<Guid> allowedGroups = groupMember.AllowedUserGroups ?? new List<Guid>();
                ava = ava.And(x =>
                    (groupMember.MemberAsAuthor && x.AuthorId != null && x.Author.UserGroupMember.Any(m => allowedGroups.Contains(m.UserGroupId)))
                    || (groupMember.MemberAsReporter && x.ReporterId != null && x.Reporter.UserGroupMember.Any(m => allowedGroups.Contains(m.UserGroupId))));
            }

            var types = level.TypesAccessLevel;
            if (types is not null)
            {
                List<Guid?> allowedTypes = types.AllowedIssueTypes.Select(t => (Guid?)t).ToList();
                // AnyType admits every issue, NoType admits issues without a type, and otherwise
                // the type id must be listed; priorities and statuses below follow the same
                // pattern.
                ava = ava.And(x => types.AnyType || (types.NoType && x.IssueTypeId == null) || allowedTypes.Contains(x.IssueTypeId));
            }

            var priorities = level.PrioritiesAccessLevel;
            if (priorities is not null)
            {
                List<Guid?> allowedPriorities = priorities.AllowedIssuePriorities.Select(p => (Guid?)p).ToList();
                ava = ava.And(x => priorities.AnyPriority || (priorities.NoPriority && x.IssuePriorityId == null) || allowedPriorities.Contains(x.IssuePriorityId));
            }

            var statuses = level.StatusesAccessLevel;
            if (statuses is not null)
            {
                List<Guid?> allowedStatuses = statuses.AllowedIssueStatses.Select(s => (Guid?)s).ToList();
                ava = ava.And(x => statuses.AnyStatus || (statuses.NoStatus && x.IssueStatusId == null) || allowedStatuses.Contains(x.IssueStatusId));
            }

            // Example: with levels A and B, expression becomes A's predicate and then A Or B; a
            // third level C would give (A Or B) Or C.
            expression = expression is null ? ava : expression.Or(ava);
        }

        // When no level is non-empty there is no access, so the filter matches nothing rather than
        // everything.
        return expression ?? (x => false);
    }
}
