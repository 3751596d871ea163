/*
 * Decides whether a help desk rule condition about an issue's author holds. The left operand picks
 * one author attribute, and the operator tests it with IN or NOT IN against a list of strings.
 * CheckConditionAsync answers for one issue by fetching the attribute through repositories on the
 * shared DAOContext. GetDataQueryOnTrue and GetDataQueryOnFalse express the same test as Where
 * clauses over IssueEF author columns. The operator is compared after ToUpper, so "in" and "IN"
 * match alike; an unmatched attribute or operator gives false from the check and an unchanged
 * query.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

/// <summary>
/// The operator and left operand go to the IssueCondition base, and the code below reads them, with
/// the issue, as _operator, leftOperandValue and issue; the params' Values list becomes the
/// right-hand side.
/// </summary>
public class IssueAuthorParamsCondition(Issue issue, IssueAuthorParamsConditionParams _params,
    DAOContext context) : IssueCondition(issue, _params.Operator, _params.LeftOperandValue), ISubjectCondition
{
    /// <summary>
    /// Every repository call and each UserConditionalGroupService built below uses this one
    /// context.
    /// </summary>
    private readonly DAOContext context = context;
    /// <summary>
    /// Attribute branches compare strings against this list directly, while structure, group and
    /// conditional group branches read its entries as Guid text.
    /// </summary>
    public List<string> values { get; set; } = _params.Values;
    public bool CheckCondition()
    {
        // Blocks on the async check; GetAwaiter().GetResult() rethrows the original exception
        // rather than an AggregateException.
        return CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {

        // Each branch fetches one author attribute by issue id and tests it with List.Contains, so
        // matching is exact and case-sensitive: "Sales" does not match "sales".
        if (leftOperandValue.Equals("IssueAuthorDepartment"))
        {
            var department = await context.IssueRepository.GetIssueAuthorDepartment(issue.Id);
            if (_operator.ToUpper() == "IN")
                return values.Contains(department);
            // An operator that is neither IN nor NOT IN leaves the branch and falls through to the
            // final return false.
            if (_operator.ToUpper() == "NOT IN")
                return !values.Contains(department);
        }
        else if (leftOperandValue.Equals("IssueAuthorLocation"))
        {
            var location = await context.IssueRepository.GetIssueAuthorLocation(issue.Id);
            if (_operator.ToUpper() == "IN")
                return values.Contains(location);
            if (_operator.ToUpper() == "NOT IN")
                return !values.Contains(location);
        }
        else if (leftOperandValue.Equals("IssueAuthorAddressCity"))
        {
            var city = await context.IssueRepository.GetIssueAuthorAddressCity(issue.Id);
            if (_operator.ToUpper() == "IN")
                return values.Contains(city);
            if (_operator.ToUpper() == "NOT IN")
                return !values.Contains(city);
        }
        else if (leftOperandValue.Equals("IssueAuthorCompany"))
        {
            var company = await context.IssueRepository.GetIssueAuthorCompany(issue.Id);

            if (_operator.ToUpper() == "IN")
                return values.Contains(company);
            if (_operator.ToUpper() == "NOT IN")
                return !values.Contains(company);
        }
        else if (leftOperandValue.Equals("IssueAuthorOrganizationalStructure"))
        {
            var organizationalStructureId = await context.IssueRepository.GetIssueAuthorOrganizationalStructureId(issue.Id);
            if (_operator.ToUpper() == "IN")
                return values.Contains(organizationalStructureId.HasValue ? organizationalStructureId.ToString() : "");
            if (_operator.ToUpper() == "NOT IN")
                return !values.Contains(organizationalStructureId.HasValue ? organizationalStructureId.ToString() : "");
        }
        else if (leftOperandValue.Equals("IssueAuthorLocationStructure"))
        {
            var locationStructureId = await context.IssueRepository.GetIssueAuthorLocationStructureId(issue.Id);
            if (_operator.ToUpper() == "IN")
                return values.Contains(locationStructureId.HasValue ? locationStructureId.ToString() : "");
            if (_operator.ToUpper() == "NOT IN")
                return !values.Contains(locationStructureId.HasValue ? locationStructureId.ToString() : "");
        }
        else if (leftOperandValue.Equals("IssueAuthorJobTitle"))
        {
            var authorJobTitle = await context.IssueRepository.GetIssueAuthorJobTitle(issue.Id);
            if (_operator.ToUpper() == "IN")
                return values.Contains(authorJobTitle);
            if (_operator.ToUpper() == "NOT IN")
                return !values.Contains(authorJobTitle);
        }
        else if (leftOperandValue.Equals("IssueAuthorUserGroup"))
        {
            var authorId = await context.IssueRepository.GetIssueAuthorId(issue.Id);
            // With no author, neither IN nor NOT IN can hold, so both give false.
            if (authorId == null) return false;

            var userGroupIds = values;
            if (_operator.ToUpper() == "IN")
            {
                // Each entry is parsed with new Guid, which throws FormatException on malformed
                // text; Any stops at the first group that has the author as a member, so later
                // entries are never parsed.
                if (userGroupIds.Any(groupId => context.UserGroupMemberRepository.ExistsMember(new Guid(groupId), authorId.Value)))
                    return true;
                return false;
            }
            if (_operator.ToUpper() == "NOT IN")
            {
                // The same test as IN, with the result inverted; an empty list therefore gives
                // true.
                if (userGroupIds.Any(groupId => context.UserGroupMemberRepository.ExistsMember(new Guid(groupId), authorId.Value)))
                    return false;
                return true;
            }

        }
        else if (leftOperandValue.Equals("IssueAuthorUserConditionalGroup"))
        {
            var authorId = await context.IssueRepository.GetIssueAuthorId(issue.Id);
            if (authorId == null)
                return false;

            // Only the first value is used, split on ";": "a;b" gives two ids. An empty values
            // list throws ArgumentOutOfRangeException here.
            var userConditionalGroupIds = values[0].Split(";").ToList();
            // The author's person id is mapped to a user identity; a person with none fails the
            // condition under either operator.
            var userIdentityId = await context.PersonDAORepository.GetPersonUserIdentityId(authorId.Value);

            if (userIdentityId == null) return false;
            // The first entry of the returned Data is taken as the author's identity, loaded
            // together with its permissions.
            var userIdentity = (await context.UserIdentityRepository.GetWithPermissionsAsync(userIdentityId.Value)).Data[0];
            // The author's identity is wrapped as the calling user, and this same wrapper goes
            // both to the group service and to GetMetUserConditionalGroups.
            var impersonationCallingUserService = new ImpersonationCallingUserService(null, userIdentity);
            var userConditionalGroupService = new UserConditionalGroupService(impersonationCallingUserService, null, context);

            var metConditionalGroupIds = await userConditionalGroupService.GetMetUserConditionalGroups(impersonationCallingUserService);

            if (_operator.ToUpper() == "IN")
            {
                // Returns at the first listed id found among the met groups; each id is parsed
                // with new Guid only when reached.
                foreach(var groupId in userConditionalGroupIds)
                {
                    if(metConditionalGroupIds.Any(x => x.Id == new Guid(groupId)))
                        return true;
                }
                return false;
            }
            if (_operator.ToUpper() == "NOT IN")
            {
                foreach(var groupId in userConditionalGroupIds)
                {
                    if(metConditionalGroupIds.Any(x => x.Id == new Guid(groupId)))
                        return false;
                }
                return true;
            }
        }
        
        // Reached when the left operand matches no branch, or when the operator inside a matched
        // branch is neither IN nor NOT IN.
        return false;
    }

    /// <summary>
    /// Builds the set of issues for which the condition is true, from the Author* columns and
    /// navigations of IssueEF rather than repository calls. IssueAuthorAddressCity has no branch
    /// here, so that operand leaves q unchanged.
    /// </summary>
    public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
    {
        if (leftOperandValue.Equals("IssueAuthorDepartment"))
        {
            var departments = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => departments.Contains(issue.AuthorDepartment));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => !departments.Contains(issue.AuthorDepartment));
        }
        else if (leftOperandValue.Equals("IssueAuthorLocation"))
        {
            var authorLocations = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => authorLocations.Contains(issue.AuthorLocation));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => !authorLocations.Contains(issue.AuthorLocation));
        }
        else if (leftOperandValue.Equals("IssueAuthorCompany"))
        {
            var authorCompanies = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => authorCompanies.Contains(issue.AuthorCompany));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => !authorCompanies.Contains(issue.AuthorCompany));
        }
        else if (leftOperandValue.Equals("IssueAuthorOrganizationalStructure"))
        {
            // All ids are parsed before any filter is added, so one malformed value throws
            // FormatException before q is changed.
            var authorOrganizationalStructureIds = values.Select(gid => new Guid(gid)).ToList();
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => issue.AuthorOrganizationalStructureId.HasValue && authorOrganizationalStructureIds.Contains(issue.AuthorOrganizationalStructureId.Value));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => issue.AuthorOrganizationalStructureId.HasValue && !authorOrganizationalStructureIds.Contains(issue.AuthorOrganizationalStructureId.Value));
        }
        else if (leftOperandValue.Equals("IssueAuthorLocationStructure"))
        {
            var authorLocationStructureIds = values.Select(gid => new Guid(gid)).ToList();
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => issue.AuthorLocationStructureId.HasValue && authorLocationStructureIds.Contains(issue.AuthorLocationStructureId.Value));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => issue.AuthorLocationStructureId.HasValue && !authorLocationStructureIds.Contains(issue.AuthorLocationStructureId.Value));
        }
        else if (leftOperandValue.Equals("IssueAuthorJobTitle"))
        {
            var jobTitles = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => jobTitles.Contains(issue.AuthorJobTitle));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => !jobTitles.Contains(issue.AuthorJobTitle));
        }
        else if (leftOperandValue.Equals("IssueAuthorUserGroup"))
        {
            var userGroupIds = values.Select(gid => new Guid(gid)).ToList();
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => issue.AuthorId.HasValue && issue.Author.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => issue.AuthorId.HasValue && !issue.Author.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
        }
        else if (leftOperandValue.Equals("IssueAuthorUserConditionalGroup"))
        {
            var userConditionalGroupIds = values.Select(gid => new Guid(gid)).ToList();
            
            // An empty list leaves q unchanged. Here each value is parsed as a single Guid, not
            // split on ";" as in CheckConditionAsync.
            if(userConditionalGroupIds.Count > 0)
            {
                UserConditionalGroupService userConditionalGroupService = new UserConditionalGroupService(null, null, context);
                // Blocks on the async lookup through .Result, so a failure surfaces wrapped in
                // AggregateException. The members found are reduced once to person ids and then
                // matched against AuthorId.
                List<Person> usersMetConditions = userConditionalGroupService.GetUsersFromGroups(userConditionalGroupIds).Result;
                var personIds = usersMetConditions.Select(x => x.Id).ToList();
                if (_operator.ToUpper() == "IN")
                    q = q.Where(issue => issue.AuthorId.HasValue && personIds.Contains(issue.AuthorId.Value));
                else if (_operator.ToUpper() == "NOT IN")
                    q = q.Where(issue => issue.AuthorId.HasValue && !personIds.Contains(issue.AuthorId.Value));
            }
            
        }
        
        return q;
    }
    
    /// <summary>
    /// Builds the issues for which the condition is false by flipping each test of
    /// GetDataQueryOnTrue. Issues with a null author value need not land in exactly one of the two
    /// sets; the comments below show each case.
    /// </summary>
    public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
    {
        if (leftOperandValue.Equals("IssueAuthorDepartment"))
        {
            var departments = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => !departments.Contains(issue.AuthorDepartment));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => departments.Contains(issue.AuthorDepartment));
        }
        else if (leftOperandValue.Equals("IssueAuthorLocation"))
        {
            var authorLocations = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => !authorLocations.Contains(issue.AuthorLocation));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => authorLocations.Contains(issue.AuthorLocation));
        }
        else if (leftOperandValue.Equals("IssueAuthorCompany"))
        {
            var authorCompanies = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => !authorCompanies.Contains(issue.AuthorCompany));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => authorCompanies.Contains(issue.AuthorCompany));
        }
        else if (leftOperandValue.Equals("IssueAuthorOrganizationalStructure"))
        {
            var authorOrganizationalStructureIds = values.Select(gid => new Guid(gid)).ToList();
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => !issue.AuthorOrganizationalStructureId.HasValue || !authorOrganizationalStructureIds.Contains(issue.AuthorOrganizationalStructureId.Value));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => issue.AuthorOrganizationalStructureId.HasValue && authorOrganizationalStructureIds.Contains(issue.AuthorOrganizationalStructureId.Value));
        }
        else if (leftOperandValue.Equals("IssueAuthorLocationStructure"))
        {
            var authorLocationStructureIds = values.Select(gid => new Guid(gid)).ToList();
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => issue.AuthorLocationStructureId.HasValue && !authorLocationStructureIds.Contains(issue.AuthorLocationStructureId.Value));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => issue.AuthorLocationStructureId.HasValue && authorLocationStructureIds.Contains(issue.AuthorLocationStructureId.Value));
        }
        else if (leftOperandValue.Equals("IssueAuthorJobTitle"))
        {
            var jobTitles = values;
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => !jobTitles.Contains(issue.AuthorJobTitle));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => jobTitles.Contains(issue.AuthorJobTitle));
        }
        else if (leftOperandValue.Equals("IssueAuthorUserGroup"))
        {
            var userGroupIds = values.Select(gid => new Guid(gid)).ToList();
            if (_operator.ToUpper() == "IN")
                q = q.Where(issue => issue.AuthorId.HasValue && !issue.Author.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
            else if (_operator.ToUpper() == "NOT IN")
                q = q.Where(issue => issue.AuthorId.HasValue && issue.Author.UserGroupMember.Any(ugm => userGroupIds.Contains(ugm.UserGroupId)));
        }
        else if (leftOperandValue.Equals("IssueAuthorUserConditionalGroup"))
        {
            var userConditionalGroupIds = values.Select(gid => new Guid(gid)).ToList();
            // An empty list leaves q unchanged, as in the true query, so every issue passes here
            // too.
            if (userConditionalGroupIds.Count > 0)
            {
                UserConditionalGroupService userConditionalGroupService = new UserConditionalGroupService(null, null, context);
                List<Person> usersMetConditions = userConditionalGroupService.GetUsersFromGroups(userConditionalGroupIds).Result;
                var personIds = usersMetConditions.Select(x => x.Id).ToList();
                if (_operator.ToUpper() == "IN")
                    q = q.Where(issue => issue.AuthorId.HasValue && !personIds.Contains(issue.AuthorId.Value));
                else if (_operator.ToUpper() == "NOT IN")
                    q = q.Where(issue => issue.AuthorId.HasValue && personIds.Contains(issue.AuthorId.Value));
            }
            
        }
        return q;
    }
}
