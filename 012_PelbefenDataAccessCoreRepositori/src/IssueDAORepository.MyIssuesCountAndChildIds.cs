/*
 * Counts a person's open assigned issues and lists the ids of an issue's open children. Both
 * methods filter the issue set from GetEntityRepository() and run on the database through EF
 * Core's async operators.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Microsoft.EntityFrameworkCore;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Helpers;
using LinqKit;
using Pelbefen.Shared;
using AutoMapper.QueryableExtensions;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    public new async Task<int> GetMyIssuesFilteredCount(Guid personId)
    {
        // An issue counts once even if several assignee rows for the person match, because Any
        // only tests existence; templates and issues with a ClosedDate are excluded.
        return await GetEntityRepository()
            .Where(x =>
                x.IsTemplate == false &&
                x.ClosedDate.HasValue == false &&
                x.IssueRelationIssue
                    .Any(y =>
                        y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee
                        && y.PersonId == personId
                    )
            )
            .CountAsync();
    }

    public new async Task<List<Guid>> GetIssueChildrenIds(Guid issueId)
    {
        // The inner x is a relation row. A child is any issue with a row whose ParentIssueId is
        // issueId. Closed children are dropped, so the result may be an empty list.
        return await GetEntityRepository()
            .Where(x =>
                x.IssueRelationIssue.Any(x => x.ParentIssueId == issueId) &&
                x.ClosedDate.HasValue == false)
            .Select(x => x.Id)
            .ToListAsync();
    }
}
