/*
 * Reads configuration items for display in two ways: one item by id with its state, class, class
 * navigation and image loaded for an inline grid row, and a paged list of non-deleted items
 * narrowed by the caller's business unit and team ownership and by shared-access grants. Each
 * method opens its own context from the factory and queries without change tracking. Errors are
 * caught and returned inside the result instead of being thrown. The list method first looks up
 * the user's owners, then composes LinqKit expressions that AsExpandable inlines into SQL, applies
 * the caller's custom query, counts, and pages.
 */
using System.Linq.Expressions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
{
    public async Task<DataAccessResult<ConfigurationItemGridInlineDto>> RetrieveByItsIdWithInlineData(Guid id, Guid userId)
    {
        try
        {
            await using var dao = await this.ctxFacatory.CreateDbContextAsync();
            // Soft-deleted items are filtered out, so a deleted id yields no row, just like an
            // unknown id.
            var efData = await dao.ConfigurationItems.AsNoTracking().AsExpandable()
                .Where(x => x.Id == id)
                .Where(x => x.IsDeleted == false)
                .Include(a => a.State)
                .Include(a => a.CIClass)
                .Include(a => a.CIClassNav)
                .Include(a => a.ImageNav)
                .FirstOrDefaultAsync();

            return new(efData.Map());
        }
        catch (Exception ex)
        {
            // Any exception, from the context factory, the query or the mapping, becomes the
            // result's error.
            return new(ex);
        }
    }

    public async Task<DataAccessResult<ConfigurationItemListDto>> RetrieveListActivesByCustomizableQueryAsync(
        Utilities.DataQueries.DataQuery dataQuery,
        bool onlyOwnedCiWhlieUpdatingPermission,
        bool onlyNotOwnedCiWhlieGrantingPermission,
        List<Domain.Entities.AccessLevels.Levels.ConfigurationItemDataAccessLevel> accessLevels,
        Guid? userId)
    {
        var result = new DataAccessResult<ConfigurationItemListDto>();

        Guid? businessUnitOwner = null;
        Guid? teamOwner = null;
        List<Guid> ciIdsToNotGrantPermission;

        // These expressions capture businessUnitOwner and teamOwner by reference. The values
        // assigned further down, not the nulls set here, are used when the query runs.
        Expression<Func<ConfigurationItemOwnerBusinessUnit?, bool>> isCiOwnedByBU = cio =>
            cio.BusinessUnitId == businessUnitOwner;

        Expression<Func<ConfigurationItemOwnerBusinessUnit?, bool>> isCiOwnedByTeam = cio =>
            cio.Team.BusinessUnitId == businessUnitOwner &&
            cio.TeamId == teamOwner;

        Expression<Func<ConfigurationItemSharedAccess?, bool>> isCiNotOwnedByTeam = cisa =>
            cisa.ConfigurationItemOwnerBusinessUnit != null &&
            (cisa.ConfigurationItemOwnerBusinessUnit.BusinessUnitId != businessUnitOwner ||
            cisa.ConfigurationItemOwnerBusinessUnit.Team.BusinessUnitId != businessUnitOwner ||
            cisa.ConfigurationItemOwnerBusinessUnit.TeamId != teamOwner);

        Expression<Func<ConfigurationItemSharedAccess?, bool>> isCiNotOwnedByBU = cisa =>
            cisa.ConfigurationItemOwnerBusinessUnit != null &&
            (cisa.ConfigurationItemOwnerBusinessUnit.BusinessUnitId != businessUnitOwner);

        try
        {
            using var dao = this.ctxFacatory.CreateDbContext();

            // The owner ids are only fetched when one of the ownership filters is active.
            // Otherwise they stay null.
            if (userId.HasValue && (onlyOwnedCiWhlieUpdatingPermission || onlyNotOwnedCiWhlieGrantingPermission))
            {
                businessUnitOwner = await dao.User.AsNoTracking()
                    .Where(x => x.Id == userId)
                    .Select(x => (Guid?)x.BusinessUnitId)
                    .FirstOrDefaultAsync();

                teamOwner = await dao.User.AsNoTracking()
                    .Where(x => x.Id == userId)
                    .Select(x => (Guid?)x.TeamId)
                    .FirstOrDefaultAsync();
            }

            // Collects ids of items the user holds a live shared-access row for that grants less
            // than CanGrantAccess. When the visibility level is requested, it also collects items
            // whose owner is a different business unit or team. These ids are excluded below.
            if (userId.HasValue && onlyNotOwnedCiWhlieGrantingPermission)
                ciIdsToNotGrantPermission = await dao.ConfigurationItemSharedAccesses.AsNoTracking().AsExpandable()
                    .Where(x => x.UserId == userId)
                    .Where(x => x.IsDeleted == false)
                    .Where(x =>
                        (x.AccessLevel < Pelbefen.Shared.Enums.DataAccessLevel.CanGrantAccess) ||
                        (accessLevels.Contains(Pelbefen.Domain.Entities.AccessLevels.Levels.ConfigurationItemDataAccessLevel.ViewData_Visibility_GenericData) && x.ConfigurationItemOwnerBusinessUnit != null &&
                        (isCiNotOwnedByTeam.Invoke(x) || isCiNotOwnedByBU.Invoke(x)))) // If the user has visibility, but the CI is owned by a different BU/Team, we need to check
                    .Select(x => x.ConfigurationItemId)
                    .ToListAsync();
            else
                ciIdsToNotGrantPermission = null;

            var coreQuery = dao.ConfigurationItems.AsNoTracking().AsExpandable()
                .Where(x => x.IsDeleted == false);

            // Because && binds tighter than ||, this reads as (owner present AND owned by the BU)
            // OR owned by the team.
            if (userId.HasValue && onlyOwnedCiWhlieUpdatingPermission)
                coreQuery = coreQuery
                    .Where(x => x.ConfigurationItemOwnerBusinessUnit != null &&
                    isCiOwnedByBU.Invoke(x.ConfigurationItemOwnerBusinessUnit) ||
                    isCiOwnedByTeam.Invoke(x.ConfigurationItemOwnerBusinessUnit));

            // The list is non-null here because the same conditions assigned it above. An empty
            // list skips the filter.
            if (userId.HasValue && onlyNotOwnedCiWhlieGrantingPermission && ciIdsToNotGrantPermission.Any())
                coreQuery = coreQuery.Where(x => !ciIdsToNotGrantPermission.Contains(x.Id));

            var efData = coreQuery.CustomQuery(QueryExtensions.GetQueryFromObject(dataQuery));

            // TotalRows counts every filtered row before paging, so callers can compute the page
            // count.
            result.TotalRows = await efData.CountAsync();

            // Page is 1-based. For example, Page 3 with PageSize 20 gives skip 40, which returns
            // rows 41–60.
            var skipSize = (dataQuery.Page - 1) * dataQuery.PageSize;

            efData = efData.Skip(skipSize).Take(dataQuery.PageSize);

            // The projection expression is translated to SQL, so only the DTO columns are read.
            result.DbData = await efData.Select(Map2ListDtoExpression).ToListAsync();

            result.Ok = true;
        }
        catch (Exception ex)
        {
            result.Ok = false;
            result.Exception = ex;
        }

        return result;
    }
}
