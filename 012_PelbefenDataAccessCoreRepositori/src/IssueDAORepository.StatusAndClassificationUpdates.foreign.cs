using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;
using LinqKit;
using Pelbefen.Utilities.Extensions;
using Kendo.Mvc.UI;


namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Asynchronously updates the status and impact update dates for the given issues, including their child issues.
    /// </summary>
    /// <remarks>This method updates the status update date and impact update date for the specified issue
    /// entities, as well as for all their child issues. The update is performed asynchronously using the underlying data
    /// context.</remarks>
    /// <param name="issues">The issues to update; the first issue supplies the new date values.</param>
    /// <returns>A task that represents the asynchronous update operation. The task result contains the number of entities
    /// updated.</returns>
    public async Task<int> UpdateIssueStatusAndImpactUpdateDatesAsync(List<Issue> issues)
    {

        // The ids become a query parameter for Contains, so the filter matches only issues in the
        // list. All dates written below come from the first issue, even when the other issues
        // carry different values.
        IQueryable<Guid> issuesIds = issues.Select(x => x.Id).AsQueryable();
        // Only the first issue decides whether the second step runs. It runs when that issue has no
        // parent, that is for a root issue, the kind that can have children.
        bool isChild = issues.FirstOrDefault()?.IssueRelation?.ParentIssueId != null;
        var updatedCount = 0;

        // 1) Update the issue's status update date
        updatedCount += await GetEntityRepository()
            .Where(x => issuesIds.Contains(x.Id))
            .ExecuteUpdateAsync(x => x
                .SetProperty(y => y.StatusUpdateDate, issues.FirstOrDefault().StatusUpdateDate)
                .SetProperty(y => y.ImpactUpdateDate, issues.FirstOrDefault().ImpactUpdateDate));

        // This step reaches issues whose relation names one of the listed issues as parent, so it
        // goes one level down only. An issue matched by both steps is counted twice.
        if (!isChild)
        {
            // 2) If the issue has any children, update those as well
            updatedCount += await GetEntityRepository()
                .Where(x => x.IssueRelationIssue.Any(r => r.ParentIssueId.HasValue && issuesIds.Contains(r.ParentIssueId.Value)))
                .ExecuteUpdateAsync(x => x
                    .SetProperty(y => y.StatusUpdateDate, issues.FirstOrDefault().StatusUpdateDate)
                    .SetProperty(y => y.ImpactUpdateDate, issues.FirstOrDefault().ImpactUpdateDate));
        }

        return updatedCount;
    }
    // Core method (no HttpContext manipulation; only policy/validation)
    public async Task<bool> UpdateIssueCategoryAndTypeAsync(
        Guid issueId,
        Guid issueTypeId,
        Guid issueCategoryId
    )
    {
        // Empty ids are rejected up front. This makes the Guid.Empty parts of the change checks
        // below always true.
        if (issueTypeId == Guid.Empty)
        {
            throw new ArgumentException("IssueTypeId must be a valid id");
        }
        if (issueCategoryId == Guid.Empty)
        {
            throw new ArgumentException("IssueCategoryId must be a valid id");
        }

        // Load minimal issue to check ownership and current values
        var issue = await GetEntityRepository()
            .AsNoTracking()
            .Include(i => i.IssueRelationIssue)
                .ThenInclude(ir => ir.ParentIssue)
            .Include(i => i.IssueType)
            .Include(i => i.IssueCategory)
            .FirstOrDefaultAsync(x => x.Id == issueId);

        // A missing issue returns false, the same result as "nothing changed", so callers cannot
        // tell the two cases apart.
        if (issue == null)
        {
            return false;
        }

        // Type and category can be set only on a root issue. Children receive them through the
        // cascade below.
        if (issue.ParentIssueId != null)
        {
            throw new InvalidOperationException("Cannot modify a child issue.");
        }

        var oldIssueTypeId = issue.IssueTypeId;
        var oldIssueCategoryId = issue.IssueCategoryId;
        // Detect changes
        var typeChanged = oldIssueTypeId != issueTypeId && issueTypeId != Guid.Empty;
        var categoryChanged = oldIssueCategoryId != issueCategoryId && issueCategoryId != Guid.Empty;
        // No write happens unless at least one of the two values differs from the stored one.
        if (!typeChanged && !categoryChanged)
        {
            // Nothing changed
            return false;
        }

        // This uses its own context, disposed after both statements. Each statement runs as soon
        // as it is awaited.
        using (var context = GetContext())
        {
            // Both columns are written even when only one of them changed. The stored values stay
            // consistent because the other column gets its current value again.
            await context
                        .Set<IssueEF>()
                        .Where(x => x.Id == issueId)
                        .ExecuteUpdateAsync(x => x
                            .SetProperty(y => y.IssueTypeId, issueTypeId)
                            .SetProperty(y => y.IssueCategoryId, issueCategoryId));
            // This cascades to direct children only, meaning issues whose relation names this
            // issue as parent.
            await context
                      .Set<IssueEF>()
                      .Where(x => x.IssueRelationIssue.Any(r => r.ParentIssueId == issueId))
                      .ExecuteUpdateAsync(x => x
                          .SetProperty(y => y.IssueTypeId, issueTypeId)
                          .SetProperty(y => y.IssueCategoryId, issueCategoryId));
        }

        return true;
    }

    /// <summary>
    /// Updates the asset classification for the specified issue, including its child issues.
    /// </summary>
    /// <remarks>This method updates both the parent issue and all child issues referencing it. The
    /// operation is performed asynchronously and commits changes to the underlying data store.</remarks>
    /// <param name="issueId">The unique identifier of the issue to update. Child issues referencing this issue as their parent will also be
    /// updated.</param>
    /// <param name="assetTypeId">The identifier of the asset type to assign to the issue and its child issues.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the total number of issues updated.</returns>
    public async Task<int> UpdateIssueAssetClassAsync(Guid issueId, Guid assetTypeId)
    {
        // 1) Update the issue's asset type
        var updatedCount = await GetEntityRepository()
            .Where(x => x.Id == issueId)
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.AssetTypeId, assetTypeId));

        // 2) If the issue has any children, update those as well
        updatedCount += await GetEntityRepository()
            .Where(x => x.IssueRelationIssue.Any(r => r.ParentIssueId == issueId))
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.AssetTypeId, assetTypeId));

        return updatedCount;
    }
    /// <summary>
    /// Asynchronously updates the operational status for the specified issue, including all associated child issues.
    /// </summary>
    /// <remarks>This method updates both the parent issue and all issues that have a relationship with it as
    /// their parent. The operation is performed asynchronously and commits changes to the data store. Ensure that the
    /// provided issue ID corresponds to an existing issue; otherwise, the update will not affect any records.</remarks>
    /// <param name="issueId">The unique identifier of the issue to update. All child issues referencing this issue as their parent will also be
    /// updated.</param>
    /// <param name="operationalStatusId">The identifier of the operational status to assign to the specified issue and its child issues.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the total number of issues updated.</returns>
    public async Task<int> UpdateIssueOperationalStatusAsync(Guid issueId, Guid operationalStatusId)
    {
        // 1) Update the issue's operational status
        var updatedCount = await GetEntityRepository()
            .Where(x => x.Id == issueId)
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.OperationalStatusId, operationalStatusId));

        // 2) If the issue has any children, update those as well
        updatedCount += await GetEntityRepository()
            .Where(x => x.IssueRelationIssue.Any(r => r.ParentIssueId == issueId))
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.OperationalStatusId, operationalStatusId));

        return updatedCount;
    }

    /// <summary>
    /// Asynchronously updates the SIA status value for the specified issue and its child issues.
    /// </summary>
    /// <remarks>This method updates both the parent issue and all issues that have a relationship where
    /// the parent is the specified issue. The update is performed asynchronously and commits changes to the underlying
    /// data store. If no issue exists with the given identifier, or if there are no child issues, the method returns
    /// the number of affected records, which may be zero.</remarks>
    /// <param name="issueId">The unique identifier of the issue to update. All child issues referencing this issue as their parent will also be
    /// updated.</param>
    /// <param name="siaStatusValueId">The identifier of the SIA status value to assign to the specified issue and its child issues.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the total number of issues updated.</returns>
    public async Task<int> UpdateIssueSiaStatusValueAsync(Guid issueId, Guid siaStatusValueId)
    {
        // 1) Update the issue's SIA status value
        var updatedCount = await GetEntityRepository()
            .Where(x => x.Id == issueId)
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.SiaStatusValueId, siaStatusValueId));

        // 2) If the issue has any children, update those as well
        updatedCount += await GetEntityRepository()
            .Where(x => x.IssueRelationIssue.Any(r => r.ParentIssueId == issueId))
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.SiaStatusValueId, siaStatusValueId));

        return updatedCount;
    }
    }
