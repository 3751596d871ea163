/*
 * Evaluates one help-desk rule condition about who reported an issue: the operand name picks a
 * reporter attribute, such as department, job title, organizational structure, user group or
 * email, and the operator, such as IN, NOT IN, CONTAINS or NOT EMPTY, picks how that attribute is
 * compared with the configured values. CheckConditionAsync answers for the single issue given to
 * the constructor, loading the attribute through repositories on the shared DAOContext.
 * GetDataQueryOnTrue and GetDataQueryOnFalse instead append Where filters to an issue query,
 * selecting issues that meet or fail the same test. All three read the operand, operator and issue
 * held by the base class plus the values list set at construction, and none of them changes that
 * state.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Acts both as a per-issue check, through CheckCondition and CheckConditionAsync, and as a
    /// query builder, through the two overrides, so a change to one operand's meaning has to be
    /// made in all three places.
    /// </summary>
    public class IssueReporterParamsCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Source of every repository the checks use; it is also passed into
        /// UserConditionalGroupService for the conditional-group operand.
        /// </summary>
        private readonly DAOContext context;
        /// <summary>
        /// Right-hand values of the condition, compared as plain strings or parsed into Guids
        /// depending on the operand.
        /// </summary>
        public List<string> values { get; set; }

        /// <summary>
        /// The issue, operator and operand name go to the base class, whose fields issue, _operator
        /// and leftOperandValue are what the methods below branch on.
        /// </summary>
        public IssueReporterParamsCondition(Issue issue, IssueReporterParamsConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            values = _params.Values;
        }

        /// <summary>
        /// Synchronous entry point that blocks on the async check and returns its result.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Picks a branch by exact, case-sensitive match on the operand name, loads the reporter
        /// value for issue.Id, then applies the operator; operators are upper-cased first, so "in"
        /// and "IN" behave the same.
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            if (leftOperandValue.Equals("IssueReporterDepartment"))
            {
                var reporterValue = await context.IssueRepository.GetIssueReporterDepartment(issue.Id);

                // IN is true when the loaded value equals any entry of values; NOT IN is its
                // negation, so a reporter whose department is absent from the list passes NOT IN.
                if (@_operator.ToUpper() == "IN")
                {
                    return values.Contains(reporterValue);
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    return !values.Contains(reporterValue);
                }
            }
            else if (leftOperandValue.Equals("IssueReporterLocation"))
            {
                var reporterValue = await context.IssueRepository.GetIssueReporterLocation(issue.Id);

                if (@_operator.ToUpper() == "IN")
                {
                    return values.Contains(reporterValue);
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    return !values.Contains(reporterValue);
                }
            }
            else if (leftOperandValue.Equals("IssueReporterAddressCity"))
            {
                var reporterValue = await context.IssueRepository.GetIssueReporterAddressCity(issue.Id);

                if (@_operator.ToUpper() == "IN")
                {
                    return values.Contains(reporterValue);
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    return !values.Contains(reporterValue);
                }
            }
            else if (leftOperandValue.Equals("IssueReporterCompany"))
            {
                var reporterValue = await context.IssueRepository.GetIssueReporterCompany(issue.Id);

                if (@_operator.ToUpper() == "IN")
                {
                    return values.Contains(reporterValue);
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    return !values.Contains(reporterValue);
                }
            }
            else if (leftOperandValue.Equals("IssueReporterOrganizationalStructure"))
            {
                // The ID is nullable, unlike the text attributes above.
                var reporterValue = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(issue.Id);

                if (@_operator.ToUpper() == "IN")
                {
                    // A present ID is compared in its ToString form, so values must hold IDs in
                    // that same text form; an absent ID becomes an empty string, which only
                    // matches when values contains an empty string.
                    return values.Contains(reporterValue.HasValue ? reporterValue.ToString() : "");
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    return !values.Contains(reporterValue.HasValue ? reporterValue.ToString() : "");
                }
            }
            else if (leftOperandValue.Equals("IssueReporterLocationStructure"))
            {
                var reporterValue = await context.IssueRepository.GetIssueReporterLocationStructureId(issue.Id);

                if (@_operator.ToUpper() == "IN")
                {
                    return values.Contains(reporterValue.HasValue ? reporterValue.ToString() : "");
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    return !values.Contains(reporterValue.HasValue ? reporterValue.ToString() : "");
                }
            }
            else if (leftOperandValue.Equals("IssueReporterJobTitle"))
            {
                var reporterValue = await context.IssueRepository.GetIssueReporterJobTitle(issue.Id);

                if (@_operator.ToUpper() == "IN")
                {
                    return values.Contains(reporterValue);
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    return !values.Contains(reporterValue);
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserGroup"))
            {
                // A missing reporter skips both operator branches and falls through to the final
                // false, so IN and NOT IN both fail for an issue without a reporter.
                var reporterId = await context.IssueRepository.GetIssueReporterId(issue.Id);
                if (reporterId is not null)
                {
                    if (@_operator.ToUpper() == "IN")
                    {
                        // Asks the repository once per listed group and stops at the first group
                        // the reporter belongs to; a value that is not a Guid string makes new
                        // Guid throw FormatException.
                        foreach (var id in values)
                        {                            
                            if (context.UserGroupMemberRepository.ExistsMember(new Guid(id), reporterId.Value))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else if (@_operator.ToUpper() == "NOT IN")
                    {
                        foreach (var id in values)
                        {
                            if (context.UserGroupMemberRepository.ExistsMember(new Guid(id), reporterId.Value))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }

            }
            else if (leftOperandValue.Equals("IssueReporterUserConditionalGroup"))
            {
                // Membership in a conditional group is not stored but computed by evaluating the
                // group's conditions for the reporter, so several lookups are needed before the
                // comparison.
                var reporterId = await context.IssueRepository.GetIssueReporterId(issue.Id);
                if (reporterId is not null)
                {
                    // Only the first entry of values is read here; it holds the group IDs joined
                    // by semicolons.
                    var userConditionalGroupIdsValue = values.FirstOrDefault();
                    if (string.IsNullOrWhiteSpace(userConditionalGroupIdsValue))
                    {
                        return false;
                    }
                    // For example "A;B" becomes the two strings "A" and "B", each parsed as a Guid
                    // later in the loops.
                    var userConditionalGroupIds = userConditionalGroupIdsValue.Split(';').ToList();

                    // The reporter is a person record; the conditional-group service works on the
                    // user identity linked to that person, and a person with no identity fails the
                    // check.
                    var reporterUserIdentityId = await context.PersonDAORepository.GetPersonUserIdentityId(reporterId.Value);
                    if (reporterUserIdentityId is null)
                    {
                        return false;
                    }

                    // Loads the identity together with its permissions and takes the first result,
                    // returning false when none comes back.
                    var reporterUserIdentity = (await context.UserIdentityRepository.GetWithPermissionsAsync(reporterUserIdentityId.Value)).Data.FirstOrDefault();
                    if (reporterUserIdentity is null)
                    {
                        return false;
                    }
                    // Wraps the reporter's identity as the calling user, so the service below
                    // evaluates groups from the reporter's point of view rather than the current
                    // caller's.
                    var systemCallingUserService = new ImpersonationCallingUserService(null, reporterUserIdentity);
                    var userConditionalGroupService = new UserConditionalGroupService(systemCallingUserService, null, context);
                    // Returns the conditional groups whose conditions the impersonated reporter
                    // currently meets; the loops then only compare IDs.
                    var metUserConditionalGroups = await userConditionalGroupService.GetMetUserConditionalGroups(systemCallingUserService);

                    // IN is true if any listed ID is among the met groups; NOT IN is false as soon
                    // as one is, otherwise true.
                    if (@_operator.ToUpper() == "IN")
                    {
                        foreach (var groupId in userConditionalGroupIds)
                        {
                            if (metUserConditionalGroups.Any(x => x.Id == new Guid(groupId)))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else if (@_operator.ToUpper() == "NOT IN")
                    {
                        foreach (var groupId in userConditionalGroupIds)
                        {
                            if (metUserConditionalGroups.Any(x => x.Id == new Guid(groupId)))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserEmail"))
            {
                // A missing email is treated as empty so the string operations below do not need a
                // null check.
                var reporterValue = await context.IssueRepository.GetIssueReporterEmail(issue.Id) ?? string.Empty;
                if (@_operator.ToUpper() == "CONTAINS")
                {
                    // Case-insensitive substring test: a value "sales" matches an email containing
                    // "SALES" in any case, and a missing or empty value matches every email
                    // because every string contains "".
                    return reporterValue.ToUpper().Contains(values.FirstOrDefault()?.ToUpper() ?? "");
                }
                else if (@_operator.ToUpper() == "NOT EMPTY")
                {
                    // Whitespace-only emails count as empty here.
                    return !string.IsNullOrWhiteSpace(reporterValue);
                }
            }

            // Reached for an unrecognised operand or operator, or when a branch's operator test
            // matched nothing.
            return false;
        }

        /// <summary>
        /// Builds the filter for issues on which the condition holds, reading reporter columns
        /// stored on the issue row rather than calling the repository lookups used by
        /// CheckConditionAsync.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Equals("IssueReporterDepartment"))
            {
                var departments = values;

                if (@_operator.ToUpper() == "IN")
                {
                    // The values list is captured into the expression and compared with the
                    // issue's stored department.
                    q = q.Where(issue => departments.Contains(issue.ReporterDepartment));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => !departments.Contains(issue.ReporterDepartment));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterLocation"))
            {
                var reporterLocations = values;

                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => reporterLocations.Contains(issue.ReporterLocation));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => !reporterLocations.Contains(issue.ReporterLocation));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterCompany"))
            {
                var reporterCompanies = values;

                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => reporterCompanies.Contains(issue.ReporterCompany));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => !reporterCompanies.Contains(issue.ReporterCompany));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterOrganizationalStructure"))
            {
                // Values are parsed into Guids before the query is built, so a malformed value
                // throws here rather than inside the query.
                var reporterOrganizationalStructureIds = values.Select(gid => new Guid(gid)).ToList();

                if (@_operator.ToUpper() == "IN")
                {
                    // Issues with no structure ID are excluded by the HasValue test under both IN
                    // and NOT IN.
                    q = q.Where(issue => issue.ReporterOrganizationalStructureId.HasValue && reporterOrganizationalStructureIds.Contains(issue.ReporterOrganizationalStructureId.Value));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => issue.ReporterOrganizationalStructureId.HasValue && !reporterOrganizationalStructureIds.Contains(issue.ReporterOrganizationalStructureId.Value));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterLocationStructure"))
            {
                var reporterLocationStructureIds = values.Select(gid => new Guid(gid)).ToList();

                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => issue.ReporterLocationStructureId.HasValue && reporterLocationStructureIds.Contains(issue.ReporterLocationStructureId.Value));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => issue.ReporterLocationStructureId.HasValue && !reporterLocationStructureIds.Contains(issue.ReporterLocationStructureId.Value));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterJobTitle"))
            {
                var jobTitles = values;
                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => jobTitles.Contains(issue.ReporterJobTitle));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => !jobTitles.Contains(issue.ReporterJobTitle));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserGroup"))
            {
                // Group IDs are parsed up front, as with the structure operands.
                var userGroupIds = values.Select(gid => new Guid(gid)).ToList();

                if (@_operator.ToUpper() == "IN")
                {
                    // Follows the reporter's membership rows; the HasValue test keeps issues
                    // without a reporter out of both the IN and the NOT IN result.
                    q = q.Where(issue => issue.ReporterId.HasValue && issue.Reporter.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => issue.ReporterId.HasValue && !issue.Reporter.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserConditionalGroup"))
            {
                // Each value may hold one Guid or a semicolon-separated list, as in the
                // single-ticket check.
                var userConditionalGroupIds = values.SelectMany(v => v.Split(';')).Select(gid => new Guid(gid)).ToList();
                // With no group IDs the query is returned unfiltered.
                if (userConditionalGroupIds.Count > 0)
                {
                    var userConditionalGroupService = new UserConditionalGroupService(null, null, context);
                    // Resolves the conditional groups to their member users once, waiting
                    // synchronously, and the filter then becomes a plain ID list test on
                    // ReporterId.
                    var users = userConditionalGroupService.GetUsersFromGroups(userConditionalGroupIds).Result;
                    var personIds = users.Select(x => x.Id).ToList();

                    if (@_operator.ToUpper() == "IN")
                    {
                        // Issues without a reporter are left out under both operators.
                        q = q.Where(issue => issue.ReporterId.HasValue && personIds.Contains(issue.ReporterId.Value));
                    }
                    else if (@_operator.ToUpper() == "NOT IN")
                    {
                        q = q.Where(issue => issue.ReporterId.HasValue && !personIds.Contains(issue.ReporterId.Value));
                    }
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserEmail"))
            {
                // Upper-cased once outside the expression so only the column side is upper-cased
                // per row.
                var value = values.FirstOrDefault()?.ToUpper() ?? "";
                if (@_operator.ToUpper() == "CONTAINS")
                {
                    // Same case-insensitive substring rule as the single-issue check, with a null
                    // email treated as "".
                    q = q.Where(issue => (issue.ReporterEmail ?? "").ToUpper().Contains(value));
                }
                else if (@_operator.ToUpper() == "NOT EMPTY")
                {
                    // Keeps issues whose email is neither null nor the empty string.
                    q = q.Where(issue => (issue.ReporterEmail ?? "") != "");
                }
            }

            // An unrecognised operand or operator returns the query unchanged.
            return q;
        }

        /// <summary>
        /// Builds the complement filter: each branch mirrors GetDataQueryOnTrue with the Contains
        /// test negated, so IN here keeps issues outside the list.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Equals("IssueReporterDepartment"))
            {
                var departments = values;

                if (@_operator.ToUpper() == "IN")
                {
                    // Issues whose department is not in the list, the rows on which IN would be
                    // false.
                    q = q.Where(issue => !departments.Contains(issue.ReporterDepartment));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => departments.Contains(issue.ReporterDepartment));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterLocation"))
            {
                var reporterLocations = values;

                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => !reporterLocations.Contains(issue.ReporterLocation));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => reporterLocations.Contains(issue.ReporterLocation));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterCompany"))
            {
                var reporterCompanies = values;

                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => !reporterCompanies.Contains(issue.ReporterCompany));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => reporterCompanies.Contains(issue.ReporterCompany));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterOrganizationalStructure"))
            {
                var reporterOrganizationalStructureIds = values.Select(gid => new Guid(gid)).ToList();

                if (@_operator.ToUpper() == "IN")
                {
                    // The HasValue test still applies, so issues without a structure ID are in
                    // neither the true nor the false result.
                    q = q.Where(issue => issue.ReporterOrganizationalStructureId.HasValue && !reporterOrganizationalStructureIds.Contains(issue.ReporterOrganizationalStructureId.Value));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => issue.ReporterOrganizationalStructureId.HasValue && reporterOrganizationalStructureIds.Contains(issue.ReporterOrganizationalStructureId.Value));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterLocationStructure"))
            {
                var reporterLocationStructureIds = values.Select(gid => new Guid(gid)).ToList();

                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => issue.ReporterLocationStructureId.HasValue && !reporterLocationStructureIds.Contains(issue.ReporterLocationStructureId.Value));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => issue.ReporterLocationStructureId.HasValue && reporterLocationStructureIds.Contains(issue.ReporterLocationStructureId.Value));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterJobTitle"))
            {
                var jobTitles = values;
                if (@_operator.ToUpper() == "IN")
                {
                    q = q.Where(issue => !jobTitles.Contains(issue.ReporterJobTitle));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => jobTitles.Contains(issue.ReporterJobTitle));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserGroup"))
            {
                var userGroupIds = values.Select(gid => new Guid(gid)).ToList();

                if (@_operator.ToUpper() == "IN")
                {
                    // Issues whose reporter belongs to none of the listed groups.
                    q = q.Where(issue => issue.ReporterId.HasValue && !issue.Reporter.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
                }
                else if (@_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(issue => issue.ReporterId.HasValue && issue.Reporter.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserConditionalGroup"))
            {
                // Parsed and split the same way as in the true query; an empty list again leaves
                // the query unfiltered.
                var userConditionalGroupIds = values.SelectMany(v => v.Split(';')).Select(gid => new Guid(gid)).ToList();
                if (userConditionalGroupIds.Count > 0)
                {
                    var userConditionalGroupService = new UserConditionalGroupService(null, null, context);
                    var users = userConditionalGroupService.GetUsersFromGroups(userConditionalGroupIds).Result;
                    var personIds = users.Select(x => x.Id).ToList();

                    if (@_operator.ToUpper() == "IN")
                    {
                        // Issues reported by someone outside all listed conditional groups.
                        q = q.Where(issue => issue.ReporterId.HasValue && !personIds.Contains(issue.ReporterId.Value));
                    }
                    else if (@_operator.ToUpper() == "NOT IN")
                    {
                        q = q.Where(issue => issue.ReporterId.HasValue && personIds.Contains(issue.ReporterId.Value));
                    }
                }
            }
            else if (leftOperandValue.Equals("IssueReporterUserEmail"))
            {
                var value = values.FirstOrDefault()?.ToUpper() ?? "";
                if (@_operator.ToUpper() == "CONTAINS")
                {
                    // Emails that do not contain the value in any case; with an empty value no
                    // issue passes, since every string contains "".
                    q = q.Where(issue => !(issue.ReporterEmail ?? "").ToUpper().Contains(value));
                }
                else if (@_operator.ToUpper() == "NOT EMPTY")
                {
                    // A null email and the empty string both count as empty.
                    q = q.Where(issue => (issue.ReporterEmail ?? "") == "");
                }
            }

            // Returns the same query when no branch applied.
            return q;
        }
    }
}
