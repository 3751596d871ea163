/*
 * Finds an issue's newest relation to a user group in the observer-group context and returns
 * either that group's id or its name. Both queries use the same filter and sort by creation date
 * ascending, then take the last row, so the most recently created relation wins.
 */
using System;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using LinqKit;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Domain.Entities.Core;
using Kendo.Mvc.Extensions;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Newtonsoft.Json;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    private async Task<Guid?> GetIssueLatestActiveAssignedOrganizationIdByIssueId(Guid issueId)
    {
        // The query yields null when no relation matches.
        var organizationAssigneeId = await _context.IssueRelation
            .Where(x => x.IssueId == issueId && x.UserGroupId != null && x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.UserGroupId)
            .LastOrDefaultAsync();

        // A stored empty Guid is reported as no assignment, the same as a missing row.
        return organizationAssigneeId == Guid.Empty ? null : organizationAssigneeId;
    }

    public async Task<string?> GetOrganizationNameForIssueId(Guid issueId)
    {
        var organizationSpecificInfo = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.UserGroupId != null &&
                            x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup)
                .OrderBy(x => x.CreatedDate).Select(x => new { x.UserGroup.Name, x.UserGroup.DisplayName }).LastOrDefaultAsync();

        // With no matching relation the result is an empty string, not null. Otherwise DisplayName
        // is preferred, and Name is used when DisplayName is null.
        return organizationSpecificInfo == null ? "" : organizationSpecificInfo.DisplayName ?? organizationSpecificInfo.Name;
    }
}
