/*
 * Answers whether a person is tied to an issue, running each check as one existence query that
 * Entity Framework translates from the lambda. Both checks accept membership in the issue's
 * assignee group; the assignee check also accepts a direct relation tagged with the assignee
 * context code.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    public async Task<bool> IsPersonAssigneeAsync(Guid issueId, Guid personId)
    {
        // Yields true if the person has a relation to the issue with the assignee context, or
        // belongs to its assignee group; an unknown issue id yields false.
        return await GetEntityRepository().AnyAsync(x =>
            x.Id == issueId
            && (
                x.IssueRelationIssue.Any(x =>
                    x.PersonId.HasValue
                    && x.PersonId == personId
                    && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee
                )
                || x.AssigneeGroupId.HasValue
                && x.AssigneeGroup.UserGroupMember.Any(x =>
                    x.PersonId == personId
                )
            )
        );
    }

    public async Task<bool> IsPersonContributorAsync(Guid issueId, Guid personId)
    {
        // Only assignee group membership counts here, so a person linked solely by a direct
        // assignee relation yields false.
        return await GetEntityRepository().AnyAsync(x =>
            x.Id == issueId
            && (
                x.AssigneeGroupId.HasValue
                && x.AssigneeGroup.UserGroupMember.Any(x =>
                    x.PersonId == personId
                )
            )
        );
    }

}
