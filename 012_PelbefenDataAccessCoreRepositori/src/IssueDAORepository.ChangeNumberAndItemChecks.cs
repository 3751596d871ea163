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
/// <summary>
/// Repository for issues. Every update here writes straight to the database with ExecuteUpdateAsync
/// or ExecuteDeleteAsync, so it needs no SaveChanges and does not refresh issue entities already
/// loaded into a context.
/// </summary>
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Asynchronously updates the change number for a specified issue and all of its child issues.
    /// </summary>
    /// <remarks>Child issues are identified by querying on the parent issue ID within the same entity
    /// repository.</remarks>
    /// <param name="issueId">The unique identifier of the parent issue whose change number and related child issues are to be updated.</param>
    /// <param name="changeNumber">The new change number to assign to the parent issue and its children.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the total number of entities
    /// updated.</returns>
    public async Task<int> UpdateIssueChangeNumberAsync(Guid issueId, string changeNumber)
    {
        // 1) Update the issue's change number
        var updatedCount = await GetEntityRepository()
            .Where(x => x.Id == issueId)
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.ChangeNumber, changeNumber));

        // 2) If the issue has any children, update those as well
        updatedCount += await GetEntityRepository()
            .Where(x => x.IssueRelationIssue.Any(r => r.ParentIssueId == issueId))
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.ChangeNumber, changeNumber));

        return updatedCount;
    }

    /// <summary>
    /// Removes this issue's relation rows whose linked asset has a type outside assetTypeIds. Rows
    /// without an asset, such as configuration-item links, are kept. An empty list removes every
    /// asset link. Returns the number of rows deleted.
    /// </summary>
    public async Task<int> UpdateIssueConfigurationItemsAsync(Guid issueId, List<Guid> assetTypeIds)
    {
        var updatedCount = await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .SelectMany(x => x.IssueRelationIssue)
                .Where(r => r.AssetId.HasValue && !assetTypeIds.Contains(r.Asset.AssetTypeId))
                .ExecuteDeleteAsync();
        return updatedCount;
    }

    public async Task<bool> HasUnrelatedConfigurationItemsAsync(Guid issueId, List<Guid> assetTypeIds)
    {
        // True when at least one linked asset has a type that is in assetTypeIds. An empty list
        // always gives false, and so does a missing issue.
        var result = await GetEntityRepository()
            .Where(x => x.Id == issueId)
            .Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue &&
                   assetTypeIds.Contains(r.Asset.AssetTypeId)))
            .AnyAsync();
        return result;
    }

    /// <summary>
    /// Check if the issue has any assets that are not of the given types.
    /// </summary>
    public async Task<bool> HasInvalidAssetsAsync(Guid issueId, List<Guid> assetTypeIds)
    {
        // True when any linked asset has a type outside assetTypeIds. With an empty list this is
        // true whenever the issue has any asset, which mirrors the rows the delete above would
        // remove.
        var result = await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetTypeIds.Contains(r.Asset.AssetTypeId)))
                .AnyAsync();
        return result;
    }

    /// <summary>
    /// Check if the issue has any assets.
    /// </summary>
    public async Task<bool> HasAssetsAsync(Guid issueId)
    {
        // Only relations with an AssetId count. A missing issue gives false.
        var result = await GetEntityRepository()
               .Where(x => x.Id == issueId)
               .Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue))
               .AnyAsync();
        return result;
    }

    /// <summary>
    /// Check if the issue has any configuration items.
    /// </summary>
    public async Task<bool> HasConfigurationItemsAsync(Guid issueId)
    {
        // Only relations with a ConfigurationItemId count. Asset links are ignored.
        var result = await GetEntityRepository()
               .Where(x => x.Id == issueId)
               .Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId.HasValue))
               .AnyAsync();
        return result;
    }

    /// <summary>
    /// Check if the issue has any configuration items that are not of the given types.
    /// </summary>
    public async Task<bool> HasInvalidConfigurationItemsAsync(Guid issueId, List<Guid> ciTypeIds)
    {
        // The type is read through the configuration item's CIType navigation, not through an
        // asset type. An empty list gives true whenever any configuration item is linked.
        var result = await GetEntityRepository()
               .Where(x => x.Id == issueId)
               .Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId.HasValue && !ciTypeIds.Contains(r.ConfigurationItem.CIType.Id)))
               .AnyAsync();
        return result;
    }

}
