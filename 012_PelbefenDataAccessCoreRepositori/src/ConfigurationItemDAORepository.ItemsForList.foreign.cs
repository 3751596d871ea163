using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;


// ReSharper disable RedundantOverriddenMember

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
{
    /// <summary>
    /// Get the assigned data.
    /// </summary>
    /// <param name="dataQuery"></param>
    /// <returns></returns>
    public async Task<DataAccessResult<Web.DTO.CMDB.ConfigurationItem.ConfigurationItemListDto>> GetConfiguraitonItemsForListAsync(
        GetConfigurationItemForListDataQuery dataQuery,
        Guid userId,
        IEnumerable<Guid> accessLevels,
        bool onlyOwnedCiWhlieUpdatingPermission,
        bool onlyNotOwnedCiWhlieGrantingPermission)
    {
        var query = GetEntityRepository().Where(x => !x.RemovedDate.HasValue);
        Guid? issueCategorySystemCode = await QueryIssueCategorySystemCode(dataQuery.IssueCategoryId);
        Guid? actionType = await QueryDictionaryValueSystemCodeById(dataQuery.SystemDictionaryValueCodePermissionActionType);
        List<Guid> ownedReporterAccessPermissionConfigurationItemIds = new();
        if (issueCategorySystemCode == SystemCategoryCode.GrantingAccessPermissions
            || issueCategorySystemCode == SystemCategoryCode.UpdatingAccessPermissions
            || issueCategorySystemCode == SystemCategoryCode.RevokingAccessPermissions
            || actionType == SystemDictionaryValueCode.PermissionActionType_Grant
            || actionType == SystemDictionaryValueCode.PermissionActionType_Update
            || actionType == SystemDictionaryValueCode.PermissionActionType_Revoke)
        {
            Guid? relationTypeId = await QueryAttributeDefinitionCIRelationTypeId(dataQuery.IssueAttributeId);
            Guid? reporterConfigurationItemId = await QueryConfigurationItemIdByPersonId(dataQuery.IssueReporterId);
            // Without both a relation type and a reporter item no permission rule applies and the
            // list is unfiltered by ownership.
            if (relationTypeId != null && reporterConfigurationItemId != null)
            {
                // A permission action type and an issue category can each select the mode; the
                // first matching branch below wins, with revoking checked before updating and
                // granting.
                bool isGranting = actionType == SystemDictionaryValueCode.PermissionActionType_Grant
                                  || issueCategorySystemCode == SystemCategoryCode.GrantingAccessPermissions;
                bool isUpdating = actionType == SystemDictionaryValueCode.PermissionActionType_Update
                                  || issueCategorySystemCode == SystemCategoryCode.UpdatingAccessPermissions;
                bool isRevoking = actionType == SystemDictionaryValueCode.PermissionActionType_Revoke
                                  || issueCategorySystemCode == SystemCategoryCode.RevokingAccessPermissions;

                if (isRevoking || (isUpdating && onlyOwnedCiWhlieUpdatingPermission))
                {
                    // Revoking, and updating when restricted to owned items, must list the items
                    // the reporter already holds, even disabled ones, so the later disabled filter
                    // is switched off here by changing the caller's query object.
                    dataQuery.IncludeDisabled = true;
                    query = query.Where(x => x.ConfigurationItemRelationChildConfigurationItem
                        .Any(x => x.ParentConfigurationItemId == reporterConfigurationItemId
                                  && x.ConfigurationItemRelationTypeId == relationTypeId.Value
                                  && !x.Disabled));
                    // Runs the filtered query early to capture every owned id; these ids drive
                    // both the sort order and the Marked flag below. Later filters do not change
                    // this list.
                    ownedReporterAccessPermissionConfigurationItemIds
                        = await query
                            .Select(x => x.Id)
                            .ToListAsync();
                }

                else if (isUpdating)
                {
                    // Plain updating lists all items but still needs the owned ids, so they are
                    // read from the whole item set, ignoring removal, disabled state and access
                    // level, rather than narrowing the main query.
                    ownedReporterAccessPermissionConfigurationItemIds
                        = await this._context.ConfigurationItem
                            .Where(x => x.ConfigurationItemRelationChildConfigurationItem
                                .Any(x => x.ParentConfigurationItemId == reporterConfigurationItemId
                                          && x.ConfigurationItemRelationTypeId == relationTypeId.Value
                                          && !x.Disabled))
                            .Select(x => x.Id)
                            .ToListAsync();
                }
                else if (isGranting && onlyNotOwnedCiWhlieGrantingPermission)
                {
                    // Granting with this option hides items the reporter already holds through an
                    // enabled relation of the attribute's type; the owned id list stays empty, so
                    // nothing is marked.
                    query = query.Where(x => !x.ConfigurationItemRelationChildConfigurationItem
                        .Any(x => x.ParentConfigurationItemId == reporterConfigurationItemId
                                  && x.ConfigurationItemRelationTypeId == relationTypeId.Value
                                  && !x.Disabled));
                }
            }
        }

        if (dataQuery.RelatedToConfigurationItemId != null && dataQuery.CIRelationTypeId != null)
        {
            query = query.Where(x => x.ConfigurationItemRelationChildConfigurationItem
                .Any(y => !y.Disabled
                          && y.ParentConfigurationItemId == dataQuery.RelatedToConfigurationItemId
                          && y.ConfigurationItemRelationTypeId == dataQuery.CIRelationTypeId));
        }

        if (!dataQuery.IncludeDisabled)
        {
            query = query.Where(x => x.Disabled == false);
        }

        if (dataQuery.HierarchyCITypeId != null)
        {
            // The filter uses CITypeIds, not HierarchyCITypeId itself; the latter only switches it
            // on.
            query = query.Where(x => dataQuery.CITypeIds.Contains(x.CITypeId));
        }

        if (dataQuery.CIRelationTypeId != null)
        {
            // With a related item given, the relation type was already applied above; otherwise
            // only types permitted on the requested side of that relation are kept.
            if (dataQuery.RelatedToConfigurationItemId == null)
            {
                if (dataQuery.IsChild)
                {
                    query = query.Where(y => this._context.ConfigurationItemRelationPermit
                        .Where(p => p.ConfigurationItemRelationTypeId == dataQuery.CIRelationTypeId
                                    && p.ChildConfigurationItemTypeId == y.CITypeId)
                        .Any());
                }
                else
                {
                    query = query.Where(y => this._context.ConfigurationItemRelationPermit
                        .Where(p => p.ConfigurationItemRelationTypeId == dataQuery.CIRelationTypeId
                                    && p.ParentConfigurationItemTypeId == y.CITypeId)
                        .Any());
                }
            }
        }

        if (dataQuery.WithoutPersons)
        {
            query = query.Where(x => x.PersonId == null);
        }

        if (dataQuery.CIId != null)
        {
            query = query.Where(x => x.Id == dataQuery.CIId);
        }

        if (dataQuery.AssociatedAssetIsAssigned != null)
        {
            // Items without an asset always pass; items with one pass only when its Assigned flag
            // equals the requested value.
            query = query.Where(x => x.AssetId != null && x.Asset!.Assigned == dataQuery.AssociatedAssetIsAssigned!.Value
                                     || x.AssetId == null);
        }

        // Access-level restriction is applied to every query regardless of the other options.
        query = query.Where(new ConfigurationItemAccessibleSpecification(accessLevels).ToExpression());

        var filterBuilder = new DataFilterBuilder<ConfigurationItemEF>()
            .AddFilterProvider(descriptor =>
            {
                if (descriptor.Member == "DisplayName")
                {
                    // Name matching upper-cases both sides so Contains is case-insensitive; any
                    // other operator on DisplayName is treated as "does not contain".
                    return descriptor.Operator == FilterOperator.Contains
                        ? (ci => ci.Name.ToUpper().Contains(descriptor.ConvertedValue.ToString()!.ToUpper()))
                        : (Expression<Func<ConfigurationItemEF, bool>>)(ci => !ci.Name.ToUpper().Contains(descriptor.ConvertedValue.ToString()!.ToUpper()));
                }

                return null;
            })
            .AddSortProvider(descriptor =>
            {
                if (descriptor.Member == "DisplayName")
                {
                    return ci => ci.Name;
                }

                return null;
            })
            .AddHorizonAttribiutesFilterHandlers();

        // Apply the horizon filter
        filterBuilder = this.ApplyHorizonFilter(filterBuilder, userId, dataQuery.DataSourceRequest);

        // Removed the filters for ownership requests
        dataQuery.DataSourceRequest.Filters?.RemoveDescriptorsByName("CIRelationTypeId").ToList();
        // Filter descriptors named CIRelationTypeId are removed before building, since relation
        // type is handled by the dedicated parameters above.
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        // Owned items sort first, then by name, so marked items lead each page.
        query = query
            .OrderByDescending(x => ownedReporterAccessPermissionConfigurationItemIds.Contains(x.Id))
            .ThenBy(x => x.Name);

        IQueryable<Web.DTO.CMDB.ConfigurationItem.ConfigurationItemListDto> assetQuery = query.ApplyDataQuery(dataQuery)
            .Select(x => new Web.DTO.CMDB.ConfigurationItem.ConfigurationItemListDto
            {
                Id = x.Id,
                Name = x.Name,
                DisplayName = x.PersonId.HasValue ? string.Format("{0} ({1})", x.Person!.FullName, x.Person!.UserLogins) : x.Name,
                DisplayValue = x.DisplayValue,
                Description = x.Description,
                Marked = ownedReporterAccessPermissionConfigurationItemIds.Contains(x.Id),
                Icon = x.CIType.Icon,
                CITypeIconFileResourceId = x.CIType.IconFileResourceId,
            });

        List<Web.DTO.CMDB.ConfigurationItem.ConfigurationItemListDto> items = await assetQuery.ToListAsync();

        var result = new DataAccessResult<Web.DTO.CMDB.ConfigurationItem.ConfigurationItemListDto>(items);
        // The total is counted on the sorted and filtered query without paging, so the grid can
        // page through all matches.
        int totalCount = await query
            .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
            .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
            .ApplyIncludes(dataQuery.With)
            .CountAsync();

        result.SetTotalCount(totalCount);
        return result;
    }
}
