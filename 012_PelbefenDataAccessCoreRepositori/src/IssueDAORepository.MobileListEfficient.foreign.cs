using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.Core.FileResource;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    // Mobile List (always paged, ordered by created date descending)
    public async Task<DataAccessResult<IssueMobileDto>> GetIssueMobileListEfficientAsync(GetIssueMobileListQuery dataQuery, List<IssueDataAccessLevel>? accessLevels, Guid? userId)
    {
        var observerGroupRelationContextId = await this.GetIssueObserverGroupRelationContextId();

        // Stays null when no user is given; the custom filters and the access specification then
        // receive no group ids.
        List<Guid>? roles = null;
        if (userId.HasValue)
        {
            roles = await this._context.UserGroup
                .Where(x => x.UserGroupMember.Any(x => x.PersonId == userId))
                .Select(x => x.Id)
                .ToListAsync();
        }

        var entityQuery = this.GetEntityRepository();
        entityQuery = entityQuery.Where(x => !x.IsTemplate);
        if (dataQuery.Id.HasValue)
        {
            entityQuery = entityQuery.Where(x => x.Id == dataQuery.Id);
        }

        entityQuery = this.ApplyCustomFilters(entityQuery, dataQuery.GetDataFilters(), userId, roles, null);

        // FirstAsync throws if no relation context carries the assignee or observer system code,
        // so both rows must exist before this list can load.
        var assigneeRelationContextId = (await this._context.IssueRelationContext.FirstAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee)).Id;
        var observerRelationContextId = (await this._context.IssueRelationContext.FirstAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer)).Id;

        // Access rules apply only when both levels and a user are supplied; otherwise every
        // non-template ticket that passes the filters can be returned.
        if (accessLevels != null && userId.HasValue)
        {
            // Both switches count as on only when the stored value is exactly "1"; a missing key
            // falls back to "0", which leaves them off.
            var hideClosedLayout =
                await new ConfigurationDAORepository(this._context, this.mapper)
                    .GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0") == "1";
            var useEqualCategoryAccessLayout =
                await new ConfigurationDAORepository(this._context, this.mapper)
                    .GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";

            var spec = new IssueAccessibleSpecification(
                    accessLevels, assigneeRelationContextId, observerRelationContextId, observerGroupRelationContextId, true, roles,
                    hideClosedLayout, useEqualCategoryAccessLayout);

            // The subordinate lookup runs only when at least one level has a non-empty subordinate
            // scope, and each manager id is queried once.
            if (accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
            {
                var managersDistinct = accessLevels.DistinctBy(x => x.UserId).Select(x => x.UserId).ToList();
                spec.ManagerSubordinates = await new OrganizationPersonDAORepository(this._context, this.mapper).GetAllManagerSubordinateDictionary(managersDistinct);
            }

            // Ids and flags are gathered above, before the query runs, so the specification can be
            // translated into a single database filter.
            entityQuery = entityQuery.Where(spec.ToExpression());
        }

        var page = dataQuery.Page;
        // Zero or negative input falls back to page 1 and a page size of 20, so the skip count is
        // never negative.
        if (page <= 0)
        {
            page = 1;
        }

        var pageSize = dataQuery.PageSize;
        if (pageSize <= 0)
        {
            pageSize = 20;
        }

        // inject sub queries for select clause
        var query = entityQuery.Select(x => new IssueMobileDto
        {
            Id = x.Id,
            Number = x.Number,
            Subject = x.Subject,
            Description = x.Description,
            DescriptionPlainText = x.DescriptionPlainText,

            Reporter = x.ReporterId.HasValue ? x.Reporter.FirstName + " " + x.Reporter.LastName : "",
            ServiceRecipientId = x.ServiceRecipientId,

            TypeId = x.IssueTypeId,
            CategoryId = x.IssueCategoryId,
            StatusId = x.IssueStatusId,
            PriorityId = x.IssuePriorityId,

            CreatedDate = x.CreatedDate,
            ClosedDate = x.ClosedDate,
            ConfirmationDate = x.ConfirmationDate,

            AssigneeGroupId = x.AssigneeGroupId,

            Assignees =
                x.IssueRelationIssue.Where(x => x.PersonId.HasValue && x.IssueRelationContextId == assigneeRelationContextId).Select(x => x.PersonId.Value).ToList(),

            Attachments = x.IssueRelationIssue.Where(x => x.FileAttachmentId.HasValue).Select(x => new FileResourceDto()
            {
                Id = x.FileAttachment.Id,
                Name = x.FileAttachment.Name,
                ContentType = x.FileAttachment.ContentType,
                ContentLength = x.FileAttachment.ContentLength,
                ContentAttachment = x.IssueRelationContextId.HasValue && x.IssueRelationContext.SystemCode == IssueAttachmentRelationContextCode.ContentAttachment ? true : false
            }).ToList()
        });

        // Sorting happens before Skip/Take so every page cuts the same newest-first order; page 3
        // with size 20 skips 40 rows and returns the next 20.
        return new DataAccessResult<IssueMobileDto>(
            await query
                .OrderByDescending(x => x.CreatedDate)
                .Skip((page - 1) * pageSize)
                .Take(pageSize)
                .ToListAsync()
        );
    }
}
